/*
 * Handles two tap events on the home page: one shows a quarter bonus multiplier table popup, the
 * other awaits CheckRetailerTarget.
 */
using FFImageLoading.Svg.Forms;
using Rg.Plugins.Popup.Services;
using FenraRen.AppCenterAnalytics;
using FenraRen.Helpers;
using FenraRen.Utility;
using FenraRen.Views;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen
{
    public partial class HomeView : ContentPage
    {
        async void InfoButtonCicked(System.Object sender, System.EventArgs e)
        {
            // Passing true asks for the popup to be pushed with animation.
            await PopupNavigation.Instance.PushAsync(new QuarterBonusMultiplierTablePopup("P"), true);
        }
        async void SelectAnnualClubTapped(System.Object sender, System.EventArgs e)
        {
            // The handler finishes only after CheckRetailerTarget completes.
            await CheckRetailerTarget();
        }
    }
}
