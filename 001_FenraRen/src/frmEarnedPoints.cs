/*
 * Builds a page that lists a retailer's earned loyalty points cycle by cycle, with a picker for
 * choosing the cycle. The constructor lays out a header, the retailer name and cumulative-sales
 * label, the picker and an ExtendedListView. It then queues a main-thread callback that loads the
 * cycle list, selects an entry and fetches the first data set. Picker changes and the three tap
 * handlers all reload through GetList, passing a code string and the selected cycle's VALUE.
 * GetList refills one shared ObservableCollection of EntityClass rows, and each handler
 * re-attaches the list view to show it.
 */
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using BRILEREL.JSONRootObjects;
using FenraRen.Models;
using FenraRen.Resx;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenraRen
{
    public class frmEarnedPoints : WaitingPage
    {
        /// <summary>
        /// Data-access object shared by the cycle lookup and the earned-points fetch.
        /// </summary>
        clsCommonDA objclsCommonDA = new clsCommonDA();
        /// <summary>
        /// Raw rows from the most recent GET_EARNED_POINTSV5 call; set to null when there is no
        /// internet, which GetList treats as "no data".
        /// </summary>
        List<clsEarnedPoints> ListMain = new List<clsEarnedPoints>();
        ListView lstMain = new ListView();
        /// <summary>
        /// The single collection GetList clears and refills on each successful call and then
        /// returns, so callers keep receiving this same instance.
        /// </summary>
        ObservableCollection<EntityClass> lstEntity = new ObservableCollection<EntityClass>();
        /// <summary>
        /// Cycle entries backing the picker: TEXT fills the picker items and VALUE of the selected
        /// index is sent to GetList, so picker index i maps to list index i.
        /// </summary>
        List<ClsCycleFilter> lstClsCycleFilter = new List<ClsCycleFilter>();
        /// <summary>
        /// Fires SelectedIndexChanged into CyclePicker_SelectedIndexChanged once the constructor
        /// subscribes it.
        /// </summary>
        CustomTextPicker cyclePicker = new CustomTextPicker() { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 38, FontSize = 16 };
       
         ExtendedListView nativeListView2 = new ExtendedListView();
        /// <summary>
        /// What the list view currently shows; starts as an empty collection and is replaced by
        /// each GetList result, which may be null after a failure.
        /// </summary>
        ObservableCollection<EntityClass> lstEntityData = new ObservableCollection<EntityClass>();
       
        StackLayout StackLayoutmain = new StackLayout();
        /// <summary>
        /// Selector labels whose red text colour marks the active filter (all, "016" or "007"); the
        /// others are reset to black on each tap.
        /// </summary>
        Label btnAll=new Label();
        Label btnCP=new Label();
        Label btnMR=new Label();
        /// <summary>
        /// Filled by GetList from the first returned row's cumulative sales value.
        /// </summary>
        Label lblBRILERELCumSales = new Label();

        public frmEarnedPoints()
        {
            // With no retailer code the app's main page is replaced by Login and none of this
            // page's layout or data loading runs.
            if (string.IsNullOrWhiteSpace(GlobalClass.Retailer_code))
            {
                App.Current.MainPage = new Login();
            }
            else
            {
                Analytics.TrackEvent("frmEarnedPoints Constructor");
                // Strings throughout are looked up in the resource manager under the culture from
                // App.LanguagePreference.
                this.Title = AppResources.ResourceManager.GetString("MyEarnedPoints", new CultureInfo(App.LanguagePreference)); ;
                // Device.OnPlatform picks the iOS, Android and Windows values in that order,
                // giving 5 of top padding on iOS and 0 elsewhere.
                this.Padding = new Thickness(2, Device.OnPlatform<int>(5, 0, 0), 2, 2);
                nativeListView2.VerticalOptions =LayoutOptions.FillAndExpand;
                try
                {

                    StackLayoutmain.BackgroundColor = Color.LightGray;
                    //Toolbar Heading Label
                    Label lblHeader = new Label()
                    {
                        Text = AppResources.ResourceManager.GetString("MyEarnedPoints", new CultureInfo(App.LanguagePreference)),
                        Margin = new Thickness(5),
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        TextColor = Color.White,
                        FontSize = 16
                    };
                    //Toolbar StackLayout
                    StackLayout stkToolBar = new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.Start,
                        HeightRequest = 40,
                    };
                    stkToolBar.Children.Add(lblHeader);
                    stkToolBar.BackgroundColor = Color.FromHex("#00568b");

                    Label lblRetailerCode = new Label()
                    {
                        Text = AppResources.ResourceManager.GetString("RetailerName", new CultureInfo(App.LanguagePreference)) + GlobalClass.Retailer_name + " (" + GlobalClass.Retailer_code + ")",
                        Margin = new Thickness(5),
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 13,
                        LineBreakMode = LineBreakMode.TailTruncation,

                    };
                    // The fixed height of 70 holds two stacked labels: retailer name with code,
                    // then cumulative sales.
                    StackLayout stkRetailer = new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.Start,
                        HeightRequest = 70,
                        Spacing = 1,

                    };
                    stkRetailer.Children.Add(lblRetailerCode);



                    lblBRILERELCumSales.Margin = new Thickness(5);
                    lblBRILERELCumSales.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    lblBRILERELCumSales.VerticalOptions = LayoutOptions.CenterAndExpand;
                    lblBRILERELCumSales.FontAttributes = FontAttributes.Bold;
                    lblBRILERELCumSales.FontSize = 13;
                    lblBRILERELCumSales.LineBreakMode = LineBreakMode.TailTruncation;
                    stkRetailer.Children.Add(lblBRILERELCumSales);

                            stkRetailer.BackgroundColor = Color.White;


                    //Cycle Picker StackLayout
                    StackLayout stkPicker = new StackLayout() { HorizontalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(1, 1, 1, 1) };


                    //Data ListView
                    nativeListView2.BackgroundColor = Color.White;

                    // Layout assembly and the first data load run in this queued main-thread
                    // callback, so Content is set only at its end, after the cycle list and the
                    // first points list have both been awaited.
                    Device.BeginInvokeOnMainThread(async () => {



                UserDialogs.Instance.ShowLoading();

                    // "All" starts highlighted to match the "-1" code used for the first load
                    // below.
                    btnAll.TextColor = Color.Red;
                    btnCP.TextColor = Color.Black;
                    btnMR.TextColor = Color.Black;
                    StackLayoutmain.Children.Add(stkRetailer);
                    stkPicker.Children.Add(cyclePicker);
                    StackLayoutmain.Children.Add(stkPicker);
                    StackLayoutmain.Children.Add(nativeListView2);


                    // Cycles must load before any points request, because every GetList call takes
                    // its cycle VALUE from this list.
                    lstClsCycleFilter = await objclsCommonDA.Get_Cycle_data();
                    if (lstClsCycleFilter != null && lstClsCycleFilter.Count > 0)
                    {
                        for (int j = 0; j < lstClsCycleFilter.Count; j++)
                        {
                            cyclePicker.Items.Add(lstClsCycleFilter[j].TEXT);
                        }
                        // Index 1 is the second cycle entry. This assignment and the initial
                        // GetList("-1", ...) decide which cycle is shown first; for example, with
                        // entries A, B, C the page opens on B and requests B's VALUE.
                        cyclePicker.SelectedIndex = 1;
                        lstEntityData = await GetList("-1", lstClsCycleFilter[cyclePicker.SelectedIndex].VALUE.ToString());


                      
                    }
                        UserDialogs.Instance.HideLoading();
                        // If no cycles came back, this keeps the empty collection from the field
                        // initializer, so the list shows nothing.
                        nativeListView2.Items = lstEntityData;
                   
                    this.Content = StackLayoutmain;
                });




                   

                    // The handler is attached here, after the main-thread callback has been
                    // queued; from then on every picker change triggers a reload.
                    cyclePicker.SelectedIndexChanged += CyclePicker_SelectedIndexChanged;
                }
                catch (Exception x)
                {
                    // Logs source, message and HResult against the current retailer code; the page
                    // is left as far as it was built.
                    ErrorHandle addD = new ErrorHandle();
                    addD.addError(x.Source, x.Message, "Error in frmEarnedPoints Class in Constructor", x.HResult, null, GlobalClass.Retailer_code, "I");
                }
                finally
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
        }

        /// <summary>
        /// Highlights the label that applies code "007", then reloads for the currently selected
        /// cycle.
        /// </summary>
        private async void TgrMR_Tapped(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                btnMR.TextColor = Color.Red;
                btnMR.FontAttributes = FontAttributes.Bold;
                btnCP.TextColor = Color.Black;
                btnAll.TextColor = Color.Black;

                // Reads SelectedIndex directly, so it assumes the cycle list has loaded and an
                // entry is selected; any exception lands in the empty catch below and only the
                // loading indicator is cleared.
                lstEntityData = await GetList("007", lstClsCycleFilter[cyclePicker.SelectedIndex].VALUE.ToString());
                StackLayoutmain.Children.Remove(nativeListView2);
                // Items is nulled before being reassigned because GetList normally returns the
                // same lstEntity instance, so assigning it directly would set an unchanged
                // reference; removing and re-adding the view also rebuilds it at the bottom of the
                // stack.
                nativeListView2.Items = null;
                nativeListView2.Items = lstEntityData;
                StackLayoutmain.Children.Add(nativeListView2);
            }
            catch (Exception)
            {


            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Same flow as TgrMR_Tapped, but highlights the label for code "016" and requests that
        /// code.
        /// </summary>
        private async void TgrCP_Tapped(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                btnCP.TextColor = Color.Red;
                btnCP.FontAttributes = FontAttributes.Bold;
                btnAll.TextColor = Color.Black;
                btnMR.TextColor = Color.Black;

                lstEntityData = await GetList("016", lstClsCycleFilter[cyclePicker.SelectedIndex].VALUE.ToString());
                StackLayoutmain.Children.Remove(nativeListView2);
                nativeListView2.Items = null;
                nativeListView2.Items = lstEntityData;
                StackLayoutmain.Children.Add(nativeListView2);
            }
            catch (Exception)
            {


            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Resets the filter to code "-1", the same request the initial load and picker changes
        /// make.
        /// </summary>
        private async void TgrAll_Tapped(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                btnAll.TextColor = Color.Red;
                btnAll.FontAttributes = FontAttributes.Bold;
                btnCP.TextColor = Color.Black;
                btnMR.TextColor = Color.Black;
                lstEntityData = await GetList("-1", lstClsCycleFilter[cyclePicker.SelectedIndex].VALUE.ToString());
                StackLayoutmain.Children.Remove(nativeListView2);
                nativeListView2.Items = null;
                nativeListView2.Items = lstEntityData;
                StackLayoutmain.Children.Add(nativeListView2);
            }
            catch (Exception)
            {


            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        private async void BtnMR_Clicked(object sender, EventArgs e)
        {

        }

        private async void BtnCP_Clicked(object sender, EventArgs e)
        {

        }

        private async void BtnAll_Clicked(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// A cycle change always reloads with code "-1", whatever filter label was highlighted
        /// before. On failure the error is logged and the generic HTTP error alert is shown.
        /// </summary>
        private async void CyclePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                lstEntityData = await GetList("-1", lstClsCycleFilter[cyclePicker.SelectedIndex].VALUE.ToString());
                StackLayoutmain.Children.Remove(nativeListView2);
                nativeListView2.Items = null;
                nativeListView2.Items = lstEntityData;
                StackLayoutmain.Children.Add(nativeListView2);
            }
            catch (Exception x)
            {
                ErrorHandle addD = new ErrorHandle();
                addD.addError(x.Source, x.Message, "Error in frmEarnedPoints Class in CyclePicker_SelectedIndexChanged", x.HResult, null, GlobalClass.Retailer_code, "I");
                await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("RandomHttpError", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Pushes a fresh instance of this page, which repeats the whole constructor load.
        /// </summary>
        private void Tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new frmEarnedPoints());
        }

        /// <summary>
        /// Fetches earned points for a code and cycle id and rebuilds the shared lstEntity from
        /// them. It returns lstEntity on success or when no data came back, and null when an
        /// exception occurs, which callers assign straight to the list view.
        /// </summary>
        public async Task<ObservableCollection<EntityClass>> GetList(string pDVSNCD, string pCYCLEID)
        {
            Analytics.TrackEvent("GetList Method");

            try
            {
                // The service is called only with Internet access; otherwise ListMain becomes null
                // and flow falls into the alert branch below.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    ListMain = await objclsCommonDA.GET_EARNED_POINTSV5(pDVSNCD, pCYCLEID);

                    if (ListMain.Count > 0)
                    {
                        // Only row 0 is read for cumulative sales. For example, a CUMM_SLS_VALUE
                        // of 12500 gives "(" + localized prefix + "12500)". With no rows the label
                        // keeps its previous text.
                        lblBRILERELCumSales.Text = "(" + AppResources.ResourceManager.GetString("BRILERELCumSales", new CultureInfo(App.LanguagePreference)) + ListMain[0].CUMM_SLS_VALUE + ")";



                    }

                }
                else
                {
                    ListMain = null;
                }


                // Covers both the offline case (null) and an empty result (Count 0); a null
                // returned by the service would already have thrown on the Count check above and
                // reached the generic catch.
                if (ListMain != null && ListMain.Count > 0)
                {
                    // Clearing before appending is required because the same instance is returned
                    // every time; otherwise rows from the previous cycle or filter would remain.
                    lstEntity.Clear();
                    for (int i = 0; i < ListMain.Count; i++)
                    {
                        // One expandable row per returned record. Title is a five-line summary
                        // (cycle number, date range, sales, total points, closing points), and
                        // ChildItems holds a single entity with every record field converted to
                        // string. Id is 1 on every row.
                        EntityClass ClsMain = new EntityClass()
                        {
                            Id = 1,
                            Title = AppResources.ResourceManager.GetString("CycleNo", new CultureInfo(App.LanguagePreference)) + ListMain[i].CYCLE_ID + System.Environment.NewLine +
                            AppResources.ResourceManager.GetString("FromDate", new CultureInfo(App.LanguagePreference)) + ListMain[i].CYCLE_START_DT + " To " + ListMain[i].CYCLE_END_DT + System.Environment.NewLine +
                             AppResources.ResourceManager.GetString("TotSecondarySales", new CultureInfo(App.LanguagePreference)) + ListMain[i].SLS_VALUE.ToString() + System.Environment.NewLine +
                           AppResources.ResourceManager.GetString("TotalPointsOfCycle", new CultureInfo(App.LanguagePreference)) + ListMain[i].TOTAL_PTS.ToString() + System.Environment.NewLine +
                           AppResources.ResourceManager.GetString("ClosingPointsforthecycle", new CultureInfo(App.LanguagePreference)) + ListMain[i].CLOSING_POINT_CYCLE.ToString()
                           ,
                            IsSelected = false,
                            ChildItems = new List<EntityClass>() {
                                new EntityClass(){ OBRITIA_RETAILER_CD = ListMain[i].OBRITIA_RETAILER_CD.ToString(),                        BASIC_EARNED_PT = ListMain[i].BASIC_EARNED_PT.ToString(),
                                BASIC_POINT_CONSUMER = ListMain[i].BASIC_POINT_CONSUMER.ToString(),
                                BILLING_FREQUENCY = ListMain[i].BILLING_FREQUENCY.ToString(),
                                BONUS_PT = ListMain[i].BONUS_PT.ToString(),
                                CLOSING_POINT_CYCLE = ListMain[i].CLOSING_POINT_CYCLE.ToString(),
                                CUMULATIVE_POINTS_EARNED = ListMain[i].CUMULATIVE_POINTS_EARNED.ToString(),
                                CUMULATIVE_POINTS_REDEEMED = ListMain[i].CUMULATIVE_POINTS_REDEEMED.ToString(),
                                CYCLE_END_DT = ListMain[i].CYCLE_END_DT.ToString(),
                                CYCLE_ID = ListMain[i].CYCLE_ID.ToString(),
                                CYCLE_START_DT = ListMain[i].CYCLE_START_DT.ToString(),
                                EXTRA_EARNED_PTS = ListMain[i].EXTRA_EARNED_PTS.ToString(),
                                FRQ_MULTIPLIER_PER = ListMain[i].FRQ_MULTIPLIER_PER.ToString(),
                                FRQ_PTS = ListMain[i].FRQ_PTS.ToString(),
                                MULTIPLIER_PER = ListMain[i].MULTIPLIER_PER.ToString(),
                                NET_SKU_COUNT = ListMain[i].NET_SKU_COUNT.ToString(),
                                POINTS_REDEEMED_IN_CYCLE = ListMain[i].POINTS_REDEEMED_IN_CYCLE.ToString(),
                                QTY_CONSUMER = ListMain[i].QTY_CONSUMER.ToString(),
                                RMA_EARNED_PT = ListMain[i].RMA_EARNED_PT.ToString(),
                                SKU_COUNT = ListMain[i].SKU_COUNT.ToString(),
                                SLS_PT = ListMain[i].SLS_PT.ToString(),
                                TOTAL_PTS = ListMain[i].TOTAL_PTS.ToString(),
                                LOYALITY_POINTS=ListMain[i].LOYALITY_POINTS.ToString(),
                                Consistent_Cycle=ListMain[i].Consistent_Cycle.ToString(),
                                Consistent_points=ListMain[i].Consistent_points.ToString(),
                                SLS_VALUE = ListMain[i].SLS_VALUE.ToString(),
                                SCHEME_POINTS = ListMain[i].SCHEME_POINTS.ToString(),
                                SPECIAL_POINTS = ListMain[i].special_points.ToString(),
                                SPECIAL_POINTS_DESC  = ListMain[i].special_desc.ToString(),



                                            },
                                        }
                        };

                        // Rows keep the order in which the service returned them.
                        lstEntity.Add(ClsMain);
                    }
                }
                else
                {
                    // Clearing here empties the list on screen as well, since it shares this
                    // instance. The alert is then shown and the empty collection is returned, not
                    // null.
                    lstEntity.Clear();
                    await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("RandomHttpError", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                }
                return lstEntity;

            }
            catch (System.Net.Http.HttpRequestException ex)
            {
                // Connection failures get their own "unable to connect" alert; returning null
                // leaves callers showing an empty list view.
                await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return null;
            }
            catch (Exception x)
            {
                // Any other exception is logged without an alert and also returns null.
                ErrorHandle addD = new ErrorHandle();
                addD.addError(x.Source, x.Message, "Error in frmEarnedPointst in GetList() Method", x.HResult, null, GlobalClass.Retailer_code, "I");
                return null;
            }
        }
    }
}
