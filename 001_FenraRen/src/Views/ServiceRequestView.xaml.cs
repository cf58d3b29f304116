/*
 * Loads its data each time the page appears by awaiting GetData on the BindingContext cast to
 * ServiceRequestViewModel.
 */
using FenraRen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestView : ContentPage
    {
        ServiceRequestViewModel m_viewModel => BindingContext as ServiceRequestViewModel;

        public ServiceRequestView()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await m_viewModel.GetData();
        }
    }
}
