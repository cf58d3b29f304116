/*
 * Shows a retailer's redemption cart in a list view, lets the user remove rows or change
 * quantities on one item type, and sends the user on to the address page at checkout. The
 * constructor loads the cart through objclsCommonDA. Each handler that changes the cart calls the
 * server first and then reloads the whole cart from it, rather than editing the bound list in
 * place. After each reload the page rebuilds the header from the row count and the sum of
 * TOTAL_PT. It also stores the first row's REDEMPTION_HDR_ID in GlobalClass, or "0" for an empty
 * cart, and the delete handler later sends that id back to the server. Failures are logged through
 * ErrorHandle.addError and usually end with a localized cannot-connect warning.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Plugin.Settings;
using FenraRen.Models;
using FenraRen.Services;
using Acr.UserDialogs;
using Plugin.DeviceInfo;
using Xamarin.Essentials;

namespace FenraRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmCartNew : ContentPage
    {
        /// <summary>
        /// Data-access object shared by the constructor and the handlers. It makes every server
        /// call here except the KYC lookup in checkout, which uses its own instance.
        /// </summary>
        clsCommonDA objclsCommonDA = new clsCommonDA();
        /// <summary>
        /// The cart as last loaded by the constructor or the plus/minus handlers. It is replaced as
        /// a whole on each reload and bound as the list view's ItemsSource.
        /// </summary>
        List<BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls> ItemList = new List<BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls>();
        List<BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls> UpdatedList = new List<BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls>();
        public frmCartNew()
        {
            InitializeComponent();

            // Without a retailer code no cart can be fetched. The app root is replaced by Login,
            // and construction stops before styling and loading.
            if(string.IsNullOrWhiteSpace(GlobalClass.Retailer_code))
            {
                Application.Current.MainPage = new Login();
                return;
            }

            Title = "My Cart";
            BackgroundColor = Color.White;

            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("frmCartNew Constructor");

            stktop.Style = (Style)Application.Current.Resources["PageHeader"];
            lblHeader.Style = (Style)Application.Current.Resources["PageHeaderLabel"];
            btnCheckout.Style = (Style)Application.Current.Resources["DefaultButton"];

            try
            {
                // Task.Run immediately hands the work back to the UI thread through
                // BeginInvokeOnMainThread. The whole load therefore runs on the main thread after
                // the constructor has returned, and the constructor never waits for the cart.
                Task.Run(() =>
                {

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The lambda runs after the outer try has exited, so an exception from the
                        // load can only be caught here and not by the outer catch.
                        try
                        {
                        UserDialogs.Instance.ShowLoading("Please Wait..");

                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            // When offline this line is skipped and ItemList keeps its initial
                            // empty list, so the code below falls into the empty-cart branch.
                            ItemList = await objclsCommonDA.Get_retailer_cart_dtls(GlobalClass.Retailer_code.ToString());
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            // The alert is queued rather than awaited, so the list and header
                            // below are set up while the warning is still on screen.
                            Device.BeginInvokeOnMainThread(async () =>
                            {

                                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            });
                        }



                        listview.HasUnevenRows = true;
                        listview.SeparatorColor = Color.Gray;


                        #region Create List with necessary Columns
                        if (ItemList != null)
                        {
                            listview.ItemsSource = ItemList;

                            if (ItemList.Count > 0)
                            {
                                // The first row's header id is taken as the id of the whole cart.
                                // The delete handler sends it together with the row to remove.
                                GlobalClass.REDEMPTION_HDR_ID = ItemList[0].REDEMPTION_HDR_ID.ToString();

                                // TOTAL_PT arrives as a string and each value is parsed as a whole
                                // number. For example, rows "100" and "250" give 350, and the
                                // header reads "Total Points (2 Items):350".
                                double sumstr = ItemList.Sum(a => int.Parse(a.TOTAL_PT));


                                lblHeader.Text = "Total Points (" + ItemList.Count.ToString() + " Items):" + sumstr.ToString();

                            }
                            else
                            {
                                // "0" records that there is no open cart, and checkout is disabled
                                // so an empty cart cannot proceed.
                                GlobalClass.REDEMPTION_HDR_ID = "0";
                                lblHeader.Text = "Your Cart is Empty";
                                btnCheckout.IsEnabled = false;
                            }



                        }
                        else
                        {
                            GlobalClass.REDEMPTION_HDR_ID = "0";
                            lblHeader.Text = "Your Cart is Empty";
                            btnCheckout.IsEnabled = false;
                        }
                        #endregion

                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            // The visit to "My Cart" is logged with the device id, but only when
                            // online and only after the list has been shown.
                            await objclsCommonDA.brilerel_user_activity_log(GlobalClass.deviceType, "My Cart", GlobalClass.Retailer_code, CrossDeviceInfo.Current.Id);

                        }


                        UserDialogs.Instance.HideLoading();
                        }
                        catch (Exception ex)
                        {
                            // Hides the dialog shown above, since an exception may skip the
                            // HideLoading at the end of the try, and logs the error without
                            // alerting the user.
                            UserDialogs.Instance.HideLoading();
                            ErrorHandle objErr = new ErrorHandle();
                            objErr.addError(ex.Source, ex.Message, "Error in frmCartNew Class in Constructor", ex.HResult, null, GlobalClass.Retailer_code,"I");
                        }
                    });

                });
                btnCheckout.Style = (Style)Application.Current.Resources["DefaultButton"];

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Checkout first asks the server for the retailer's KYC status. A pending status ends the
        /// flow and returns to the root page; otherwise the address page is pushed.
        /// </summary>
        private async void btnCheckout_Clicked(object sender, EventArgs e)
        {


            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("frmCartNew btnCheckout_Clicked");

            try
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");

                clsCommonDA clsCommonDA = new clsCommonDA();
                
                clsKYC_Details kycStatus = await clsCommonDA.Get_Retailer_KYC_Status();
                

                // A missing KYC record or an empty KYC_HDR_ID lets checkout continue. Only a
                // record whose STATUS is "P" blocks it.
                if (kycStatus != null && !String.IsNullOrWhiteSpace(kycStatus.KYC_HDR_ID))
                {
                    if (kycStatus.STATUS == "P")
                    {
                        await DisplayAlert("Alert", "Your address update is in progress, hence you are not allowed to claim any gifts", "Ok");
                        await Navigation.PopToRootAsync();
                        // The finally block hides the dialog again on this path, so it is hidden
                        // twice here.
                        UserDialogs.Instance.HideLoading();
                        return;
                    }
                }


                var lastView = Navigation.NavigationStack;
                // The address page is pushed only when it is not already on top of the navigation
                // stack, so a second tap does not stack another copy.
                if (lastView[lastView.Count - 1].GetType() != typeof(frmCartAddress))
                {
                    await Navigation.PushAsync(new frmCartAddress());
                }

            }
            catch (Exception ex)
            {
                ErrorHandle objErr = new ErrorHandle();
                objErr.addError(ex.Source, ex.Message, "Error in frmCart Class in btnCheckout_Clicked Method", ex.HResult, null, GlobalClass.Retailer_code,"I");
                // Any failure, including in the KYC lookup, ends with the generic cannot-connect
                // warning after the error is logged.
                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
            }
            finally
            {

                UserDialogs.Instance.HideLoading();

            }
        }

        /// <summary>
        /// Removes one row on the server and then reloads the cart and rebuilds the header. It
        /// depends on GlobalClass.REDEMPTION_HDR_ID having been set by the last load.
        /// </summary>
        private async void btnDelete_Clicked(object sender, EventArgs e)
        {



            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("frmCartNew btnDelete_Clicked");

            try
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");

                // The button's CommandParameter is bound in the XAML. Only its ToString() value is
                // sent to Delete_Cart_item as the row to remove.
                object item = ((Button)sender).CommandParameter;

                List<BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls> ReturnList = new List<BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls>();

                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    await objclsCommonDA.Delete_Cart_item(GlobalClass.REDEMPTION_HDR_ID, item.ToString());

                    // The reloaded cart goes into a local list, not ItemList, so ItemList still
                    // holds the cart from the last constructor or plus/minus load.
                    ReturnList = await objclsCommonDA.Get_retailer_cart_dtls(GlobalClass.Retailer_code.ToString());
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    // When offline the handler returns before deleting anything and leaves the
                    // list as it was; the finally block still hides the dialog.
                    return;
                }



                #region Update List View
                // The list is bound before the null check, so a null reply clears the list view
                // and then takes the empty-cart branch.
                listview.ItemsSource = ReturnList;

                if (ReturnList != null)
                {
                    if (ReturnList.Count > 0)
                    {
                        GlobalClass.REDEMPTION_HDR_ID = ReturnList[0].REDEMPTION_HDR_ID.ToString();
                        // Same whole-number sum as in the constructor. For example, "300" and "50"
                        // give a header of "Total Points (2 Items):350".
                        var sumstr = ReturnList.Sum(a => int.Parse(a.TOTAL_PT));
                        lblHeader.Text = "Total Points (" + ReturnList.Count.ToString() + " Items):" + sumstr.ToString();

                    }
                    else
                    {
                        lblHeader.Text = "Your Cart is Empty";
                        btnCheckout.IsEnabled = false;
                        GlobalClass.REDEMPTION_HDR_ID = "0";
                    }
                    }
                else
                {
                    GlobalClass.REDEMPTION_HDR_ID = "0";
                    lblHeader.Text = "Your Cart is Empty";
                    btnCheckout.IsEnabled = false;
                }
                #endregion
            }
            catch (HttpRequestException)
            {
                // A failed HTTP request in either server call shows the warning without logging.
                // Any other exception is logged without an alert.
                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
            }
            catch (Exception ex)
            {
                ErrorHandle objErr = new ErrorHandle();
                objErr.addError(ex.Source, ex.Message, "Error in frmCart Class in BtnDelete_Clicked Method", ex.HResult, null, GlobalClass.Retailer_code,"I");
            }
            finally
            {

                UserDialogs.Instance.HideLoading();
            }


        }
        /// <summary>
        /// Adds one unit to a row, but only when ITM_TYPE is "Obritia" or "OBRITIA"; taps on other
        /// rows change nothing. It then saves the row on the server and reloads the cart.
        /// </summary>
        private async void plusBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
                double sumstr = 0;
                BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls cartclass;
                // CommandParameter must be the bound row object. Any other type fails the cast,
                // and the exception is logged below.
                cartclass = (BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls)((Xamarin.Forms.Button)sender).CommandParameter;

                if (cartclass != null)
                {
                    if (cartclass.ITM_TYPE == "Obritia" || cartclass.ITM_TYPE == "OBRITIA")
                    {
                        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                        {
                            await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            return;
                        }
                        // QTY and TOTAL_PT are strings, updated in place on the bound row before
                        // they are sent. For example, QTY "2", TOTAL_PT "200" and PER_UNIT_PT
                        // "100" become "3" and "300", and those values go to Update_Cart_item.
                        cartclass.QTY = Convert.ToString(Convert.ToDouble(cartclass.QTY) + 1);
                        cartclass.TOTAL_PT = Convert.ToString(Convert.ToDouble(cartclass.TOTAL_PT) + Convert.ToDouble(cartclass.PER_UNIT_PT));

                        // ItemList is emptied first, so if the connection drops between this check
                        // and the one above, the list shows empty rather than stale rows.
                        ItemList = new List<BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls>();


                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            await objclsCommonDA.Update_Cart_item(cartclass.REDEMPTION_HDR_ID, cartclass.REDEMPTION_DTL_ID, cartclass.ITM_CD, cartclass.QTY, cartclass.TOTAL_PT, GlobalClass.Retailer_code, GlobalClass.Br_cd);
                            ItemList = await objclsCommonDA.Get_retailer_cart_dtls(GlobalClass.Retailer_code.ToString());
                        }

                        // Clearing ItemsSource first makes the list view let go of the old rows
                        // before the reloaded list is bound.
                        listview.ItemsSource = null;

                        listview.ItemsSource = ItemList;

                        if (ItemList != null)
                        {
                            if (ItemList.Count > 0)
                            {
                                GlobalClass.REDEMPTION_HDR_ID = ItemList[0].REDEMPTION_HDR_ID.ToString();

                                sumstr = ItemList.Sum(a => int.Parse(a.TOTAL_PT));

                            }
                            else
                            {
                                GlobalClass.REDEMPTION_HDR_ID = "0";
                            }
                        }
                        else
                        {
                            GlobalClass.REDEMPTION_HDR_ID = "0";
                        }


                        // This header always uses the count form. An empty reply shows "Total
                        // Points (0 Items):0", and checkout stays enabled.
                        lblHeader.Text = "Total Points (" + ItemList.Count.ToString() + " Items):" + sumstr.ToString();

                    }
                }


            }
            catch (HttpRequestException)
            {

            }
            catch (Exception ex)
            {
                ErrorHandle objErr = new ErrorHandle();
                objErr.addError(ex.Source, ex.Message, "Error in frmCart Class in BtnDelete_Clicked Method", ex.HResult, null, GlobalClass.Retailer_code,"I");
            }
            finally
            {

                UserDialogs.Instance.HideLoading();

            }


        }
        /// <summary>
        /// Removes one unit from a "Obritia" or "OBRITIA" row, then saves the row and reloads the
        /// cart. Unlike the plus handler, it shows no loading dialog and gives no offline alert.
        /// </summary>
        private async void minusBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                double sumstr = 0;
                BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls cartclass;
                cartclass = (BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls)((Xamarin.Forms.Button)sender).CommandParameter;

                if (cartclass != null)
                {
                    if (cartclass.ITM_TYPE == "Obritia" || cartclass.ITM_TYPE == "OBRITIA")
                    {
                        // A row cannot go below one unit here; removing it entirely is left to the
                        // delete button. For example, QTY "1" returns unchanged, while "3" becomes
                        // "2" and TOTAL_PT "300" minus PER_UNIT_PT "100" becomes "200".
                        if (Convert.ToDouble(cartclass.QTY) <= 1)
                        {
                            return;
                        }
                        cartclass.QTY = Convert.ToString(Convert.ToDouble(cartclass.QTY) - 1);
                        cartclass.TOTAL_PT = Convert.ToString(Convert.ToDouble(cartclass.TOTAL_PT) - Convert.ToDouble(cartclass.PER_UNIT_PT));

                        ItemList = new List<BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls>();


                        // When offline the local change is not sent, and ItemList stays empty. The
                        // list then clears, the header reads empty, and checkout is disabled.
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            await objclsCommonDA.Update_Cart_item(cartclass.REDEMPTION_HDR_ID, cartclass.REDEMPTION_DTL_ID, cartclass.ITM_CD, cartclass.QTY, cartclass.TOTAL_PT, GlobalClass.Retailer_code, GlobalClass.Br_cd);
                            ItemList = await objclsCommonDA.Get_retailer_cart_dtls(GlobalClass.Retailer_code.ToString());
                        }

                        listview.ItemsSource = null;

                        listview.ItemsSource = ItemList;



                        if (ItemList != null)
                        {
                            if (ItemList.Count > 0)
                            {
                                GlobalClass.REDEMPTION_HDR_ID = ItemList[0].REDEMPTION_HDR_ID.ToString();

                                sumstr = ItemList.Sum(a => int.Parse(a.TOTAL_PT));

                            }
                            else
                            {
                                GlobalClass.REDEMPTION_HDR_ID = "0";
                            }
                        }
                        else
                        {
                            GlobalClass.REDEMPTION_HDR_ID = "0";
                        }

                        // Picks the header text. Unlike the plus handler, an empty or null reply
                        // shows the empty-cart text and disables checkout.
                        if (ItemList != null)
                        {
                            if (ItemList.Count > 0)
                            {
                                lblHeader.Text = "Total Points (" + ItemList.Count.ToString() + " Items):" + sumstr.ToString();
                            }
                            else
                            {
                                GlobalClass.REDEMPTION_HDR_ID = "0";
                                lblHeader.Text = "Your Cart is Empty";
                                btnCheckout.IsEnabled = false;
                            }
                        }
                        else
                        {
                            GlobalClass.REDEMPTION_HDR_ID = "0";
                            lblHeader.Text = "Your Cart is Empty";
                            btnCheckout.IsEnabled = false;
                        }
                    }
                }


            }
            catch(Exception ex)
            {
                ErrorHandle objErr = new ErrorHandle();
                objErr.addError(ex.Source, ex.Message, "Error in frmCart Class in minusBtn_Clicked Method", ex.HResult, null, GlobalClass.Retailer_code,"I");
                // Every exception here, including network failures, is logged and then shown as
                // the cannot-connect warning.
                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
            }
        }
    }
}
