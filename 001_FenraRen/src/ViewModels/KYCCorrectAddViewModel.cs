/*
 * Backs a screen for correcting a retailer's KYC address and choosing market-mapping categories.
 * GetCategoryData loads the category catalogue, pre-checks entries already present in
 * MarketData.Category_List and puts checked ones first. UpdateCheckBox then toggles single entries
 * as the user taps them. The two save methods turn view-model state into service calls: one
 * serialises shop data and categories to XML strings, the other copies KYCData into a fresh record
 * with blanks for missing values. MarketData and KYCData are public fields read by these methods,
 * so they must hold the current data before loading or saving, and both save methods return null
 * when an exception is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenraRen.Custom;
using FenraRen.Models;
using FenraRen.Services;
using Xamarin.Essentials;

namespace FenraRen.ViewModels
{
    public class KYCCorrectAddViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts with an empty category list and shop data, so GetCategoryData can read
        /// Category_List before any mapping has been assigned; a replacement object whose
        /// Category_List is null is also tolerated there.
        /// </summary>
        public clsMarket_Mapping_Join MarketData = new clsMarket_Mapping_Join { Category_List = new List<clsMarket_Mapping_Category_Data>(), Shop_Data = new clsMarket_Mapping_Shop_Data() };

        /// <summary>
        /// Source of every address field copied in Save_KYC_Correct_Address; null or
        /// whitespace-only values there are sent as empty strings.
        /// </summary>
        public clsKYC_Details KYCData = new clsKYC_Details();

        private CustomObservableCollection<DSO_Category> _categoryList;

        public CustomObservableCollection<DSO_Category> CategoryList
        {
            get { return _categoryList; }
            set
            {
                _categoryList = value;
                OnPropertyChanged("CategoryList");
            }
        }

        /// <summary>
        /// Starts as a zero-length array rather than null, so readers see an empty image before one
        /// is assigned.
        /// </summary>
        private byte[] _originalShopImage = new byte[0];
        public byte[] OriginalShopImage
        {
            get
            {
                return _originalShopImage;
            }
            set
            {
                SetProperty(ref _originalShopImage, value);
            }
        }

        /// <summary>
        /// ShopImage, ShopLatitude and ShopLongitude are plain fields with no change notification,
        /// so a bound view will not refresh when they are assigned.
        /// </summary>
        public byte[] ShopImage;
        public double ShopLatitude;
        public double ShopLongitude;

        /// <summary>
        /// Marks each fetched category whose Category_Id matches a CATEGORY_ID already in
        /// MarketData.Category_List, then publishes the list sorted checked-first. Example: fetched
        /// ids A, B, C with only B mapped gives B, A, C, because OrderByDescending on a bool puts
        /// true first and LINQ ordering keeps ties in their original order.
        /// </summary>
        public async Task GetCategoryData()
        {
            var Category_List = await new clsCommonDA().GetBRILERELCategoryList();
            if (Category_List != null && Category_List.Count > 0)
            {
                foreach (var item in Category_List)
                {
                    // Scans the mapped categories once per fetched item, so the cost grows with
                    // the product of both counts.
                    if (MarketData.Category_List != null && MarketData.Category_List.Count > 0 && MarketData.Category_List.Where(x => x.CATEGORY_ID == item.Category_Id).FirstOrDefault() != null)
                    {
                        item.IsChecked = true;
                    }
                }
            }
            // A null service result becomes an empty collection rather than null, so bindings see
            // no items instead of a missing list.
            CategoryList = new CustomObservableCollection<DSO_Category>(Category_List?.OrderByDescending(x => x.IsChecked) ?? Enumerable.Empty<DSO_Category>());
        }

        /// <summary>
        /// Serialises the shop record and the category list to separate XML strings and sends both
        /// with the retailer code of the first App.Cust_Data entry. Any exception, from
        /// serialisation or the service call, is written to debug output and turns into a null
        /// result.
        /// </summary>
        public async Task<clsOutput> Save_Market_Mapping_Data(
            clsMarket_Mapping_Shop_Data shop_data,
            List<clsMarket_Mapping_Category_Data> dSO_Categories)
        {
            try
            {
                System.IO.StringWriter writer = new System.IO.StringWriter();
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(clsMarket_Mapping_Shop_Data));
                serializer.Serialize(writer, shop_data);

                System.IO.StringWriter writer1 = new System.IO.StringWriter();
                var serializer1 = new System.Xml.Serialization.XmlSerializer(typeof(List<clsMarket_Mapping_Category_Data>));
                serializer1.Serialize(writer1, dSO_Categories);

                // StringWriter reports UTF-16, so XmlSerializer writes an encoding="utf-16"
                // declaration; the Replace calls remove exactly that text and leave only the root
                // element and its content.
                BORequest iBoreq = new BORequest
                {
                    Input1 = writer.ToString().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", ""),
                    Input2 = writer1.ToString().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", ""),
                    Input3 = App.Cust_Data[0].Retailer_Cd
                };
                return await new clsCommonDA().Save_Market_Mapping_Data(iBoreq);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds a new clsKYC_Details from KYCData and the first App.Cust_Data entry and passes it
        /// with the selected categories to the service. Contact mobile, country, shop name and both
        /// uploaded-document fields are always sent empty, and the device identifier fills IP. Any
        /// exception yields null without logging.
        /// </summary>
        public async Task<clsOutput> Save_KYC_Correct_Address(List<clsMarket_Mapping_Category_Data> dSO_Categories)
        {
            try
            {
                // Customer, branch and retailer codes fall back to empty strings when
                // App.Cust_Data is null or empty, so a missing session does not throw here;
                // OBRITIA_RETAILER_CD comes from GlobalClass instead.
                clsKYC_Details model = new clsKYC_Details
                {
                    ADDRESS1 = !string.IsNullOrWhiteSpace(KYCData.ADDRESS1) ? KYCData.ADDRESS1 : string.Empty,
                    ADDRESS2 = !string.IsNullOrWhiteSpace(KYCData.ADDRESS2) ? KYCData.ADDRESS2 : string.Empty,
                    ADDRESS3 = !string.IsNullOrWhiteSpace(KYCData.ADDRESS3) ? KYCData.ADDRESS3 : string.Empty,
                    AREA_ID = !string.IsNullOrWhiteSpace(KYCData.AREA_ID) ? KYCData.AREA_ID : string.Empty,
                    AREA_NM = !string.IsNullOrWhiteSpace(KYCData.AREA_NM) ? KYCData.AREA_NM : string.Empty,
                    OBRITIA_RETAILER_CD = GlobalClass.Retailer_code,
                    BR_CD = App.Cust_Data != null && App.Cust_Data.Count > 0 && !string.IsNullOrWhiteSpace(App.Cust_Data[0].Br_Cd) ? App.Cust_Data[0].Br_Cd : string.Empty,
                    CITY = !string.IsNullOrWhiteSpace(KYCData.CITY) ? KYCData.CITY : string.Empty,
                    CITY_ID = !string.IsNullOrWhiteSpace(KYCData.CITY_ID) ? KYCData.CITY_ID : string.Empty,
                    CONTACT_MOBILE_NO = string.Empty,
                    CONTACT_PERSON = !string.IsNullOrWhiteSpace(KYCData.CONTACT_PERSON) ? KYCData.CONTACT_PERSON : string.Empty,
                    COUNTRY = string.Empty,
                    CUST_CD = App.Cust_Data != null && App.Cust_Data.Count > 0 && !string.IsNullOrWhiteSpace(App.Cust_Data[0].Cust_Cd) ? App.Cust_Data[0].Cust_Cd : string.Empty,
                    IP = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id,
                    LATITUDE = !string.IsNullOrWhiteSpace(KYCData.LATITUDE) ? KYCData.LATITUDE : string.Empty,
                    LONGITUDE = !string.IsNullOrWhiteSpace(KYCData.LONGITUDE) ? KYCData.LONGITUDE : string.Empty,
                    PINCODE = !string.IsNullOrWhiteSpace(KYCData.PINCODE) ? KYCData.PINCODE : string.Empty,
                    RETAILER_CD = App.Cust_Data != null && App.Cust_Data.Count > 0 && !string.IsNullOrWhiteSpace(App.Cust_Data[0].Retailer_Cd) ? App.Cust_Data[0].Retailer_Cd : string.Empty,
                    SHOP_NAME = string.Empty,
                    SHOP_URL = !string.IsNullOrWhiteSpace(KYCData.SHOP_URL) ? KYCData.SHOP_URL : string.Empty,
                    STATE = !string.IsNullOrWhiteSpace(KYCData.STATE) ? KYCData.STATE : string.Empty,
                    STATE_ID = !string.IsNullOrWhiteSpace(KYCData.STATE_ID) ? KYCData.STATE_ID : string.Empty,
                    UPLOADED_DOC_TYPE = string.Empty,
                    UPLOADED_DOC_URL = string.Empty,
                    WHATSAPP_NO = !string.IsNullOrWhiteSpace(KYCData.WHATSAPP_NO) ? KYCData.WHATSAPP_NO : string.Empty,
                    EMAIL = !string.IsNullOrWhiteSpace(KYCData.EMAIL) ? KYCData.EMAIL : string.Empty,
                    BIRTH_DT = !string.IsNullOrWhiteSpace(KYCData.BIRTH_DT) ? KYCData.BIRTH_DT : string.Empty,
                    MOTHER_SPOUSE_NM = !string.IsNullOrWhiteSpace(KYCData.MOTHER_SPOUSE_NM) ? KYCData.MOTHER_SPOUSE_NM : string.Empty,
                };
                return await new clsCommonDA().Save_KYC_Correct_Address(model, dSO_Categories);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the category whose Category_Id equals id converted to a string, flips its
        /// IsChecked flag and reports that item as changed so its row redraws. The list is not
        /// re-sorted, so a newly checked item stays where it is.
        /// </summary>
        public void UpdateCheckBox(object id)
        {
            var CategoryObj = CategoryList.Where(x => x.Category_Id == Convert.ToString(id)).FirstOrDefault();
            if (CategoryObj.IsChecked)
            {
                CategoryObj.IsChecked = false;
            }
            else
            {
                CategoryObj.IsChecked = true;
            }
            CategoryList.ReportItemChange(CategoryObj);
        }
    }
}
