/*
 * Fills the gift and points help-desk fields of this view model from a REST call keyed by the
 * retailer code.
 */
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace FenraRen.ViewModels
{
    public class ContactUsViewModel : BaseViewModel
    {
        bool giftFlag, pointsFlag;
        string giftEmail, giftPhone, pointsEmail, pointsPhone;

        public bool GiftFlag { get => giftFlag; set => SetProperty(ref giftFlag, value); }
        public bool PointsFlag { get => pointsFlag; set => SetProperty(ref pointsFlag, value); }
        public string GiftEmail { get => giftEmail; set => SetProperty(ref giftEmail, value); }
        public string GiftPhone { get => giftPhone; set => SetProperty(ref giftPhone, value); }
        public string PointsEmail { get => pointsEmail; set => SetProperty(ref pointsEmail, value); }
        public string PointsPhone { get => pointsPhone; set => SetProperty(ref pointsPhone, value); }

        /// <summary>Fills the gift and points help-desk contacts that apply to the retailer.</summary>
        public async Task Get_Contact_List(string retailerCode)
        {
            // A null code becomes an empty path segment, and the code is escaped so that it stays
            // a single segment.
            var result = await WebService.GetRestData("/Get_Contact_List/" + System.Uri.EscapeDataString(retailerCode ?? ""), true);
            // Only a 200 reply is applied. PopulateObject writes the JSON fields onto the matching
            // properties through their setters, so bound views update. Any other status leaves the
            // fields as they were.
            if (result.status_code == 200)
                JsonConvert.PopulateObject(result.response_body, this);
        }
    }
}
