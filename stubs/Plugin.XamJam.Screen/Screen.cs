// Stands in for Plugin.XamJam.Screen: the screen is a phone's 360 x 640 device-independent units.
using Plugin.XamJam.Screen.Abstractions;

namespace Plugin.XamJam.Screen.Abstractions
{
    public struct ScreenSize
    {
        public ScreenSize(double width, double height) { Width = width; Height = height; }
        public double Width { get; }
        public double Height { get; }
    }

    public interface IScreen
    {
        ScreenSize Size { get; }
    }
}

namespace Plugin.XamJam.Screen
{
    public static class CrossScreen
    {
        public static IScreen Current { get; } = new ScreenImplementation();
    }

    internal class ScreenImplementation : IScreen
    {
        /// <summary>
        /// Fixed here; Plugin.XamJam.Screen reports the device's own screen size.
        /// </summary>
        public ScreenSize Size { get; } = new ScreenSize(360, 640);
    }
}
