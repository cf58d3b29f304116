/*
 * Lays out one list row as three small labels side by side, bound to the COL1, COL2 and COL3
 * properties of the row's data item. Each label is created and styled in turn, then placed in
 * column 0, 1 or 2 of a single-row grid that becomes the cell's View.
 */
using Xamarin.Forms;

namespace FenraRen.ViewCells
{
    public class CurrQtrSKUCell : ViewCell
    {
        public CurrQtrSKUCell()
        {

            Label txt, qty, col3Label;

            txt = new Label();
            txt.SetBinding(Label.TextProperty, new Binding("COL1"));
            txt.TextColor = Color.Black;
            txt.FontSize = Device.GetNamedSize(NamedSize.Micro, this);
            // Only the first column's text is centred; the other two align to the start.
            txt.HorizontalTextAlignment = TextAlignment.Center;
            txt.VerticalOptions = LayoutOptions.Start;

            qty = new Label();
            qty.VerticalOptions = LayoutOptions.Start;
            qty.SetBinding(Label.TextProperty, new Binding("COL2"));
            qty.TextColor = Color.Black;
            qty.FontSize = Device.GetNamedSize(NamedSize.Micro, this);
            qty.HorizontalTextAlignment = TextAlignment.Start;


            col3Label = new Label();
            col3Label.VerticalOptions = LayoutOptions.Start;
            col3Label.SetBinding(Label.TextProperty, new Binding("COL3"));
            col3Label.TextColor = Color.Black;
            col3Label.FontSize = Device.GetNamedSize(NamedSize.Micro, this);
            col3Label.HorizontalTextAlignment = TextAlignment.Start;


            // The first two columns are fixed at 40 and 70 units and the third takes what is left:
            // on a 320-wide row that is 320 − 40 − 70 − 2 (two 1-unit gaps) = 208. The Auto row
            // grows to fit the tallest label, so long wrapped text makes the row taller.
            Grid grdQtrSKU = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                ColumnSpacing = 1,
                RowSpacing = 1,
                ColumnDefinitions =
           {                
               new ColumnDefinition { Width = new GridLength(40)},
               new ColumnDefinition { Width = new GridLength(70)},
               new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
            },

                RowDefinitions = {
                  new RowDefinition { Height = GridLength.Auto},
                }
            };


            grdQtrSKU.Children.Add(txt, 0, 0);
            grdQtrSKU.Children.Add(qty, 1, 0);
            grdQtrSKU.Children.Add(col3Label, 2, 0);

            View = grdQtrSKU;
        }
    }
}
