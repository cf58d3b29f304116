/*
 * Shows the user's notifications and acts on the one they tap. Data comes from the view model that
 * the markup sets as the binding context. Each time the page appears, it reloads the notifications
 * and rebinds the list. A tap marks an unread item read, opens its link in the system browser and
 * may push a page built from a type name.
 */
using System;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using FenraRen.Models;
using FenraRen.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage
    {

        /// <summary>
        /// Read from BindingContext on every access, so it is null if the context is not a
        /// NotificationViewModel.
        /// </summary>
        private NotificationViewModel m_viewModel => BindingContext as NotificationViewModel;


        public NotificationPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (m_viewModel != null)
            {
                await m_viewModel.GetNotifications();
                // Set after the await so the list shows the freshly loaded collection.
                itemListview.ItemsSource = m_viewModel.NotificationList;
            }
        }

        private async void ItemListview_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                if (itemListview.SelectedItem != null)
                {
                    var item = (NotificationModel)itemListview.SelectedItem;

                    // Only status "U" triggers the status update call.
                    if (item.Status == "U")
                    {
                        await m_viewModel.Update_Notification_Status(item.Notification_Id);
                    }
                    if (!String.IsNullOrWhiteSpace(item.URL))
                    {
                        await Browser.OpenAsync(item.URL, BrowserLaunchMode.SystemPreferred);
                    }
                    if (!String.IsNullOrWhiteSpace(item.App_Navigation))
                    {
                        // App_Navigation must name a type that Type.GetType can resolve, has a
                        // parameterless constructor and derives from Page.
                        Type pageType = Type.GetType(item.App_Navigation);
                        await Navigation.PushAsync(Activator.CreateInstance(pageType) as Page);

                    }
                }


            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                UserDialogs.Instance.Alert("Could not open this notification. Please try again.");
            }
            // Sits after the catch, so the loading indicator is hidden whether or not a step
            // threw.
            UserDialogs.Instance.HideLoading();

        }
    }
}
