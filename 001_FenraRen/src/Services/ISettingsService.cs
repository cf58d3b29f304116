/*
 * Declares device-settings operations: one asynchronous call with a boolean result and synchronous
 * calls returning nothing, an int or a bool.
 */
using System.Threading.Tasks;

namespace FenraRen.Services
{
    public interface ISettingsService
    {
        void OpenSettings();
        Task<bool> OpenDateTimeSetting();
        int GetGPSLocationModeSettings();
        bool OpenGPSSettings();
        bool GetGPSLocationStatusSettings();

        void OpenAppSettings();

    }
}
