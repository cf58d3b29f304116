/*
 * Shows a catalogue, scheme or address-proof document by setting the embedded web view's Uri to
 * the passed model's FilePath.
 */
using System;
using FenraRen.Models;
using FenraRen.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CatalogueDisplay : ContentPage
	{
		public CatalogueDisplay()
		{
			// Sets no Uri, so the web view loads nothing.
			InitializeComponent();
		}
        public CatalogueDisplay(Catalogue_Category cat_model)
        {
            // InitializeComponent must run first because it creates catalogueWebView, which the
            // Uri assignment below needs.
            InitializeComponent();            
            NavigationPage.SetBackButtonTitle(this, "Back");
            catalogueWebView.Uri = cat_model.FilePath;
        }

        public CatalogueDisplay(NPG_Scheme_Data npg_model)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Back");
            catalogueWebView.Uri = npg_model.FilePath;
        }

        public CatalogueDisplay(AddressProof cat_model)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Back");
            catalogueWebView.Uri = cat_model.FilePath;
        }
    }
}
