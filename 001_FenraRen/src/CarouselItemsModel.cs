/*
 * Plain mutable data holder pairing an image source with text and a width.
 */
using Xamarin.Forms;

namespace FenraRen
{
    public class CarouselItemsModel
    {
        public ImageSource ImageName1 { get; set; }
        public string ImageText1 { get; set; }
        public double ImageWidth { get; set; }
    }
}
