/*
 * Backs the choose-person page, which lists saved people, searches them and opens, edits or
 * deletes one. The constructor sets the labels, loads every saved entry from
 * NumerologyModel.GetSetting into _userEntries and then calls LoadData, which numbers them and
 * copies them into the bound UserDetails collection, or opens a blank UserDetailsPage when none
 * exist. _userEntries stays the full list while UserDetails is what the page shows, so search
 * filters the first into the second. Viewing a person sets Globals.CurrentUserModel before opening
 * Home, and deletion removes the entry locally and then from the remote birth records.
 */
using NumerologyExplorer.Classes;
using NumerologyExplorer.Views.PopUps;
using NumerologyExplorer.Models;
using NumerologyExplorer.Views.Screens;
using NumerologyExplorer.Views.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace NumerologyExplorer.ViewModel.Pages_ViewModel
{
    public class SelectUserViewModel : BaseViewModel
    {
        /// <summary>
        /// LoadInterface and LoadData return Tasks that are not awaited; LoadInterface contains no
        /// await so it finishes before the next line, and _userEntries must be loaded before
        /// LoadData reads its Count.
        /// </summary>
        public SelectUserViewModel(INavigation navigation)
        {
            Navigation = navigation;
            LoadInterface();

            _userEntries = Models.NumerologyModel.GetSetting();
            LoadData();
        }

        public INavigation Navigation { get; set; }

        /// <summary>
        /// Full set of saved people; search and numbering start from this list, not from the
        /// filtered UserDetails.
        /// </summary>
        public List<NumerologyModel.NumerologyData> _userEntries { get; set; }
        public ObservableCollection<Models.NumerologyModel.NumerologyData> _userDetails;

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
        //Creating Property for _textSearchBox
        string _textSearchBox = string.Empty;
        public string TextSearchBox
        {
            get { return _textSearchBox; }
            set
            {
                _textSearchBox = value;
                OnPropertyChanged("TextSearchBox");
            }
        }
        //Creating Property for _nameHeading
        string _nameHeading = string.Empty;
        public string NameHeading
        {
            get { return _nameHeading; }
            set
            {
                _nameHeading = value;
                OnPropertyChanged("NameHeading");
            }
        }
        //Creating Property for _dateHeading
        string _dateHeading = string.Empty;
        public string DateHeading
        {
            get { return _dateHeading; }
            set
            {
                _dateHeading = value;
                OnPropertyChanged("DateHeading");
            }
        }
        //Creating Property for _actionHeading
        string _actionHeading = string.Empty;
        public string ActionHeading
        {
            get { return _actionHeading; }
            set
            {
                _actionHeading = value;
                OnPropertyChanged("ActionHeading");
            }
        }

        //Creating Property for _loginGridVisible
        bool _loginGridVisible;
        /// <summary>
        /// LoadInterface always sets LoginGridVisible and SyncGridVisible to opposite values, so
        /// exactly one of the login or synchronize panels shows.
        /// </summary>
        public bool LoginGridVisible
        {
            get { return _loginGridVisible; }
            set
            {
                _loginGridVisible = value;
                OnPropertyChanged("LoginGridVisible");
            }
        }
        //Creating Property for _syncGridVisible
        bool _syncGridVisible;
        public bool SyncGridVisible
        {
            get { return _syncGridVisible; }
            set
            {
                _syncGridVisible = value;
                OnPropertyChanged("SyncGridVisible");
            }
        }
        //Creating Property for _loginHead
        string _loginHead = string.Empty;
        public string LoginHead
        {
            get { return _loginHead; }
            set
            {
                _loginHead = value;
                OnPropertyChanged("LoginHead");
            }
        }
        //Creating Property for _syncHead
        string _syncHead = string.Empty;
        public string SyncHead
        {
            get { return _syncHead; }
            set
            {
                _syncHead = value;
                OnPropertyChanged("SyncHead");
            }
        }
        //Creating Property for _loginSubHead
        string _loginSubHead = string.Empty;
        public string LoginSubHead
        {
            get { return _loginSubHead; }
            set
            {
                _loginSubHead = value;
                OnPropertyChanged("LoginSubHead");
            }
        }


        //Creating Property for UserDetails
        public ObservableCollection<NumerologyModel.NumerologyData> UserDetails
        {
            get
            {
                return _userDetails;
            }
            set
            {
                _userDetails = value;
                OnPropertyChanged("UserDetails");
            }
        }

        /// <summary>
        /// Picks the panel by login state: an active Globals.LoginModel shows the synchronize
        /// panel, while a null or inactive one shows the login prompt. Both branches put their hint
        /// in LoginSubHead; only the login branch sets LoginHead and only the sync branch sets
        /// SyncHead.
        /// </summary>
        public async Task LoadInterface()
        {
            NavHead = "Obralin Numerology Explorer";
            SubHead = "Choose Person";
            TextSearchBox = "Search User...";
            NameHeading = "Name";
            DateHeading = "Date";
            ActionHeading = "Action";

            //For login grid
            if (Globals.LoginModel != null && Globals.LoginModel.Active == true)
            {
                LoginGridVisible = false;
                SyncGridVisible = true;

                SyncHead = "Synchronize";
                LoginSubHead = "Click to synchronize birth details with obralin.com";
            }
            else
            {
                LoginGridVisible = true;
                SyncGridVisible = false;

                LoginHead = "Log In";
                LoginSubHead = "Please login to enable advanced features";
            }
        }

        /// <summary>
        /// Numbers entries from 1 in list order and republishes them as a new collection, e.g.
        /// three people become rows 1, 2 and 3. With an empty list it opens a blank UserDetailsPage
        /// instead and leaves UserDetails as it was.
        /// </summary>
        public async Task LoadData()
        {
            if (_userEntries.Count > 0)
            {
                int i = 1;
                //For serial no
                foreach (NumerologyModel.NumerologyData user in _userEntries)
                {
                    user.Num = i;
                    i++;
                }
                UserDetails = new ObservableCollection<NumerologyModel.NumerologyData>(_userEntries);
            }
            else
            {
                await Navigation.PushAsync(new UserDetailsPage());
            }
        }

        /// <summary>
        /// Returns a new Command on each read; it opens an empty UserDetailsPage for a new person.
        /// </summary>
        public ICommand AddUserCommand
        {
            get
            {
                return new Command(() =>
                {
                    Navigation.PushAsync(new UserDetailsPage());
                });
            }
        }

        /// <summary>
        /// Reloads from the database and renumbers only when Globals.SyncBirthDetails reports true;
        /// otherwise the list is left unchanged.
        /// </summary>
        public async Task SynchronizeUser()
        {
            //Sync with birth Record API
            if (await Globals.SyncBirthDetails())
            {
                _userEntries = Models.NumerologyModel.GetSetting();
                LoadData();
            }
        }

        /// <summary>
        /// Case-insensitive prefix match on FullName against the full _userEntries list, so each
        /// search starts fresh: "an" matches "Anna" but not "Joan", and an empty query matches
        /// everyone. Results keep the numbers from the last LoadData, so a filtered list can read
        /// 2, 5.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return new Command<string>((string query) =>
                {
                    var results = _userEntries.Where((s) =>
                          s.FullName.ToLower().StartsWith(query.ToLower()))
                                        .ToList();
                    UserDetails = new ObservableCollection<NumerologyModel.NumerologyData>(results);
                });
            }
        }

        public ICommand OpenLoginPageCommand
        {
            get
            {
                return new Command(() =>
                {
                    Navigation.PushAsync(new Login());
                });
            }
        }

        public ICommand SyncUserCommand
        {
            get
            {
                return new Command(() =>
                {
                    // SynchronizeUser is started without await, so the command returns before the
                    // sync finishes.
                    SynchronizeUser();
                });
            }
        }

        Command<NumerologyModel.NumerologyData> _viewUserHoroscopeCommand;
        public Command<NumerologyModel.NumerologyData> ViewUserHoroscopeCommand
        {
            get
            {
                return _viewUserHoroscopeCommand ?? (_viewUserHoroscopeCommand = new Command<NumerologyModel.NumerologyData>((item) =>
                {
                    // predictionDataViewModel reads Globals.CurrentUserModel.FullName, so it is
                    // set before Home is pushed; the match is by Id within the shown UserDetails.
                    Globals.CurrentUserModel = UserDetails.FirstOrDefault(u => u.Id == item.Id);
                    Navigation.PushAsync(new Home());
                }));
            }
        }

        Command<NumerologyModel.NumerologyData> _editUserHoroscopeCommand;
        public Command<NumerologyModel.NumerologyData> EditUserHoroscopeCommand
        {
            get
            {
                return _editUserHoroscopeCommand ?? (_editUserHoroscopeCommand = new Command<NumerologyModel.NumerologyData>((item) =>
                {
                    // Editing opens UserDetailsPage filled with the matching entry; if no row in
                    // UserDetails has that Id nothing happens.
                    var Editdata = UserDetails.FirstOrDefault(u => u.Id == item.Id);
                    if (Editdata != null)
                        Navigation.PushAsync(new UserDetailsPage(Editdata));
                }));
            }
        }

        Command<NumerologyModel.NumerologyData> _deleteUserHoroscopeCommand;
        public Command<NumerologyModel.NumerologyData> DeleteUserHoroscopeCommand
        {
            get
            {
                return _deleteUserHoroscopeCommand ?? (_deleteUserHoroscopeCommand = new Command<NumerologyModel.NumerologyData>((item) =>
                {
                    // The popup is given the Id and reports it back through OnClick, which this
                    // view model handles in DeleteUserPopUp_OnClick.
                    DeleteUserPopUp deleteUserPopUp = new DeleteUserPopUp(item.Id);
                    deleteUserPopUp.OnClick += DeleteUserPopUp_OnClick;
                    PopupNavigation.Instance.PushAsync(deleteUserPopUp, true);
                }));
            }
        }

        /// <summary>
        /// Order matters: the entry is removed from the database and from _userEntries, currentUser
        /// is taken from UserDetails before LoadData replaces that collection, and LoadData
        /// renumbers the rest. The remote birth record is then deleted by FullName on a background
        /// task. If the last person is deleted, LoadData opens a blank UserDetailsPage.
        /// </summary>
        public async void DeleteUserPopUp_OnClick(int id)
        {
            NumerologyModel.DeleteSetting(id);
            NumerologyModel.NumerologyData currentUser = UserDetails.FirstOrDefault(u => u.Id == id);

            _userEntries.Remove(currentUser);

            LoadData();

            await Task.Run(async () => { await Globals.DeleteBirthRecord(currentUser.FullName); });
        }
    }
}
