/*
 * Shows one row of two centred labels, an item name and its total base points, bound to ItemNM and
 * totbasepoint on the row's data item. The two labels sit side by side in the first row of a grid
 * that becomes the cell's View.
 */
using Plugin.XamJam.Screen;
using System;
using Xamarin.Forms;

namespace FenraRen.Views
{
    public class clsQRCodeCell : ViewCell
    {
        public clsQRCodeCell()
    {
            // Any exception while building the layout is caught and ignored, and in that case View
            // is never assigned.
            try
            {
                var size = CrossScreen.Current.Size;

                double width = size.Width / 2;

                Label lblGrp, lblPoints;

                lblGrp = new Label();
                lblGrp.SetBinding(Label.TextProperty, new Binding("ItemNM"));
                lblGrp.TextColor = Color.Black;
                lblGrp.HorizontalTextAlignment = TextAlignment.Center;
                lblGrp.VerticalTextAlignment = TextAlignment.Center;

                lblPoints = new Label();
                lblPoints.SetBinding(Label.TextProperty, new Binding("totbasepoint"));
                lblPoints.TextColor = Color.Black;
                lblPoints.HorizontalTextAlignment = TextAlignment.Center;
                lblPoints.VerticalTextAlignment = TextAlignment.Center;

                StackLayout pointsStack = new StackLayout();
                pointsStack.WidthRequest = width;


                // The two star columns split the width equally; the second Auto row holds no
                // children, so it takes no height.
                Grid grdHome = new Grid
                {
                    ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star) },
                },

                    RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1,GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1,GridUnitType.Auto) },
                }
                };

                grdHome.Children.Add(lblGrp, 0, 0);
                grdHome.Children.Add(lblPoints, 1, 0);


                View = grdHome;

                
            }
            catch (Exception)
            {

            }
        }
    }
}
