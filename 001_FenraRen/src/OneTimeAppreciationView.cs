/*
 * Shows a retailer's one-time gift catalogue as a two-column grid of cards, comparing each gift's
 * point cost with the retailer's cumulative points. The constructor only checks login and
 * connectivity and sets the toolbar and title, while OnAppearing fetches the gift list, the
 * claimed gifts and the cumulative points before building any card. RenderItemGrid reads the
 * claimedGifts and cummulativePoints fields, so it must run only after OnAppearing has filled
 * them. Each card's button carries its gift data as one '$'-separated CommandParameter string,
 * which ViewGift_Clicked splits into GlobalClass fields before opening the product details page.
 */
using FenraRen.Services;
using BRILEREL.JSONRootObjects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using FenraRen.Resx;
using Acr.UserDialogs;
using Plugin.XamJam.Screen;
using FFImageLoading.Forms;
using Microsoft.AppCenter.Analytics;
using Plugin.DeviceInfo;

namespace FenraRen
{
    public class OneTimeAppreciationView : WaitingPage
    {
        /// <summary>
        /// Cumulative points as returned by the service. OnAppearing replaces blank values with "0"
        /// before any card is rendered.
        /// </summary>
        private string cummulativePoints;
        private CustomLabel lblRequiredPoints;
        private clsCommonDA objCommonDA = new clsCommonDA();
        /// <summary>
        /// Gifts the service reports as already claimed by this retailer. Matched by ITM_CD when
        /// deciding each card's Y/N flag.
        /// </summary>
        private List<clsBRILEREL_gift_master> claimedGifts;
        public OneTimeAppreciationView()
        {
            // Without a retailer code the app's main page is swapped for Login, and no toolbar,
            // title or offline view is set up here.
            if(string.IsNullOrWhiteSpace(GlobalClass.Retailer_code))
            {
                Application.Current.MainPage = new Login();
            }
            else
            {
                Analytics.TrackEvent("Redemption Constructor");
            try
            {
                // Offline: the page shows only a Retry button above a localized message. The cart
                // toolbar item and title are not added in this case.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    StackLayout stack = new StackLayout();
                    stack.HorizontalOptions = LayoutOptions.CenterAndExpand;

                    Label label = new Label()
                    {
                        Text = AppResources.ResourceManager.GetString("Pleasecheckyourinternetconnection", new CultureInfo(App.LanguagePreference)),
                        HorizontalTextAlignment = TextAlignment.Center,
                    };

                    Button btnRetry = new Button()
                    {
                        Text = AppResources.ResourceManager.GetString("Retry", new CultureInfo(App.LanguagePreference)),
                    };
                    // Retry rebuilds the app from MasterPage instead of reloading this page.
                    btnRetry.Clicked += BtnRetry_Clicked;

                    stack.Children.Add(btnRetry);
                    stack.Children.Add(label);

                    Content = stack;
                }
                else
                {
                    // Online: adds a cart toolbar item that pushes the cart page onto the
                    // navigation stack. The gift cards themselves are built later in OnAppearing.
                    this.ToolbarItems.Add(new ToolbarItem
                    {
                        Text = AppResources.ResourceManager.GetString("MyCart", new CultureInfo(App.LanguagePreference)),
                        Order = ToolbarItemOrder.Primary,
                        Command = new Command(() =>
                        {
                            Navigation.PushAsync(new frmCartNew());
                        }),
                        IconImageSource = "shoppingCart.png"
                    });
                    Title = AppResources.ResourceManager.GetString("OneTimeAppreciation", new CultureInfo(App.LanguagePreference));
                }

            }
            catch (HttpRequestException rex)
            {
                DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
            }
            catch (Exception ex)
            {
                ErrorHandle errorHandlingObj = new ErrorHandle();
                // Errors are logged with the retailer code. The page keeps whatever content it had
                // when the exception occurred.
                errorHandlingObj.addError(ex.Source, ex.Message, "Error in RedeemIntlTourGiftPointsView Class in Constructor", ex.HResult, null, GlobalClass.Retailer_code, "I");
            }
            }
        }

