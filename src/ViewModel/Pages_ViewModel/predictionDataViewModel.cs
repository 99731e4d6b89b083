/*
 * Backs a prediction page that shows one of four screens, name, birth date, charts or predictions,
 * inside its bound View. The constructor reads the person's name from Globals.CurrentUserModel, so
 * a person must already be chosen, creates View and then calls SelectView with the requested page.
 * SelectView sets SubHead and swaps View.Content for the matching screen; Navigate offers the same
 * switch with the page number given as a string. The back and next button properties and their
 * layout options are bound members with defaults.
 */
using NumerologyExplorer.Classes;
using NumerologyExplorer.Views.Other_Views;
using NumerologyExplorer.Models;
using NumerologyExplorer.Views.Screens;
using System;
using Xamarin.Forms;
using NumerologyExplorer.Views.HoroscopeViews;

namespace NumerologyExplorer.ViewModel.Pages_ViewModel
{
    public class predictionDataViewModel : BaseViewModel
    {
        public predictionDataViewModel(Classes.Navigator.PredictionPages predictionPages, int pageNum)
        {
            //Call for loading interface
            NavHead = "Obralin Numerology Explorer";
            // Throws if Globals.CurrentUserModel is null; it is set when a person is chosen on the
            // choose-person page.
            UserName = Globals.CurrentUserModel.FullName;
            // Must run before SelectView, which writes View.Content.
            View = new ContentView();

            SelectView(predictionPages, pageNum);
        }

        //Creating Property for UserName
        string _userName = string.Empty;
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
            }
        }

        //Creating Property for NavHead
        string _navHead = string.Empty;
        public string NavHead
        {
            get { return _navHead; }
            set
            {
                _navHead = value;
                OnPropertyChanged("NavHead");
            }
        }
        //Creating Property for _subHead
        string _subHead = string.Empty;
        public string SubHead
        {
            get { return _subHead; }
            set
            {
                _subHead = value;
                OnPropertyChanged("SubHead");
            }
        }

        /// <summary>
        /// SelectedThumb is a public field, so changes to it raise no property-change notice.
        /// </summary>
        public ThumbModel SelectedThumb;
        //Creating Property for BackBtnVisible
        bool _backBtnVisible;
        /// <summary>
        /// BackBtnVisible and NextBtnVisible start false; this class does not set them after
        /// construction.
        /// </summary>
        public bool BackBtnVisible
        {
            get { return _backBtnVisible; }
            set
            {
                _backBtnVisible = value;
                OnPropertyChanged("BackBtnVisible");
            }
        }

        //Creating Property for NextBtnVisible
        bool _nextBtnVisible;
        public bool NextBtnVisible
        {
            get { return _nextBtnVisible; }
            set
            {
                _nextBtnVisible = value;
                OnPropertyChanged("NextBtnVisible");
            }
        }

        //Creating Property for NextBtnId
        string _nextBtnId = string.Empty;
        public string NextBtnId
        {
            get { return _nextBtnId; }
            set
            {
                _nextBtnId = value;
                OnPropertyChanged("NextBtnId");
            }
        }

        //Creating Property for BackBtnId
        string _backBtnId = string.Empty;
        public string BackBtnId
        {
            get { return _backBtnId; }
            set
            {
                _backBtnId = value;
                OnPropertyChanged("BackBtnId");
            }
        }

        //Creating Property for BackHozLayout
        LayoutOptions _backHozLayout = LayoutOptions.StartAndExpand;
        /// <summary>
        /// Defaults push BackHozLayout to the start and NextHozLayout to the end of their
        /// container.
        /// </summary>
        public LayoutOptions BackHozLayout
        {
            get { return _backHozLayout; }
            set
            {
                _backHozLayout = value;
                OnPropertyChanged("BackHozLayout");
            }
        }

        //Creating Property for NextHozLayout
        LayoutOptions _nextHozLayout = LayoutOptions.EndAndExpand;
        public LayoutOptions NextHozLayout
        {
            get { return _nextHozLayout; }
            set
            {
                _nextHozLayout = value;
                OnPropertyChanged("NextHozLayout");
            }
        }

        ContentView _view;
        public ContentView View
        {
            get { return _view; }
            set
            {
                _view = value;
                OnPropertyChanged("View");
            }
        }

        /// <summary>
        /// Maps each PredictionPages value to a heading and a new screen; the pageNum argument is
        /// not read, and an unknown value leaves SubHead and View.Content as they were.
        /// </summary>
        void SelectView(Classes.Navigator.PredictionPages predictionPages, int pageNum)
        {
            switch (predictionPages)
            {
                case Classes.Navigator.PredictionPages.YourName:
                    SubHead = "Your Name";
                    // UserName here is the screen type, not the string property of the same name.
                    View.Content = new UserName();
                    break;
                case Classes.Navigator.PredictionPages.YourBirthDate:
                    SubHead = "Your Birth Date";
                    View.Content = new UserBirthDate();
                    break;
                case Classes.Navigator.PredictionPages.YourCharts:
                    SubHead = "Your Charts";
                    View.Content = new UserCharts();
                    break;
                case Classes.Navigator.PredictionPages.Predictions:
                    SubHead = "Your Predictions";
                    View.Content = new UserPredictions();
                    break;
                default:
                    break;
            }
        }

        void Navigate(Classes.Navigator.PredictionPages predictionPages, string pageNum)
        {
            // Convert.ToInt32 turns a page string such as "2" into 2 and a null into 0; a
            // non-numeric string throws FormatException.
            SelectView(predictionPages, Convert.ToInt32(pageNum));
        }
    }
}
