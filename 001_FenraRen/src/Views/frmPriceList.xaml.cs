/*
 * Code-behind for the price list page: each time the page appears it awaits the view model's Init,
 * and as the search text changes it points the list at either the whole ItemList or only the items
 * whose names match.
 */
using FenraRen.Models;
using FenraRen.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmPriceList : ContentPage
    {
        //Initialization
        frmPriceListViewModel m_viewModel => BindingContext as frmPriceListViewModel;


        public frmPriceList()
        {
            InitializeComponent();
        }

        private void SearchBar1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var filter = ((SearchBar)sender).Text;
                // The source swap is wrapped between BeginRefresh and EndRefresh on the list.
                listviewInvoice.BeginRefresh();

                // Empty or whitespace-only text brings back the full, unfiltered list.
                if (string.IsNullOrWhiteSpace(filter))
                {
                    listviewInvoice.ItemsSource = m_viewModel.ItemList;
                }
                else
                {
                    // Both sides are lowercased, so typing "tea" matches an item named "Green
                    // TEA".
                    listviewInvoice.ItemsSource = m_viewModel.ItemList.Where(x => x.itm_nm.ToLower().Contains(filter.ToLower()));
                }
                listviewInvoice.EndRefresh();
            }
            catch (Exception)
            {
            }
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadPriceList();
        }
        public async Task LoadPriceList()
        {
            // The view model comes from BindingContext, which the XAML sets to a
            // frmPriceListViewModel.
            await m_viewModel.Init();
        }
    }
}
