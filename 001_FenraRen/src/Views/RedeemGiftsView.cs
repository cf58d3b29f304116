/*
 * Shows a scrolling list of gifts of one item type, each rendered by a RedeemGiftCell. The
 * constructor fixes the type and the resource key of the title. Each time the page appears, it
 * checks for internet access and then reloads the list for the current retailer from the gift
 * master service.
 */
using BRILEREL.JSONRootObjects;
using FenraRen.Resx;
using FenraRen.Services;
using FenraRen.ViewCells;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenraRen.Views
{
    /// <summary>The gift catalogue: one RedeemGiftCell per gift of the given type.</summary>
    public class RedeemGiftsView : ContentPage
    {
        readonly string itmType;
        readonly StackLayout stkGifts = new StackLayout();

        public RedeemGiftsView() : this("GIFT", "RedemptionPoints") { }

        /// <summary>
        /// The title is looked up in AppResources using the culture named by
        /// App.LanguagePreference.
        /// </summary>
        protected RedeemGiftsView(string itmType, string titleKey)
        {
            this.itmType = itmType;
            Title = AppResources.ResourceManager.GetString(titleKey, new CultureInfo(App.LanguagePreference));
            BackgroundColor = Color.White;
            // The item template is set once here; OnAppearing only swaps the items source, and the
            // layout makes one cell per gift.
            BindableLayout.SetItemTemplate(stkGifts, new DataTemplate(typeof(RedeemGiftCell)));
            Content = new ScrollView { Content = stkGifts };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    // Without internet, the current list is left as it was.
                    return;
                }
                List<clsBRILEREL_gift_master> gifts = await new clsCommonDA().GET_BRILEREL_GIFT_MASTER(GlobalClass.Retailer_code, itmType);
                BindableLayout.SetItemsSource(stkGifts, gifts);
            }
            catch (Exception ex)
            {
                // Any failure is logged through ErrorHandle instead of being shown, and the page
                // keeps its previous items.
                new ErrorHandle().addError(ex.Source, ex.Message, "Error in RedeemGiftsView in OnAppearing", ex.HResult, null, GlobalClass.Retailer_code, "I");
            }
        }
    }

    /// <summary>The Obritia gifts, whose quantity can be changed in the cart.</summary>
    public class RedeemObritiaGiftsView : RedeemGiftsView
    {
        public RedeemObritiaGiftsView() : base("OBRITIA", "RedeemObritiaGifts") { }
    }
}
