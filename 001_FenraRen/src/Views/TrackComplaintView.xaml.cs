/*
 * Code-behind for the complaint-tracking page; the XAML's view model supplies data and search.
 */
using Xamarin.Forms;

namespace FenraRen.Views {
	public partial class TrackComplaintView : ContentPage {
		public TrackComplaintView () {
            // Builds the XAML layout, which also creates the bound view model.
            InitializeComponent ();
		}
    }
}
