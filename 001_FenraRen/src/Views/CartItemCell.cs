/*
 * Shows one cart entry as an image beside three stacked text lines: the item name, its description
 * and its total points, each bound to the entry's data item. The controls are created and styled
 * from application resources, given absolute-layout bounds and added to an AbsoluteLayout. They
 * are then placed in a grid that becomes the cell's View.
 */
using Xamarin.Forms;

namespace FenraRen.Views
{
    public class CartItemCell : ViewCell
    {

        public CartItemCell()
        {
            AbsoluteLayout absolCart = new AbsoluteLayout();

            Label lblITMCD = new Label();

            Label lblITMDESC = new Label();
            AbsoluteLayout.SetLayoutBounds(lblITMDESC, new Rectangle(100, 7, 300, 35));
            lblITMDESC.SetBinding(Label.TextProperty, "ITM_NM");
            // The ListLabelHeader and MediumLabel styles are looked up by key in
            // Application.Current.Resources, so they must be defined there before any cell is
            // built.
            lblITMDESC.Style = (Style)(Application.Current.Resources["ListLabelHeader"]);
            absolCart.Children.Add(lblITMDESC);

            Label lblITMDESCTXT = new Label();
            AbsoluteLayout.SetLayoutBounds(lblITMDESCTXT, new Rectangle(100, 32, 250, 30));
            lblITMDESCTXT.SetBinding(Label.TextProperty, "ITM_DESC");
            lblITMDESCTXT.Style = (Style)(Application.Current.Resources["MediumLabel"]);
            absolCart.Children.Add(lblITMDESCTXT);

            Label lblPoints = new Label();
            AbsoluteLayout.SetLayoutBounds(lblPoints, new Rectangle(100, 60, 300, 30));
            // The format wraps the bound number, so a TOTAL_PT of 120 shows as " 120 Points".
            lblPoints.SetBinding(Label.TextProperty, "TOTAL_PT", stringFormat: " {0} Points");
            lblPoints.Style = (Style)(Application.Current.Resources["MediumLabel"]);
            absolCart.Children.Add(lblPoints);

            Image imgITM = new Image { WidthRequest = 60, HeightRequest = 60, Aspect = Aspect.AspectFit };
            imgITM.SetBinding(Image.SourceProperty, "ITM_IMG");
            AbsoluteLayout.SetLayoutBounds(imgITM, new Rectangle(5, 15, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            absolCart.Children.Add(imgITM);

            Grid gridHead = new Grid();

            // The two outer star columns share the leftover width equally, so the Auto image and
            // text columns sit centred in the row.
            gridHead.ColumnDefinitions = new ColumnDefinitionCollection {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Auto)},
                                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Auto)},
                                        new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star)}
            };
            gridHead.RowDefinitions = new RowDefinitionCollection {
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
            };

            gridHead.BackgroundColor = Color.White;
            gridHead.VerticalOptions = LayoutOptions.FillAndExpand;

            gridHead.Children.Add(imgITM, 1, 0);
            // The image spans all three Auto rows, which keeps it beside the name, description and
            // points lines in column 2.
            Grid.SetRowSpan(imgITM, 3);
            gridHead.Children.Add(lblITMDESC, 2, 0);
            gridHead.Children.Add(lblITMDESCTXT, 2, 1);
            gridHead.Children.Add(lblPoints, 2, 2);

            View = gridHead;
        }
    }
}
