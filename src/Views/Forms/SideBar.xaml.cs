/*
 * Builds the app's side drawer menu and acts on taps in it. Load fills the menu list, shows the
 * user header, binds the list and sets the detail page back to ChoosePerson. It runs from the
 * constructor and again on every Appearing. A tapped entry is dispatched on its id: it swaps the
 * detail page, opens an external page, shares the app, shows a feedback popup or logs out. Logout
 * marks the global login model inactive, then pushes a fresh SideBar whose own Load builds the
 * menu without the logout entry.
 */
using Newtonsoft.Json;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Models;
using NumerologyExplorer.Views.PopUps;
using NumerologyExplorer.Views.Screens;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Dynamic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SideBar : MasterDetailPage 
    {
        /// <summary>
        /// Menu entries bound to the drawer list; Load replaces this list on each call.
        /// </summary>
        public List<MasterPageItem> _menuList { get; set; }
        public SideBar()
        {
            InitializeComponent();
            // Load touches controls such as navigationDrawerList and the name labels, so it must
            // run after InitializeComponent has created them.
            Load();
        }
        public void Load()
        {
            // A new list on every call keeps repeated Load calls from Appearing from stacking
            // duplicate entries.
            _menuList = new List<MasterPageItem>();
            MasterPageItem item1 = new MasterPageItem()
            {
                id = 1,
                Title = "Home",
                Icon = "IconHome"
            };
            MasterPageItem item2 = new MasterPageItem()
            {
                id = 2,
                Title = "Obralin Website",
                Icon = "IconWebsite"
            };
            MasterPageItem item3 = new MasterPageItem()
            {
                id = 3,
                Title = "YouTube Channel",
                Icon = "IconYoutube"
            };
            MasterPageItem item4 = new MasterPageItem()
            {
                id = 4,
                Title = "Facebook Page",
                Icon = "IconFacebook"
            };
            MasterPageItem item5 = new MasterPageItem()
            {
                id = 5,
                Title = "Other Apps",
                Icon = "IconOther"
            };
            MasterPageItem item6 = new MasterPageItem()
            {
                id = 6,
                Title = "Rate Us",
                Icon = "IconRate"
            };
            MasterPageItem item7 = new MasterPageItem()
            {
                id = 7,
                Title = "Share Application",
                Icon = "IconShare"
            };
            MasterPageItem item8 = new MasterPageItem()
            {
                id = 8,
                Title = "Send Feedback",
                Icon = "IconSendFeedback"
            };
            MasterPageItem item9 = new MasterPageItem()
            {
                id = 9,
                Title = "Logout",
                Icon = "IconLogOut"
            };
            _menuList.Add(item1);
            _menuList.Add(item2);
            _menuList.Add(item3);
            _menuList.Add(item4);
            _menuList.Add(item5);
            _menuList.Add(item6);
            _menuList.Add(item7);
            _menuList.Add(item8);
            // Entries 1 to 8 are always added; the logout entry (id 9) and the user header are
            // added only when LoginModel is non-null and Active, giving 9 entries when logged in
            // and 8 otherwise.
            if (Globals.LoginModel != null && Globals.LoginModel.Active)
            {
                BeforeLogin.IsVisible = false;
                AfterLogin.IsVisible = true;
                lblName.Text = Globals.LoginModel.Name;
                lblEmail.Text = Globals.LoginModel.EmailId;
                _menuList.Add(item9);
            }
            navigationDrawerList.ItemsSource = _menuList;
            // Every Load, including the one from Appearing, resets the detail area to a new
            // ChoosePerson page.
            Detail = new NavigationPage(new ChoosePerson());
        }

        async void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            var item = e.Item as MasterPageItem;
            // The cases match the ids assigned in Load; an id outside 1 to 9 does nothing here but
            // still reaches the selection reset below.
            switch (item.id)
            {
                case 1:
                    Detail = new NavigationPage(new ChoosePerson());
                    break;
                case 2:
                    await Browser.OpenAsync("https://obralin.example/", BrowserLaunchMode.SystemPreferred);
                    break;
                case 3:
                    await Browser.OpenAsync("https://www.youtube.com/channel/YOUR_CHANNEL_ID", BrowserLaunchMode.SystemPreferred);
                    break;
                case 4:
                    await Browser.OpenAsync("https://www.facebook.com/obralin", BrowserLaunchMode.SystemPreferred);
                    break;
                case 5:
                    await Browser.OpenAsync("https://play.google.com/store/apps/developer?id=Example+Apps+Studio", BrowserLaunchMode.SystemPreferred);
                    break;
                case 6:
                    // The store link is built from the running app's package name, the same way as
                    // the share URL in case 7.
                    Device.OpenUri(new Uri("http://play.google.com/store/apps/details?id=" + AppInfo.PackageName));
                    break;
                case 7:
                    await Plugin.Share.CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage
                    {
                        Title = "Numerology Explorer by Obralin",
                        Text = "I liked this app 'Numerology Explorer by Obralin' for Android phones! Click on the link below to try it out" + Environment.NewLine + "URL:",
                        Url = "https://play.google.com/store/apps/details?id=" + AppInfo.PackageName
                    });
                    break;
                case 8:
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new SendFeedbackPopUp(), true);
                    break;
                case 9:
                    Logout();
                    IsPresented = true;
                    break;
            }
            ((ListView)sender).SelectedItem = null;
            IsPresented = false;
        }

        private void MasterDetailPage_Appearing(object sender, EventArgs e)
        {
            Load();
        }
        private async void Logout()
        {
            // The flag is cleared first so that UpdateUserLoginInfo and the new SideBar's Load
            // both see the user as inactive.
            Globals.LoginModel.Active = false;
            LoginModel.UpdateUserLoginInfo();
            // The new SideBar's constructor runs Load, which rebuilds the menu for the logged-out
            // state.
            await App.Current.MainPage.Navigation.PushModalAsync(new SideBar(), true);
        }
    }
}
