/*
 * Fills a points page for a retailer's current cycle and lets the user switch the lower section
 * between two running-cycle codes, "016" and "007". OnAppearing loads the cycle header from
 * GetRetailerWeeklyData and then the "016" data, which matches the tab the constructor highlights.
 * The two tap handlers reload only the lower section for their code: week labels, the multiplier
 * remark and description pairs, and a grid of purchased items rebuilt row by row. All view-model
 * calls go through m_viewModel, and the three list fields are overwritten by whichever handler ran
 * last.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BRILERELPointsPage : ContentPage
    {
        /// <summary>
        /// Re-read on every access rather than cached, so it follows any later BindingContext
        /// change; it yields null when the context is not this view model, and the calls below then
        /// throw into each handler's catch.
        /// </summary>
        BRILERELPointsPageViewModel m_viewModel => BindingContext as BRILERELPointsPageViewModel;
        /// <summary>
        /// Entries from the last GetRunningCycleDetails call; index 0 also carries the weekly
        /// DetailList.
        /// </summary>
        List<clsRunning_cycle_dtl_sum> itemlist = new List<clsRunning_cycle_dtl_sum>();

        /// <summary>
        /// Header rows from GetRetailerWeeklyData; only the first entry is shown.
        /// </summary>
        List<clsRunning_cycle_sum> itemlist1 = new List<clsRunning_cycle_sum>();

        /// <summary>
        /// DetailList of itemlist[0], kept after the last refresh.
        /// </summary>
        List<clsRunning_cycle_dtl> myObjects = new List<clsRunning_cycle_dtl>();

        /// <summary>
        /// The tab highlight can only be set here if BindingContext is already a
        /// BRILERELPointsPageViewModel once InitializeComponent returns.
        /// </summary>
        public BRILERELPointsPage()
        {
            InitializeComponent();
            if (m_viewModel != null)
            {
                btnCP.TextColor = Color.Red;
            }
        }

        #region [OnAppearing]
        /// <summary>
        /// Runs on every appearance, so the grid and labels are rebuilt each time the page is
        /// shown. The whole body sits inside try/finally, so HideLoading runs on every exit path,
        /// including the early return when there is no internet.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The check comes before ShowLoading, so no spinner is shown when the page is
                // offline.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await UserDialogs.Instance.AlertAsync("Internet not Available!");
                    return;
                }
                UserDialogs.Instance.ShowLoading("Please wait..");

                itemlist1 = await m_viewModel.GetRetailerWeeklyData();

                // When the result is null or empty, the three header labels keep their earlier
                // text.
                if (itemlist1 != null && itemlist1.Count > 0)
                {
                    lblheader1.Text = "";
                    lblheader2.Text = "";
                    lblheader3.Text = "";
                    lblheader1.Text = "Current Cycle: ";
                    lblheader2.Text = "Earned Points: ";
                    lblheader3.Text = "Total Secondary Sales: ";
                    // The result reads "Current Cycle: " + cycle_start_dt + " to " + cycle_end_dt,
                    // taken from the first row only; the label is cleared and prefixed first, so
                    // repeated appearances do not stack text.
                    lblheader1.Text = lblheader1.Text + itemlist1[0].cycle_start_dt + " to " + itemlist1[0].cycle_end_dt;
                    lblheader2.Text = lblheader2.Text + itemlist1[0].Pts_up_to_dt;
                    lblheader3.Text = lblheader3.Text + itemlist1[0].sls_value;
                }

                itemlist = await m_viewModel.GetRunningCycleDetails("016");

                // Throws if the list is empty; the catch then shows the load-failure alert.
                myObjects = itemlist[0].DetailList;

                // Each pass overwrites the same four labels, so they end up holding the last
                // detail entry, with an empty string shown as "0". Unlike the tap handlers, this
                // path does not reset them first, so an empty DetailList leaves their previous
                // text in place.
                for (int x = 0; x < myObjects.Count; x++)
                {
                    lblWK1.Text = myObjects[x].WK1 == "" ? "0" : myObjects[x].WK1;
                    lblWK2.Text = myObjects[x].WK2 == "" ? "0" : myObjects[x].WK2;
                    lblWK3.Text = myObjects[x].WK3 == "" ? "0" : myObjects[x].WK3;
                    lblWK4.Text = myObjects[x].WK4 == "" ? "0" : myObjects[x].WK4;
                }
                lblHeader3.Text = "Range Multiplier";
                // This needs at least three entries whose REMARK and DESCRIPTION are non-null for
                // indices 0–2; only index 3 is null-checked.
                lblDtl1.Text = itemlist[0].REMARK.ToString();
                lblDtl2.Text = itemlist[0].DESCRIPTION.ToString();
                lblDtl3.Text = itemlist[1].REMARK.ToString();
                lblDtl4.Text = itemlist[1].DESCRIPTION.ToString();

                lblHeader4.Text = "Frequency Multiplier";
                lblDtl5.Text = itemlist[2].REMARK.ToString();
                lblDtl6.Text = itemlist[2].DESCRIPTION.ToString();

                // A fourth entry is shown only when the count is exactly 4; otherwise lblDtl7 and
                // lblDtl8 keep their current text.
                if (itemlist.Count == 4)
                {
                    lblDtl7.Text = itemlist[3].REMARK != null ? itemlist[3].REMARK.ToString() : "";
                    lblDtl8.Text = itemlist[3].DESCRIPTION != null ? itemlist[3].DESCRIPTION.ToString() : "";
                }

                lblheader.Text = "Item Purchased in Current Cycle.";

                List<clsConsistentRetailer> myObjects1 = new List<clsConsistentRetailer>();
                myObjects1 = await m_viewModel.GetCurrCycleSKUDetails("016");


                // The old children and row definitions are dropped so that rows from an earlier
                // load do not remain under the new ones.
                gridDtl.Children.Clear();
                gridDtl.RowDefinitions = new RowDefinitionCollection();

                for (int x = 0; x < myObjects1.Count; x++)
                {
                    // Row x gets a serial number x+1 in column 0, then COL1 and COL2 in columns 1
                    // and 2. For example, three items give rows 0–2 numbered 1–3.
                    gridDtl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    gridDtl.Children.Add(new Label
                    {
                        BackgroundColor = Color.White,
                        TextColor = Color.Black,
                        FontAttributes = FontAttributes.None,
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontSize = Device.GetNamedSize(NamedSize.Small, this),
                        Text = Convert.ToString(x + 1)
                    }, 0, x);

                    gridDtl.Children.Add(new Label
                    {
                        BackgroundColor = Color.White,
                        TextColor = Color.Black,
                        FontAttributes = FontAttributes.None,
                        HorizontalTextAlignment = TextAlignment.Start,
                        FontSize = Device.GetNamedSize(NamedSize.Small, this),
                        Text = myObjects1[x].COL1.ToString()
                    }, 1, x);

                    gridDtl.Children.Add(new Label
                    {
                        BackgroundColor = Color.White,
                        TextColor = Color.Black,
                        FontAttributes = FontAttributes.None,
                        HorizontalTextAlignment = TextAlignment.Start,
                        FontSize = Device.GetNamedSize(NamedSize.Small, this),
                        Text = myObjects1[x].COL2.ToString()
                    }, 2, x);
                }
                // An extra auto-height row is added after the loop, so the grid always ends with
                // one row more than the item count, even when there are no items.
                gridDtl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            }
            catch (Exception)
            {
                // This hides the loading indicator before the alert so it does not cover the
                // message; the finally block calls HideLoading again.
                UserDialogs.Instance.HideLoading();
                await UserDialogs.Instance.AlertAsync("Unable to load cycle details. Please try again.");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        #endregion

        #region[GestureRecognizer-CP]
        /// <summary>
        /// Reloads the lower section for code "016" and marks the CP tab as active, leaving the
        /// cycle header from OnAppearing unchanged. Exceptions are caught with no message, and the
        /// finally block still hides the loading indicator.
        /// </summary>
        private async void BtnCPtapgesture_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await UserDialogs.Instance.AlertAsync("Internet not Available!");
                    return;
                }
                UserDialogs.Instance.ShowLoading("Please wait..");

                itemlist = await m_viewModel.GetRunningCycleDetails("016");

                myObjects = itemlist[0].DetailList;
                // The week labels are reset first so that an empty DetailList shows zeros instead
                // of values from the other tab.
                lblWK1.Text = "0";
                lblWK2.Text = "0";
                lblWK3.Text = "0";
                lblWK4.Text = "0";
                for (int x = 0; x < myObjects.Count; x++)
                {
                    lblWK1.Text = myObjects[x].WK1 == "" ? "0" : myObjects[x].WK1;
                    lblWK2.Text = myObjects[x].WK2 == "" ? "0" : myObjects[x].WK2;
                    lblWK3.Text = myObjects[x].WK3 == "" ? "0" : myObjects[x].WK3;
                    lblWK4.Text = myObjects[x].WK4 == "" ? "0" : myObjects[x].WK4;
                }

                // Slots 7 and 8 are cleared here because they are filled only when there are
                // exactly four entries, so an older fourth entry would otherwise remain. Slots 3
                // and 4 are always overwritten below.
                lblDtl1.Text = "";
                lblDtl2.Text = "";
                lblDtl5.Text = "";
                lblDtl6.Text = "";
                lblDtl7.Text = "";
                lblDtl8.Text = "";

                lblHeader3.Text = "Range Multiplier";
                lblDtl1.Text = itemlist[0].REMARK.ToString();
                lblDtl2.Text = itemlist[0].DESCRIPTION.ToString();
                lblDtl3.Text = itemlist[1].REMARK.ToString();
                lblDtl4.Text = itemlist[1].DESCRIPTION.ToString();

                lblHeader4.Text = "Frequency Multiplier";
                lblDtl5.Text = itemlist[2].REMARK.ToString();
                lblDtl6.Text = itemlist[2].DESCRIPTION.ToString();

                if (itemlist.Count == 4)
                {
                    lblDtl7.Text = itemlist[3].REMARK != null ? itemlist[3].REMARK.ToString() : "";
                    lblDtl8.Text = itemlist[3].DESCRIPTION != null ? itemlist[3].DESCRIPTION.ToString() : "";
                }
                lblheader.Text = "Item Purchased in Current Cycle.";

                List<clsConsistentRetailer> myObjects1 = new List<clsConsistentRetailer>();
                // The SKU list uses the same code as the running-cycle request, so the grid and
                // the multipliers describe the same tab.
                myObjects1 = await m_viewModel.GetCurrCycleSKUDetails("016");


                gridDtl.Children.Clear();
                gridDtl.RowDefinitions = new RowDefinitionCollection();

                for (int x = 0; x < myObjects1.Count; x++)
                {
                    gridDtl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    gridDtl.Children.Add(new Label
                    {
                        BackgroundColor = Color.White,
                        TextColor = Color.Black,
                        FontAttributes = FontAttributes.None,
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontSize = Device.GetNamedSize(NamedSize.Small, this),
                        Text = Convert.ToString(x + 1)
                    }, 0, x);

                    gridDtl.Children.Add(new Label
                    {
                        BackgroundColor = Color.White,
                        TextColor = Color.Black,
                        FontAttributes = FontAttributes.None,
                        HorizontalTextAlignment = TextAlignment.Start,
                        FontSize = Device.GetNamedSize(NamedSize.Small, this),
                        Text = myObjects1[x].COL1.ToString()
                    }, 1, x);

                    gridDtl.Children.Add(new Label
                    {
                        BackgroundColor = Color.White,
                        TextColor = Color.Black,
                        FontAttributes = FontAttributes.None,
                        HorizontalTextAlignment = TextAlignment.Start,
                        FontSize = Device.GetNamedSize(NamedSize.Small, this),
                        Text = myObjects1[x].COL2.ToString()
                    }, 2, x);
                }
                gridDtl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Tab state is shown only by colour and weight: the active tab is red and bold,
                // the other black and normal. This runs only after every step above has succeeded,
                // so a failed load leaves the earlier tab highlighted.
                btnCP.TextColor = Color.Red;
                btnMR.TextColor = Color.Black;
                btnCP.FontAttributes = FontAttributes.Bold;
                btnMR.FontAttributes = FontAttributes.None;

            }
            catch (Exception)
            {

            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        #endregion

        /// <summary>
        /// Mirrors the CP handler with code "007": it reloads the week labels, multipliers and
        /// grid, then marks MR as the active tab.
        /// </summary>
        private async void BtnMRtapgesture_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await UserDialogs.Instance.AlertAsync("Internet not Available!");
                    return;
                }
                UserDialogs.Instance.ShowLoading("Please wait..");

                // If this call fails or returns fewer than three entries, the catch ends the
                // handler before any label changes, so the display stays on the previous tab's
                // data.
                itemlist = await m_viewModel.GetRunningCycleDetails("007");
                lblWK1.Text = "0";
                lblWK2.Text = "0";
                lblWK3.Text = "0";
                lblWK4.Text = "0";
                myObjects = itemlist[0].DetailList;

                for (int x = 0; x < myObjects.Count; x++)
                {
                    lblWK1.Text = myObjects[x].WK1 == "" ? "0" : myObjects[x].WK1;
                    lblWK2.Text = myObjects[x].WK2 == "" ? "0" : myObjects[x].WK2;
                    lblWK3.Text = myObjects[x].WK3 == "" ? "0" : myObjects[x].WK3;
                    lblWK4.Text = myObjects[x].WK4 == "" ? "0" : myObjects[x].WK4;
                }

                lblDtl1.Text = "";
                lblDtl2.Text = "";
                lblDtl5.Text = "";
                lblDtl6.Text = "";
                lblDtl7.Text = "";
                lblDtl8.Text = "";

                lblHeader3.Text = "Range Multiplier";
                lblDtl1.Text = itemlist[0].REMARK.ToString();
                lblDtl2.Text = itemlist[0].DESCRIPTION.ToString();
                lblDtl3.Text = itemlist[1].REMARK.ToString();
                lblDtl4.Text = itemlist[1].DESCRIPTION.ToString();

                lblHeader4.Text = "Frequency Multiplier";
                lblDtl5.Text = itemlist[2].REMARK.ToString();
                lblDtl6.Text = itemlist[2].DESCRIPTION.ToString();

                if (itemlist.Count == 4)
                {
                    lblDtl7.Text = itemlist[3].REMARK != null ? itemlist[3].REMARK.ToString() : "";
                    lblDtl8.Text = itemlist[3].DESCRIPTION != null ? itemlist[3].DESCRIPTION.ToString() : "";
                }
                lblheader.Text = "Item Purchased in Current Cycle.";

                List<clsConsistentRetailer> myObjects1 = new List<clsConsistentRetailer>();
                myObjects1 = await m_viewModel.GetCurrCycleSKUDetails("007");


                gridDtl.Children.Clear();
                gridDtl.RowDefinitions = new RowDefinitionCollection();

                for (int x = 0; x < myObjects1.Count; x++)
                {
                    gridDtl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    gridDtl.Children.Add(new Label
                    {
                        BackgroundColor = Color.White,
                        TextColor = Color.Black,
                        FontAttributes = FontAttributes.None,
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontSize = Device.GetNamedSize(NamedSize.Small, this),
                        Text = Convert.ToString(x + 1)
                    }, 0, x);

                    gridDtl.Children.Add(new Label
                    {
                        BackgroundColor = Color.White,
                        TextColor = Color.Black,
                        FontAttributes = FontAttributes.None,
                        HorizontalTextAlignment = TextAlignment.Start,
                        FontSize = Device.GetNamedSize(NamedSize.Small, this),
                        Text = myObjects1[x].COL1.ToString()
                    }, 1, x);

                    gridDtl.Children.Add(new Label
                    {
                        BackgroundColor = Color.White,
                        TextColor = Color.Black,
                        FontAttributes = FontAttributes.None,
                        HorizontalTextAlignment = TextAlignment.Start,
                        FontSize = Device.GetNamedSize(NamedSize.Small, this),
                        Text = myObjects1[x].COL2.ToString()
                    }, 2, x);
                }
                gridDtl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // This inverts the CP handler's styling so that exactly one of the two tabs
                // appears selected.
                btnCP.TextColor = Color.Black;
                btnMR.TextColor = Color.Red;
                btnMR.FontAttributes = FontAttributes.Bold;
                btnCP.FontAttributes = FontAttributes.None;

            }
            catch (Exception)
            {

            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
