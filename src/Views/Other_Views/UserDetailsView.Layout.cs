/*
 * Builds the user-details form in code. InitializeComponent first registers local styles through
 * AddResources, then stacks these inside a scroll view: a profile image, a heading, a personal
 * section with four name fields, a birth section with date and time fields, and a submit button.
 * Each field row is made by CreateFieldRow wrapping a grid from CreateInputGrid. FindStyle
 * resolves style keys against the view's own resources before the application's. Focus handlers on
 * the entries and pickers, and the submit click handler, are attached while the controls are
 * built, and every label and input is kept in a field.
 */
using NumerologyExplorer.Interfaces;
using System;
using Xamarin.Forms;

namespace NumerologyExplorer.Views.Other_Views
{
    public partial class UserDetailsView : ContentView
    {
        /// <summary>
        /// Accent colour used for the section header background, the field caption text and the
        /// submit button background.
        /// </summary>
        private static readonly Color AccentColor = Color.FromHex("#EFB439");
        /// <summary>
        /// FieldColor and FieldBorderColor fill and outline the input frames, both in the frame
        /// styles and directly in CreateFieldRow.
        /// </summary>
        private static readonly Color FieldColor = Color.FromHex("#43435b");
        private static readonly Color FieldBorderColor = Color.FromHex("#292937");

        private Label lblBirthDetails, lblUserDetails, lblFirstName, lblMiddleName, lblLastName, lblNickName, lblBirthDateTimeDetails, lblDate, lblTime;
        /// <summary>
        /// Validation labels start hidden and sit just below the first name, date and time rows;
        /// the middle, last and nick name rows have none.
        /// </summary>
        private Label lblFirstNameValidate, lblDateValidate, lblTimeValidate;
        private Frame FrameFirstName, FrameMiddleName, FrameLastName, FrameNickName, FrameDate, FrameTime;
        private CustomEntry txtFirstName, txtMiddleName, txtLastName, txtNickName, txtDate, txtTime;
        /// <summary>
        /// Both pickers are invisible and share column 0 of their input grid with txtDate or
        /// txtTime, so the entry is what the user sees in that cell.
        /// </summary>
        private Xamarin.Forms.DatePicker DatePicker;
        private TimePicker BirthPicker;
        private Button btnSubmit;

        /// <summary>
        /// Order matters: AddResources must run before the FindStyle calls for LabelHeading,
        /// LabelSubHeading, LabelValidatePage and buttonStylePage, or those lookups fall through to
        /// application resources and may return null. Running this twice would throw, because
        /// AddResources would add keys that already exist.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.FromHex("#343446");
            AddResources();

            var form = new StackLayout
            {
                Padding = new Thickness(10, 0, 10, 0),
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(form, 0);

            form.Children.Add(new Image
            {
                Source = "ProfileImage",
                Aspect = Aspect.AspectFit,
                HeightRequest = 100,
                VerticalOptions = LayoutOptions.Center
            });

            lblBirthDetails = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Style = FindStyle("LabelHeading")
            };
            form.Children.Add(lblBirthDetails);

            lblUserDetails = new Label();
            form.Children.Add(CreateSectionHeader("PersonalDetailIcon.png", lblUserDetails));

            lblFirstName = new Label();
            FrameFirstName = new Frame();
            txtFirstName = CreateNameEntry("FirstName", EntryFirstN_Unfocused);
            form.Children.Add(CreateFieldRow(lblFirstName, FrameFirstName, CreateInputGrid("Smallperson.png", txtFirstName)));

            lblFirstNameValidate = CreateValidationLabel();
            form.Children.Add(lblFirstNameValidate);

            lblMiddleName = new Label();
            FrameMiddleName = new Frame();
            txtMiddleName = CreateNameEntry("Name", EntryMiddleN_Unfocused);
            form.Children.Add(CreateFieldRow(lblMiddleName, FrameMiddleName, CreateInputGrid("Smallperson.png", txtMiddleName)));

            lblLastName = new Label();
            FrameLastName = new Frame();
            txtLastName = CreateNameEntry("Name", EntryLastN_Unfocused);
            form.Children.Add(CreateFieldRow(lblLastName, FrameLastName, CreateInputGrid("Smallperson.png", txtLastName)));

            lblNickName = new Label();
            FrameNickName = new Frame();
            txtNickName = CreateNameEntry("Name", EntryNickN_Unfocused);
            form.Children.Add(CreateFieldRow(lblNickName, FrameNickName, CreateInputGrid("Smallperson.png", txtNickName)));

            lblBirthDateTimeDetails = new Label();
            Grid.SetColumnSpan(lblBirthDateTimeDetails, 2);
            form.Children.Add(CreateSectionHeader("BirthDetailIcon.png", lblBirthDateTimeDetails));

