/*
 * Builds the row template for a SKU list. Each row is a grid of two labels, bound to ITM_CD and
 * ITM_NM, with the second column twice the width of the first. Each label's background follows
 * IS_PURCHASED through a converter found in the page's resources or, failing that, the
 * application's.
 */
using Xamarin.Forms;

namespace FenraRen.Views
{
	public partial class NPGProgressCardPage : ContentPage
	{
		private DataTemplate CreateSkuItemTemplate()
		{
			// The factory runs once per cell, so each row gets its own grid and labels.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					Padding = new Thickness(5.0),
					RowSpacing = 1.0,
					ColumnSpacing = 1.0
				};
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.0, GridUnitType.Star) });

				grid.Children.Add(CreateSkuLabel("ITM_CD"), 0, 0);
				grid.Children.Add(CreateSkuLabel("ITM_NM"), 1, 0);

				return new ViewCell { View = grid };
			});
		}

		private Label CreateSkuLabel(string path)
		{
			var label = new Label
			{
				TextColor = Color.Black,
				FontSize = 12.0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center
			};
			label.SetBinding(Label.TextProperty, path);
			// Binds the background to the row's own IS_PURCHASED value, so both cells of a row
			// share its color.
			label.SetBinding(VisualElement.BackgroundColorProperty,
				new Binding("IS_PURCHASED", converter: FindConverter("FreeHitSKUConverter")));
			return label;
		}

		private IValueConverter FindConverter(string key)
		{
			// Page resources win over application resources when both define the key.
			if (Resources != null && Resources.TryGetValue(key, out object value))
			{
				return (IValueConverter)value;
			}
			return (IValueConverter)Application.Current.Resources[key];
		}
	}
}
