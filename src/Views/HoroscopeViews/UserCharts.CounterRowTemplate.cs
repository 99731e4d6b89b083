/*
 * Builds the item template for the chart list. Each row is a ViewCell holding an eight-column
 * grid, and each column is a small grid wrapping a centered label bound to one property of the
 * row's item. LoadDataTemplate assembles the row and CreateColumn produces every cell, so the
 * binding paths passed in decide which item property appears in which column.
 */
using Xamarin.Forms;

namespace NumerologyExplorer.Views.HoroscopeViews
{
    public partial class UserCharts : ContentView
    {
        private sealed partial class CounterRowTemplate
        {
            internal object LoadDataTemplate()
            {
                // Columns share the row width in proportion to their star values, which sum to
                // 10.3. For example, the year column gets 1.2 / 10.3, about 11.7 percent of the
                // row, and each 1.7 column gets about 16.5 percent.
                var rowGrid = new Grid
                {
                    HeightRequest = 50,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength (1,    GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength (1,    GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength (1.5,  GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1.7, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1.7, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength (1.2,  GridUnitType.Star) }
                    }
                };
                // Puts the item's Id on the row's ClassId, so the row view carries the identifier
                // of the item it shows.
                rowGrid.SetBinding(Element.ClassIdProperty, "Id");

                var yearCell = CreateColumn("Year", 0);
                // The year wrapper grid is centered in its column instead of filling it, while the
                // other columns keep their default layout.
                yearCell.HorizontalOptions = LayoutOptions.Center;
                rowGrid.Children.Add(yearCell);
                rowGrid.Children.Add(CreateColumn("Age", 1));
                rowGrid.Children.Add(CreateColumn("First", 2));
                rowGrid.Children.Add(CreateColumn("Middle", 3));
                rowGrid.Children.Add(CreateColumn("Last", 4));
                rowGrid.Children.Add(CreateColumn("TransitsValue", 5));
                rowGrid.Children.Add(CreateColumn("Essences", 6));
                rowGrid.Children.Add(CreateColumn("PYear", 7));

                // The list expects a cell rather than a bare view, so the grid is wrapped in a
                // ViewCell.
                return new ViewCell
                {
                    View = rowGrid
                };
            }

            private static Grid CreateColumn(string path, int column)
            {
                var label = new Label
                {
                    FontSize = 13,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // A dynamic resource follows the SubTitle style from the resource dictionaries and
                // picks up later changes to it. The FontSize set above is a local value, so it
                // takes precedence over any font size in the style.
                label.SetDynamicResource(VisualElement.StyleProperty, "SubTitle");
                label.SetBinding(Label.TextProperty, path);

                var cell = new Grid();
                // Column is an attached property read by the row grid, and the row index stays at
                // its default of 0.
                Grid.SetColumn(cell, column);
                cell.Children.Add(label);
                return cell;
            }
        }
    }
}
