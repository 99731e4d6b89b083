/*
 * Collects a person's names and birth date and time in a Xamarin.Forms view, then saves them as a
 * profile through SettingManager. The parameterless constructor sets up controls and queues label
 * and placeholder text. The data constructor runs it first and then pre-fills the entries from a
 * given record. On submit, an existing profile whose full name matches case-insensitively is
 * updated; otherwise a new one is inserted. The date and time entries hand focus to pickers and
 * get back formatted text, and the name entries are re-cased whenever they lose focus.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NumerologyExplorer.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NumerologyExplorer.Models.NumerologyModel;

namespace NumerologyExplorer.Views.Other_Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserDetailsView : ContentView
    {
        /// <summary>
        /// Set only by the data constructor; LoadPageData checks it, so on a view built without
        /// data that method leaves the entries untouched.
        /// </summary>
        readonly bool _isUserData;
        NumerologyData _userData = new NumerologyData();

        //LoadData
        public UserDetailsView()
        {
            InitializeComponent();
            // LoadInterface is not awaited and only posts its work to the main thread, so the
            // texts may appear after the constructor returns.
            LoadInterface();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the entry controls exist before
        /// LoadPageData writes into them.
        /// </summary>
        public UserDetailsView(NumerologyData userData) : this()
        {
            // The flag must be true before LoadPageData is called, or the pre-fill is skipped.
            _isUserData = true;
            _userData = userData;
            LoadPageData(_userData);
        }

        /// <summary>
        /// The returned task finishes at once; the assignments run later, in the queued main-thread
        /// callback.
        /// </summary>
        public async Task LoadInterface()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                lblBirthDetails.Text = "Enter Your Birth Details";
                lblUserDetails.Text = "Person Details";
                lblFirstName.Text = "First Name";
                txtFirstName.Placeholder = "Enter your first name";
                lblMiddleName.Text = "Middle Name";
                txtMiddleName.Placeholder = "Enter your middle name";
                lblLastName.Text = "Last Name";
                txtLastName.Placeholder = "Enter your last name";
                lblNickName.Text = "Nick Name";
                txtNickName.Placeholder = "Enter your nick name";
                lblBirthDateTimeDetails.Text = "Birth Details";
                lblDate.Text = "Birth Date";
                txtDate.Placeholder = "Ex. 01 jan 1980";
                lblTime.Text = "Birth Time";
                txtTime.Placeholder = "Ex. 2:30 PM";
                btnSubmit.Text = "SUBMIT";
                lblFirstNameValidate.Text = "Please enter your first name";
                lblDateValidate.Text = "Please select your date of birth";
                lblTimeValidate.Text = "Please select your time of birth";
            });
        }

        /// <summary>
        /// Each required field is checked on its own, so every missing one shows its message and a
        /// red border at the same time. Null and empty count as missing, but whitespace-only text
        /// passes.
        /// </summary>
        private async void btnSubmit_Clicked(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtFirstName.Text))
            {
                lblFirstNameValidate.IsVisible = false;
                FrameFirstName.BorderColor = FieldBorderColor;
            }
            else
            {
                lblFirstNameValidate.IsVisible = true;
                FrameFirstName.BorderColor = Color.Red;
            }
            if (!string.IsNullOrEmpty(txtDate.Text))
            {
                lblDateValidate.IsVisible = false;
                FrameDate.BorderColor = FieldBorderColor;
            }
            else
            {
                lblDateValidate.IsVisible = true;
                FrameDate.BorderColor = Color.Red;
            }
            if (!string.IsNullOrEmpty(txtTime.Text))
            {
                lblTimeValidate.IsVisible = false;
                FrameTime.BorderColor = FieldBorderColor;
            }
            else
            {
                lblTimeValidate.IsVisible = true;
                FrameTime.BorderColor = Color.Red;
            }
            // A profile is built and saved only when all three required fields are present;
            // otherwise the view stays open showing the markers.
            if (!string.IsNullOrEmpty(txtFirstName.Text) && !string.IsNullOrEmpty(txtDate.Text) && !string.IsNullOrEmpty(txtTime.Text))
            {
                NumerologyData numerologyModel = new NumerologyData();
                numerologyModel.FirstName = txtFirstName.Text;
                numerologyModel.MiddleName = txtMiddleName.Text;
                numerologyModel.LastName = txtLastName.Text;
                // Joins the three parts with single spaces and trims only the ends, so "Ann",
                // empty and "Lee" give "Ann  Lee". That exact string is what the lookup below
                // compares.
                numerologyModel.FullName = (txtFirstName.Text + " " + txtMiddleName.Text + " " + txtLastName.Text).Trim();
                if (!string.IsNullOrEmpty(txtNickName.Text))
                {
                    numerologyModel.NickName = txtNickName.Text;
                }
                else
                {
                    // Without a nick name, the first name is stored in its place.
                    numerologyModel.NickName = txtFirstName.Text;
                }
                numerologyModel.DateOfBirth = txtDate.Text;
                numerologyModel.BirthTime = txtTime.Text;
                // A new profile starts unselected; for an existing match the stored value replaces
                // this below.
                numerologyModel.IsSelect = false;

                // Looks for a saved profile by lowercased FullName, and the first match wins.
                var profile = GetSetting().FirstOrDefault(u => u.FullName.ToLower() == numerologyModel.FullName.ToLower());
                if (profile != null)
                {
                    // Keeping the stored Id and selection flag makes the update replace that
                    // record rather than add a second one.
                    numerologyModel.Id = profile.Id;
                    numerologyModel.IsSelect = profile.IsSelect;
                    Classes.SettingManager.UpdateProfile(numerologyModel);
                }
                else
                {
                    Classes.SettingManager.InsertProfile(numerologyModel);
                }
                Classes.Globals.TostMessage("Your data has been updated!");
                // The toast is shown before the view is popped, and the pop is not awaited.
                Navigation.PopAsync();
            }
        }

        //Load Page Data
        public void LoadPageData(NumerologyData numerologyModel)
        {
            if (_isUserData)
            {
                txtFirstName.Text = numerologyModel.FirstName;
                txtMiddleName.Text = numerologyModel.MiddleName;
                txtLastName.Text = numerologyModel.LastName;
                txtNickName.Text = numerologyModel.NickName;
                txtDate.Text = numerologyModel.DateOfBirth;
                txtTime.Text = numerologyModel.BirthTime;
            }
        }

        private void txtDate_Focused(object sender, FocusEventArgs e)
        {
            // Focusing the date entry moves focus to DatePicker, so the date comes from the
            // picker.
            DatePicker.Focus();
        }

        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            DatePicker.Unfocus();
            // "d MMM yyyy" gives text such as "5 Jan 1980"; the month abbreviation follows the
            // current culture.
            txtDate.Text = DatePicker.Date.ToString("d MMM yyyy");
        }

        private void DatePicker_Unfocused(object sender, FocusEventArgs e)
        {
            // Closing the picker without a new selection still writes the picker's current date
            // into the entry.
            DatePicker.Unfocus();
            txtDate.Text = DatePicker.Date.ToString("d MMM yyyy");
        }

        private void TimePicker_Unfocused(object sender, FocusEventArgs e)
        {
            // The TimeSpan text, e.g. "14:30:00", is parsed into a DateTime for today and
            // reformatted as "2:30 PM". The "tt" designator depends on the culture, and ToUpper
            // normalizes its case.
            txtTime.Text = Convert.ToDateTime(BirthPicker.Time.ToString()).ToString("h:mm tt").ToUpper();
        }

        private void txtTime_Focused(object sender, FocusEventArgs e)
        {
            BirthPicker.Focus();
        }

        /// <summary>
        /// Rewrites the text so each character that isVowel accepts becomes lowercase and every
        /// other character uppercase, e.g. "maria" becomes "MaRia". Whitespace passes through
        /// unchanged, and null text is skipped. It reads the sender's text but always writes to
        /// txtFirstName.
        /// </summary>
        private void EntryFirstN_Unfocused(object sender, FocusEventArgs e)
        {
            string sChar;
            string sWord = "";

            Entry entry = (Entry)sender;
            if (entry.Text != null)
            {
                for (int i = 0; i <= entry.Text.Length - 1; i++)
                {
                    // Works one UTF-16 char at a time; Convert.ToChar then returns that single
                    // char.
                    sChar = (entry.Text).Substring(i, 1);
                    if (!string.IsNullOrWhiteSpace(sChar))
                    {
                        if (Classes.NumerologyCls.isVowel(Convert.ToChar(sChar)))
                        {
                            sWord += sChar.ToLower();
                        }
                        else
                        {
                            sWord += sChar.ToUpper();
                        }
                    }
                    else
                    {
                        sWord += sChar.ToUpper();
                    }
                }
                txtFirstName.Text = sWord;
            }
        }

        /// <summary>
        /// Same re-casing as the first-name handler, written back to txtLastName.
        /// </summary>
        private void EntryLastN_Unfocused(object sender, FocusEventArgs e)
        {
            string sChar;
            string sWord = "";

            Entry entry = (Entry)sender;
            if (entry.Text != null)
            {
                for (int i = 0; i <= entry.Text.Length - 1; i++)
                {
                    sChar = (entry.Text).Substring(i, 1);
                    if (!string.IsNullOrWhiteSpace(sChar))
                    {
                        if (Classes.NumerologyCls.isVowel(Convert.ToChar(sChar)))
                        {
                            sWord += sChar.ToLower();
                        }
                        else
                        {
                            sWord += sChar.ToUpper();
                        }
                    }
                    else
                    {
                        sWord += sChar.ToUpper();
                    }
                }
                txtLastName.Text = sWord;
            }
        }

        /// <summary>
        /// Same re-casing as the first-name handler, written back to txtMiddleName.
        /// </summary>
        private void EntryMiddleN_Unfocused(object sender, FocusEventArgs e)
        {
            string sChar;
            string sWord = "";

            Entry entry = (Entry)sender;
            if (entry.Text != null)
            {
                for (int i = 0; i <= entry.Text.Length - 1; i++)
                {
                    sChar = (entry.Text).Substring(i, 1);
                    if (!string.IsNullOrWhiteSpace(sChar))
                    {
                        if (Classes.NumerologyCls.isVowel(Convert.ToChar(sChar)))
                        {
                            sWord += sChar.ToLower();
                        }
                        else
                        {
                            sWord += sChar.ToUpper();
                        }
                    }
                    else
                    {
                        sWord += sChar.ToUpper();
                    }
                }
                txtMiddleName.Text = sWord;
            }
        }

        /// <summary>
        /// Same re-casing as the first-name handler, written back to txtNickName. When left empty,
        /// this field is replaced on submit by the first name.
        /// </summary>
        private void EntryNickN_Unfocused(object sender, FocusEventArgs e)
        {
            string sChar;
            string sWord = "";

            Entry entry = (Entry)sender;
            if (entry.Text != null)
            {
                for (int i = 0; i <= entry.Text.Length - 1; i++)
                {
                    sChar = (entry.Text).Substring(i, 1);
                    if (!string.IsNullOrWhiteSpace(sChar))
                    {
                        if (Classes.NumerologyCls.isVowel(Convert.ToChar(sChar)))
                        {
                            sWord += sChar.ToLower();
                        }
                        else
                        {
                            sWord += sChar.ToUpper();
                        }
                    }
                    else
                    {
                        sWord += sChar.ToUpper();
                    }
                }
                txtNickName.Text = sWord;
            }
        }
    }
}
