/*
 * Builds a list cell that shows an item's Name above its ImageUrl image, drawn at 80 by 80 and
 * scaled to fit without cropping.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace FenraRen
{
	public class CarouselViewCell : ViewCell
	{
		
		public CarouselViewCell()
		{
			StackLayout stackLayoutLandscape = new StackLayout();

			Label nameLabelLand = new Label();

			

			Image imageView = new Image
			{
				
				WidthRequest = 80,
				HeightRequest = 80,
				Aspect = Aspect.AspectFit
			};

			// Both bindings are by property name, so the bound item must expose ImageUrl and Name
			// for anything to show.
			imageView.SetBinding(Image.SourceProperty, "ImageUrl");
			

			nameLabelLand.SetBinding(Label.TextProperty, "Name");
			stackLayoutLandscape.Children.Add(nameLabelLand);
			stackLayoutLandscape.Children.Add(imageView);
			View = stackLayoutLandscape;
		}
	}
}
