/*
 * Builds and shows a retailer's cycle summary screen from several server calls. The constructor
 * first sends the user to the Login page if no retailer code is set. Otherwise it posts one async
 * lambda to the UI thread that fetches data through clsCommonDA and adds views to a single
 * StackLayout, top to bottom. The screen shows cycle totals, a four-column weekly grid,
 * remark/description rows, the items bought in the current cycle and a list of the items bought in
 * the current quarter. The finished layout is assigned to Content near the end of that lambda, and
 * the loading dialog is hidden at the end.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Net.Http;
using FenraRen.Models;
using FenraRen.Services;

using Plugin.XamJam.Screen.Abstractions;
using Plugin.XamJam.Screen;
using Xamarin.Essentials;
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;

namespace FenraRen
{
    /// <summary>
    /// A code-only page that inherits WaitingPage. All of its layout is built inside the
    /// constructor, and no other members are declared here.
    /// </summary>
    public class frmdailyUpdate : WaitingPage
    {
        /// <summary>
        /// Rows returned by Getrunning_cycle_dtl. The first element's DetailList feeds the weekly
        /// grid, and every element gives one REMARK/DESCRIPTION row further down.
        /// </summary>
        List<clsRunning_cycle_dtl_sum> itemlist = new List<clsRunning_cycle_dtl_sum>();
        /// <summary>
        /// Summary rows returned by Getrunning_cycle_sumV2. Only element 0 is read, for the five
        /// header labels.
        /// </summary>
        List<clsRunning_cycle_sum> itemlist1 = new List<clsRunning_cycle_sum>();

        /// <summary>
        /// Holds itemlist[0].DetailList while the weekly grid is filled. Each entry supplies the
        /// WK1 to WK4 texts of one grid row.
        /// </summary>
        List<clsRunning_cycle_dtl> myObjects = new List<clsRunning_cycle_dtl>();
        /// <summary>
        /// The single data-access object used for every server call on this page: the summary, the
        /// detail rows, both item lists and the activity log.
        /// </summary>
        clsCommonDA objclsCommonDA = new clsCommonDA();
        ViewCell TrackGiftCell = new ViewCell();
        /// <summary>
        /// The list for the current quarter's items. It is a field, so the async lambda can set its
        /// ItemsSource, template and row height before adding it to the layout.
        /// </summary>
        ListView listview = new ListView();


        /// <summary>
        /// Nothing is built synchronously. The page is returned at once with only its title and
        /// background, and the real content arrives later from the UI-thread lambda.
        /// </summary>
        public frmdailyUpdate()
        {
            // A missing or whitespace-only retailer code replaces the whole app's MainPage with
            // Login and returns early. Title, analytics and data loading are all skipped, because
            // every server call below needs Retailer_code.
            if (string.IsNullOrWhiteSpace(GlobalClass.Retailer_code))
            {
                App.Current.MainPage = new Login();
                return;
            }

            // Records an App Center Analytics event each time this page is constructed with a
            // valid retailer code.
            Analytics.TrackEvent("frmdailyUpdate Constructor");
            // Every resource string on this page is looked up with a CultureInfo built from
            // App.LanguagePreference. The texts therefore follow the app's own language setting
            // rather than the device culture.
            Title = FenraRen.Resx.AppResources.ResourceManager.GetString("WeeklyUpdate", new System.Globalization.CultureInfo(App.LanguagePreference));
            BackgroundColor = Color.White;
            BackgroundColor = Color.FromHex("#dee7ff");
            try
            {
                // Task.Run only moves the scheduling off the constructor. The background task
                // immediately posts the async lambda to the main thread, where all view creation
                // and property setting happen. Xamarin.Forms requires view creation and property
                // setting to run there.
                Task.Run(() =>
                {
                    // The lambda is async, so each await gives the UI thread back while a request
                    // is in flight. Because of that, the loading dialog stays responsive while the
                    // views are built piece by piece across the awaits.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Shows a modal loading indicator that stays up until a HideLoading call.
                        // Those calls are in the two offline branches and at the very end of this
                        // lambda.
                        UserDialogs.Instance.ShowLoading("Please Wait..");
 

                        // The outermost scroller. It becomes the page Content, and the whole
                        // StackLayout s scrolls vertically inside it.
                        ScrollView scrollMain = new ScrollView
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            Orientation = ScrollOrientation.Vertical
                        };
                        ContentPage p = new ContentPage();

                        // The main vertical stack with spacing 1 and a 10-unit margin. Every
                        // section is appended to it in display order, so the order of the
                        // s.Children.Add calls below is the on-screen order.
                        StackLayout s = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand, Spacing = 1, Margin = new Thickness(10), BackgroundColor = Color.White };

                        StackLayout sNameHeader = new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Spacing =0,
                            Padding= 0
                        };

                        // The header text is the localized "RetailerName" prefix, then the
                        // retailer name and the retailer code in brackets. For example, a name
                        // "ABC" and code "R1" produce the prefix followed by "ABC (R1)".
                        Label lblRetailer = new Label
                        {
                            Text = FenraRen.Resx.AppResources.ResourceManager.GetString("RetailerName", new System.Globalization.CultureInfo(App.LanguagePreference)) + GlobalClass.Retailer_name + " (" + GlobalClass.Retailer_code + ")",
                            Margin = new Thickness(5),
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            FontAttributes = FontAttributes.Bold,
                            FontSize = 13,
                            LineBreakMode = LineBreakMode.WordWrap
                        };
                        // A wrapper pinned to the top with a requested height of 25 holds the
                        // centered, bold retailer label.
                        StackLayout sretailerName = new StackLayout { VerticalOptions = LayoutOptions.Start, HeightRequest = 25 };
                        sretailerName.Children.Add(lblRetailer);
                        s.Children.Add(sretailerName);

                        // Collects the five cycle summary labels so they can be added to s as one
                        // block after the retailer name.
                        StackLayout sCurruntCycleDetl = new StackLayout();

                        // outG holds only the header row of the weekly table. innerG holds the
                        // data rows and is placed in the ScrollView sc, which puts it in its own
                        // scroll area under the headers.
                        Grid outG = new Grid();
                        ScrollView sc = new ScrollView();
                        Grid innerG = new Grid();
                        s.BackgroundColor = Color.White;


                        // Network access is checked before each of the first two server calls.
                        // Without Internet the loading dialog is hidden, a localized alert is
                        // awaited, and the lambda returns. Content is assigned only near the end,
                        // so the page then stays blank apart from its title.
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet )
                        {
                            itemlist1 = await objclsCommonDA.Getrunning_cycle_sumV2(GlobalClass.Retailer_code.ToString());
                        }
                        else
                        {
                            // The loading dialog is hidden before the alert is shown.
                            UserDialogs.Instance.HideLoading();
                            await DisplayAlert(FenraRen.Resx.AppResources.ResourceManager.GetString("Alert", new System.Globalization.CultureInfo(App.LanguagePreference)), FenraRen.Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new System.Globalization.CultureInfo(App.LanguagePreference)), FenraRen.Resx.AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                            return;
                        }
                        Label lblHeader = new Label();
                        Label lblHeader1 = new Label();
                        Label lblHeader2 = new Label();
                        Label lblHeader3 = new Label();
                        Label lblHeader4 = new Label();


                        // Application-wide resource dictionary. The named styles below are cast to
                        // Style when they are applied.
                        var reqstyles = Application.Current.Resources;

                        // All five header labels share the app style "ListLabelHeader".
                        lblHeader.Style= (Style)Application.Current.Resources["ListLabelHeader"];
                        lblHeader1.Style = (Style)Application.Current.Resources["ListLabelHeader"];
                        lblHeader2.Style = (Style)Application.Current.Resources["ListLabelHeader"];
                        lblHeader3.Style = (Style)Application.Current.Resources["ListLabelHeader"];
                        lblHeader4.Style = (Style)Application.Current.Resources["ListLabelHeader"];

                        // Each header is a localized prefix plus one field of itemlist1[0]. When
                        // the list is null or empty, every suffix becomes string.Empty and only
                        // the prefixes show. The cycle label joins the start and end dates with "
                        // to ".
                        lblHeader.Text = FenraRen.Resx.AppResources.ResourceManager.GetString("CurrentCycle", new System.Globalization.CultureInfo(App.LanguagePreference)) +
                        ((itemlist1 != null) && (itemlist1.Count > 0) ? itemlist1[0].cycle_start_dt + " to " + itemlist1[0].cycle_end_dt : string.Empty);
                        lblHeader1.Text = FenraRen.Resx.AppResources.ResourceManager.GetString("TotSecondarySales", new System.Globalization.CultureInfo(App.LanguagePreference)) + ((itemlist1 != null) && (itemlist1.Count > 0) ? itemlist1[0].sls_value : string.Empty);
                        lblHeader2.Text = FenraRen.Resx.AppResources.ResourceManager.GetString("EarnedPoints", new System.Globalization.CultureInfo(App.LanguagePreference)) + ((itemlist1 != null) && (itemlist1.Count > 0) ? itemlist1[0].Pts_up_to_dt : string.Empty);
                        lblHeader3.Text = FenraRen.Resx.AppResources.ResourceManager.GetString("BRILERELCumSales", new System.Globalization.CultureInfo(App.LanguagePreference)) + ((itemlist1 != null) && (itemlist1.Count > 0) ? itemlist1[0].BRILERELSalesValues : string.Empty);
                        lblHeader4.Text = "Purchases for Current Qtr: " + ((itemlist1 != null) && (itemlist1.Count > 0) ? itemlist1[0].PurCurrQtr : string.Empty);


                        // The labels go in as cycle, total secondary sales, BRILERELCumSales,
                        // earned points, then current-quarter purchases. lblHeader3 appears before
                        // lblHeader2.
                        sCurruntCycleDetl.Children.Add(lblHeader);
                        sCurruntCycleDetl.Children.Add(lblHeader1);
                        sCurruntCycleDetl.Children.Add(lblHeader3);
                        sCurruntCycleDetl.Children.Add(lblHeader2);
                        sCurruntCycleDetl.Children.Add(lblHeader4);


                        // Second connectivity check, this time before fetching the detail rows.
                        // The summary labels built above are still not attached to the page, so an
                        // offline result here also leaves the page blank.
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet )
                        {
                            itemlist = await objclsCommonDA.Getrunning_cycle_dtl(GlobalClass.Retailer_code.ToString());
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            await DisplayAlert(FenraRen.Resx.AppResources.ResourceManager.GetString("Alert", new System.Globalization.CultureInfo(App.LanguagePreference)), FenraRen.Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new System.Globalization.CultureInfo(App.LanguagePreference)), FenraRen.Resx.AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                            return;
                        }

                        // Both grids use the same background and a row spacing of 1. The
                        // background shows through the 1-unit gaps as thin lines between the white
                        // cells.
                        innerG.BackgroundColor = Color.FromHex("#dee7ff");
                        innerG.ColumnSpacing = 0;
                        innerG.RowSpacing = 1;

                        outG.BackgroundColor = Color.FromHex("#dee7ff");
                        outG.ColumnSpacing = 0;
                        outG.RowSpacing = 1;
                        // Four equal star columns in outG, matching the four in innerG, keep each
                        // WK header directly above its data column.
                        outG.ColumnDefinitions = new ColumnDefinitionCollection{
                         new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                         new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                         new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                         new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                     };

                        // Header cells WK1 to WK4 sit in row 0, columns 0 to 3, using the
                        // "GridHeaderLabel" style.
                        outG.Children.Add(new Label
                        {
                            Style = (Style)Application.Current.Resources["GridHeaderLabel"],
                            HorizontalTextAlignment = TextAlignment.Center,
                            BackgroundColor = Color.FromHex("#0065a5"),
                            Text = "WK1"
                        }, 0, 0);
                        outG.Children.Add(new Label
                        {
                            Style = (Style)Application.Current.Resources["GridHeaderLabel"],
                            HorizontalTextAlignment = TextAlignment.Center,
                            BackgroundColor = Color.FromHex("#0065a5"),
                            Text = "WK2"
                        }, 1, 0);
                        outG.Children.Add(new Label
                        {
                            Style = (Style)Application.Current.Resources["GridHeaderLabel"],
                            HorizontalTextAlignment = TextAlignment.Center,
                            BackgroundColor = Color.FromHex("#0065a5"),
                            Text = "WK3"
                        }, 2, 0);
                        outG.Children.Add(new Label
                        {
                            Style = (Style)Application.Current.Resources["GridHeaderLabel"],
                            HorizontalTextAlignment = TextAlignment.Center,
                            BackgroundColor = Color.FromHex("#0065a5"),
                            Text = "WK4"
                        }, 3, 0);
                        // The row collection is replaced after the headers were added at row 0.
                        // Grid places children by their attached row index, so the header labels
                        // remain in row 0.
                        outG.RowDefinitions = new RowDefinitionCollection();
                        // Same four equal star columns as outG, so the two grids line up column
                        // for column.
                        innerG.ColumnDefinitions = new ColumnDefinitionCollection {
                      new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                      new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                      new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                      new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                      };
                        innerG.RowDefinitions = new RowDefinitionCollection();
                        int i;
                        // The week rows are built only when itemlist has at least one element.
                        // Only the DetailList of the first element is used. For example, a
                        // DetailList of three entries gives grid rows 0, 1 and 2.
                        if ((itemlist !=null) && (itemlist.Count > 0))
                        {

                        myObjects = itemlist[0].DetailList;

                        // Each detail entry adds one Auto-height row and four white, centered
                        // "MediumLabel" cells in columns 0 to 3. The cells show that entry's WK1
                        // to WK4 values.
                        for (i = 0; i < myObjects.Count; i++)
                        {
                            innerG.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            innerG.Children.Add(new Label
                            {
                                Style = (Style)Application.Current.Resources["MediumLabel"],
                                HorizontalTextAlignment = TextAlignment.Center,
                                BackgroundColor = Color.White,
                                Text = myObjects[i].WK1
                            }, 0, i);
                            innerG.Children.Add(new Label
                            {
                                Style = (Style)Application.Current.Resources["MediumLabel"],
                                HorizontalTextAlignment = TextAlignment.Center,
                                BackgroundColor = Color.White,
                                Text = myObjects[i].WK2
                            }, 1, i);
                            innerG.Children.Add(new Label
                            {
                                Style = (Style)Application.Current.Resources["MediumLabel"],
                                HorizontalTextAlignment = TextAlignment.Center,
                                BackgroundColor = Color.White,
                                Text = myObjects[i].WK3
                            }, 2, i);
                            innerG.Children.Add(new Label
                            {
                                Style = (Style)Application.Current.Resources["MediumLabel"],
                                HorizontalTextAlignment = TextAlignment.Center,
                                BackgroundColor = Color.White,
                                Text = myObjects[i].WK4
                            }, 3, i);
                        }
                        }
                        // One more Auto row is added after the data rows, even when no data rows
                        // were added. It holds no children.
                        innerG.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        sc.Content = innerG;



                        // Shows the summary labels, then the week header grid, then the scrolling
                        // week data.
                        s.Children.Add(sCurruntCycleDetl);
                        s.Children.Add(outG);
                        s.Children.Add(sc);

                        // An empty 30-high stack that acts as vertical space before the multiplier
                        // section.
                        StackLayout sheader = new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.Fill,
                            Padding = new Thickness(0, 1, 0, 1),
                            HeightRequest = 30
                        };
                        s.Children.Add(sheader);
                        // The column unit is a third of the screen width from CrossScreen. With a
                        // 360-wide screen, columnWidth is 120. The heading stacks then request
                        // 480, the left cell of each row requests 360 and the right cell requests
                        // 120.
                        double columnWidth = CrossScreen.Current.Size.Width / 3;

                        StackLayout sGrid = new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 0,
                            Padding = 0
                        };

                        // A 30-high band styled "GridStack" that holds the localized
                        // "RangeMultiplier" heading.
                        StackLayout sGrid1 = new StackLayout
                        {
                            WidthRequest = columnWidth * 4,
                            HeightRequest = 30,
                            Spacing = 0,
                            Padding = 0,
                            Style = (Style)Application.Current.Resources["GridStack"]
                        };
                        // The heading text comes from the localized "RangeMultiplier" resource and
                        // uses the "GridHeaderLabel" style.
                        Label lblRangeMulti = new Label
                        {
                            Text = FenraRen.Resx.AppResources.ResourceManager.GetString("RangeMultiplier", new System.Globalization.CultureInfo(App.LanguagePreference)),
                            Style= (Style)Application.Current.Resources["GridHeaderLabel"]

                        };

                        sGrid1.Children.Add(lblRangeMulti);
                        sGrid.Children.Add(sGrid1);
                        s.Children.Add(sGrid);

                        // Every element of itemlist gives one two-cell row with REMARK on the left
                        // and DESCRIPTION on the right. These rows run in the same order as the
                        // list. A non-null but empty list adds no rows, but the Range heading
                        // above is still shown.
                        if (itemlist != null)
                        {
                            for (int j = 0; j < itemlist.Count; j++)
                            {
                                // Just before the third row (j == 2), a "FrequencyMultiplier"
                                // heading band is inserted. For a list of four items, rows 0 and 1
                                // sit under the Range heading and rows 2 and 3 under the Frequency
                                // heading. With fewer than three items, this heading never
                                // appears.
                                if (j == 2)
                                {
                                    StackLayout sGrid3 = new StackLayout
                                    {
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        Orientation = StackOrientation.Horizontal,
                                        Spacing = 0,
                                        Padding = 0
                                    };
                                    StackLayout sGrid2 = new StackLayout
                                    {
                                        WidthRequest = columnWidth * 4,
                                        HeightRequest = 30,
                                        Spacing = 0,
                                        Padding = 0,
                                        Style = (Style)Application.Current.Resources["GridStack"]
                                    };
                                    Label lblFreqMulti = new Label
                                    {
                                        Text = FenraRen.Resx.AppResources.ResourceManager.GetString("FrequencyMultiplier", new System.Globalization.CultureInfo(App.LanguagePreference)),
                                        Style= (Style)Application.Current.Resources["GridHeaderLabel"]
                                    };

                                    sGrid2.Children.Add(lblFreqMulti);
                                    sGrid3.Children.Add(sGrid2);
                                    s.Children.Add(sGrid3);
                                }


                                // The horizontal container for one row. Its background is set
                                // below by the row's parity.
                                StackLayout sGridcontainer = new StackLayout
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Orientation = StackOrientation.Horizontal,
                                    Spacing = 0,
                                    Padding = 0,
                                    
                                };
                                // The left cell requests three column units and the right cell
                                // one. This gives roughly a 3:1 split between REMARK and
                                // DESCRIPTION before FillAndExpand shares out the remaining space.
                                StackLayout sGridcontainerlefttemp = new StackLayout
                                {
                                    WidthRequest = columnWidth * 3,
                                    HeightRequest = 30,
                                    Spacing = 0,
                                    Padding = 0
                                };
                                StackLayout sGridcontainerleft = sGridcontainerlefttemp;
                                sGridcontainerleft.HorizontalOptions = LayoutOptions.FillAndExpand;
                                sGridcontainerleft.VerticalOptions = LayoutOptions.CenterAndExpand;

                                // The left cell shows REMARK at font size 12, aligned to the
                                // start.
                                Label labelleft = new Label
                                {
                                    Text = itemlist[j].REMARK.ToString(),
                                };

                                labelleft.Text = itemlist[j].REMARK.ToString();
                                labelleft.FontSize = 12;
                                labelleft.HorizontalTextAlignment = TextAlignment.Start;
                                sGridcontainerleft.Children.Add(labelleft);
                                // The right cell requests one column unit and shows DESCRIPTION
                                // centered at font size 12.
                                StackLayout sGridcontainerRighttemp = new StackLayout
                                {
                                    WidthRequest = columnWidth,
                                    HeightRequest = 30,
                                    Spacing = 0,
                                    Padding = 0
                                };
                                StackLayout sGridcontainerRight = sGridcontainerRighttemp;
                                sGridcontainerRight.HorizontalOptions = LayoutOptions.FillAndExpand;
                                sGridcontainerRight.VerticalOptions = LayoutOptions.CenterAndExpand;
                                Label labelright = new Label
                                {
                                    Text = itemlist[j].DESCRIPTION.ToString(),
                                }; ;
                                labelright.FontSize = 12;
                                labelright.HorizontalTextAlignment = TextAlignment.Center;
                                sGridcontainerRight.Children.Add(labelright);

                               
                                // Zebra striping by index. Even j (0, 2, …) gets #DBDBDB and odd j
                                // gets #F4F4F4. The text color is #37474F in both cases.
                                if ((j % 2) == 0)//even row
                                {
                                    sGridcontainer.BackgroundColor = Color.FromHex("#DBDBDB");
                                    labelleft.TextColor = Color.FromHex("#37474F");
                                    labelright.TextColor = Color.FromHex("#37474F");
                                }
                                else
                                {
                                    sGridcontainer.BackgroundColor = Color.FromHex("#F4F4F4");
                                    labelleft.TextColor = Color.FromHex("#37474F");
                                    labelright.TextColor = Color.FromHex("#37474F");
                                }
                                sGridcontainer.Children.Add(sGridcontainerleft);
                                sGridcontainer.Children.Add(sGridcontainerRight);

                                s.Children.Add(sGridcontainer);
                            }

                        }

                        // A 20-high white spacer that separates the multiplier rows from the item
                        // sections.
                        StackLayout sempty = new StackLayout
                        {
                            HeightRequest = 20,
                            Spacing = 0,
                            Padding = 0,
                            BackgroundColor = Color.White,
                            HorizontalOptions = LayoutOptions.FillAndExpand
                        };
                        s.Children.Add(sempty);

                        // Scroll area for the current-cycle item grid gridDtl. It is added after
                        // gridHeader, so the header stays outside it.
                        ScrollView scitem = new ScrollView
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            Orientation = ScrollOrientation.Vertical
                        };

                        // The current-cycle item rows. Its bottom margin of 10 separates it from
                        // the quarter banner that follows.
                        Grid gridDtl = new Grid();
                        gridDtl.HorizontalOptions = LayoutOptions.FillAndExpand;
                        gridDtl.VerticalOptions = LayoutOptions.FillAndExpand;
                        gridDtl.Margin = new Thickness(0, 0, 0, 10);


                        // A 30-high "GridStack" banner with the fixed text "Item Purchased in
                        // Current Cycle." It heads the cycle item table.
                        StackLayout scurrqtrcyclelbl = new StackLayout
                        {
                            HeightRequest = 30,
                            Spacing = 0,
                            Padding = 0,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Style = (Style)Application.Current.Resources["GridStack"]
                        };
                        Label lblcurrqtrcyclelbl = new Label
                        {
                            Text = "Item Purchased in Current Cycle.",
                            TextColor = Color.White,
                            FontAttributes = FontAttributes.Bold,
                            FontSize = 12,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalTextAlignment = TextAlignment.Center

                        };

                        scurrqtrcyclelbl.Children.Add(lblcurrqtrcyclelbl);


                        s.Children.Add(scurrqtrcyclelbl);



                        // Header row for the current-cycle items, kept in a separate grid from the
                        // data rows in gridDtl.
                        Grid gridHeader = new Grid();
                        gridHeader.BackgroundColor = Color.White;
                        gridHeader.ColumnSpacing = 1;
                        gridHeader.RowSpacing = 1;
                        // Fixed widths of 40 for the serial number and 70 for the item code, with
                        // the item name taking the rest. gridDtl and gridcurrqtrHeader use the
                        // same three definitions, so their columns line up.
                        gridHeader.ColumnDefinitions = new ColumnDefinitionCollection
                        {
                            new ColumnDefinition { Width = 40 },      //srno
                            new ColumnDefinition { Width = 70 },       //itemcode
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }  //itemname
                        };

                        gridHeader.Children.Add(new Label
                        {
                            BackgroundColor = Color.LightGray,
                            TextColor = Color.Black,
                            FontAttributes = FontAttributes.Bold,
                            HorizontalTextAlignment = TextAlignment.Center,
                            FontSize = Device.GetNamedSize(NamedSize.Small, this),
                            Text = "Sr No."
                        }, 0, 0);

                        gridHeader.Children.Add(new Label
                        {
                            BackgroundColor = Color.LightGray,
                            TextColor = Color.Black,
                            FontAttributes = FontAttributes.Bold,
                            HorizontalTextAlignment = TextAlignment.Center,
                            FontSize = Device.GetNamedSize(NamedSize.Small, this),
                            Text = "Item Code"
                        }, 1, 0);

                        gridHeader.Children.Add(new Label
                        {
                            BackgroundColor = Color.LightGray,
                            TextColor = Color.Black,
                            FontAttributes = FontAttributes.Bold,
                            HorizontalTextAlignment = TextAlignment.Center,
                            FontSize = Device.GetNamedSize(NamedSize.Small, this),
                            Text = "Item Name"
                        }, 2, 0);

                        s.Children.Add(gridHeader);

                        // White background with spacing 1 between the 40, 70 and star columns,
                        // matching gridHeader.
                        gridDtl.BackgroundColor = Color.White;
                        gridDtl.ColumnSpacing = 1;
                        gridDtl.RowSpacing = 1;
                        gridDtl.ColumnDefinitions = new ColumnDefinitionCollection
                        {
                            new ColumnDefinition { Width = 40 },      //srno
                            new ColumnDefinition { Width = 70 },       //itemcode
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }  //itemname
                        };

                        // Current-cycle items for the retailer. These calls are not preceded by a
                        // connectivity check.
                        List<clsConsistentRetailer> ListConsistentRetailer = new List<clsConsistentRetailer>();
                        ListConsistentRetailer = await objclsCommonDA.getCurrCycleSKUDtl(GlobalClass.Retailer_code.ToString());

                        List<clsConsistentRetailer> ListCurrQtrComsistentSKU = new List<clsConsistentRetailer>();
                        // Current-quarter items. They are shown through listview rather than a
                        // grid.
                        ListCurrQtrComsistentSKU = await objclsCommonDA.getCurrQtrCycleSKUDtl(GlobalClass.Retailer_code.ToString());

                        // The ListView gets an ObservableCollection copied from the result. A null
                        // or empty result gives an empty collection instead, so ItemsSource is
                        // never null here.
                        listview.ItemsSource = ListCurrQtrComsistentSKU != null && ListCurrQtrComsistentSKU.Count > 0
                                ? new System.Collections.ObjectModel.ObservableCollection<clsConsistentRetailer>(ListCurrQtrComsistentSKU)
                                : new System.Collections.ObjectModel.ObservableCollection<clsConsistentRetailer>();

                        // HasUnevenRows is false, so every row has the fixed height of 20 and the
                        // cell's own size is ignored.
                        listview.RowHeight = 20;
                        listview.HasUnevenRows = false;
                        // Each row is created from the CurrQtrSKUCell view cell type, and its
                        // bindings come from that cell class.
                        listview.ItemTemplate = new DataTemplate(typeof(FenraRen.ViewCells.CurrQtrSKUCell));
                        #region "For Current Qtr Comsitents SKUs"
                        // Banner for the quarter section. It is built here but added to s only
                        // after the cycle grid, to keep the on-screen order.
                        StackLayout scurrqtrcycle = new StackLayout
                        {
                            HeightRequest = 30,
                            Spacing = 0,
                            Padding = 0,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Style= (Style)Application.Current.Resources["GridStack"]
                        };
                        Label lblcurrqtrcycle = new Label
                        {
                            Text = "Item Purchased in Current Quarter",
                            TextColor = Color.White,
                            FontAttributes = FontAttributes.Bold,
                            FontSize = 12,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalTextAlignment = TextAlignment.Center

                        };

                        scurrqtrcycle.Children.Add(lblcurrqtrcycle);

                        // Header row for the quarter list, with the same 40/70/star columns as the
                        // cycle header.
                        Grid gridcurrqtrHeader = new Grid();
                        gridcurrqtrHeader.BackgroundColor = Color.White;
                        gridcurrqtrHeader.ColumnSpacing = 1;
                        gridcurrqtrHeader.RowSpacing = 1;
                        gridcurrqtrHeader.ColumnDefinitions = new ColumnDefinitionCollection
                        {
                            new ColumnDefinition { Width = 40 },      //srno
                            new ColumnDefinition { Width = 70 },       //itemcode
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }  //itemname
                        };

                        gridcurrqtrHeader.Children.Add(new Label
                        {
                            BackgroundColor = Color.LightGray,
                            TextColor = Color.Black,
                            FontAttributes = FontAttributes.Bold,
                            HorizontalTextAlignment = TextAlignment.Center,
                            FontSize = Device.GetNamedSize(NamedSize.Small, this),
                            Text = "Sr No."
                        }, 0, 0);

                        gridcurrqtrHeader.Children.Add(new Label
                        {
                            BackgroundColor = Color.LightGray,
                            TextColor = Color.Black,
                            FontAttributes = FontAttributes.Bold,
                            HorizontalTextAlignment = TextAlignment.Center,
                            FontSize = Device.GetNamedSize(NamedSize.Small, this),
                            Text = "Item Code"
                        }, 1, 0);

                        gridcurrqtrHeader.Children.Add(new Label
                        {
                            BackgroundColor = Color.LightGray,
                            TextColor = Color.Black,
                            FontAttributes = FontAttributes.Bold,
                            HorizontalTextAlignment = TextAlignment.Center,
                            FontSize = Device.GetNamedSize(NamedSize.Small, this),
                            Text = "Item Name"
                        }, 2, 0);

                        // The cycle grid's rows are created only when the result is not null. An
                        // empty list gives no data rows but still one trailing Auto row.
                        int k;
                        gridDtl.RowDefinitions = new RowDefinitionCollection();
                        if (ListConsistentRetailer != null)
                        {

                            for (k = 0; k < ListConsistentRetailer.Count; k++)
                            {
                                gridDtl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                // Column 0 shows the 1-based serial number. Row k displays k + 1,
                                // so the first item shows "1".
                                gridDtl.Children.Add(new Label
                                {
                                    BackgroundColor = Color.White,
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.None,
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    FontSize = Device.GetNamedSize(NamedSize.Small, this),
                                    Text = Convert.ToString(k + 1)
                                }, 0, k);
                                // Column 1 shows COL1 aligned to the start, and column 2 below
                                // shows COL2.
                                gridDtl.Children.Add(new Label
                                {
                                    BackgroundColor = Color.White,
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.None,
                                    HorizontalTextAlignment = TextAlignment.Start,
                                    FontSize = Device.GetNamedSize(NamedSize.Small, this),
                                    Text = ListConsistentRetailer[k].COL1.ToString()
                                }, 1, k);
                                gridDtl.Children.Add(new Label
                                {
                                    BackgroundColor = Color.White,
                                    TextColor = Color.Black,
                                    FontAttributes = FontAttributes.None,
                                    HorizontalTextAlignment = TextAlignment.Start,
                                    FontSize = Device.GetNamedSize(NamedSize.Small, this),
                                    Text = ListConsistentRetailer[k].COL2.ToString()
                                }, 2, k);
                            }
                            // One more empty Auto row is added after the item rows.
                            gridDtl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        }

                        // The cycle grid goes inside its own ScrollView, which is added below the
                        // cycle header.
                        scitem.Content = gridDtl;
                        s.Children.Add(scitem);

                        // The quarter banner, quarter header and ListView come last, after the
                        // cycle item section.
                        s.Children.Add(scurrqtrcycle);
                        s.Children.Add(gridcurrqtrHeader);
                        s.Children.Add(listview);

                        #endregion

                        // The full layout becomes the page Content only here. Until this line
                        // runs, the page shows just its title and background color.
                        scrollMain.Content = s;
                        Content = scrollMain;

                        // With Internet available, an activity entry is sent with the device type,
                        // the screen name "Daily Update", the retailer code and the device Id. It
                        // is sent after the content is already visible.
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet )
                        {
                            await objclsCommonDA.brilerel_user_activity_log(GlobalClass.deviceType, "Daily Update", GlobalClass.Retailer_code, Plugin.DeviceInfo.CrossDeviceInfo.Current.Id);
                        }

                        // This is where the loading dialog is hidden once the page is complete.
                        UserDialogs.Instance.HideLoading();
                    });




                });
            }
            catch(HttpRequestException)
            {
                // Shows the same localized connection alert as the offline branches. It is not
                // awaited, since a constructor cannot use await.
                DisplayAlert(FenraRen.Resx.AppResources.ResourceManager.GetString("Alert", new System.Globalization.CultureInfo(App.LanguagePreference)), FenraRen.Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new System.Globalization.CultureInfo(App.LanguagePreference)), FenraRen.Resx.AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
            }
            catch (Exception ex)
            {
                // Other exceptions reaching this handler are passed to ErrorHandle.addError. The
                // call includes the source, the message, a context string naming this constructor,
                // the HResult and the retailer code.
                ErrorHandle objErrorHandle = new ErrorHandle();
                objErrorHandle.addError(ex.Source, ex.Message, "Error in frmdailyUpdate Class in Constructor", ex.HResult, null, GlobalClass.Retailer_code,"I");
            }
        }


    }
}
