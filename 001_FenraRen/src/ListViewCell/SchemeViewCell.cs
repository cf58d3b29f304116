/*
 * Renders one list row with an item name on the left and its quantity on the right, both read from
 * the row's bound data item. The constructor builds a one-row, two-column grid and creates two
 * light gray labels bound to the item's itm_nm and qty properties. It then places the labels in
 * the grid and makes the grid the cell's View.
 */
using Xamarin.Forms;

namespace FenraRen.ListViewCell
{
    public class SchemeViewCell : ViewCell
    {
        private Grid SKUGrid = new Grid();

        public SchemeViewCell()
        {

               // Star widths 3 and 1 split the space left after the 2-unit column gap in a 3:1
               // ratio, so a 402-wide row gives the name column 300 and the quantity column 100.
               // The white grid background shows through the spacing around the light gray labels
               // as thin separators.
               SKUGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                    RowDefinitions = {
                        new RowDefinition { Height= new GridLength(1,GridUnitType.Star)},
                    },
                    RowSpacing = 2,
                    ColumnSpacing = 2,
                    BackgroundColor = Color.White
                };

            var lblItemName = new Label
            {
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                BackgroundColor = Color.LightGray,
            };
            lblItemName.SetBinding(Label.TextProperty, "itm_nm");

            var lblQty = new Label
            {
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                BackgroundColor = Color.LightGray,
            };

            lblQty.SetBinding(Label.TextProperty, "qty");

            SKUGrid.Children.Add(lblItemName, 0, 0);
            SKUGrid.Children.Add(lblQty, 1, 0);
            View = SKUGrid;
        }
    }
}
