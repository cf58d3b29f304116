/*
 * Shows a cycle summary as a list row: cycle ID, start date and end date on one line, with points
 * to date beneath, each a bound label at a fixed spot in an absolute layout.
 */
using Xamarin.Forms;

namespace FenraRen.Views
{
    public class cyclePerformCell : ViewCell
    {
        public cyclePerformCell()
        {
            AbsoluteLayout _mainLayout = new AbsoluteLayout();

            Label _CYCLE_ID = new Label();
            // StringFormat wraps the value, e.g. CYCLE_ID 7 shows "Current Cycle 7 :".
            _CYCLE_ID.SetBinding(Label.TextProperty, new Binding("CYCLE_ID", BindingMode.Default, null, null, "Current Cycle {0} :"));
            _CYCLE_ID.Style = (Style)Application.Current.Resources["ListLabelHeader"];
            AbsoluteLayout.SetLayoutBounds(_CYCLE_ID, new Rectangle(5, 5, 400, 30));
            _mainLayout.Children.Add(_CYCLE_ID);
            Label _CYCLE_START_DT = new Label();
            _CYCLE_START_DT.SetBinding(Label.TextProperty, new Binding("cycle_start_dt", BindingMode.Default, null, null, " {0} to "));
            _CYCLE_START_DT.Style = (Style)Application.Current.Resources["ListLabelHeader"];
            // Fixed x offsets of 5, 120 and 220 at y 5 place the three parts side by side; their
            // widths do not adapt to the length of the text.
            AbsoluteLayout.SetLayoutBounds(_CYCLE_START_DT, new Rectangle(120, 5, 400, 30));
            _mainLayout.Children.Add(_CYCLE_START_DT);
            Label _CYCLE_END_DT = new Label();
            _CYCLE_END_DT.SetBinding(Label.TextProperty, new Binding("cycle_end_dt", BindingMode.Default, null, null, null));
            _CYCLE_END_DT.Style = (Style)Application.Current.Resources["ListLabelHeader"];
            AbsoluteLayout.SetLayoutBounds(_CYCLE_END_DT, new Rectangle(220, 5, 400, 30));
            _mainLayout.Children.Add(_CYCLE_END_DT);
            Label _Ponits_Upto_DT = new Label();

            _Ponits_Upto_DT.SetBinding(Label.TextProperty, new Binding("Pts_up_to_dt", BindingMode.Default, null, null, " Points to Dates= {0} "));
            _Ponits_Upto_DT.Style = (Style)Application.Current.Resources["ListLabelHeader"];
            // A y of 25 puts this label on a second line beneath the three at y 5; e.g. a value of
            // 150 shows " Points to Dates= 150 ".
            AbsoluteLayout.SetLayoutBounds(_Ponits_Upto_DT, new Rectangle(5, 25, 400, 30));
            _mainLayout.Children.Add(_Ponits_Upto_DT);
            StackLayout S_Main = new StackLayout { Orientation = StackOrientation.Horizontal };
            S_Main.VerticalOptions = LayoutOptions.FillAndExpand;
            S_Main.Children.Add(_mainLayout);
            this.View = S_Main;
        }
    }
}
