/*
 * Shows one bound AreaPinCode value per list row as a single label, pinned at a fixed position in
 * an absolute layout inside a white vertical stack.
 */
using Xamarin.Forms;

namespace FenraRen.Views
{
    public class PincodeCell : ViewCell
    {
        public PincodeCell()
        {
            AbsoluteLayout _mainLayout = new AbsoluteLayout();

            Label _AreaPinCode = new Label();
            AbsoluteLayout.SetLayoutBounds(_AreaPinCode, new Rectangle(5, 7, 300, 30));
            _AreaPinCode.SetBinding(Label.TextProperty, new Binding("AreaPinCode", BindingMode.Default, null, null, null));
            // The resource indexer throws if the application resources have no MediumLabel entry.
            _AreaPinCode.Style = (Style)Application.Current.Resources["MediumLabel"];
            _mainLayout.Children.Add(_AreaPinCode);

            StackLayout S_Main = new StackLayout();
            S_Main.BackgroundColor = Color.White;
            S_Main.Orientation = StackOrientation.Vertical;
            S_Main.VerticalOptions = LayoutOptions.FillAndExpand;
            S_Main.Children.Add(_mainLayout);
            this.View = S_Main;
        }
    }
}
