/*
 * Shows a retailer's schemes for their current cycle as tappable cards, each of which expands to
 * show that scheme's SKUs and quantities. The constructor sends the user to Login if there is no
 * retailer code, or shows a retry prompt when offline. OnAppearing fetches the schemes and their
 * SKU lists, then builds the card layout through RenderSchemeList. Every card, its inner grid and
 * its hidden SKU grid share a "scheme_id,current_cycle_id" StyleId. SchemeHeader_Tapped uses that
 * shared key to find the SKU grid inside mainGrid, toggles it, and lets RenderSKUGrid fill it once
 * on the first tap.
 */
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using FenraRen.Custom;
using FenraRen.ListViewCell;
using FenraRen.Models;
using FenraRen.Resx;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Permissions;

namespace FenraRen.Views
{
	public class SchemeDetailsPage : WaitingPage
	{
		/// <summary>
		/// Holds the schemes from the most recent load, filtered to their current cycle and with
		/// sku_list filled in; RenderSKUGrid looks schemes up here by scheme_id.
		/// </summary>
		List<SchemeModel> schemeList = new List<SchemeModel>();
		List<FenraRen.Models.SKUModel> schemeSKUList = new List<FenraRen.Models.SKUModel>();
		clsCommonDA objCommonDA = new clsCommonDA();
        /// <summary>
        /// subGrid, SKULayout and subFrame are reassigned for each scheme in RenderSchemeList, so
        /// after a render they refer only to the last card built.
        /// </summary>
        Grid subGrid = new Grid();
        Grid SKULayout = new Grid();

        ScrollView scrollView = new ScrollView();
        Frame subFrame = new Frame();
        /// <summary>
        /// Replaced on every render and read by SchemeHeader_Tapped, which searches its children to
        /// find the tapped card.
        /// </summary>
        Grid mainGrid = new Grid();
        CustomListView skuListView = new CustomListView();

        public SchemeDetailsPage()
		{
			// With no retailer code, this replaces the app's root page with Login and returns
			// before the title or offline view is set up.
			if (string.IsNullOrWhiteSpace(GlobalClass.Retailer_code))
			{
				Application.Current.MainPage = new Login();

				return;
			}
			Analytics.TrackEvent("Scheme Constructor");
			try
			{
				CultureInfo cultureInfo = new System.Globalization.CultureInfo(App.LanguagePreference);
				Title = AppResources.ResourceManager.GetString("SchemeList", cultureInfo);
				// The offline view is built only here, at construction; the retry button is added
				// before the label, so it appears above the message.
				if (Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					StackLayout stakMaindisplay = new StackLayout
					{
						HorizontalOptions = LayoutOptions.CenterAndExpand


					};
					Label lbl = new Label()

					{
						Text = AppResources.ResourceManager.GetString("Pleasecheckyourinternetconnection", cultureInfo),
						HorizontalTextAlignment = TextAlignment.Center
					};
					Button retryButton = new Button()
					{

						Text = AppResources.ResourceManager.GetString("Retry", cultureInfo)
					};
					retryButton.Clicked += BtnRetry_Clicked;

					stakMaindisplay.Children.Add(retryButton);

					stakMaindisplay.Children.Add(lbl);
					Content = stakMaindisplay;


				}

			}
			catch (Exception ex)
			{
				ErrorHandle eh = new ErrorHandle();
				eh.addError(ex.Source, ex.Message, "Error in SchemeDetailsPage Class in Constructor", ex.HResult, null, GlobalClass.Retailer_code, "I");
			}
		}

