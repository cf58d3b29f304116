/*
 * Shows scheme progress as a grouped, collapsible list of cards with an annual scheme summary
 * below it, all built in code. OnAppearing loads data through the view model and binds its
 * ExpandedItemList, and header taps toggle a group's Expanded flag and rebind the rebuilt list.
 */
using FenraRen.Custom;
using FenraRen.Models;
using FenraRen.ValueConverters;
using FenraRen.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NPGProgressCardPage : ContentPage
    {
        private CustomListView schemeListView;
        private Label annualSchemeLbl;
        private Grid annualSchemeGrid;
        private Label annualschemeNmLbl;
        private Label annualschemeNmTxt;
        private Label annualcurrSaleLbl;
        private Label annualcurrSaleTxt;
        private Label annualslabAchievedLbl;
        private Label annualslabAchievedTxt;
        private Label annualcreditLbl;
        private Label annualcreditTxt;
        private Label annualnxtSlabShortfallLbl;
        private Label annualnxtSlabShortfallTxt;
        private Label annualnxtSlabPercLbl;
        private Label annualnxtSlabPercTxt;
        private Label annualmaxAmtNxtSlabTxt;
        private Label annualmaxAmtNxtSlabLbl;

        public NPGProgressCardPage()
        {
            NPGProgressCardViewModel objNPGProgressCardViewModel = new NPGProgressCardViewModel();
            InitializeComponent();
            // The constructor's view model replaces the one InitializeComponent assigned, so
            // m_viewModel and every label binding use this instance.
            BindingContext = objNPGProgressCardViewModel;
        }

        /// <summary>
        /// The list fills the star row, and the annual title and detail grid take the two auto
        /// rows; for example, the scheme name value spans detail columns 1 to 3.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceDictionary resources = new ResourceDictionary();
            resources.Add("FreeHitSKUConverter", new FreeHitSKUConverter());
            resources.Add("FreeHitSKUVisibleConverter", new FreeHitSKUVisibleConverter());
            resources.Add("FreeHitSKUSpaceConverter", new FreeHitSKUSpaceConverter());
            Resources = resources;
            Title = "Scheme Progress Card";
            BindingContext = new NPGProgressCardViewModel();

            Style keyStyle = (Style)Application.Current.Resources["ListKeyLabel_Style"];
            Style valueStyle = (Style)Application.Current.Resources["ListValueLabel_Style"];

            Grid mainGrid = new Grid { Padding = new Thickness(0, 0, 0, 15) };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            schemeListView = new CustomListView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorColor = Color.Black,
                HasUnevenRows = true,
                GroupDisplayBinding = new Binding("Title"),
                GroupShortNameBinding = new Binding("Subtitle"),
                IsGroupingEnabled = true,
                ItemTemplate = new DataTemplate(CreateProgressCardCell),
                GroupHeaderTemplate = new DataTemplate(CreateSchemeHeaderCell)
            };
            schemeListView.ItemSelected += OnListItemSelected;
            mainGrid.Children.Add(schemeListView, 0, 0);

            annualSchemeLbl = new Label
            {
                Margin = new Thickness(5),
                Text = "Annual Scheme",
                TextColor = Color.Black,
                IsVisible = false,
                FontAttributes = FontAttributes.Bold
            };
            mainGrid.Children.Add(annualSchemeLbl, 0, 1);

            annualSchemeGrid = new Grid
            {
                Padding = new Thickness(5),
                IsVisible = false
            };
            annualSchemeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            annualSchemeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            annualSchemeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            annualSchemeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            annualSchemeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            annualSchemeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            annualSchemeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
            annualSchemeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            annualSchemeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            annualschemeNmLbl = new Label { Text = "Scheme Name: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = keyStyle };
            annualSchemeGrid.Children.Add(annualschemeNmLbl, 0, 0);

            annualschemeNmTxt = new Label { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = valueStyle };
            annualschemeNmTxt.SetBinding(Label.TextProperty, "AnnualSchemeDetails.Scheme_Nm");
            annualSchemeGrid.Children.Add(annualschemeNmTxt, 1, 4, 0, 1);

            annualcurrSaleLbl = new Label { Text = "Current YTD Sale: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = keyStyle };
            annualSchemeGrid.Children.Add(annualcurrSaleLbl, 0, 1);

            annualcurrSaleTxt = new Label { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = valueStyle };
            annualcurrSaleTxt.SetBinding(Label.TextProperty, "AnnualSchemeDetails.Current_Sales");
            annualSchemeGrid.Children.Add(annualcurrSaleTxt, 1, 1);

            annualslabAchievedLbl = new Label { Text = "Slab Achieved: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = keyStyle };
            annualSchemeGrid.Children.Add(annualslabAchievedLbl, 2, 1);

            annualslabAchievedTxt = new Label { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = valueStyle };
            annualslabAchievedTxt.SetBinding(Label.TextProperty, "AnnualSchemeDetails.Slab_achieved");
            annualSchemeGrid.Children.Add(annualslabAchievedTxt, 3, 1);

            annualcreditLbl = new Label { Text = "Annual Scheme Incentive: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = keyStyle };
            annualSchemeGrid.Children.Add(annualcreditLbl, 0, 2);

            annualcreditTxt = new Label { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = valueStyle };
            annualcreditTxt.SetBinding(Label.TextProperty, "AnnualSchemeDetails.Credit");
            annualSchemeGrid.Children.Add(annualcreditTxt, 1, 2);

            annualnxtSlabShortfallLbl = new Label { Text = "Next Slab Shortfall: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = keyStyle };
            annualSchemeGrid.Children.Add(annualnxtSlabShortfallLbl, 0, 2, 3, 4);

            annualnxtSlabShortfallTxt = new Label { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = valueStyle };
            annualnxtSlabShortfallTxt.SetBinding(Label.TextProperty, "AnnualSchemeDetails.Next_Slab_Shortfall");
            annualSchemeGrid.Children.Add(annualnxtSlabShortfallTxt, 2, 4, 3, 4);

            annualnxtSlabPercLbl = new Label { Text = "Next Slab Percent: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = keyStyle };
            annualSchemeGrid.Children.Add(annualnxtSlabPercLbl, 2, 2);

            annualnxtSlabPercTxt = new Label { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = valueStyle };
            annualnxtSlabPercTxt.SetBinding(Label.TextProperty, "AnnualSchemeDetails.Next_slab_Percent");
            annualSchemeGrid.Children.Add(annualnxtSlabPercTxt, 3, 2);

            annualmaxAmtNxtSlabTxt = new Label { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = valueStyle };
            annualmaxAmtNxtSlabTxt.SetBinding(Label.TextProperty, "AnnualSchemeDetails.MaxAmt_From_Next_slab");
            annualSchemeGrid.Children.Add(annualmaxAmtNxtSlabTxt, 2, 4, 4, 5);

            annualmaxAmtNxtSlabLbl = new Label { Text = "Max Amt from Next Slab: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = keyStyle };
            annualSchemeGrid.Children.Add(annualmaxAmtNxtSlabLbl, 0, 2, 4, 5);

            mainGrid.Children.Add(annualSchemeGrid, 0, 2);

            Content = mainGrid;
        }

        private void OnListItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            annualSchemeGrid.IsVisible = false;
            annualSchemeLbl.IsVisible = false;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await m_viewModel.Get_NPG_Progress_Card();
            schemeListView.ItemsSource = m_viewModel.ExpandedItemList;
            // A null AnnualSchemeDetails or a blank Qtr keeps both annual controls hidden.
            annualSchemeLbl.IsVisible = annualSchemeGrid.IsVisible = !string.IsNullOrWhiteSpace(m_viewModel.AnnualSchemeDetails?.Qtr);
        }

        private NPGProgressCardViewModel m_viewModel
        {
            get => BindingContext as NPGProgressCardViewModel;
        }

        private void headerBtnTap_Tapped(object sender, EventArgs e)
        {
            // The tapped header's binding context is its group object.
            int index1 = m_viewModel.ExpandedItemList.IndexOf(((StackLayout)sender).BindingContext as NPG_Progress_Card_Group);
            // This relies on the group's index in ExpandedItemList matching its index in
            // ProgressCardList.
            m_viewModel.ProgressCardList[index1].Expanded = !m_viewModel.ProgressCardList[index1].Expanded;
            m_viewModel.UpdateListContent();
            schemeListView.ItemsSource = m_viewModel.ExpandedItemList;
        }
    }
}
