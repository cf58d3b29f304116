// Stands in for ZXing.Net.Mobile (+ .Forms): scanning asks on the app's screen for the scanned text; an empty answer
// cancels (null). The result is a ZXing.Result of the first format asked for.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using StandIns;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }
    }

    public class MobileBarcodeScanner
    {
        public bool UseCustomOverlay { get; set; }
        public string TopText { get; set; }
        public string BottomText { get; set; }

        /// <summary>Focuses the camera; the text screen has nothing to focus.</summary>
        public void AutoFocus() { }

        public async Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            var text = await TopPage.Ask("Scanner", "Scanned text (empty to cancel)");
            return text == null ? null : new Result(text, Encoding.UTF8.GetBytes(text), null, options?.PossibleFormats?.FirstOrDefault() ?? BarcodeFormat.QR_CODE);
        }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    internal static class NamespaceMarker { }
}
