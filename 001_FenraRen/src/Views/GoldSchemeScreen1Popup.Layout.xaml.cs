/*
 * Builds the Gold Club welcome popup in code instead of from XAML. InitializeComponent sets a new
 * club view model as the binding context. It then stacks a logo, welcome text, two bonus
 * descriptions with info buttons, a benefits comparison grid, two choice buttons and a brochure
 * link inside three nested rounded frames, with the outer frame in PopupColor.
 */
#pragma warning disable CA1416 // Validate platform compatibility

using Rg.Plugins.Popup.Pages;
using FenraRen.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    public partial class GoldSchemeScreen1Popup : PopupPage
    {
        StackLayout QuarterBonus, RangeBonus;
        Button ContinuewithGoldButton, UpgradetoPlatinumButton;
        /// <summary>
        /// Header cells, the full-width Club Benefits row and the outer frame share these colours.
        /// </summary>
        private static readonly Color HeaderColor = Color.FromHex("#2D68C4");
        private static readonly Color SectionColor = Color.FromHex("#B0C4DE");
        private static readonly Color PopupColor = Color.FromHex("#94B0DA");

        /// <summary>
        /// Each info button sits in a RelativeLayout over its bonus text. It is placed at 36%
        /// (quarter) or 60% (range) of the text's width and raised by 20% of its height, so it
        /// follows the text when the text resizes. The two bonus layouts are kept in the
        /// QuarterBonus and RangeBonus fields.
        /// </summary>
        private void InitializeComponent()
        {
            BindingContext = new BRILEREL3ClubViewModel();

            double smallSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            double microSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

            var logoImage = new Image
            {
                Source = "BRILEREL_NewLogo",
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            var bodyLayout = new StackLayout { Orientation = StackOrientation.Vertical };

            bodyLayout.Children.Add(new Label
            {
                Text = "Dear Retailer,",
                FontSize = smallSize,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            });

            bodyLayout.Children.Add(new Label
            {
                Text = "BRILEREL 3.0 is here!",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            });

            bodyLayout.Children.Add(new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = "It gives us great pleasure to welcome you to the esteemed ", TextColor = Color.Black, FontSize = smallSize },
                        new Span { Text = "Gold Club", TextColor = Color.Red, FontSize = smallSize, FontAttributes = FontAttributes.Bold },
                        new Span { Text = ".", TextColor = Color.Black, FontSize = smallSize }
                    }
                }
            });

            bodyLayout.Children.Add(new Label
            {
                Text = "Congratulations!",
                FontSize = smallSize,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            });

            bodyLayout.Children.Add(new Label
            {
                Text = "Now, Buy More Earn More:",
                Margin = new Thickness(0, 10, 0, 0),
                FontSize = smallSize,
                FontAttributes = FontAttributes.Bold,
                TextDecorations = TextDecorations.Underline,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            });

            bodyLayout.Children.Add(new Label
            {
                Text = "Introducing your Bonus Multipliers on BRILEREL Basic Pts:",
                FontSize = smallSize,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            });

            var quarterBonusContainer = new RelativeLayout { Padding = new Thickness(0, 15, 0, 5) };
            QuarterBonus = new StackLayout();
            QuarterBonus.Children.Add(new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = "Quarter Bonus  : ", TextColor = Color.Black, FontSize = smallSize, FontAttributes = FontAttributes.Bold },
                        new Span { Text = "Achieve up to 50% bonus multiplier on target fulfilment", TextColor = Color.Black, FontSize = smallSize }
                    }
                }
            });
            quarterBonusContainer.Children.Add(QuarterBonus, (Constraint)null);
            var quarterBonusInfoButton = new ImageButton { Source = "i_icon", HeightRequest = 15 };
            quarterBonusInfoButton.Clicked += QuarterBonusInfoCicked;
            var quarterBonusLayout = QuarterBonus;
            quarterBonusContainer.Children.Add(quarterBonusInfoButton,
                Constraint.RelativeToView(quarterBonusLayout, (parent, view) => view.Width * 0.36),
                Constraint.RelativeToView(quarterBonusLayout, (parent, view) => view.Height * -0.2));
            bodyLayout.Children.Add(quarterBonusContainer);

            var rangeBonusContainer = new RelativeLayout { Padding = new Thickness(0, 5, 0, 5) };
            RangeBonus = new StackLayout();
            RangeBonus.Children.Add(new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = "Range & Frequency Bonuses  : ", TextColor = Color.Black, FontSize = smallSize, FontAttributes = FontAttributes.Bold },
                        new Span { Text = "Achieve defined slabs and get additional bonus points", TextColor = Color.Black, FontSize = smallSize }
                    }
                }
            });
            rangeBonusContainer.Children.Add(RangeBonus, (Constraint)null);
            var rangeBonusInfoButton = new ImageButton { Source = "i_icon", HeightRequest = 15 };
            rangeBonusInfoButton.Clicked += RangeBonusInfoCicked;
            var rangeBonusLayout = RangeBonus;
            rangeBonusContainer.Children.Add(rangeBonusInfoButton,
                Constraint.RelativeToView(rangeBonusLayout, (parent, view) => view.Width * 0.6),
                Constraint.RelativeToView(rangeBonusLayout, (parent, view) => view.Height * -0.2));
            bodyLayout.Children.Add(rangeBonusContainer);

            bodyLayout.Children.Add(new Label
            {
                Text = "As a Gold Club member, your other benefits are:",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            });

            bodyLayout.Children.Add(CreateBenefitsGrid());

            bodyLayout.Children.Add(new Label
            {
                Text = "You can earn more & receive more benefits by upgrading to Platinum Club",
                Margin = new Thickness(0, 10, 0, 0),
                FontSize = smallSize,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            });

            double buttonFontSize = Device.GetNamedSize(NamedSize.Default, typeof(Button));
            var buttonLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };

            ContinuewithGoldButton = new Button
            {
                Margin = new Thickness(0, 10, 20, 0),
                Text = "Continue with Gold",
                BackgroundColor = Color.White,
                BorderColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                FontSize = buttonFontSize,
                BorderWidth = 0.7,
                TextColor = Color.Black,
                CornerRadius = 5,
                WidthRequest = 120
            };
            ContinuewithGoldButton.Clicked += OnContinuewithGoldButtonClicked;
            buttonLayout.Children.Add(ContinuewithGoldButton);

            UpgradetoPlatinumButton = new Button
            {
                Margin = new Thickness(0, 10, 0, 0),
                Text = "Upgrade to Platinum",
                BackgroundColor = Color.YellowGreen,
                BorderColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                FontSize = buttonFontSize,
                BorderWidth = 1,
                TextColor = Color.White,
                CornerRadius = 5,
                WidthRequest = 120
            };
            UpgradetoPlatinumButton.Clicked += OnUpgradetoPlatinumButtonClicked;
            buttonLayout.Children.Add(UpgradetoPlatinumButton);

            bodyLayout.Children.Add(buttonLayout);

            var brochureLabel = new Label
            {
                Text = "View BRILEREL Brochure",
                Margin = new Thickness(0, 10, 0, 0),
                FontSize = microSize,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            };
            var brochureTap = new TapGestureRecognizer();
            brochureTap.Tapped += viewBRILERELBrochureTapped;
            brochureLabel.GestureRecognizers.Add(brochureTap);
            bodyLayout.Children.Add(brochureLabel);

            var pageLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            pageLayout.Children.Add(logoImage);
            pageLayout.Children.Add(bodyLayout);
            pageLayout.Children.Add(new Label
            {
                Text = "*T&C Apply",
                FontSize = microSize,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.EndAndExpand,
                TextColor = Color.Black
            });

            var scrollView = new ScrollView { Content = pageLayout };

            var innerFrame = new Frame
            {
                CornerRadius = 50,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderColor = Color.Black,
                Content = scrollView
            };

            var middleFrame = new Frame
            {
                CornerRadius = 50,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderColor = Color.Black,
                Padding = new Thickness(4),
                Content = innerFrame
            };

            var outerFrame = new Frame
            {
                CornerRadius = 50,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = PopupColor,
                BorderColor = Color.Black,
                Padding = new Thickness(10),
                Content = middleFrame
            };

            Content = outerFrame;
        }

        /// <summary>
        /// Builds a table of three columns and eleven rows with widths 2:1:1 (feature, Gold,
        /// Platinum). The black grid background shows through the 1-unit spacing between white
        /// cells to draw the inner lines. 1-unit margins on edge cells draw the outer border:
        /// left-column cells get a left margin, right-column cells a right margin and last-row
        /// cells a bottom margin.
        /// </summary>
        private Grid CreateBenefitsGrid()
        {
            var grid = new Grid
            {
                BackgroundColor = Color.Black,
                ColumnSpacing = 1,
                RowSpacing = 1
            };

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Row 0 holds the headers, rows 1–5 the multipliers, row 6 the section title and rows
            // 7–10 the club benefits, making 11 rows in all.
            for (int row = 0; row < 11; row++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            grid.Children.Add(CreateHeaderCell("BRILEREL 3.0 Multiplier", 0, new Thickness(1, 1, 0, 0)));
            grid.Children.Add(CreateHeaderCell("Gold", 1, new Thickness(0, 1, 0, 0)));
            grid.Children.Add(CreateHeaderCell("Platinum", 2, new Thickness(0, 1, 1, 0)));

            grid.Children.Add(CreateBenefitLabel("Annual Bonus", 1, new Thickness(1, 0, 0, 0)));
            grid.Children.Add(CreateBenefitLabel("Quarter Bonus", 2, new Thickness(1, 0, 0, 0)));
            grid.Children.Add(CreateBenefitLabel("Range Bonus", 3, new Thickness(1, 0, 0, 0)));
            grid.Children.Add(CreateBenefitLabel("Frequency Bonus", 4, new Thickness(1, 0, 0, 0)));
            grid.Children.Add(CreateBenefitLabel("BRILEREL Basic Points", 5, new Thickness(1, 0, 0, 0)));

            // This row spans all three columns in the section colour and splits the table in two.
            // Because it touches the right edge, it needs a right margin of 1.
            var clubBenefitsLabel = CreateBenefitLabel("Club Benefits", 6, new Thickness(1, 0, 1, 0));
            clubBenefitsLabel.BackgroundColor = SectionColor;
            clubBenefitsLabel.HorizontalTextAlignment = TextAlignment.Center;
            Grid.SetColumnSpan(clubBenefitsLabel, 3);
            grid.Children.Add(clubBenefitsLabel);

            grid.Children.Add(CreateBenefitLabel("Priority Access in visibility", 7, new Thickness(1, 0, 0, 0)));
            grid.Children.Add(CreateBenefitLabel("Digital Subscription", 8, new Thickness(1, 0, 0, 0)));
            grid.Children.Add(CreateBenefitLabel("Priority Promoter", 9, new Thickness(1, 0, 0, 0)));
            grid.Children.Add(CreateBenefitLabel("Personalized Engagement", 10, new Thickness(1, 0, 0, 1)));

            // Gold column: Annual Bonus and rows 8–10 are blank cells and the rest are checkmarks.
            // Row 7 also carries a hashtag icon button.
            grid.Children.Add(CreateEmptyCell(1, new Thickness(0)));
            grid.Children.Add(CreateCheckmark(1, 2, new Thickness(0)));
            grid.Children.Add(CreateCheckmark(1, 3, new Thickness(0)));
            grid.Children.Add(CreateCheckmark(1, 4, new Thickness(0)));
            grid.Children.Add(CreateCheckmark(1, 5, new Thickness(0)));
            grid.Children.Add(CreateCheckmarkWithIcon(1, 7, new Thickness(0), "hashtag", HashtagCicked));
            grid.Children.Add(CreateEmptyCell(8, new Thickness(0)));
            grid.Children.Add(CreateEmptyCell(9, new Thickness(0)));
            grid.Children.Add(CreateEmptyCell(10, new Thickness(0, 0, 0, 1)));

            // Platinum column: every row except 6 gets a checkmark. Rows 7–10 add an icon button,
            // each with its own handler.
            grid.Children.Add(CreateCheckmark(2, 1, new Thickness(0, 0, 1, 0)));
            grid.Children.Add(CreateCheckmark(2, 2, new Thickness(0, 0, 1, 0)));
            grid.Children.Add(CreateCheckmark(2, 3, new Thickness(0, 0, 1, 0)));
            grid.Children.Add(CreateCheckmark(2, 4, new Thickness(0, 0, 1, 0)));
            grid.Children.Add(CreateCheckmark(2, 5, new Thickness(0, 0, 1, 0)));
            grid.Children.Add(CreateCheckmarkWithIcon(2, 7, new Thickness(0, 0, 1, 0), "hashtag", HashtagCicked));
            grid.Children.Add(CreateCheckmarkWithIcon(2, 8, new Thickness(0, 0, 1, 0), "asterisk", AsteriskCicked));
            grid.Children.Add(CreateCheckmarkWithIcon(2, 9, new Thickness(0, 0, 1, 0), "hashtag", HashtagCicked));
            grid.Children.Add(CreateCheckmarkWithIcon(2, 10, new Thickness(0, 0, 1, 1), "at_sign", at_signCicked));

            return grid;
        }

        /// <summary>
        /// Header cells always go in row 0 of the given column.
        /// </summary>
        private static Label CreateHeaderCell(string text, int column, Thickness margin)
        {
            var label = new Label
            {
                Text = text,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = HeaderColor,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = margin,
                Padding = new Thickness(3)
            };
            Grid.SetColumn(label, column);
            Grid.SetRow(label, 0);
            return label;
        }

        /// <summary>
        /// Feature names always go in column 0; the row number selects which feature.
        /// </summary>
        private static Label CreateBenefitLabel(string text, int row, Thickness margin)
        {
            var label = new Label
            {
                Text = text,
                HorizontalOptions = LayoutOptions.Fill,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Color.Black,
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = margin,
                Padding = new Thickness(3)
            };
            Grid.SetColumn(label, 0);
            Grid.SetRow(label, row);
            return label;
        }

        /// <summary>
        /// Empty cells are placed only in column 1, so they act as Gold's blank cells. Their white
        /// background covers the black grid behind them.
        /// </summary>
        private static Label CreateEmptyCell(int row, Thickness margin)
        {
            var label = new Label
            {
                Text = "",
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                Padding = new Thickness(3),
                Margin = margin
            };
            Grid.SetColumn(label, 1);
            Grid.SetRow(label, row);
            return label;
        }

        /// <summary>
        /// A checkmark of fixed 25-unit height with a white background, so that it covers the
        /// grid's black in its cell.
        /// </summary>
        private static Image CreateCheckmark(int column, int row, Thickness margin)
        {
            var image = new Image
            {
                Source = "Right_Checkmark",
                BackgroundColor = Color.White,
                Aspect = Aspect.AspectFit,
                HeightRequest = 25,
                Margin = margin
            };
            Grid.SetColumn(image, column);
            Grid.SetRow(image, row);
            return image;
        }

        /// <summary>
        /// The white StackLayout fills the cell. The checkmark centres in the remaining space, and
        /// the icon button takes the given click handler, so one helper serves every icon kind.
        /// </summary>
        private static StackLayout CreateCheckmarkWithIcon(int column, int row, Thickness margin, string iconSource, EventHandler clicked)
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                Margin = margin
            };
            Grid.SetColumn(layout, column);
            Grid.SetRow(layout, row);

            layout.Children.Add(new Image
            {
                Source = "Right_Checkmark",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 25
            });

            var iconButton = new ImageButton
            {
                Source = iconSource,
                HeightRequest = 20,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            iconButton.Clicked += clicked;
            layout.Children.Add(iconButton);

            return layout;
        }
    }
}
