/*
 * Shows the user's chart. At construction it loads the stored user profile into a horoscope view
 * model, fills the life path, aspiration and personality labels from that profile by direct
 * assignment, and sets up the list of rows. The page's bindings go to a separate chart view model,
 * not to the horoscope one. A switch toggles between a grid and a list presentation, and once the
 * view gets a parent it replaces the main content with a no-data panel when the user has no Id.
 */
using NumerologyExplorer.Behaviors;
using NumerologyExplorer.CommonMethods;
using NumerologyExplorer.Models;
using NumerologyExplorer.ViewModel.UserPredictionViewModel;
using NumerologyExplorer.ViewModels;
using RestSharp;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Xml.Serialization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.HoroscopeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserCharts : ContentView
    {
        private HoroscopeViewModel _horoscopeViewModel;
        public UserCharts()
        {
            InitializeComponent();
            _horoscopeViewModel = new HoroscopeViewModel();
            // The profile has to be assigned before the three label methods below run, because
            // each of them reads its fields.
            _horoscopeViewModel.ProfileData = new Library().SelectUserProfile();
            LifePath();
            Aspiration();
            Personality();
            CollectionListView.Behaviors.Add(new DirectionBehavior());
            // DataTemplate calls LoadDataTemplate each time the list needs a new row, so every row
            // gets its own grid and labels.
            CollectionListView.ItemTemplate = new DataTemplate(new CounterRowTemplate().LoadDataTemplate);
            BindingContext = new UserChartViewModel(Navigation);
        }

        private void GridListViewBtn_Switched(object sender, bool e)
        {
            // Exactly one of the two presentations is visible: true shows the grid and false shows
            // the list.
            if (e == true)
            {
                GridListView.IsVisible = true;
                CollectionListView.IsVisible = false;
            }
            else
            {
                GridListView.IsVisible = false;
                CollectionListView.IsVisible = true;
            }
        }
        private void LifePath()
        {
            // The label shows Month_Day combined by + with the essence value that the view model
            // derives from Day.
            LblLifePathE.Text = (_horoscopeViewModel.ProfileData.Month_Day +
                                                _horoscopeViewModel.GetLifePathEssences(_horoscopeViewModel.ProfileData.Day))
                                                .ToString();
        }
        private void Aspiration()
        {
            // The first-name value is passed through ReductionDown with 1 before Day is added to
            // it.
            LblAspirationP.Text = (FunctionExtensions.ReductionDown(_horoscopeViewModel.ProfileData.First, 1) +
                                                  _horoscopeViewModel.ProfileData.Day)
                                                  .ToString();

            LblAspirationE.Text = (FunctionExtensions.ReductionDown(_horoscopeViewModel.ProfileData.Middle, 1) +
                                                  _horoscopeViewModel.GetLifePathEssences(_horoscopeViewModel.ProfileData.Day))
                                                  .ToString();
        }
        private void Personality()
        {
            LblPersonalityE.Text = (FunctionExtensions.ReductionDown(_horoscopeViewModel.ProfileData.Middle, 1) +
                                                   _horoscopeViewModel.ProfileData.Day)
                                                   .ToString();
        }
        protected override void OnParentSet()
        {
            base.OnParentSet();
            // OnParentSet runs when the view is attached to a parent. A null user Id hides the
            // chart and shows the no-data panel instead.
            if (_horoscopeViewModel.User.Id is null)
            {
                MainGrid.IsVisible = false;
                NoDataGrid.IsVisible = true;
            }
        }
    }
}
