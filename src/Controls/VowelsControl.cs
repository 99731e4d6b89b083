/*
 * Builds one 20-unit-wide column for a letter of a name. The column holds three centred labels:
 * the vowel value above, the letter in white, and the consonant value below. A gap is a 10-unit
 * blank box that separates the parts of a name.
 */
using Xamarin.Forms;

namespace NumerologyExplorer.Controls
{
    /// <summary>
    /// One letter of a name: the vowel value above it, the consonant value below it
    /// </summary>
    public class VowelsControl : ContentView
    {
        /// <summary>
        /// The same gold colour is used for both value labels, so only the letter itself stands out
        /// in white.
        /// </summary>
        private static readonly Color ValueColor = Color.FromHex("#EFB439");

        public VowelsControl(string vowels, string name, string cons, bool gap)
        {
            var column = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(2, 0),
                WidthRequest = 20
            };

            // For a gap, all three strings are ignored and the column holds only the blank box.
            if (gap)
            {
                column.Children.Add(new BoxView
                {
                    WidthRequest = 10
                });
            }
            else
            {
                column.Children.Add(CreateLabel(vowels, ValueColor));
                column.Children.Add(CreateLabel(name, Color.White));
                column.Children.Add(CreateLabel(cons, ValueColor));
            }

            Content = column;
        }

        private static Label CreateLabel(string text, Color textColor)
        {
            // Null text becomes an empty string, so a letter with no vowel or consonant value
            // gives an empty label rather than a null one.
            return new Label
            {
                Text = text ?? string.Empty,
                TextColor = textColor,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
        }
    }
}
