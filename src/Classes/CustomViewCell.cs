/*
 * Adds to a view cell a bindable SelectedItemBackgroundColor; its value is kept in the registered
 * BindableProperty, defaults to default(Color), and can be set from XAML or a binding.
 */
using Xamarin.Forms;

namespace NumerologyExplorer.Classes
{
    public class CustomViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedItemBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedItemBackgroundColor), typeof(Color), typeof(CustomViewCell), default(Color));

        public Color SelectedItemBackgroundColor
        {
            get { return (Color)GetValue(SelectedItemBackgroundColorProperty); }
            set { SetValue(SelectedItemBackgroundColorProperty, value); }
        }
    }
}
