/*
 * Builds a list cell for a product, with its name on the left and a play icon with a "Play Video"
 * label on the right. The right side is shown or hidden by LinkValueConverter applied to the
 * item's Video_URL. The same URL is bound to that layout's ClassId, so the tap handler can read it
 * from the sender. The handler pushes a VideoPage for that URL onto the navigation of the page
 * three parents above the cell.
 */
using System;
using FenraRen.ValueConverter;
using Xamarin.Forms;

namespace FenraRen
{
    public class FocusedProductCell : ViewCell
    {
        public FocusedProductCell()
        {
            Label itmNmLbl = new Label
            {
                TextColor = Color.FromHex("#0065a5"),               
                FontSize = 13,
            };

            itmNmLbl.SetBinding(Label.TextProperty, "Itm_nm");
            StackLayout productTapGesturesLayout = new StackLayout { HorizontalOptions = LayoutOptions.EndAndExpand, Orientation = StackOrientation.Horizontal };
            productTapGesturesLayout.SetBinding(StackLayout.ClassIdProperty, "Video_URL");
            TapGestureRecognizer productInfoGesture = new TapGestureRecognizer();
            productInfoGesture.Tapped += TapGesture_Tapped;
            productTapGesturesLayout.GestureRecognizers.Add(productInfoGesture);
            productTapGesturesLayout.SetBinding(StackLayout.IsVisibleProperty, "Video_URL", converter: new LinkValueConverter());
            Image productTapImg = new Image { VerticalOptions = LayoutOptions.Center, WidthRequest = 15, HeightRequest = 15 };
            productTapImg.Source = "playbutton.png";
            Label productTapLabel = new Label { Text = "Play Video", VerticalOptions = LayoutOptions.Center,FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) };
            productTapGesturesLayout.Children.Add(productTapImg);
            productTapGesturesLayout.Children.Add(productTapLabel);
            Grid whatsNewStackView = new Grid { Padding = new Thickness(5, 15) };
            // The columns split 2:1 after padding. For a 310-wide cell, 300 is left after the
            // 5-unit side padding, so the name gets 200 and the video link 100.
            whatsNewStackView.ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition {Width = new GridLength(2,GridUnitType.Star) },
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) },
                };
            whatsNewStackView.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Auto) }
                };
            whatsNewStackView.Children.Add(itmNmLbl, 0, 0);
            whatsNewStackView.Children.Add(productTapGesturesLayout, 1, 0);           
            View = whatsNewStackView;
        }
        void TapGesture_Tapped(object sender, EventArgs e)
        {
            var productInfoGesture = (StackLayout)sender;
            // This assumes the cell sits exactly three levels below a ContentPage. Any other
            // parent chain makes the cast throw.
            var navStack = ((ContentPage)((ContentPage)this.Parent.Parent.Parent)).Navigation.NavigationStack;
            // A tap while a VideoPage is already on top pushes nothing, so a second copy is not
            // stacked over the first.
            if (navStack[navStack.Count - 1].GetType() != typeof(Views.VideoPage))
                ((ContentPage)this.Parent.Parent.Parent).Navigation.PushAsync(new Views.VideoPage(productInfoGesture.ClassId));
        }      
    }
}
