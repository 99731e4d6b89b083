/*
 * Adds three bindable properties to an Entry: a corner radius, a switch for curved corners and a
 * border colour. In this code they only store values; nothing here draws a border or rounds a
 * corner.
 */
using Xamarin.Forms;

namespace NumerologyExplorer.Interfaces
{
    // An entry with a border and optionally rounded corners, drawn by a platform renderer on the phone
    public class EntryCustom : Entry
    {
        /// <summary>
        /// The corner radius is an integer that defaults to 0.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(EntryCustom), 0);

        /// <summary>
        /// Curved corners default to on, so only CornerRadius needs setting for rounding to be
        /// requested.
        /// </summary>
        public static readonly BindableProperty IsCurvedCornersEnabledProperty =
            BindableProperty.Create(nameof(IsCurvedCornersEnabled), typeof(bool), typeof(EntryCustom), true);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(EntryCustom), default(Color));

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public bool IsCurvedCornersEnabled
        {
            get { return (bool)GetValue(IsCurvedCornersEnabledProperty); }
            set { SetValue(IsCurvedCornersEnabledProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }
    }
}
