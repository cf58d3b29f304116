/*
 * Shows a fixed prompt to open the earned-points table; nothing is bound, so every row looks the
 * same.
 */
using Xamarin.Forms;

namespace FenraRen.Views
{
    public class clsEarnedPointsCell : ViewCell
    {
        public clsEarnedPointsCell()
        {


            AbsoluteLayout absoul = new AbsoluteLayout();

            Label lblEarn = new Label();
            // The label is placed 5 units in from its layout's top-left corner in a fixed 400 by
            // 30 box.
            AbsoluteLayout.SetLayoutBounds(lblEarn, new Rectangle(5, 5, 400, 30));
            lblEarn.Text = "Click to View Earned Points Table";
            lblEarn.Style = (Style)(Application.Current.Resources["ListLabelHeader"]);
            absoul.Children.Add(lblEarn);

            StackLayout stkOut = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.FillAndExpand };
            stkOut.Children.Add(absoul);

           View = stkOut;

        }
    }
}
