using System.Threading.Tasks;
using Xamarin.Essentials;

namespace FenraRen.Services
{
    public static class LocationUtils
    {
        /// <summary>The device's position, or null when it has none.</summary>
        public static async Task<Location> GetCurrentLocation() =>
            await Geolocation.GetLastKnownLocationAsync() ?? await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
    }
}
