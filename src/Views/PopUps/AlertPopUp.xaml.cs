/*
 * Shows a popup with a heading and subheading given to its constructor, and closes the top popup
 * when its close button is clicked.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertPopUp : PopupPage
    {
        public string Heading { get; set; }
        public string SubHeading { get; set; }

        public AlertPopUp(string heading, string subHeading)
        {
            Heading = heading;
            SubHeading = subHeading;
            InitializeComponent();
            // Bind must follow InitializeComponent, which creates the labels it writes to.
            Bind();
        }

        private void Bind()
        {
            HeadingLbl.Text = Heading;
            SubHeadingLbl.Text = SubHeading;
        }

        private void Close_Clicked(object sender, EventArgs e)
        {
            // Removes whichever popup is topmost on the stack.
            PopupNavigation.Instance.PopAsync();
        }
    }
}
