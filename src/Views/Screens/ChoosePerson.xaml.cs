/*
 * Each time the page appears, it binds a new SelectUserViewModel built with the page's Navigation.
 * The back press is always consumed, so it shows a rating popup or closes the app instead of
 * navigating back.
 */
using System;
using NumerologyExplorer.Interfaces;
using static NumerologyExplorer.Models.ApplikeModel;
using NumerologyExplorer.ViewModel.Pages_ViewModel;
using NumerologyExplorer.Views.PopUps;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.Screens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoosePerson : ContentPage
    {
        public ChoosePerson()
        {
            InitializeComponent();
        }
        void ContentPage_Appearing(object sender, EventArgs e)
        {
            BindingContext = new SelectUserViewModel(Navigation);
        }
        protected override bool OnBackButtonPressed()
        {
            Applike applike = Models.ApplikeModel.Get();

            // The popup shows only while IsNeverShow is false and LikeCount is at least 6: a count
            // of 6 shows it, and 5 closes the app.
            if (applike.IsNeverShow == false && applike.LikeCount >= 6)
            {
                PopupNavigation.Instance.PushAsync(new RatingUsPop());
            }
            else
            {
                DependencyService.Get<ISQLite>().CloseAppWithToast();
            }

            return true;
        }
    }
}
