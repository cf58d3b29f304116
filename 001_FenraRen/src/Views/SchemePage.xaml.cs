/*
 * Loads the page from its XAML, whose view model feeds the list and refresh.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchemePage : ContentPage
    {
        public SchemePage()
        {
            InitializeComponent();
        }
    }
}