            lblDate = new Label();
            FrameDate = new Frame();
            txtDate = new CustomEntry
            {
                TextColor = Color.White,
                PlaceholderColor = Color.Gray,
                Placeholder = "Ex. 01 Jan 1980",
                Style = FindStyle("EntryTxt")
            };
            Grid.SetColumn(txtDate, 0);
            txtDate.Focused += txtDate_Focused;
            DatePicker = new Xamarin.Forms.DatePicker { IsVisible = false };
            DatePicker.Unfocused += DatePicker_Unfocused;
            form.Children.Add(CreateFieldRow(lblDate, FrameDate, CreateInputGrid("Smallcalender.png", txtDate, DatePicker)));

            lblDateValidate = CreateValidationLabel();
            form.Children.Add(lblDateValidate);

            lblTime = new Label();
            FrameTime = new Frame();
            txtTime = new CustomEntry
            {
                ClassId = "Time",
                TextColor = Color.White,
                PlaceholderColor = Color.Gray,
                Placeholder = "Ex. 2.30 PM",
                Style = FindStyle("EntryTxt")
            };
            Grid.SetColumn(txtTime, 0);
            txtTime.Focused += txtTime_Focused;
            BirthPicker = new TimePicker
            {
                IsVisible = false,
                Format = "T"
            };
            BirthPicker.Unfocused += TimePicker_Unfocused;
            form.Children.Add(CreateFieldRow(lblTime, FrameTime, CreateInputGrid("SmallTime.png", txtTime, BirthPicker)));

            lblTimeValidate = CreateValidationLabel();
            form.Children.Add(lblTimeValidate);

            btnSubmit = new Button
            {
                Margin = new Thickness(30, 20, 30, 20),
                TextColor = Color.White,
                BackgroundColor = AccentColor,
                Style = FindStyle("buttonStylePage")
            };
            Grid.SetRow(btnSubmit, 23);
            Grid.SetColumn(btnSubmit, 0);
            Grid.SetColumnSpan(btnSubmit, 2);
            btnSubmit.Clicked += btnSubmit_Clicked;
            form.Children.Add(btnSubmit);

            var scroll = new ScrollView
            {
                Padding = new Thickness(15, 15, 15, 40),
                Content = form
            };
            Grid.SetRow(scroll, 0);

            var body = new Grid { RowSpacing = 0 };
            body.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            body.Children.Add(scroll);

            var root = new Grid();
            root.Children.Add(body);

            Content = root;
        }

