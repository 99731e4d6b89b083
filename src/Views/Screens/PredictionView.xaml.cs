/*
 * Shows a prediction page with the current user's name, a logo picked by title, optional about
 * text, and a body whose first line becomes the heading.
 */
using NumerologyExplorer.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.Screens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PredictionView : ContentPage
    {
        public PredictionView(string title, string rtfdata, string about)
        {
            InitializeComponent();
            UserName.Text = Globals.CurrentUserModel.FullName;
            HeadingImage.Source = "Logo" + title;

            if (about != null && !string.IsNullOrWhiteSpace(about))
            {
                AboutLbl.IsVisible = true;
                AboutLbl.Text = about;
            }

            // Each newline character is a separate separator, so with a two-character newline
            // "A\r\nB" yields "A", "", "B". Split returns at least one element, so lines[0]
            // exists.
            List<string> lines = rtfdata.Split(Environment.NewLine.ToCharArray()).ToList();
            HeadingLbl.Text = lines[0];
            lines.RemoveAt(0);

            // Drops one blank line left after the heading, such as that empty piece.
            if (lines.Count > 0 && string.IsNullOrWhiteSpace(lines[0]))
            {
                lines.RemoveAt(0);
            }

            RtfDataView.Text = string.Join(Environment.NewLine, lines);
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                Navigation.RemovePage(this);
            }
            catch (Exception)
            {
                throw;
            }
            // Returning true marks the back press as handled, so the default back navigation does
            // not also run.
            return true;
        }
    }
}
