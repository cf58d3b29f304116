/*
 * A list cell for a cart ListView that places an item's image, name, description and point total
 * at fixed positions, with a Delete button beside them. The button carries the row's
 * REDEMPTION_DTL_ID. Clicking it deletes that line on the server under the shared
 * GlobalClass.REDEMPTION_HDR_ID, fetches the retailer's cart again, rebinds the parent ListView,
 * and resets the shared header id from the new list. A loading dialog covers the work and is
 * hidden on every exit path.
 */
using System;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;
using Xamarin.Essentials;
using FenraRen.Services;
using Acr.UserDialogs;
using System.Linq;

namespace FenraRen
{
    public class CartItemCellDel : ViewCell
    {
        /// <summary>
        /// Created per cell and used by the click handler for both the delete call and the refetch.
        /// </summary>
        clsCommonDA objclsCommonDA;

        public CartItemCellDel()
        {
            objclsCommonDA = new clsCommonDA();
            var veticalLayout = new AbsoluteLayout();
            Label lblHeader = new Label();
            // Bounds are x, y, width and height. The text column starts at x=100, to the right of
            // the 80-wide image placed at x=5.
            AbsoluteLayout.SetLayoutBounds(lblHeader, new Rectangle(100, 7, 300, 35));
            lblHeader.SetBinding(Label.TextProperty, new Binding("ITM_NM"));
            lblHeader.Style = (Style)Application.Current.Resources["ListLabelHeader"];
            veticalLayout.Children.Add(lblHeader);


            Label lblItemDesc = new Label();
            AbsoluteLayout.SetLayoutBounds(lblItemDesc, new Rectangle(100, 32, 250, 30));
            lblItemDesc.SetBinding(Label.TextProperty, new Binding("ITM_DESC"));
            lblItemDesc.Style = (Style)Application.Current.Resources["MediumLabel"];
            veticalLayout.Children.Add(lblItemDesc);
            Label lblTotalPoints = new Label();

            AbsoluteLayout.SetLayoutBounds(lblTotalPoints, new Rectangle(100, 60, 300, 30));

            // For example, a TOTAL_PT of "250" displays as " 250 Points", with the leading space
            // kept.
            lblTotalPoints.SetBinding(Label.TextProperty, new Binding("TOTAL_PT", stringFormat: " {0} Points"));
            lblTotalPoints.Style = (Style)Application.Current.Resources["MediumLabel"];

            veticalLayout.Children.Add(lblTotalPoints);

            var btndelete = new Button
            {
                Text = "Delete",
                FontSize = 10,
                HeightRequest = 40,
                WidthRequest = 70,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            AbsoluteLayout.SetLayoutBounds(btndelete, new Rectangle(250, 60, 70, 50));
            // The handler reads this value back from the sender to know which cart line to delete.
            btndelete.SetBinding(Button.CommandParameterProperty, new Binding("REDEMPTION_DTL_ID"));
            btndelete.BackgroundColor = Color.FromHex("#0075BE");
            btndelete.Clicked += BtnDelete_Clicked;
            veticalLayout.Children.Add(btndelete);

            Image img = new Image
            {
                WidthRequest = 80,
                HeightRequest = 80,
                Aspect = Aspect.AspectFit

            };
            img.SetBinding(Image.SourceProperty, new Binding("ITM_IMG"));
            AbsoluteLayout.SetLayoutBounds(img, new Rectangle(5, 15, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            veticalLayout.Children.Add(img);

            StackLayout cellWrapper = new StackLayout();

            cellWrapper.BackgroundColor = Color.White;
            cellWrapper.Orientation = StackOrientation.Vertical;
            cellWrapper.VerticalOptions = LayoutOptions.FillAndExpand;
            cellWrapper.Children.Add(veticalLayout);

            View = cellWrapper;
        }

        private async void BtnDelete_Clicked(object sender, EventArgs e)
        {


            Analytics.TrackEvent("frmCartNew BtnDelete_Clicked");
            try
            {

                UserDialogs.Instance.ShowLoading("Please Wait..");

                object itemid = ((Button)sender).CommandParameter;
                // The refreshed cart is assigned to this parent list at the end, which rebuilds
                // every row, including this cell.
                var lst1 = this.Parent as ListView;
                List<BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls> lstcart = new List<BRILEREL.JSONRootObjects.clsGet_retailer_cart_dtls>();
                // Without internet the user is alerted and the method returns before the list is
                // touched. The finally block still hides the loading dialog.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // The delete is awaited before the refetch so that the returned cart no longer
                    // contains the removed line.
                    await objclsCommonDA.Delete_Cart_item(GlobalClass.REDEMPTION_HDR_ID, itemid.ToString());
                    lstcart = await objclsCommonDA.Get_retailer_cart_dtls(GlobalClass.Retailer_code.ToString());
                }
                else
                {
                    UserDialogs.Instance.Alert("No internet connection. Please try again.");
                    return;
                }
                lst1.ItemsSource = lstcart;

                if (lstcart != null)
                {
                    if (lstcart.Count > 0)
                    {
                        // The header id is taken from the first remaining row. An empty or null
                        // cart resets it to "0".
                        GlobalClass.REDEMPTION_HDR_ID = lstcart[0].REDEMPTION_HDR_ID.ToString();
                        int totalpts = lstcart.Sum(a => int.Parse(a.TOTAL_PT));

                    }
                    else
                        GlobalClass.REDEMPTION_HDR_ID = "0";
                }
                else
                    GlobalClass.REDEMPTION_HDR_ID = "0";
            }
            catch (System.Net.Http.HttpRequestException)
            {
                // Network failures from either call end here with a message, and the list is left
                // as it was.
                UserDialogs.Instance.Alert("Unable to update the cart. Please check your connection and try again.");
                return;
            }
            catch (Exception ex)
            {
                ErrorHandle EH = new ErrorHandle();
                // Any other error is logged with the retailer code and shows nothing to the user.
                EH.addError(ex.Source, ex.Message, "Error in frmCart Class in BtnDelete_Clicked Method", ex.HResult, null, GlobalClass.Retailer_code, "I");
            }
            finally
            {
                // Runs after both the early return and the exception paths, so the loading dialog
                // never stays open.
                UserDialogs.Instance.HideLoading();
            }


        }
    }
}
