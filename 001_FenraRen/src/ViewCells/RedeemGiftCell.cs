/*
 * Builds a gift tile for a redemption list and handles its VIEW button. The grid stacks the gift
 * image, its name and points, the button and a thin divider from top to bottom, all bound to the
 * tile's data item. Clicking the button fetches the retailer's wallet points and copies the chosen
 * gift's code and terms, plus those points, into GlobalClass static fields. It then pushes a
 * details page. Because this is shared static state, whichever tile was clicked last decides what
 * GlobalClass holds.
 */
using System;
using Xamarin.Forms;
using Plugin.XamJam.Screen;
using FenraRen.ValueConverters;
using FFImageLoading.Forms;

namespace FenraRen.ViewCells
{
    public class RedeemGiftCell : Grid
    {
        public RedeemGiftCell()
        {
           var size = CrossScreen.Current.Size;
            double width = size.Width / 2;


            // Row 0 takes whatever height is left after the three Auto rows have sized to their
            // content.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            StackLayout stkImage = new StackLayout()
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = 80,
                MinimumWidthRequest = 30
            };

            StackLayout stackPriceName = new StackLayout()
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };

            CachedImage imgPL = new CachedImage()
            {
                MinimumWidthRequest =25,
                HeightRequest = 80,

                DownsampleToViewSize = true,
                RetryCount = 5
            };
            // These are static switches on CachedImage, so setting them here applies to every
            // CachedImage in the app, not only this one.
            CachedImage.FixedOnMeasureBehavior = true;
            CachedImage.FixedAndroidMotionEventHandler = true;

            imgPL.SetBinding(CachedImage.SourceProperty, "ITM_IMG");

            Button btn = new Button
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = "VIEW",
                BackgroundColor = Color.White,
                Image = "btnRede.png",          
                HeightRequest = 50
            };

            // Binding to "." makes the CommandParameter the whole data item, which the click
            // handler casts back to the gift record.
            btn.SetBinding(Button.CommandParameterProperty, new Binding("."));
            btn.Clicked += ViewGift_Clicked;


            stkImage.Children.Add(imgPL);


            CustomLabel lblPLName = new CustomLabel
            {
                TextColor = Color.FromHex("#0065a5"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(10, 0, 10, 0),
            };

            lblPLName.SetBinding(Label.TextProperty, ("ITM_NM"));

            CustomLabel lblPoints = new CustomLabel
            {
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            lblPoints.SetBinding(Label.TextProperty, new Binding("POINTS", converter: new RedeemGiftsConverter()));


            lblPLName.FontSize = Device.GetNamedSize(NamedSize.Small, lblPLName);
            lblPLName.LineBreakMode = LineBreakMode.TailTruncation;

            lblPoints.FontSize = Device.GetNamedSize(NamedSize.Small, lblPoints);

            // A 0.5-high bar anchored to the bottom of the last row acts as the divider under each
            // tile.
            BoxView boxLine = new BoxView { HeightRequest = 0.5, BackgroundColor = Color.DarkGray, VerticalOptions = LayoutOptions.End };

            Children.Add(stkImage, 0, 0);
            Children.Add(stackPriceName, 0, 1);

            Children.Add(btn, 0, 2);
     
            Children.Add(boxLine, 0, 3);

            stackPriceName.Children.Add(lblPLName);
            stackPriceName.Children.Add(lblPoints);


        }

        async void ViewGift_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The points are fetched before the gift is read, so a failed call skips straight
                // to the catch block without navigating.
                var point = await new FenraRen.Services.clsCommonDA().GetWalletPointsDataV2(GlobalClass.Retailer_code.ToString());

                var gift = (sender as Button).CommandParameter as BRILEREL.JSONRootObjects.clsBRILEREL_gift_master;

                var itmcd = gift.ITM_CD;


                // A blank or whitespace Output1 becomes "0", so EarnedPoints is never empty: " "
                // gives "0", while "150" stays "150".
                var earnedpoints = string.IsNullOrWhiteSpace(point.Output1) ? "0" : point.Output1;
                var tnc = gift.TNC;
                var tncdetails = gift.TNCDetails;

                // Every GlobalClass value is written before PushAsync, so all of them are in place
                // when the details page is created.
                GlobalClass.Itm_cd = itmcd.ToString();
                GlobalClass.Tnc = tnc;
                GlobalClass.TncDetails = tncdetails;
                GlobalClass.EarnedPoints = earnedpoints;
                GlobalClass.IsGiftEnabled = true;

                await Navigation.PushAsync(new ProductDetailsView(false));
            }
            catch (Exception exp)
            {
                // Any exception is logged through ErrorHandle together with the retailer code, and
                // no navigation happens.
                ErrorHandle handle = new ErrorHandle();
                handle.addError(exp.Source, exp.Message, "Error in HomePage Class in Bt_Clicked Method", exp.HResult, null, GlobalClass.Retailer_code, "I");
            }
        }
    }
}
