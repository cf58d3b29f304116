/*
 * Builds a three-column list cell whose labels bind to Histdate, status and ReMarks, in that
 * column order, with styles taken from the application resources.
 */
using Xamarin.Forms;

namespace FenraRen.Views
{
    /// <summary>One status-history row of a gift order (clsGiftsDtls): date, status and remarks under the three headers.</summary>
    public class TrackGiftHistoryCell : ViewCell
    {
        public TrackGiftHistoryCell()
        {
            Grid _grid = new Grid();
            // The casted lookup expects GridStyle to be defined in the application resources.
            _grid.Style = (Style)Application.Current.Resources["GridStyle"];
            _grid.BackgroundColor = Color.White;
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            string[] fields = { "Histdate", "status", "ReMarks" };
            for (int i = 0; i < fields.Length; i++)
            {
                Label label = new Label { HorizontalTextAlignment = TextAlignment.Center };
                label.SetBinding(Label.TextProperty, fields[i]);
                label.Style = (Style)Application.Current.Resources["MediumLabel"];
                // This Add overload takes column then row, so label i lands in column i of the
                // single row.
                _grid.Children.Add(label, i, 0);
            }
            View = _grid;
        }
    }
}
