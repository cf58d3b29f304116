/*
 * Lists the retailer's gift redemption orders and opens the detail page for a tapped one. The
 * constructor only builds the static layout, a header grid and the list view, and hooks up the tap
 * handler. The rows are fetched in OnAppearing, so the list is requested again every time the page
 * comes back into view, for example after returning from the details. A tap stores the order's
 * REDEMPTION_HDR_ID in GlobalClass before pushing frmTrackGiftDtls, whose constructor reads it
 * from there.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using FenraRen.Services;
using BRILEREL.JSONRootObjects;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using FenraRen.Resx;
using System.Net.Http;
using Plugin.XamJam.Screen;
using Plugin.DeviceInfo;
using System.Globalization;
using Xamarin.Forms.Xaml;
using Plugin.XamJam.Screen.Abstractions;
using Microsoft.AppCenter.Analytics;

namespace FenraRen
{
    /// <summary>
    /// code behind for TrackGifts
    /// </summary>
    public class frmTrackGifts : WaitingPage
    {
        #region objects
        /// <summary>
        /// Used in OnAppearing both to fetch the orders and to record the activity log entry.
        /// </summary>
        clsCommonDA objclsCommonDA = new clsCommonDA();
        #endregion

        #region Lists
        List<clsEarnedPoints> ListMain = new List<clsEarnedPoints>();
        #endregion

        #region ListView
        ListView lstMain = new ListView();
        #endregion

        #region EntityClass
        List<EntityClass> lstEntity = new List<EntityClass>();
        #endregion

        #region Cells
        ViewCell TrackGiftCell = new ViewCell();
        #endregion

        #region Constructor
        /// <summary>
        /// The list placed on screen: the constructor adds it to the layout and wires its tap
        /// event, and OnAppearing replaces its items and template.
        /// </summary>
        ListView listview = new ListView()
        {
        };
        /// <summary>
        /// Without a retailer code the app root switches to Login and the page is left with no
        /// content and no tap handler.
        /// </summary>
        public frmTrackGifts()
        {
            if (string.IsNullOrWhiteSpace(GlobalClass.Retailer_code))
            {
                Application.Current.MainPage = new Login();
                return;
            }
            Analytics.TrackEvent("frmTrackGifts Constructor");
            BackgroundColor = Color.White;
            Title = AppResources.ResourceManager.GetString("TrackGifts", new CultureInfo(App.LanguagePreference));
            try
            {
                StackLayout stkMain = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness { Left = 0, Top = 0 }
                };


                StackLayout stkHeaderDt = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                };

                var screenSize = CrossScreen.Current.Size;

                var itemWidth = screenSize.Width / 3;

                StackLayout sktCategoryName = new StackLayout { WidthRequest = itemWidth };
                sktCategoryName.Style = Xamarin.Forms.Application.Current.Resources["GridStack"] as Style;
                StackLayout stkProductName = new StackLayout { WidthRequest = itemWidth };
                stkProductName.Style = Xamarin.Forms.Application.Current.Resources["GridStack"] as Style;
                StackLayout stkOrderQty = new StackLayout { WidthRequest = itemWidth };
                stkOrderQty.Style = Xamarin.Forms.Application.Current.Resources["GridStack"] as Style;
                Label lblCategoryName = new Label() { Text = AppResources.ResourceManager.GetString("GiftOrderNumber", new CultureInfo(App.LanguagePreference)), Margin = new Thickness(5, 0, 0, 0) };
                lblCategoryName.Style = (Style)Xamarin.Forms.Application.Current.Resources["GridHeaderLabel"];
                
                Label lblItemName = new Label() { Text = AppResources.ResourceManager.GetString("GiftOrderDate", new CultureInfo(App.LanguagePreference)) };
                lblItemName.Style = (Style)Xamarin.Forms.Application.Current.Resources["GridHeaderLabel"];
                Label lblOrderQty = new Label() { Text = AppResources.ResourceManager.GetString("TotalPoints", new CultureInfo(App.LanguagePreference)) };
                lblOrderQty.Style = (Style)Xamarin.Forms.Application.Current.Resources["GridHeaderLabel"];

                // The header is a grid of four equal star columns with one auto-height row; the
                // three labels take columns 0, 1 and 2 of that row.
                Grid grid = new Grid();
                grid.Style = Xamarin.Forms.Application.Current.Resources["GridStyle"] as Style;
                grid.HeightRequest = 40;
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                grid.Children.Add(lblCategoryName, 0, 0);
                grid.Children.Add(lblItemName, 1, 0);
                grid.Children.Add(lblOrderQty, 2, 0);
                stkMain.Children.Add(grid);
                stkMain.Children.Add(listview);
                this.Content = stkMain;
                // The handler is attached once here, while the items are attached again on each
                // appearance.
                listview.ItemTapped += Listview_ItemTapped;
            }
            catch (Exception ex)
            {
                ErrorHandle eh = new ErrorHandle();
                eh.addError(ex.Source, ex.Message, "Error in frmTrackGifts Class in Constructor", ex.HResult, null, GlobalClass.Retailer_code, "I");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Fetches the tracked gift orders
        /// each time the page appears
        /// </summary>
        protected async override void OnAppearing()
        {

            // Runs on every appearance, so a fresh request goes out each time the user returns to
            // this page.
            base.OnAppearing();
            UserDialogs.Instance.ShowLoading("Please Wait..");
            try
            {
                //Fetching  TrackGifts Details
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Each successful fetch replaces ItemsSource with a new ObservableCollection
                    // of clsPendingNOC rows rather than updating the old one, and the template is
                    // set again afterwards.
                    listview.ItemsSource = new ObservableCollection<clsPendingNOC>(await objclsCommonDA.fillDetailsTrackGifts(GlobalClass.Retailer_code.ToString()));
                    listview.ItemTemplate = new DataTemplate(typeof(Views.TrackGiftCell));
                    // The activity entry is logged only after the list has been filled.
                    await objclsCommonDA.brilerel_user_activity_log(GlobalClass.deviceType, "Track Gifts", GlobalClass.Retailer_code, CrossDeviceInfo.Current.Id);
                }
                else
                {
                    // When offline the previous ItemsSource stays in place, so rows from an
                    // earlier appearance remain visible under the warning.
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    return;
                }

            }
            catch (HttpRequestException)
            {
                // A failed request is reported with the same warning as having no connection.
                await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return;
            }
            catch (Exception ex)
            {
                ErrorHandle eh = new ErrorHandle();
                // Any other error is logged with the retailer code and is not shown to the user.
                eh.addError(ex.Source, ex.Message, "Error in frmTrackGifts page in constructor", ex.HResult, null, GlobalClass.Retailer_code, "I");
            }
            finally
            {
                // The loading dialog shown at the start is hidden on every path, including the
                // offline return.
                UserDialogs.Instance.HideLoading();
            }
        }
        #endregion

        #region Listview_ItemTapped
        private void Listview_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                Analytics.TrackEvent("Listview_ItemTapped");
                // Taps that carry no item are ignored.
                if (e.Item == null)
                {
                    return;
                }
                ((ListView)sender).SelectedItem = null;
                // Clearing SelectedItem first removes the row highlight. The tapped row's
                // REDEMPTION_HDR_ID must be stored here before frmTrackGiftDtls is created,
                // because that page's queued loading reads it from GlobalClass.
                GlobalClass.REDEMPTION_HDR_ID = (e.Item as clsPendingNOC).REDEMPTION_HDR_ID.ToString();
                // The push is not awaited, so the handler returns while navigation is still in
                // progress.
                Navigation.PushAsync(new frmTrackGiftDtls());

            }
            catch (Exception ex)
            {
                // A tapped item that is not a clsPendingNOC makes the cast yield null, and the
                // resulting exception is logged here.
                ErrorHandle eh = new ErrorHandle();
                eh.addError(ex.Source, ex.Message, "Error in frmTrackGifts Class in Listview_ItemTapped Method", ex.HResult, null, GlobalClass.Retailer_code, "I");
            }
        }
        #endregion
    }
}
