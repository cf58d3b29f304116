/*
 * Shows milestone records in a popup that closes when the background is tapped, binding a copy of
 * the given list to the page's list view.
 */
using System.Collections.Generic;
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Pages;
using FenraRen.ViewModels;
using FenraRen.Models;
using System.Collections.ObjectModel;
using FenraRen.ViewModels.Popups;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MilestonesPopup : PopupPage
    {
        public MilestonesPopup(List<CLsBRILERELSchemeDetail> milestones)
        {
            InitializeComponent();
            CloseWhenBackgroundIsClicked = true;
            milestoneListView.ItemsSource = null;
            // The collection copies the items, so later changes to the caller's list don't reach
            // the view; a null list throws here.
            milestoneListView.ItemsSource = new ObservableCollection<CLsBRILERELSchemeDetail>((milestones));
        }
    }
}
