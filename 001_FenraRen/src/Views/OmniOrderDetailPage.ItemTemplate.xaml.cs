/*
 * Builds the cell that the order detail page's product list uses for each order item. The page
 * hands this method to a DataTemplate, which calls it for each cell it creates. The list then sets
 * each cell's binding context to one item, so the bound labels read that item's itm_cd, qty,
 * total_price and curr_stock. Each cell is a three-row, four-column grid of fixed key labels
 * paired with bound value labels, with styles looked up through the page's FindStyle.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenraRen.ViewModels;

namespace FenraRen.Views
{
    public partial class OmniOrderDetailPage : ContentPage
    {
        /// <summary>
        /// Returns object because DataTemplate's constructor takes a Func&lt;object&gt;; the result
        /// is a new ViewCell on every call.
        /// </summary>
        private object LoadOrderItemTemplate()
        {
            // Column spacing 0 lets the star columns share all of the width left inside the 5-unit
            // padding.
            var grid = new Grid
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(5, 5, 5, 5),
                ColumnSpacing = 0,
                RowSpacing = 5
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The third row is star-sized, so it takes whatever height is left after the two auto
            // rows.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Column weights 1:1:2:2 split the width into sixths: at 300 units wide the padding
            // leaves 290, giving about 48, 48, 97 and 97. Key labels spanning columns 0 and 1
            // therefore get a third of the width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var itemNameKeyLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Item Name: ",
                Style = FindStyle("ListKeyLabel_Style")
            };
            Grid.SetRow(itemNameKeyLabel, 0);
            Grid.SetColumn(itemNameKeyLabel, 0);
            Grid.SetColumnSpan(itemNameKeyLabel, 2);
            grid.Children.Add(itemNameKeyLabel);

            var itemCodeLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = FindStyle("ListValueLabel_Style")
            };
            // The value beside the Item Name key is bound to the item's itm_cd field.
            itemCodeLabel.SetBinding(Label.TextProperty, "itm_cd");
            Grid.SetRow(itemCodeLabel, 0);
            Grid.SetColumn(itemCodeLabel, 2);
            // Spanning columns 2 and 3 gives this value the whole right two thirds, since row 0
            // has nothing in column 3.
            Grid.SetColumnSpan(itemCodeLabel, 2);
            grid.Children.Add(itemCodeLabel);

            // Key and value are two spans of one label, so the Qty: text and the bound number stay
            // together in a single right-aligned label.
            var qtyKeySpan = new Span { Text = "Qty: ", Style = FindStyle("ListKeyLabel_Style") };
            var qtyValueSpan = new Span { Style = FindStyle("ListValueLabel_Style") };
            qtyValueSpan.SetBinding(Span.TextProperty, "qty");
            var qtyText = new FormattedString();
            qtyText.Spans.Add(qtyKeySpan);
            qtyText.Spans.Add(qtyValueSpan);
            var qtyLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FormattedText = qtyText
            };
            // Column 3 of row 1 is free because the total price value on this row occupies only
            // column 2.
            Grid.SetRow(qtyLabel, 1);
            Grid.SetColumn(qtyLabel, 3);
            grid.Children.Add(qtyLabel);

            var totalPriceKeyLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Total Price: ",
                Style = FindStyle("ListKeyLabel_Style")
            };
            Grid.SetRow(totalPriceKeyLabel, 1);
            Grid.SetColumn(totalPriceKeyLabel, 0);
            Grid.SetColumnSpan(totalPriceKeyLabel, 2);
            grid.Children.Add(totalPriceKeyLabel);

            var totalPriceLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = FindStyle("ListValueLabel_Style")
            };
            totalPriceLabel.SetBinding(Label.TextProperty, "total_price");
            Grid.SetRow(totalPriceLabel, 1);
            Grid.SetColumn(totalPriceLabel, 2);
            grid.Children.Add(totalPriceLabel);

            // The stock row sets no vertical options, so its labels keep the default fill instead
            // of centring like the rows above.
            var stockKeyLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Current Stock: ",
                Style = FindStyle("ListKeyLabel_Style")
            };
            Grid.SetRow(stockKeyLabel, 2);
            Grid.SetColumn(stockKeyLabel, 0);
            Grid.SetColumnSpan(stockKeyLabel, 2);
            grid.Children.Add(stockKeyLabel);

            var stockLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = FindStyle("ListValueLabel_Style")
            };
            stockLabel.SetBinding(Label.TextProperty, "curr_stock");
            Grid.SetRow(stockLabel, 2);
            Grid.SetColumn(stockLabel, 2);
            grid.Children.Add(stockLabel);

            // ListView item templates must produce a Cell, so the grid is wrapped in a ViewCell.
            return new ViewCell { View = grid };
        }
    }
}