        /// <summary>
        /// Builds one gift card. Its three columns (star, auto, star) center every element in
        /// column 1, and its five auto rows hold the image, name, cost, points-needed text and VIEW
        /// button. The card width is half the screen width to suit the two-column outer grid.
        /// </summary>
        Grid RenderItemGrid(clsBRILEREL_gift_master objBRILEREL_gift_master, List<clsBRILEREL_gift_master> giftsList)
        {
            Grid grdView = new Grid()
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = CrossScreen.Current.Size.Width / 2,
                ColumnDefinitions =
                        {
                            new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star)},
                            new ColumnDefinition {Width=new GridLength(1,GridUnitType.Auto)},
                            new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star)},
                        },
                RowDefinitions =
                {
                    new RowDefinition {Height=new GridLength(1,GridUnitType.Auto)},
                    new RowDefinition {Height=new GridLength(1,GridUnitType.Auto)},
                    new RowDefinition {Height=new GridLength(1,GridUnitType.Auto)},
                    new RowDefinition {Height=new GridLength(1,GridUnitType.Auto)},
                    new RowDefinition {Height=new GridLength(1,GridUnitType.Auto)}
                },
                Padding = new Thickness(0, 20, 0, 0),

            };

            // These are static FFImageLoading switches, so setting them here affects every
            // CachedImage in the app, not just this card.
            CachedImage.FixedOnMeasureBehavior = true;
            CachedImage.FixedAndroidMotionEventHandler = true;
            CachedImage cachedImage = new CachedImage()
            {
                MinimumWidthRequest = 25,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 80,
                DownsampleToViewSize = true,
                Source = objBRILEREL_gift_master.ITM_IMG.ToString().Replace("https://portal.example", "http://gateway.example:1985"),
                RetryCount = 5
            };

            Button button = new Button()
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = "VIEW",
                BackgroundColor = Color.White,
                ImageSource = "btnRede.png",
                HeightRequest = 50,
                CommandParameter = objBRILEREL_gift_master.ITM_CD + "$" + objBRILEREL_gift_master.POINTS + "$" + objBRILEREL_gift_master.TNC  + "$" + objBRILEREL_gift_master.TNCDetails,
            };
            button.Clicked += ViewGift_Clicked;
            grdView.Children.Add(cachedImage, 1, 0);
            CustomLabel lblProduct = new CustomLabel()
            {
                Text = objBRILEREL_gift_master.ITM_NM.ToString(),
                TextColor = Color.FromHex("#0065a5"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0, 10, 0),
            };

            CustomLabel lblMessageToGetProduct = new CustomLabel()
            {
                Text = "Eligible on: " + objBRILEREL_gift_master.POINTS.ToString() + " Points",
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            // The field is reassigned on every call, so after rendering it refers to the last
            // card's label.
            lblRequiredPoints = new CustomLabel()
            {
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // Points still needed equals the gift cost (blank counts as 0) minus the cumulative
            // points. For example, a cost of 500 with 320 earned gives 180 and shows "Points
            // Needed: 180", while 600 earned gives -100 and shows ELIGIBLE.
            double requiredPoints = Convert.ToDouble(string.IsNullOrWhiteSpace(objBRILEREL_gift_master.POINTS) ? "0" : objBRILEREL_gift_master.POINTS) - Convert.ToDouble(cummulativePoints);
            lblRequiredPoints.Text = "Points Needed: " + Convert.ToString(requiredPoints);
            // Zero or a negative shortfall means the retailer already has enough points, so the
            // count is replaced by a green ELIGIBLE label.
            if (requiredPoints <= 0)
            {
                lblRequiredPoints.Text = "ELIGIBLE";
                lblRequiredPoints.TextColor = Color.FromHex("#008000");
            }
            // The fixed font size set above is overridden with the platform's Small size. Long
            // names are cut with an ellipsis.
            lblProduct.FontSize = Device.GetNamedSize(NamedSize.Small, lblProduct);
            lblProduct.LineBreakMode = LineBreakMode.TailTruncation;
            lblMessageToGetProduct.FontSize = Device.GetNamedSize(NamedSize.Small, lblMessageToGetProduct);
            lblRequiredPoints.FontSize = Device.GetNamedSize(NamedSize.Small, lblRequiredPoints);
            lblRequiredPoints.LineBreakMode = LineBreakMode.WordWrap;

            grdView.Children.Add(lblProduct, 1, 1);
            grdView.Children.Add(lblMessageToGetProduct, 1, 2);
            grdView.Children.Add(lblRequiredPoints, 1, 3);
            grdView.Children.Add(button, 1, 4);

            grdView.IsEnabled = true;

            List<clsBRILEREL_gift_master> giftClamied = new List<clsBRILEREL_gift_master>();
            
            // giftsList is the full list passed in by OnAppearing, so it includes this gift. A
            // match is found only when claimedGifts also holds this gift's ITM_CD.
            if (giftsList != null && giftsList.Count>0)
            {
                foreach (var item in giftsList)
                {
                    if (item.ITM_CD == objBRILEREL_gift_master.ITM_CD && claimedGifts?.Find(x => x.ITM_CD == item.ITM_CD) != null)
                    {
                        giftClamied.Add(claimedGifts?.Find(x => x.ITM_CD == item.ITM_CD));
                    }
                }
            }

            // A claimed gift gets "N" in field 4 and an unclaimed one gets "Y". The shortfall is
            // then appended as field 5 either way, even when it is negative.
            if(giftClamied != null && giftClamied.Count > 0)
            {
                button.CommandParameter = button.CommandParameter?.ToString() + "$N$"+ requiredPoints.ToString();
            }
            else
            {
                grdView.IsEnabled = true;
                button.CommandParameter = button.CommandParameter?.ToString() + "$Y$" + requiredPoints.ToString();
            }

            return grdView;
        }

        /// <summary>
        /// Shows a loading dialog and loads the gifts, claimed gifts and cumulative points, in that
        /// order. It then lays the cards out two per row. The finally block hides the dialog on
        /// every path, including the offline early return.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            List<clsBRILEREL_gift_master> objBRILEREL_gift_master = new List<clsBRILEREL_gift_master>();
            UserDialogs.Instance.ShowLoading("Please Wait..");
            try
            {
                if(Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    objBRILEREL_gift_master = await objCommonDA.GET_BRILEREL_INTL_TOUR_GIFTS_MASTER(GlobalClass.Retailer_code.ToString());

                    claimedGifts = await objCommonDA.VERIFY_ONE_TIME_GIFTS_CLAIMED(GlobalClass.Retailer_code.ToString());
                    cummulativePoints = await objCommonDA.GET_CUMULATIVE_POINTS(GlobalClass.Retailer_code.ToString());
                    cummulativePoints = string.IsNullOrWhiteSpace(cummulativePoints) ? "0" : cummulativePoints;
                }
                else
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    return;
                }
                // When the list is null or empty, no grid is built and no activity is logged, so
                // the page keeps the content set by the constructor.
                if (objBRILEREL_gift_master != null && objBRILEREL_gift_master.Count > 0)
                {
                    Grid objGrd_2C_5R = new Grid()
                    {
                        BackgroundColor = Color.FromHex("#dee7ff"),
                        VerticalOptions = LayoutOptions.Start,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star)},
                            new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star)}
                        },
                        RowSpacing = 5,
                        Padding = new Thickness(2, 2, 2, 2)
                    };

                    // Each pass fills one row and consumes one or two gifts, and i / 2 is that
                    // row's index. With 5 gifts, i goes 0, 2, 4, giving rows 0, 1 and 2, and row 2
                    // holds only a left card. This way exactly one RowDefinition is added per row.
                    for (int i = 0; i < objBRILEREL_gift_master.Count; i++)
                    {
                        objGrd_2C_5R.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                        objGrd_2C_5R.Children.Add(RenderItemGrid(objBRILEREL_gift_master[i], objBRILEREL_gift_master), 0, (i / 2));
                        
                        // True when a next gift exists. It is placed in the right column, and i is
                        // advanced an extra step so the for-loop's increment moves to the next
                        // pair.
                        if ((objBRILEREL_gift_master.Count - 1) >= (i + 1))
                        {
                            objGrd_2C_5R.Children.Add(RenderItemGrid(objBRILEREL_gift_master[i + 1], objBRILEREL_gift_master), 1, (i / 2));
                            i = i + 1;
                        }
                    }
                    this.Content = new ScrollView
                    {
                        Content = objGrd_2C_5R
                    };

                    // Page activity is logged only after the grid is shown, and only while still
                    // online. Connectivity is checked again because it may have dropped during the
                    // loads above.
                    if(Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        await objCommonDA.brilerel_user_activity_log(GlobalClass.deviceType, AppResources.ResourceManager.GetString("OneTimeAppreciation", new CultureInfo(App.LanguagePreference)), GlobalClass.Retailer_code, CrossDeviceInfo.Current.Id);
                    }
                }
            }
            catch (HttpRequestException hex)
            {
                // A request failure shows the localized connection alert, and the page keeps its
                // earlier content.
                await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return;
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Reads back the parameter built in RenderItemGrid, using index 0 for the code, 2 and 3
        /// for TNC, 4 for the Y/N flag and 5 for points needed. Index 1 (points) is not used. If an
        /// index is missing, the resulting exception is logged and no navigation happens.
        /// </summary>
        async void ViewGift_Clicked(object sender, EventArgs e)
        {
            try
            {
                Analytics.TrackEvent("ProductDetailsView");
                Button button = (Button)sender;
                string[] strValues = button.CommandParameter.ToString().Split('$');
                string itm_cd = strValues[0].ToString();
                // Earned points come from the page field, not from the button parameter, with
                // blank values mapped to "0".
                string earnedPoints = string.IsNullOrWhiteSpace(cummulativePoints) ? "0" : cummulativePoints;
                string tnc = strValues[2].ToString();
                string tncDetails = strValues[3].ToString();
                bool isGiftEnabled = strValues[4].ToString()=="Y"? true: false;
                string pointsNeeded = strValues[5].ToString();
                // Every value is stored in GlobalClass before ProductDetailsView is pushed.
                GlobalClass.Itm_cd = itm_cd.ToString();
                GlobalClass.Tnc = tnc;
                GlobalClass.TncDetails = tncDetails;
                GlobalClass.EarnedPoints = earnedPoints;
                GlobalClass.IsGiftEnabled = isGiftEnabled;
                GlobalClass.PointsNeededForGift = pointsNeeded;
                await Navigation.PushAsync(new ProductDetailsView(true));
            }
            catch (Exception ex)
            {
                ErrorHandle errorHandlingObj = new ErrorHandle();
                errorHandlingObj.addError(ex.Source, ex.Message, "Error in HomePage Class in Bt_Clicked Method", ex.HResult, null, GlobalClass.Retailer_code, "I");
            }
        }

        private void BtnRetry_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new MasterPage();
        }
    }
}