        protected override async void OnAppearing()
		{
			base.OnAppearing();
			// The loading dialog is hidden in the finally block, so it closes on success, on a
			// caught HttpRequestException, and when there is no internet.
			UserDialogs.Instance.ShowLoading("Please Wait..", null);
			try
			{
				// When offline, Content is left as it is, so the retry view from the constructor
				// stays on screen.
				if (Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
                    schemeList = await objCommonDA.GET_SCHEME_LIST(GlobalClass.Retailer_code.ToString());
                    // Keeps only schemes whose current_cycle_id equals cycle_id, e.g. a scheme
                    // with cycle_id 4 and current_cycle_id 4 is kept and one with cycle_id 3 is
                    // dropped.
                    schemeList = schemeList.Where(x => x.current_cycle_id == x.cycle_id).ToList();
                    if (schemeList != null)
                    {
                        // SKU lists are fetched one scheme at a time, each awaited in turn, and
                        // keyed by retailer code, scheme_id and current_cycle_id; all must finish
                        // before anything is rendered.
                        foreach (SchemeModel item in schemeList)
                        {
                            item.sku_list = await objCommonDA.GET_SCHEME_SKU_DATA(GlobalClass.Retailer_code.ToString(), item.scheme_id, item.current_cycle_id);
                        }
                    }
                    // Each time the page appears and is online, the whole layout is rebuilt from
                    // fresh data, so any expanded SKU grids start collapsed again.
                    Content = new ScrollView
					{
						Content = RenderSchemeList(schemeList)
					};
				}
			}
			catch (HttpRequestException hex)
			{
				await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new System.Globalization.CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new System.Globalization.CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));

			}
			finally
			{
				UserDialogs.Instance.HideLoading();
			}
		}

        private Grid RenderSchemeList(List<SchemeModel> schemeList)
        {
            // One star-width column, with one Auto row added per scheme, so the cards stack
            // vertically inside the ScrollView.
            mainGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }


                    },
                RowSpacing = 5,
                ColumnSpacing = 5,
                BackgroundColor = Color.White,
                Padding = new Thickness(10)
            };

            // A single recognizer instance is shared by every card's inner grid; the handler tells
            // the cards apart by the sender's StyleId.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += SchemeHeader_Tapped;

            // An empty or null list yields an empty white grid, with no message shown.
            if (schemeList != null && schemeList.Count > 0)
            {
                for (int i = 0; i < schemeList.Count; i++)
                {
                    mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    // The StyleId joins the two ids with a comma, e.g. scheme_id "12" and
                    // current_cycle_id "4" give "12,4"; the frame, inner grid and SKU grid all
                    // carry this same key.
                    subFrame = new Frame()
                    {
                        
                        StyleId = schemeList[i].scheme_id + "," + schemeList[i].current_cycle_id,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BorderColor = Color.LightGray,
                        HasShadow = true,
                        CornerRadius = 7,
                        Padding = new Thickness(10)
                    };

                    subGrid = new Grid
                    {
                        StyleId = schemeList[i].scheme_id + "," + schemeList[i].current_cycle_id,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                        },
                        RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Auto)},       //Scheme name               0
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Auto)},      //Start date                1
							new RowDefinition { Height = new GridLength(1, GridUnitType.Auto)},      //End date                  2
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Auto)},      //Is Current cycle          3
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Auto)},      //Range achieved            4
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Auto)},      //Frequency achieved        5
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},     //SKULayout                 6

                        }

                    };


                    // The tap is attached to the inner grid, not the frame, so the sender in
                    // SchemeHeader_Tapped is this grid and its StyleId is the lookup key.
                    subGrid.GestureRecognizers.Add(tapGestureRecognizer);

                    var lblName = new Label
                    {
                        Text = "Scheme Name: " + schemeList[i].scheme_name,
						FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						FontAttributes = FontAttributes.Bold,
						TextColor = Color.FromHex("#0065a5"),
						VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        HorizontalTextAlignment = TextAlignment.Start
                    };
					var lblStartDate = new Label
                    {
                        Text = "Cycle Start Date: " + schemeList[i].start_cycle_dt,
						TextColor = Color.Black,
						FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        HorizontalTextAlignment = TextAlignment.Start
                    };
                    var lblEndDdate = new Label
                    {
                        Text = "Cycle End Date: " + schemeList[i].end_cycle_dt,
						TextColor = Color.Black,
						FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        HorizontalTextAlignment = TextAlignment.Start
                    };
					var lblIsCurrCyle = new Label
                    {
                        Text = "Is Current Cycle Applicable: " + schemeList[i].current_cycle_applicable,
						TextColor = Color.Black,
						FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        HorizontalTextAlignment = TextAlignment.Start
                    };
					// This label shows range_achieved followed by frequency_achieved in brackets,
					// e.g. "Range Achieved: 5 (3)".
					var lblRngAchieved = new Label
                    {
                        Text = "Range Achieved: " + schemeList[i].range_achieved + " (" + schemeList[i].frequency_achieved + ")",
						TextColor = Color.Black,
						FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        HorizontalTextAlignment = TextAlignment.Start
					};
                    var lblFreqAchieved = new Label
                    {
                        Text = "Frequency Achieved: " + schemeList[i].frequency_achieved,
						TextColor = Color.Black,
						FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        HorizontalTextAlignment = TextAlignment.Start
                    };

                    // Starts hidden and empty; it is shown and filled only when the card is
                    // tapped. The 3:1 column ratio gives the SKU name column three quarters of the
                    // width.
                    SKULayout = new Grid
                    {
                        StyleId = schemeList[i].scheme_id + "," + schemeList[i].current_cycle_id,
                        IsVisible = false,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                        },
                        RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        },
                        RowSpacing = 2,
                        ColumnSpacing = 2,
                        BackgroundColor = Color.White
                    };




                    subGrid.Children.Add(lblName, 0, 0);
                    subGrid.Children.Add(lblStartDate, 0, 1);
                    subGrid.Children.Add(lblEndDdate, 0, 2);
                    subGrid.Children.Add(lblIsCurrCyle, 0, 3);
                    subGrid.Children.Add(lblRngAchieved, 0, 4);
                    subGrid.Children.Add(lblFreqAchieved, 0, 5);
                    subGrid.Children.Add(SKULayout, 0, 6);

                    subFrame.Content = subGrid;
                    mainGrid.Children.Add(subFrame, 0, i);

                }
            }
            return mainGrid;
        }

        /// <summary>
        /// Walks three levels by StyleId: the Frame in mainGrid, then the inner grid inside it,
        /// then the first child of that grid with the same key, which is the SKU grid because the
        /// labels have no StyleId. If two schemes share the same key, the first match wins.
        /// </summary>
        private void SchemeHeader_Tapped(object sender, EventArgs e)
        {
            Grid schemeGrid = sender as Grid;

            Grid grid = (Grid)((Layout)((Frame)mainGrid.Children.Where(x => x.StyleId == schemeGrid.StyleId.ToString()).FirstOrDefault())
            .Children.Where(x => x.StyleId == schemeGrid.StyleId.ToString()).FirstOrDefault()).Children.Where(x => x.StyleId == schemeGrid.StyleId.ToString()).FirstOrDefault();
            // Each tap toggles visibility, so a second tap on a card collapses its SKU grid again.
            grid.IsVisible = !grid.IsVisible;

            RenderSKUGrid(grid);
        }

        private void RenderSKUGrid(Grid schemeGrid)
        {
            // Acts as a build-once guard: the list view and the "No SKU found" label both take the
            // scheme_id part of the key as their StyleId, so after the first build later taps only
            // toggle visibility. The header labels carry no StyleId and do not count.
            if (schemeGrid.Children.Where(x => x.StyleId == schemeGrid.StyleId.ToString().Split(',')[0]).ToList().Count == 0)

            {
                var parts = schemeGrid.StyleId.ToString().Split(',');
                string scheme_id = parts.Count() > 0 ? parts[0] : "0";
                // The lookup matches on scheme_id only and takes the first match, so the cycle
                // part of the key plays no part here.
                SchemeModel scheme = schemeList.Where(x => x.scheme_id == scheme_id).ToList().FirstOrDefault();
                if (scheme.sku_list != null && scheme.sku_list.Count > 0)
                {
                    var slblStyle = new Label
                    {
                        Text = "SKU Name",
                        TextColor = Color.Black,
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontAttributes = FontAttributes.Bold,
                        BackgroundColor = Color.FromHex("#03A9F4")
                    };

                    var quantityStyle = new Label
                    {
                        Text = "Quantity",
                        TextColor = Color.Black,
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontAttributes = FontAttributes.Bold,
                        BackgroundColor = Color.FromHex("#03A9F4")
                    };
                    // Header cells go in row 0, with SKU Name in the wide column and Quantity in
                    // the narrow one.
                    schemeGrid.Children.Add(slblStyle, 0, 0);
                    schemeGrid.Children.Add(quantityStyle, 1, 0);

                    // This rewrites the model items themselves, e.g. itm_nm "Soap" with itm_cd
                    // "S01" becomes "Soap (S01)". The guard above keeps it from running again on
                    // the same list until the next reload.
                    foreach (FenraRen.Models.SKUModel item in scheme.sku_list)
                    {
                        item.itm_nm = item.itm_nm + " (" + item.itm_cd + ")";
                    }
                    // The list is fixed at 150 units high, so longer SKU lists scroll inside it
                    // rather than growing the card.
                    skuListView = new CustomListView
                    {
                        StyleId = schemeGrid.StyleId.ToString().Split(',')[0],
                        HeightRequest = 150,
                        BackgroundColor = Color.White,
                        SeparatorColor = Color.White
                    };
                    skuListView.ItemTemplate = new DataTemplate(typeof(SchemeViewCell));
                    skuListView.ItemsSource = scheme.sku_list;

                    schemeGrid.Children.Add(skuListView, 0, 1);
					// Spanning both columns lets SchemeViewCell lay out name and quantity across
					// the full width under the two headers.
					Grid.SetColumnSpan(skuListView, 2);
				}
                else
                {
                    var noskus = new Label
                    {
						StyleId = schemeGrid.StyleId.ToString().Split(',')[0],
						IsVisible = schemeGrid.IsVisible,
                        Text = "No SKU found",
                        TextColor = Color.Black,
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontAttributes = FontAttributes.Bold
                    };



                    // With no SKUs there are no header cells, and this message takes row 0 across
                    // both columns.
                    schemeGrid.Children.Add(noskus, 0, 0);
                    Grid.SetColumnSpan(noskus, 2);
                }

            }
        }

        private void BtnRetry_Clicked(object sender, EventArgs e)
        {
            // Rather than retrying in place, this replaces the root page with a new MasterPage, so
            // navigation starts over from there.
            Application.Current.MainPage = new MasterPage();
        }

    }
}