        /// <summary>
        /// Registers page styles in this view's own Resources. Bases such as LabelStyle and
        /// ButtonStyle are not added here, so FindStyle can only find them at application level; if
        /// absent, BasedOn is null.
        /// </summary>
        private void AddResources()
        {
            Resources.Add("LabelHeading", new Style(typeof(Label))
            {
                BasedOn = FindStyle("LabelStyle"),
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 20d },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.TextColorProperty, Value = Color.White },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand }
                }
            });

            Resources.Add("LabelSubHeading", new Style(typeof(Label))
            {
                BasedOn = FindStyle("LabelStyle"),
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 17d },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.TextColorProperty, Value = Color.White },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand }
                }
            });

            Resources.Add("LabelPage", new Style(typeof(Label))
            {
                BasedOn = FindStyle("LabelStyle"),
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 16d },
                    new Setter { Property = Label.TextColorProperty, Value = Color.White },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center }
                }
            });

            // The OrangeRed text colour here loses to the Red that CreateValidationLabel sets
            // directly, since a locally set value takes precedence over a style setter.
            Resources.Add("LabelValidatePage", new Style(typeof(Label))
            {
                BasedOn = FindStyle("LabelStyle"),
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 14d },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 5, 0, 5) },
                    new Setter { Property = Label.TextColorProperty, Value = Color.OrangeRed }
                }
            });

            Resources.Add("FrameBoxPageDir", new Style(typeof(Frame))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 40d },
                    new Setter { Property = Frame.CornerRadiusProperty, Value = 6f },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = FieldColor },
                    new Setter { Property = Frame.BorderColorProperty, Value = FieldBorderColor },
                    new Setter { Property = Frame.HasShadowProperty, Value = false },
                    new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0, 0) }
                }
            });

            Resources.Add("FrameBoxPage", new Style(typeof(Frame))
            {
                Setters =
                {
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
                    new Setter { Property = Frame.CornerRadiusProperty, Value = 4f },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = FieldColor },
                    new Setter { Property = Frame.BorderColorProperty, Value = FieldBorderColor },
                    new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0) },
                    new Setter { Property = Frame.HasShadowProperty, Value = true },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10, 0, 0) }
                }
            });

            Resources.Add("buttonStylePage", new Style(typeof(Button))
            {
                BasedOn = FindStyle("ButtonStyle"),
                Setters =
                {
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.EndAndExpand },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                }
            });
        }

        /// <summary>
        /// Returns null when neither dictionary holds the key, which leaves the target's Style
        /// unset; a non-Style value stored under the key makes the cast throw.
        /// </summary>
        private Style FindStyle(string key)
        {
            object value;
            // The short-circuit means a local style shadows an application style with the same
            // key.
            if (Resources.TryGetValue(key, out value) || Application.Current.Resources.TryGetValue(key, out value))
            {
                return (Style)value;
            }
            return null;
        }

        private StackLayout CreateSectionHeader(string iconSource, Label caption)
        {
            // Horizontal accent bar holding an icon and the caption; the caption Label is changed
            // in place, so the instance kept in the field is the one displayed.
            var header = new StackLayout
            {
                Margin = new Thickness(0, 20, 0, 10),
                BackgroundColor = AccentColor,
                Orientation = StackOrientation.Horizontal
            };
            header.Children.Add(new Image
            {
                Margin = new Thickness(10, 5, 5, 5),
                HeightRequest = 18,
                WidthRequest = 20,
                Aspect = Aspect.AspectFit,
                Source = iconSource,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            });
            caption.TextColor = Color.White;
            caption.Style = FindStyle("LabelSubHeading");
            header.Children.Add(caption);
            return header;
        }

        /// <summary>
        /// Places a caption and a framed input side by side; star widths 0.5 and 1 split the row
        /// 1:2, so a 300-unit row gives the caption 100 and the frame 200.
        /// </summary>
        private Grid CreateFieldRow(Label caption, Frame frame, Grid frameContent)
        {
            var row = new Grid();
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Grid.SetColumn(caption, 0);
            caption.TextColor = AccentColor;
            // SubTitle is not registered by AddResources, so it comes from application resources
            // or stays null.
            caption.Style = FindStyle("SubTitle");
            row.Children.Add(caption);

            // Frame appearance is set directly here rather than through the FrameBoxPage styles,
            // and the padding of 5 keeps the input off the rounded border.
            Grid.SetColumn(frame, 1);
            frame.CornerRadius = 4;
            frame.BorderColor = FieldBorderColor;
            frame.BackgroundColor = FieldColor;
            frame.HasShadow = false;
            frame.Padding = new Thickness(5, 0);
            frame.Content = frameContent;
            row.Children.Add(frame);

            return row;
        }

        /// <summary>
        /// Puts every input in column 0 and the icon in column 1; star widths 10 and 2 give the
        /// inputs five sixths, e.g. 240 and 48 on a 288-unit grid. Inputs passed together, such as
        /// an entry and its hidden picker, overlap in the same cell.
        /// </summary>
        private static Grid CreateInputGrid(string iconSource, params View[] inputs)
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            // Inputs keep whatever column the caller set; a child with no column set lands in
            // column 0.
            foreach (var input in inputs)
            {
                grid.Children.Add(input);
            }

            // A 5-unit height request plus 7 units of vertical margin keeps the icon small beside
            // the text.
            var icon = new Image
            {
                Source = iconSource,
                HeightRequest = 5,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(0, 7)
            };
            Grid.SetColumn(icon, 1);
            grid.Children.Add(icon);

            return grid;
        }

        /// <summary>
        /// Every name entry shows the placeholder Name; only the first-name entry gets ClassId
        /// FirstName, while the other three share Name, so ClassId alone does not tell middle, last
        /// and nick name apart.
        /// </summary>
        private CustomEntry CreateNameEntry(string classId, EventHandler<FocusEventArgs> unfocused)
        {
            var entry = new CustomEntry
            {
                ClassId = classId,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0),
                PlaceholderColor = Color.Gray,
                Placeholder = "Name",
                Style = FindStyle("EntryTxt")
            };
            Grid.SetColumn(entry, 0);
            // The caller's handler is attached here, so each name entry reports losing focus to
            // its own method.
            entry.Unfocused += unfocused;
            return entry;
        }

        private Label CreateValidationLabel()
        {
            // The 108 left margin indents the message, and the explicit Red overrides the style's
            // OrangeRed.
            var label = new Label
            {
                Margin = new Thickness(108, 0, 0, 0),
                IsVisible = false,
                TextColor = Color.Red,
                Style = FindStyle("LabelValidatePage")
            };
            Grid.SetColumn(label, 1);
            return label;
        }
    }
}
