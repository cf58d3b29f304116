/*
 * Builds one list row for a gift redemption, showing its ID, date and total points in a grid, with
 * a Cancel Gift button bound to the row's item. Clicking the button asks for confirmation, sends
 * the redemption ID and retailer code to clsCommonDA.Cancel_Gift, and reports the outcome in an
 * alert. On a "Success" reply it fetches the retailer's gift list again and replaces the parent
 * ListView's items, so the rows are rebuilt with fresh data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Plugin.XamJam.Screen;
using BRILEREL.JSONRootObjects;
using FenraRen.Services;
using Xamarin.Forms;

namespace FenraRen.Views
{
    public class TrackGiftCell : ViewCell
    {
        public TrackGiftCell()
        {
            var screenSize = CrossScreen.Current.Size;
            // Each of the three stacks below asks for one third of the screen width, e.g. a width
            // of 360 gives 120.
            double columnWidth = screenSize.Width / 3;

            StackLayout _stackId = new StackLayout();
            _stackId.WidthRequest = columnWidth;
            StackLayout _stackDate = new StackLayout();
            _stackDate.WidthRequest = columnWidth;
            _stackDate.HorizontalOptions = LayoutOptions.Center;
            _stackDate.VerticalOptions = LayoutOptions.CenterAndExpand;
            StackLayout _stackPoints = new StackLayout();
            _stackPoints.WidthRequest = columnWidth;
            _stackPoints.HorizontalOptions = LayoutOptions.Center;
            _stackPoints.VerticalOptions = LayoutOptions.CenterAndExpand;

            Label _REDEMPTION_HDR_ID = new Label();
            _REDEMPTION_HDR_ID.SetBinding(Label.TextProperty, new Binding("REDEMPTION_HDR_ID", BindingMode.Default, null, null, null));
            _REDEMPTION_HDR_ID.HorizontalTextAlignment = TextAlignment.Center;
            _REDEMPTION_HDR_ID.Style = (Style)Application.Current.Resources["MediumLabel"];
            _stackId.Children.Add(_REDEMPTION_HDR_ID);

            Label _REDEMPTION_DT = new Label();
            _REDEMPTION_DT.SetBinding(Label.TextProperty, new Binding("REDEMPTION_DT", BindingMode.Default, null, null, null));
            _REDEMPTION_DT.HorizontalTextAlignment = TextAlignment.Center;
            _REDEMPTION_DT.Style = (Style)Application.Current.Resources["MediumLabel"];
            _stackDate.Children.Add(_REDEMPTION_DT);

            Label _TOTAL_PT = new Label();
            _TOTAL_PT.SetBinding(Label.TextProperty, new Binding("TOTAL_PT", BindingMode.Default, null, null, null));
            _TOTAL_PT.Style = (Style)Application.Current.Resources["MediumLabel"];
            _TOTAL_PT.HorizontalTextAlignment = TextAlignment.Center;
            _stackPoints.Children.Add(_TOTAL_PT);

            Button btnCancel = new Button
            {
                Text = "Cancel Gift",
                BackgroundColor = Color.FromHex("#0075BE"),
                TextColor = Color.White,
                FontSize = 8,
                HeightRequest = 30,
                WidthRequest = 80,
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0, 0, 5, 0)
            };
            // Binding the button's context to "." gives it the row item itself, which the click
            // handler reads back as the gift to cancel.
            btnCancel.SetBinding(BindableObject.BindingContextProperty, new Binding(".", BindingMode.Default, null, null, null));
            // The button's visibility follows the item's ISVALIDFORCANCEL value after it passes
            // through LinkValueConverter.
            btnCancel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ISVALIDFORCANCEL", BindingMode.Default, new FenraRen.ValueConverter.LinkValueConverter(), null, null));
            btnCancel.Clicked += new EventHandler(CancelButton_Clicked);

            Grid _grid = new Grid();
            _grid.Style = (Style)Application.Current.Resources["GridStyle"];
            _grid.BackgroundColor = Color.White;
            _grid.HeightRequest = 40;
            _grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            _grid.Children.Add(_REDEMPTION_HDR_ID, 0, 0);
            _grid.Children.Add(_REDEMPTION_DT, 1, 0);
            _grid.Children.Add(_TOTAL_PT, 2, 0);
            _grid.Children.Add(btnCancel, 3, 0);

            StackLayout S_Main = new StackLayout { Orientation = StackOrientation.Horizontal };
            S_Main.VerticalOptions = LayoutOptions.FillAndExpand;
            S_Main.HorizontalOptions = LayoutOptions.FillAndExpand;
            S_Main.Children.Add(_grid);
            this.View = S_Main;
        }

        /// <summary>
        /// This is async void because it is an event handler; the whole body sits in try because an
        /// exception leaving an async void method is not returned to any caller.
        /// </summary>
        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button btn = (Button)sender;
                // Confirmation comes before any other work, so choosing No leaves the gift
                // untouched and makes no server call.
                bool confirmed = await Application.Current.MainPage.DisplayAlert("Alert", "Are you sure you want to Cancel this gift?", "Yes", "No");
                if (!confirmed)
                    return;

                // A context that is not a clsPendingNOC makes this cast throw, and the catch turns
                // that into the generic error alert.
                clsPendingNOC gift = (clsPendingNOC)btn.BindingContext;
                if (gift == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Error while cancelling gift", "Ok");
                    return;
                }

                string result = await new clsCommonDA().Cancel_Gift(gift.REDEMPTION_HDR_ID, gift.OBRITIA_RETAILER_CD);
                // A null, empty or whitespace-only reply counts as failure; only the exact text
                // "Success" counts as done, and any other reply is shown to the user as the
                // message itself.
                if (string.IsNullOrWhiteSpace(result))
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Error while cancelling gift", "Ok");
                    return;
                }

                if (result == "Success")
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Gift cancelled successfully", "Ok");
                    ListView lstGifts = this.Parent as ListView;
                    // Reloads the whole list for GlobalClass.Retailer_code instead of removing one
                    // row, so the list matches the server's state after the cancel.
                    List<clsPendingNOC> gifts = await new clsCommonDA().fillDetailsTrackGifts(GlobalClass.Retailer_code.ToString());
                    lstGifts.ItemsSource = new ObservableCollection<clsPendingNOC>(gifts);
                    // A new ObservableCollection plus the same TrackGiftCell template rebuilds
                    // every row from the fetched data.
                    lstGifts.ItemTemplate = new DataTemplate(typeof(TrackGiftCell));
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", result, "Ok");
                }
            }
            catch (Exception)
            {
                // One generic message covers failures in the dialogs, the server calls and the
                // list refresh alike.
                await Application.Current.MainPage.DisplayAlert("Alert", "Error while cancelling gift", "Ok");
            }
        }
    }
}
