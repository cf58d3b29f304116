using Xamarin.Forms;

namespace FenraRen.ViewCells
{
    public class CurrQtrSKUCell : ViewCell
    {
        public CurrQtrSKUCell()
        {

            Label txt, qty, stk;

            txt = new Label();
            txt.SetBinding(Label.TextProperty, new Binding("COL1"));
            txt.TextColor = Color.Black;
            txt.FontSize = Device.GetNamedSize(NamedSize.Micro, this);
            txt.HorizontalTextAlignment = TextAlignment.Center;
            txt.VerticalOptions = LayoutOptions.Start;

            qty = new Label();
            qty.VerticalOptions = LayoutOptions.Start;
            qty.SetBinding(Label.TextProperty, new Binding("COL2"));
            qty.TextColor = Color.Black;
            qty.FontSize = Device.GetNamedSize(NamedSize.Micro, this);
            qty.HorizontalTextAlignment = TextAlignment.Start;


            stk = new Label();
            stk.VerticalOptions = LayoutOptions.Start;
            stk.SetBinding(Label.TextProperty, new Binding("COL3"));
            stk.TextColor = Color.Black;
            stk.FontSize = Device.GetNamedSize(NamedSize.Micro, this);
            stk.HorizontalTextAlignment = TextAlignment.Start;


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
            grdQtrSKU.Children.Add(stk, 2, 0);

            View = grdQtrSKU;
        }
    }
}
