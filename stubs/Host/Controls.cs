// Stand-in for Xamarin.Forms (no package served here): the views and layouts the app's pages are made of.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class View : VisualElement
    {
        public static readonly BindableProperty MarginProperty = Prop<View, Thickness>(nameof(Margin));
        public static readonly BindableProperty HorizontalOptionsProperty = Prop<View, LayoutOptions>(nameof(HorizontalOptions), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = Prop<View, LayoutOptions>(nameof(VerticalOptions), LayoutOptions.Fill);

        public View()
        {
            GestureRecognizers = new ElementList<IGestureRecognizer>(this);
        }

        public Thickness Margin { get => Read<Thickness>(MarginProperty); set => SetValue(MarginProperty, value); }
        public LayoutOptions HorizontalOptions { get => Read<LayoutOptions>(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => Read<LayoutOptions>(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public IList<IGestureRecognizer> GestureRecognizers { get; }

        internal override IEnumerable<Element> LogicalChildrenInternal => ((ElementList<IGestureRecognizer>)GestureRecognizers).Snapshot().OfType<Element>();
    }

    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = Prop<Layout, Thickness>(nameof(Padding));

        public Thickness Padding { get => Read<Thickness>(PaddingProperty); set => SetValue(PaddingProperty, value); }
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout()
        {
            Children = new ElementList<T>(this);
        }

        public IList<T> Children { get; }

        internal override IEnumerable<Element> LogicalChildrenInternal => base.LogicalChildrenInternal.Concat(((ElementList<T>)Children).Snapshot());
    }

    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = Prop<StackLayout, StackOrientation>(nameof(Orientation));
        public static readonly BindableProperty SpacingProperty = Prop<StackLayout, double>(nameof(Spacing), 6d);

        public StackOrientation Orientation { get => Read<StackOrientation>(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Spacing { get => Read<double>(SpacingProperty); set => SetValue(SpacingProperty, value); }
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = Prop<Grid, int>("Row");
        public static readonly BindableProperty ColumnProperty = Prop<Grid, int>("Column");
        public static readonly BindableProperty RowSpanProperty = Prop<Grid, int>("RowSpan", 1);
        public static readonly BindableProperty ColumnSpanProperty = Prop<Grid, int>("ColumnSpan", 1);
        public static readonly BindableProperty RowSpacingProperty = Prop<Grid, double>(nameof(RowSpacing), 6d);
        public static readonly BindableProperty ColumnSpacingProperty = Prop<Grid, double>(nameof(ColumnSpacing), 6d);

        public RowDefinitionCollection RowDefinitions { get; set; } = new RowDefinitionCollection();
        public ColumnDefinitionCollection ColumnDefinitions { get; set; } = new ColumnDefinitionCollection();
        public double RowSpacing { get => Read<double>(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
        public double ColumnSpacing { get => Read<double>(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }

        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);

        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);

        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);
    }

    [ContentProperty("Content")]
    public class ContentView : Layout
    {
        public static readonly BindableProperty ContentProperty = Prop<ContentView, View>(nameof(Content), null, Reparent);

        public View Content { get => Read<View>(ContentProperty); set => SetValue(ContentProperty, value); }

        internal override IEnumerable<Element> LogicalChildrenInternal => base.LogicalChildrenInternal.Concat(new[] { Content }.OfType<Element>());
    }

    public class Frame : ContentView
    {
        public static readonly BindableProperty BorderColorProperty = Prop<Frame, Color>(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty HasShadowProperty = Prop<Frame, bool>(nameof(HasShadow), true);
        public static readonly BindableProperty CornerRadiusProperty = Prop<Frame, float>(nameof(CornerRadius), -1f);

        public Color BorderColor { get => Read<Color>(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public bool HasShadow { get => Read<bool>(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
        public float CornerRadius { get => Read<float>(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    [ContentProperty("Content")]
    public class ScrollView : Layout
    {
        public static readonly BindableProperty ContentProperty = Prop<ScrollView, View>(nameof(Content), null, Reparent);
        public static readonly BindableProperty OrientationProperty = Prop<ScrollView, ScrollOrientation>(nameof(Orientation));
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = Prop<ScrollView, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility));
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = Prop<ScrollView, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility));

        public View Content { get => Read<View>(ContentProperty); set => SetValue(ContentProperty, value); }
        public ScrollOrientation Orientation { get => Read<ScrollOrientation>(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => Read<ScrollBarVisibility>(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => Read<ScrollBarVisibility>(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }

        internal override IEnumerable<Element> LogicalChildrenInternal => base.LogicalChildrenInternal.Concat(new[] { Content }.OfType<Element>());
    }

    public class Label : View
    {
        public static readonly BindableProperty TextProperty = Prop<Label, string>(nameof(Text));
        public static readonly BindableProperty TextColorProperty = Prop<Label, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = Prop<Label, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontAttributesProperty = Prop<Label, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty FontFamilyProperty = Prop<Label, string>(nameof(FontFamily));
        public static readonly BindableProperty LineBreakModeProperty = Prop<Label, LineBreakMode>(nameof(LineBreakMode), LineBreakMode.WordWrap);
        public static readonly BindableProperty MaxLinesProperty = Prop<Label, int>(nameof(MaxLines), -1);
        public static readonly BindableProperty PaddingProperty = Prop<Label, Thickness>(nameof(Padding));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = Prop<Label, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = Prop<Label, TextAlignment>(nameof(VerticalTextAlignment));

        public string Text { get => Read<string>(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => Read<Color>(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => Read<double>(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => Read<FontAttributes>(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public string FontFamily { get => Read<string>(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public LineBreakMode LineBreakMode { get => Read<LineBreakMode>(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
        public int MaxLines { get => Read<int>(MaxLinesProperty); set => SetValue(MaxLinesProperty, value); }
        public Thickness Padding { get => Read<Thickness>(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => Read<TextAlignment>(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => Read<TextAlignment>(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
    }

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = Prop<Button, string>(nameof(Text));
        public static readonly BindableProperty TextColorProperty = Prop<Button, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = Prop<Button, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontAttributesProperty = Prop<Button, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty CornerRadiusProperty = Prop<Button, int>(nameof(CornerRadius), -1);
        public static readonly BindableProperty BorderColorProperty = Prop<Button, Color>(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = Prop<Button, double>(nameof(BorderWidth), -1d);
        public static readonly BindableProperty PaddingProperty = Prop<Button, Thickness>(nameof(Padding));
        public static readonly BindableProperty CommandProperty = Prop<Button, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = Prop<Button, object>(nameof(CommandParameter));

        public string Text { get => Read<string>(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => Read<Color>(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => Read<double>(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => Read<FontAttributes>(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public int CornerRadius { get => Read<int>(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Color BorderColor { get => Read<Color>(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => Read<double>(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public Thickness Padding { get => Read<Thickness>(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public ICommand Command { get => Read<ICommand>(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public event EventHandler Clicked;

        internal void SendClicked()
        {
            // Clicked is raised here even when the command cannot execute. In Xamarin.Forms, a
            // command whose CanExecute is false disables the button, so neither the command nor
            // Clicked runs.
            if (Command?.CanExecute(CommandParameter) == true)
            {
                Command.Execute(CommandParameter);
            }
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InputView : View
    {
        public static readonly BindableProperty TextProperty = Prop<InputView, string>(nameof(Text), null,
            (b, o, n) => ((InputView)b).TextChanged?.Invoke(b, new TextChangedEventArgs((string)o, (string)n)));
        public static readonly BindableProperty PlaceholderProperty = Prop<InputView, string>(nameof(Placeholder));
        public static readonly BindableProperty PlaceholderColorProperty = Prop<InputView, Color>(nameof(PlaceholderColor), Color.Default);
        public static readonly BindableProperty TextColorProperty = Prop<InputView, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = Prop<InputView, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = Prop<InputView, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = Prop<InputView, TextAlignment>(nameof(VerticalTextAlignment));
        public static readonly BindableProperty KeyboardProperty = Prop<InputView, Keyboard>(nameof(Keyboard), Keyboard.Default);

        public string Text { get => Read<string>(TextProperty); set => SetValue(TextProperty, value); }
        public string Placeholder { get => Read<string>(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color PlaceholderColor { get => Read<Color>(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public Color TextColor { get => Read<Color>(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => Read<double>(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => Read<TextAlignment>(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => Read<TextAlignment>(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public Keyboard Keyboard { get => Read<Keyboard>(KeyboardProperty); set => SetValue(KeyboardProperty, value); }

        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class Entry : InputView
    {
        public static readonly BindableProperty IsPasswordProperty = Prop<Entry, bool>(nameof(IsPassword));

        public bool IsPassword { get => Read<bool>(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
    }

    public class SearchBar : InputView
    {
        public static readonly BindableProperty CancelButtonColorProperty = Prop<SearchBar, Color>(nameof(CancelButtonColor), Color.Default);
        public static readonly BindableProperty SearchCommandProperty = Prop<SearchBar, ICommand>(nameof(SearchCommand));
        public static readonly BindableProperty SearchCommandParameterProperty = Prop<SearchBar, object>(nameof(SearchCommandParameter));

        public Color CancelButtonColor { get => Read<Color>(CancelButtonColorProperty); set => SetValue(CancelButtonColorProperty, value); }
        public ICommand SearchCommand { get => Read<ICommand>(SearchCommandProperty); set => SetValue(SearchCommandProperty, value); }
        public object SearchCommandParameter { get => GetValue(SearchCommandParameterProperty); set => SetValue(SearchCommandParameterProperty, value); }
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = Prop<Image, ImageSource>(nameof(Source));
        public static readonly BindableProperty AspectProperty = Prop<Image, Aspect>(nameof(Aspect));

        public ImageSource Source { get => Read<ImageSource>(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => Read<Aspect>(AspectProperty); set => SetValue(AspectProperty, value); }
    }

    public class ImageButton : View
    {
        public static readonly BindableProperty SourceProperty = Prop<ImageButton, ImageSource>(nameof(Source));
        public static readonly BindableProperty AspectProperty = Prop<ImageButton, Aspect>(nameof(Aspect));

        public ImageSource Source { get => Read<ImageSource>(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => Read<Aspect>(AspectProperty); set => SetValue(AspectProperty, value); }
    }

    public class BoxView : View
    {
        public static readonly BindableProperty ColorProperty = Prop<BoxView, Color>(nameof(Color), Color.Default);

        public Color Color { get => Read<Color>(ColorProperty); set => SetValue(ColorProperty, value); }
    }

    public class DatePicker : View
    {
        /// <summary>
        /// This stub has no MinimumDate or MaximumDate and no coercion, so a value keeps its time
        /// of day and any year. Xamarin.Forms strips the time and clamps the date to the picker's
        /// range. The default here is read once, when the type is first used, while Xamarin.Forms
        /// creates a fresh DateTime.Today for each picker.
        /// </summary>
        public static readonly BindableProperty DateProperty = Prop<DatePicker, DateTime>(nameof(Date), DateTime.Today,
            (b, o, n) => ((DatePicker)b).DateSelected?.Invoke(b, new DateChangedEventArgs((DateTime)o, (DateTime)n)));

        public DateTime Date { get => Read<DateTime>(DateProperty); set => SetValue(DateProperty, value); }

        public event EventHandler<DateChangedEventArgs> DateSelected;
    }

    public class TimePicker : View
    {
        /// <summary>
        /// This stub takes any TimeSpan. Xamarin.Forms rejects a value below zero or of 24 hours or
        /// more with an ArgumentException, so this stub accepts times that would throw on a device.
        /// </summary>
        public static readonly BindableProperty TimeProperty = Prop<TimePicker, TimeSpan>(nameof(Time));
        public static readonly BindableProperty FormatProperty = Prop<TimePicker, string>(nameof(Format), "t");

        public TimeSpan Time { get => Read<TimeSpan>(TimeProperty); set => SetValue(TimeProperty, value); }
        public string Format { get => Read<string>(FormatProperty); set => SetValue(FormatProperty, value); }
    }

    public abstract class Cell : Element { }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        View view;

        public View View
        {
            get => view;
            set
            {
                Reparent(this, view, value);
                view = value;
            }
        }

        internal override IEnumerable<Element> LogicalChildrenInternal => new[] { view }.OfType<Element>();
    }

    public class ListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = Prop<ListView, IEnumerable>(nameof(ItemsSource), null, (b, o, n) => ((ListView)b).Rebuild());
        public static readonly BindableProperty ItemTemplateProperty = Prop<ListView, DataTemplate>(nameof(ItemTemplate), null, (b, o, n) => ((ListView)b).Rebuild());
        public static readonly BindableProperty SelectedItemProperty = Prop<ListView, object>(nameof(SelectedItem));
        public static readonly BindableProperty SelectionModeProperty = Prop<ListView, ListViewSelectionMode>(nameof(SelectionMode), ListViewSelectionMode.Single);
        public static readonly BindableProperty RowHeightProperty = Prop<ListView, int>(nameof(RowHeight), -1);
        public static readonly BindableProperty HasUnevenRowsProperty = Prop<ListView, bool>(nameof(HasUnevenRows));
        public static readonly BindableProperty SeparatorVisibilityProperty = Prop<ListView, SeparatorVisibility>(nameof(SeparatorVisibility));
        public static readonly BindableProperty SeparatorColorProperty = Prop<ListView, Color>(nameof(SeparatorColor), Color.Default);

        Cell[] cells = Array.Empty<Cell>();
        INotifyCollectionChanged observed;

        public IEnumerable ItemsSource { get => Read<IEnumerable>(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => Read<DataTemplate>(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ListViewSelectionMode SelectionMode { get => Read<ListViewSelectionMode>(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public int RowHeight { get => Read<int>(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
        public bool HasUnevenRows { get => Read<bool>(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public SeparatorVisibility SeparatorVisibility { get => Read<SeparatorVisibility>(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }
        public Color SeparatorColor { get => Read<Color>(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }
        public ListViewCachingStrategy CachingStrategy { get; set; }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        internal Cell[] Cells => cells;

        internal override IEnumerable<Element> LogicalChildrenInternal => base.LogicalChildrenInternal.Concat(cells);

        /// <summary>
        /// The group argument is always null, and because this stub has no ItemSelected event,
        /// changing SelectedItem raises nothing. Xamarin.Forms passes the row's group and also
        /// raises ItemSelected when the selection changes.
        /// </summary>
        internal void NotifyRowTapped(Cell cell)
        {
            if (SelectionMode != ListViewSelectionMode.None)
            {
                SelectedItem = cell.BindingContext;
            }
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, cell.BindingContext));
        }

        void Rebuild()
        {
            var source = ItemsSource;
            lock (this)
            {
                if (!ReferenceEquals(observed, source))
                {
                    if (observed != null)
                    {
                        observed.CollectionChanged -= ItemsChanged;
                    }
                    observed = source as INotifyCollectionChanged;
                    if (observed != null)
                    {
                        observed.CollectionChanged += ItemsChanged;
                    }
                }
            }
            // Every item gets its cell at once, and every collection change rebuilds all cells.
            // Xamarin.Forms makes cells lazily as rows come into view, according to
            // CachingStrategy, which has no effect here.
            var made = (source?.Cast<object>().ToArray() ?? Array.Empty<object>()).Select(item =>
            {
                // With no ItemTemplate, each item becomes a ViewCell holding a Label with the
                // item's ToString text. Xamarin.Forms makes a TextCell instead, so code that looks
                // for TextCell rows finds none here.
                var cell = ItemTemplate?.CreateContent() switch
                {
                    Cell c => c,
                    View v => new ViewCell { View = v },
                    _ => new ViewCell { View = new Label { Text = item?.ToString() } }
                };
                cell.BindingContext = item;
                cell.Parent = this;
                return cell;
            }).ToArray();
            var old = cells;
            cells = made;
            foreach (var cell in old)
            {
                cell.Parent = null;
            }
        }

        void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();
    }
}
