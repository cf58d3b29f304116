/*
 * Builds in code the list cell for one progress card: a four-column grid of key and value labels
 * bound to the cell's binding context, a separator, and a free-hit section holding a title, a
 * fixed note, column headers and a nested list of SKUs. The cell builder relies on small helpers
 * that make styled labels, place views into grid cells, and look up styles and converters first in
 * the page's resources and then in the application's. No value is read while the cell is built;
 * every bound label fills in once the cell gets its data item.
 */
using FenraRen.Custom;
using FenraRen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    public partial class NPGProgressCardPage : ContentPage
    {
        /// <summary>
        /// Seven auto-height rows: row 0 holds the scheme name, rows 1 to 4 hold key and value
        /// pairs, row 5 the separator and row 6 the whole free-hit grid spanning all four columns.
        /// </summary>
        private ViewCell CreateProgressCardCell()
        {
            var cardGrid = new Grid { Padding = new Thickness(5) };
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Star widths 2, 1.5, 2 and 1 add up to 6.5, so the first column gets about 31% of the
            // width and the last about 15%.
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var schemeNmLbl = CreateKeyLabel("Scheme Name: ");
            AddToGrid(cardGrid, schemeNmLbl, 0, 0, 1);
            var schemeNmTxt = CreateValueLabel("Scheme_Nm");
            // The scheme name value spans columns 1 to 3 so a long name has the rest of the row.
            AddToGrid(cardGrid, schemeNmTxt, 0, 1, 3);

            var currSaleLbl = CreateKeyLabel("Current Sale: ");
            AddToGrid(cardGrid, currSaleLbl, 1, 0, 1);
            var currSaleTxt = CreateValueLabel("Current_Sales");
            AddToGrid(cardGrid, currSaleTxt, 1, 1, 1);

            var slabAchievedLbl = CreateKeyLabel("Slab Achieved: ");
            AddToGrid(cardGrid, slabAchievedLbl, 1, 2, 1);
            var slabAchievedTxt = CreateValueLabel("Slab_achieved");
            AddToGrid(cardGrid, slabAchievedTxt, 1, 3, 1);

            var creditLbl = CreateKeyLabel("Incentive: ");
            AddToGrid(cardGrid, creditLbl, 2, 0, 1);
            var creditTxt = CreateValueLabel("Credit");
            AddToGrid(cardGrid, creditTxt, 2, 1, 1);

            var nxtSlabShortfallLbl = CreateKeyLabel("Next Slab Shortfall: ");
            // Rows 3 and 4 use wider labels, so each key spans columns 0 and 1 and each value
            // spans columns 2 and 3.
            AddToGrid(cardGrid, nxtSlabShortfallLbl, 3, 0, 2);
            var nxtSlabShortfallTxt = CreateValueLabel("Next_Slab_Shortfall");
            AddToGrid(cardGrid, nxtSlabShortfallTxt, 3, 2, 2);

            var nxtSlabPercLbl = CreateKeyLabel("Next Slab Percent: ");
            // Although created after the shortfall pair, Next Slab Percent sits in row 2 beside
            // Incentive, filling columns 2 and 3.
            AddToGrid(cardGrid, nxtSlabPercLbl, 2, 2, 1);
            var nxtSlabPercTxt = CreateValueLabel("Next_slab_Percent");
            AddToGrid(cardGrid, nxtSlabPercTxt, 2, 3, 1);

            var maxAmtNxtSlabLbl = CreateKeyLabel("Max Amt from Next Slab: ");
            AddToGrid(cardGrid, maxAmtNxtSlabLbl, 4, 0, 2);
            var maxAmtNxtSlabTxt = CreateValueLabel("MaxAmt_From_Next_slab");
            AddToGrid(cardGrid, maxAmtNxtSlabTxt, 4, 2, 2);

            var separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.LightGray
            };
            // Visibility follows Free_Hit_Sku through a looked-up converter; if the key is in
            // neither resource dictionary, FindResource returns null and the binding is made with
            // no converter.
            separator.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Free_Hit_Sku", converter: (IValueConverter)FindResource("FreeHitSKUVisibleConverter")));
            AddToGrid(cardGrid, separator, 5, 0, 4);

            var freeHitGrid = new Grid
            {
                RowSpacing = 1,
                ColumnSpacing = 1
            };
            // Visibility and height of the free-hit grid both come from ShowFreeHitSKU, not from
            // the Free_Hit_Sku value that drives the separator.
            freeHitGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowFreeHitSKU"));
            freeHitGrid.SetBinding(VisualElement.HeightRequestProperty,
                new Binding("ShowFreeHitSKU", converter: (IValueConverter)FindResource("FreeHitSKUSpaceConverter")));
            freeHitGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            freeHitGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            freeHitGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The last row takes the remaining height, so the SKU list fills whatever space is
            // left after the title, note and headers.
            freeHitGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            freeHitGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            freeHitGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var freeHitTitle = new Label
            {
                TextColor = Color.Black,
                FontSize = 13,
                FontAttributes = FontAttributes.Bold
            };
            // The F0 format drops decimals from a numeric Qtr, so 3 shows as "Free Hit Scheme For
            // 3:".
            freeHitTitle.SetBinding(Label.TextProperty, new Binding("Qtr", stringFormat: "Free Hit Scheme For {0:F0}:"));
            AddToGrid(freeHitGrid, freeHitTitle, 0, 0, 2);

            var freeHitNote = new Label
            {
                Text = "(Additional 1.5% on purchase of new products)",
                TextColor = Color.Red,
                FontSize = 13,
                FontAttributes = FontAttributes.Bold
            };
            AddToGrid(freeHitGrid, freeHitNote, 1, 0, 2);

            var skuCodeHeader = CreateHeaderLabel("SKU Code");
            AddToGrid(freeHitGrid, skuCodeHeader, 2, 0, 1);
            var descriptionHeader = CreateHeaderLabel("Description");
            AddToGrid(freeHitGrid, descriptionHeader, 2, 1, 1);

            var freehitListView = new CustomListView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Color.Black,
                HasUnevenRows = true
            };
            // The nested list reads its items from RetailerFreeHitSku on the same binding context
            // as the outer card.
            freehitListView.SetBinding(ListView.ItemsSourceProperty, new Binding("RetailerFreeHitSku"));
            freehitListView.ItemTemplate = CreateSkuItemTemplate();
            AddToGrid(freeHitGrid, freehitListView, 3, 0, 2);

            AddToGrid(cardGrid, freeHitGrid, 6, 0, 4);

            // The ViewCell's binding context flows down to the card grid and the nested free-hit
            // grid, which is how every binding above is resolved.
            return new ViewCell { View = cardGrid };
        }

        /// <summary>
        /// Static text with a style looked up by key; the text stays fixed and only the style comes
        /// from resources.
        /// </summary>
        private Label CreateKeyLabel(string text)
        {
            return new Label
            {
                Text = text,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)FindResource("ListKeyLabel_Style")
            };
        }

        /// <summary>
        /// The text binds to the given property path on the binding context, so the label stays
        /// empty until a context with that property is set.
        /// </summary>
        private Label CreateValueLabel(string path)
        {
            var label = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)FindResource("ListValueLabel_Style")
            };
            label.SetBinding(Label.TextProperty, new Binding(path));
            return label;
        }

        /// <summary>
        /// Static because it uses no resources: white text on a fixed blue background, centered and
        /// stretched across its column.
        /// </summary>
        private static Label CreateHeaderLabel(string text)
        {
            return new Label
            {
                Text = text,
                TextColor = Color.White,
                FontSize = 12,
                BackgroundColor = Color.FromHex("#03A9F4"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
        }

        private static void AddToGrid(Grid grid, View view, int row, int column, int columnSpan)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            // A span of 1 is the grid's default, so it is only set when larger; row span is never
            // set.
            if (columnSpan > 1)
            {
                Grid.SetColumnSpan(view, columnSpan);
            }
            grid.Children.Add(view);
        }

        private object FindResource(string key)
        {
            // Page resources are checked first, so a key defined on the page takes precedence over
            // the same key at application level.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Returning null leaves callers to cast it; a null style or converter is then simply
            // not applied.
            return null;
        }
    }
}
