/*
 * Backs a compiled XAML page that shows only a single centred welcome label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileView : ContentPage
    {
        public ProfileView()
        {
            InitializeComponent();
        }
    }
}
