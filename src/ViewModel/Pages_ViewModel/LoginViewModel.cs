/*
 * Drives the login page's two-tab switch between the SignIn and SignUp screens. The constructor
 * sets the fixed headings, creates LoginView and then calls ShowSignIn, so the page opens on
 * sign-in. ShowSignInCommand and ShowSignUpCommand call ShowSignIn and ShowSignUp, which swap the
 * content of the same LoginView and flip the enabled flags and colours of the two tab buttons.
 * Every property raises OnPropertyChanged with its own name so bound controls refresh.
 */
using NumerologyExplorer.Classes;
using NumerologyExplorer.Views.Other_Views;
using NumerologyExplorer.Models;
using NumerologyExplorer.Views.Screens;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using static NumerologyExplorer.Models.AstroAPIModel;
using Plugin.Share;
using NumerologyExplorer.Views.Pages;

namespace NumerologyExplorer.ViewModel.Pages_ViewModel
{
    public class LoginViewModel : BaseViewModel
    {
        public LoginViewModel()
        {
            //Call for loading interface
            NavHead = "Obralin Numerology Explorer";
            SignInText = "Sign In";
            SignUpText = "Sign Up";
            // LoginView must exist before ShowSignIn runs, because ShowSignIn sets
            // LoginView.Content and would fail on a null view.
            LoginView = new ContentView();
            ShowSignIn();
        }
        //Creating Property for NavHead
        string _navHead = string.Empty;
        /// <summary>
        /// NavHead holds the page title, set once in the constructor.
        /// </summary>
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
        //Creating Property for SignInText
        string _signInText = string.Empty;
        public string SignInText
        {
            get { return _signInText; }
            set
            {
                _signInText = value;
                OnPropertyChanged("SignInText");
            }
        }
        //Creating Property for SignUpText
        string _signUpText = string.Empty;
        public string SignUpText
        {
            get { return _signUpText; }
            set
            {
                _signUpText = value;
                OnPropertyChanged("SignUpText");
            }
        }
        //Creating Property for SignInEnabled
        bool _signInEnabled;
        /// <summary>
        /// False while the sign-in screen is shown, so the button for the current tab cannot be
        /// pressed again; ShowSignIn and ShowSignUp always set this and SignUpEnabled to opposite
        /// values.
        /// </summary>
        public bool SignInEnabled
        {
            get { return _signInEnabled; }
            set
            {
                _signInEnabled = value;
                OnPropertyChanged("SignInEnabled");
            }
        }

        //Creating Property for SignUpEnabled
        bool _signUpEnabled;
        public bool SignUpEnabled
        {
            get { return _signUpEnabled; }
            set
            {
                _signUpEnabled = value;
                OnPropertyChanged("SignUpEnabled");
            }
        }
        //Creating Property for SignInEnabledTextColor
        Color _signInEnabledTextColor;
        /// <summary>
        /// The four colour properties are set only in ShowSignIn and ShowSignUp, which swap one
        /// pair of text and background colours between the two tabs.
        /// </summary>
        public Color SignInEnabledTextColor
        {
            get { return _signInEnabledTextColor; }
            set
            {
                _signInEnabledTextColor = value;
                OnPropertyChanged("SignInEnabledTextColor");
            }
        }
        //Creating Property for SignInEnabledBgColor
        Color _signInEnabledBgColor;
        public Color SignInEnabledBgColor
        {
            get { return _signInEnabledBgColor; }
            set
            {
                _signInEnabledBgColor = value;
                OnPropertyChanged("SignInEnabledBgColor");
            }
        }
        //Creating Property for SignUpEnabledTextColor
        Color _signUpEnabledTextColor;
        public Color SignUpEnabledTextColor
        {
            get { return _signUpEnabledTextColor; }
            set
            {
                _signUpEnabledTextColor = value;
                OnPropertyChanged("SignUpEnabledTextColor");
            }
        }
        //Creating Property for SignUpEnabledBgColor
        Color _signUpEnabledBgColor;
        public Color SignUpEnabledBgColor
        {
            get { return _signUpEnabledBgColor; }
            set
            {
                _signUpEnabledBgColor = value;
                OnPropertyChanged("SignUpEnabledBgColor");
            }
        }
        ContentView _view;
        /// <summary>
        /// Bound host for the current screen; switching tabs replaces its Content rather than the
        /// view itself, so the binding to LoginView stays on the same object.
        /// </summary>
        public ContentView LoginView
        {
            get { return _view; }
            set
            {
                _view = value;
                OnPropertyChanged("LoginView");
            }
        }

        /// <summary>
        /// Shows the sign-in screen: disables the sign-in tab, enables the sign-up tab and puts a
        /// new SignIn control into LoginView, so each switch builds a fresh SignIn control.
        /// </summary>
        void ShowSignIn()
        {
            SubHead = "Sign In";
            SignInEnabled = false;
            SignUpEnabled = true;
            SignInEnabledTextColor = Color.FromHex("3d3d3d");
            SignUpEnabledTextColor = Color.FromHex("ffffff");
            SignInEnabledBgColor = Color.FromHex("eef1f3");
            SignUpEnabledBgColor = Color.FromHex("191926");
            LoginView.Content = new SignIn();
        }
        /// <summary>
        /// Mirror of ShowSignIn with every flag and colour reversed; each call builds a new SignUp
        /// control.
        /// </summary>
        void ShowSignUp()
        {
            SubHead = "Sign Up";
            SignInEnabled = true;
            SignUpEnabled = false;
            SignInEnabledTextColor = Color.FromHex("ffffff");
            SignUpEnabledTextColor = Color.FromHex("3d3d3d");
            SignInEnabledBgColor = Color.FromHex("191926");
            SignUpEnabledBgColor = Color.FromHex("eef1f3");
            LoginView.Content = new Views.Screens.SignUp();
        }

        /// <summary>
        /// Created on first read and cached, so every binding gets the same Command instance.
        /// </summary>
        Command _showSignInCommand;
        public Command ShowSignInCommand
        {
            get
            {
                return _showSignInCommand ?? (_showSignInCommand = new Command(() =>
                {
                    ShowSignIn();
                }));
            }
        }
        /// <summary>
        /// Cached the same way as ShowSignInCommand.
        /// </summary>
        Command _showSignUpCommand;
        public Command ShowSignUpCommand
        {
            get
            {
                return _showSignUpCommand ?? (_showSignUpCommand = new Command(() =>
                {
                    ShowSignUp();
                }));
            }
        }
    }
}
