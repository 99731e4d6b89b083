/*
 * Backs the person-details page by putting a UserDetailsView into its bound View, blank for a new
 * person or filled from an existing entry when one is passed in.
 */
using NumerologyExplorer.Classes;
using NumerologyExplorer.Views.Other_Views;
using NumerologyExplorer.Models;
using Xamarin.Forms;

namespace NumerologyExplorer.ViewModel.Pages_ViewModel
{
    public class UserDetailsPageViewModel : BaseViewModel
    {
        public UserDetailsPageViewModel()
        {
            View = new ContentView();
            LoadInterface();
        }

        /// <summary>
        /// Used for editing; both constructors create View first because LoadInterface sets
        /// View.Content.
        /// </summary>
        public UserDetailsPageViewModel(NumerologyModel.NumerologyData userData)
        {
            View = new ContentView();
            LoadInterface(userData);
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
        //Creating Property for View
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
        /// Sets the fixed headings, then chooses the form: a null userData, the default, gives an
        /// empty UserDetailsView, and any other value a UserDetailsView built from that entry. The
        /// edit command in SelectUserViewModel passes the selected entry this way.
        /// </summary>
        public void LoadInterface(NumerologyModel.NumerologyData userData = null)
        {
            NavHead = "Obralin Numerology Explorer";
            SubHead = "Person Details";

            if (userData == null)
            {
                View.Content = new UserDetailsView();
            }
            else
            {
                View.Content = new UserDetailsView(userData);
            }
        }
    }
}
