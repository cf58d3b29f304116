/*
 * Shows a popup whose imgAnnouncement view lists the given announcement images. Tapping close pops
 * the topmost page off the Rg.Plugins.Popup stack.
 */
using System;
using System.Collections.Generic;
using FenraRen.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnouncementImagePopup : PopupPage
    {
        public AnnouncementImagePopup(List<clsAnnouncement_Image> images)
        {
            InitializeComponent();
            imgAnnouncement.ItemsSource = images;
        }

        async void CloseTapped(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
