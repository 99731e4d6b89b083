/*
 * Asks the user to confirm deleting a profile, setting its labels and button captions after the
 * XAML controls are built. Either button closes the popup; only the yes button then raises
 * OnClick, passing the id given to the constructor.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteUserPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Variables

        public delegate void DeleteUserHandler(int _userId);
        public event DeleteUserHandler OnClick;
        /// <summary>
        /// Stays 0 when the parameterless constructor is used, so OnClick then reports 0.
        /// </summary>
        private int _userId;

        #endregion

        #region Constructors

        public DeleteUserPopUp(int userId)
        {
            _userId = userId;
            // Must run before LoadInterface, which sets text on the controls this creates.
            InitializeComponent();
            LoadInterface();
        }

        public DeleteUserPopUp()
        {
            InitializeComponent();
            LoadInterface();
        }

        #endregion

        #region Methods

        public async Task LoadInterface()
        {
            // Queues the text changes to the main thread and returns without waiting for them.
            Device.BeginInvokeOnMainThread(() =>
            {
                lblHeading.Text = "Delete User Profile";
                lblSubheading.Text = "Are you sure you want to delete the selected profile?";
                btnYes.Text = "YES";
                btnNo.Text = "No";
            });
        }

        #endregion

        #region Event Handlers

        private async void btnNo_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        private async void btnYes_Clicked(object sender, EventArgs e)
        {
            // Awaited first, so subscribers run only after the popup is closed.
            await PopupNavigation.Instance.PopAsync();

            if (OnClick != null)
            {
                OnClick(_userId);
            }
        }

        #endregion
    }
}
