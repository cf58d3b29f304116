/*
 * Builds a list row for one points cycle. The top is a summary line with the cycle ID and dates.
 * Below it is a two-column grid of captions and values, bound to the row's item. Value labels get
 * their text through bindings, and Text-change handlers rebuild the summary line from them. A
 * hidden label bound to isVisibleCell is given the cell's binding context by hand and decides
 * whether the grid is shown, so the details can collapse while the summary stays visible.
 */
using System;
using Xamarin.Forms;

namespace FenraRen.Views
{
    public class EarnedPointsCell : ViewCell
    {
        public RowDefinition _detailsRow;
        public double _detailsRowHeight;
        private Xamarin.Forms.Animation _animation;
        public static Xamarin.Forms.ContentPage temp;
        public EarnedPointsCell()
        {
            _detailsRowHeight = 50;


            Grid _grid = new Grid();
            _grid.ColumnDefinitions.Add(new ColumnDefinition());


            _grid.ColumnDefinitions.Add(new ColumnDefinition());
            // Adds 15 rows; the children below fill rows 0 to 13 of them, with one caption and one
            // value per row.
            for (int i = 0; i < 15; i++)
            {
                _grid.RowDefinitions.Add(new RowDefinition());

            }
            Label label1 = new Label { Text = "Cycle ID" };
            Label _CYCLE_ID = new Label();
            // The three null arguments leave converter, converter parameter and string format
            // unset, so the item's CYCLE_ID value shows as its own text; the other bindings below
            // follow the same form.
            _CYCLE_ID.SetBinding(Label.TextProperty, new Binding("CYCLE_ID", BindingMode.Default, null, null, null));
            Label label3 = new Label { Text = "From Date" };
            Label _CYCLE_START_DT = new Label();
            _CYCLE_START_DT.SetBinding(Label.TextProperty, new Binding("CYCLE_START_DT", BindingMode.Default, null, null, null));
            Label label5 = new Label { Text = "End Date" };
            Label _CYCLE_END_DT = new Label();
            _CYCLE_END_DT.SetBinding(Label.TextProperty, new Binding("CYCLE_END_DT", BindingMode.Default, null, null, null));

            StackLayout _stackFirstRow = new StackLayout();
            // Built while the value labels still have no binding context, so at this point only
            // the captions carry text; updateFirstRow below replaces it once values arrive.
            Label _CYCLE_ID_LAbel = new Label { Text = label1.Text + _CYCLE_ID.Text };
            // Joins captions and dates with single spaces, e.g. start 01/04 and end 30/04 give
            // "From Date 01/04 End Date 30/04".
            Label _CYCLE_DT_LAbel = new Label { Text = label3.Text + " " + _CYCLE_START_DT.Text + " " + label5.Text + " " + _CYCLE_END_DT.Text };
            _stackFirstRow.Children.Add(_CYCLE_ID_LAbel);
            _stackFirstRow.Children.Add(_CYCLE_DT_LAbel);
            // Shared by the three handlers below, so a change to any one of ID, start or end
            // rewrites both summary labels from the current texts.
            Action updateFirstRow = () =>
            {
                _CYCLE_ID_LAbel.Text = label1.Text + _CYCLE_ID.Text;
                _CYCLE_DT_LAbel.Text = label3.Text + " " + _CYCLE_START_DT.Text + " " + label5.Text + " " + _CYCLE_END_DT.Text;
            };
            // PropertyChanged fires for every property of the label; the name check limits
            // rebuilding to Text changes, which are what the bindings cause.
            _CYCLE_ID.PropertyChanged += (s, e) => { if (e.PropertyName == Label.TextProperty.PropertyName) updateFirstRow(); };
            _CYCLE_START_DT.PropertyChanged += (s, e) => { if (e.PropertyName == Label.TextProperty.PropertyName) updateFirstRow(); };
            _CYCLE_END_DT.PropertyChanged += (s, e) => { if (e.PropertyName == Label.TextProperty.PropertyName) updateFirstRow(); };
            Label label7 = new Label { Text = "Closing Points" };
            Label _CLOSING_POINT_CYCLE = new Label();
            _CLOSING_POINT_CYCLE.SetBinding(Label.TextProperty, new Binding("CLOSING_POINT_CYCLE", BindingMode.Default, null, null, null));

            Label label9 = new Label { Text = "Basic Earned Points" };
            Label _BASIC_EARNED_PT = new Label();
            _BASIC_EARNED_PT.SetBinding(Label.TextProperty, new Binding("BASIC_EARNED_PT", BindingMode.Default, null, null, null));
            Label label11 = new Label { Text = "RMA Points" };
            Label _RMA_EARNED_PT = new Label();
            _RMA_EARNED_PT.SetBinding(Label.TextProperty, new Binding("RMA_EARNED_PT", BindingMode.Default, null, null, null));
            Label label12 = new Label { Text = "Net Basic Points" };
            Label _NET_SKU_COUNT = new Label();
            _NET_SKU_COUNT.SetBinding(Label.TextProperty, new Binding("NET_SKU_COUNT", BindingMode.Default, null, null, null));
            Label label13 = new Label { Text = "Range Multiplier Points" };
            Label _FRQ_MULTIPLIER_PER = new Label();
            _FRQ_MULTIPLIER_PER.SetBinding(Label.TextProperty, new Binding("FRQ_MULTIPLIER_PER", BindingMode.Default, null, null, null));
            Label label14 = new Label { Text = "Billing Frequency Points" };
            Label _FRQ_Per_Month = new Label();
            _FRQ_Per_Month.SetBinding(Label.TextProperty, new Binding("FRQ_PTS", BindingMode.Default, null, null, null));
            Label label16 = new Label { Text = "Bonus Multiplier Points" };
            Label _BONUS_PT = new Label();
            _BONUS_PT.SetBinding(Label.TextProperty, new Binding("BONUS_PT", BindingMode.Default, null, null, null));
            Label label18 = new Label { Text = "Total Earned Points" };
            Label _TOTAL_PTS = new Label();
            _TOTAL_PTS.SetBinding(Label.TextProperty, new Binding("TOTAL_PTS", BindingMode.Default, null, null, null));
            Label label10 = new Label { Text = "Points Redeemed in Cycle" };
            Label _POINTS_REDEEMED_IN_CY = new Label();
            _POINTS_REDEEMED_IN_CY.SetBinding(Label.TextProperty, new Binding("POINTS_REDEEMED_IN_CYCLE", BindingMode.Default, null, null, null));
            Label label17 = new Label { Text = "Cummulative Points Earned" };
            Label _CUMULATIVE_POINTS_EARNED = new Label();
            _CUMULATIVE_POINTS_EARNED.SetBinding(Label.TextProperty, new Binding("CUMULATIVE_POINTS_EARNED", BindingMode.Default, null, null, null));
            Label label19 = new Label { Text = "Cummulative Points Redeemed" };
            Label _CUMULATIVE_POINTS_REDEEMED = new Label();
            _CUMULATIVE_POINTS_REDEEMED.SetBinding(Label.TextProperty, new Binding("CUMULATIVE_POINTS_REDEEMED", BindingMode.Default, null, null, null));
            // The row index of each caption must match the row of its value label added below, or
            // captions and values fall out of line.
            _grid.Children.Add(label1, 0, 0);
            _grid.Children.Add(label3, 0, 1);
            _grid.Children.Add(label5, 0, 2);
            _grid.Children.Add(label7, 0, 3);
            _grid.Children.Add(label9, 0, 4);
            _grid.Children.Add(label11, 0, 5);
            _grid.Children.Add(label12, 0, 6);
            _grid.Children.Add(label13, 0, 7);
            _grid.Children.Add(label14, 0, 8);
            _grid.Children.Add(label16, 0, 9);
            _grid.Children.Add(label18, 0, 10);
            _grid.Children.Add(label10, 0, 11);
            _grid.Children.Add(label17, 0, 12);
            _grid.Children.Add(label19, 0, 13);

            _grid.Children.Add(_CYCLE_ID, 1, 0);
            _grid.Children.Add(_CYCLE_START_DT, 1, 1);
            _grid.Children.Add(_CYCLE_END_DT, 1, 2);
            _grid.Children.Add(_CLOSING_POINT_CYCLE, 1, 3);
            _grid.Children.Add(_BASIC_EARNED_PT, 1, 4);
            _grid.Children.Add(_RMA_EARNED_PT, 1, 5);
            _grid.Children.Add(_NET_SKU_COUNT, 1, 6);
            _grid.Children.Add(_FRQ_MULTIPLIER_PER, 1, 7);
            _grid.Children.Add(_FRQ_Per_Month, 1, 8);
            _grid.Children.Add(_BONUS_PT, 1, 9);
            _grid.Children.Add(_TOTAL_PTS, 1, 10);
            _grid.Children.Add(_POINTS_REDEEMED_IN_CY, 1, 11);
            _grid.Children.Add(_CUMULATIVE_POINTS_EARNED, 1, 12);
            _grid.Children.Add(_CUMULATIVE_POINTS_REDEEMED, 1, 13);


            // This label is never added to the view, so it does not inherit the cell's binding
            // context; it exists only to turn the isVisibleCell binding into Text changes.
            Label _headeredit = new Label();
            _headeredit.SetBinding(Label.TextProperty, new Binding("isVisibleCell", BindingMode.Default, null, null, null));
            // Runs before any binding context is set, so Text is still null here and the grid
            // starts hidden.
            if (_headeredit.Text == "true")
            {
                _grid.IsVisible = true;
            }
            else
            {
                _grid.IsVisible = false;
            }
            // The comparison is an exact, case-sensitive match on "true"; null or any other text
            // hides the grid.
            _headeredit.PropertyChanged += (s, e) => { if (e.PropertyName == Label.TextProperty.PropertyName) _grid.IsVisible = _headeredit.Text == "true"; };
            // Copies the cell's context by hand; setting it makes the binding refresh Text, which
            // fires the handler above and updates the grid's visibility.
            this.BindingContextChanged += (s, e) => _headeredit.BindingContext = BindingContext;
            StackLayout _S1 = new StackLayout();
            _S1.BackgroundColor = Color.White;
            _S1.Orientation = StackOrientation.Vertical;
            _S1.VerticalOptions = LayoutOptions.FillAndExpand;
            // The summary stack goes first, above the grid, so it stays on screen when the grid is
            // hidden.
            _S1.Children.Add(_stackFirstRow);
            _S1.Children.Add(_grid);

            this.View = _S1;

        }
    }
}
