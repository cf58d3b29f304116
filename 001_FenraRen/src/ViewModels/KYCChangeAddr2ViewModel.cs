/*
 * Manages the second step of an address change: a category checklist plus two save paths.
 * GetCategoryData loads the categories, pre-checks those already present in
 * MarketData.Category_List and lists checked items first. UpdateCheckBox then toggles single
 * entries. One save forwards the stored KYC_HDR_ID with a DML type; the other serializes the shop
 * data and categories to XML strings and sends them together with the first customer record's
 * retailer code. Both saves return null on failure.
 */
using System;
using System.Collections.Generic;
using FenraRen.Custom;
using FenraRen.Models;
using FenraRen.Services;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.IO;
using System.Linq;

namespace FenraRen.ViewModels
{
    public class KYCChangeAddr2ViewModel : BaseViewModel
    {
        public KYCChangeAddr2ViewModel()
        {
        }

        public clsMarket_Mapping_Join MarketData = new clsMarket_Mapping_Join
                                                    {
                                                        Category_List = new List<clsMarket_Mapping_Category_Data>(),
                                                        Shop_Data = new clsMarket_Mapping_Shop_Data()
                                                    };

        /// <summary>
        /// Sent with every Save_KYC_Chng_2_Address call; it stays empty unless a caller assigns it.
        /// </summary>
        public string KYC_HDR_ID = string.Empty;
        public string MobileNo = string.Empty;
        public byte[] ShopImage;
        public double ShopLatitude;
        public double ShopLongitude;
        /// <summary>
        /// Starts as an empty array rather than null, so readers of OriginalShopImage can take its
        /// length without a null check.
        /// </summary>
        byte[] _originalShopImage = new byte[0];

        #region PROPERTIES_______________________

        CustomObservableCollection<DSO_Category> _categoryList;
        public CustomObservableCollection<DSO_Category> CategoryList
        {
            get { return _categoryList; }
            set
            {
                _categoryList = value;
                OnPropertyChanged("CategoryList");
            }
        }

        public byte[] OriginalShopImage
        {
            get { return _originalShopImage; }
            set => SetProperty(ref _originalShopImage, value);
        }

        #endregion

        #region FUNCTIONS_________________________

        /// <summary>
        /// A service category is marked checked when its Category_Id equals the CATEGORY_ID of any
        /// entry in MarketData.Category_List. A null or empty result produces an empty collection,
        /// and this method has no try/catch, so service exceptions reach the caller.
        /// </summary>
        public async Task GetCategoryData()
        {
            List<DSO_Category> temp = await new clsCommonDA().GetBRILERELCategoryList();
            if (temp != null && temp.Count > 0)
            {
                foreach (DSO_Category item in temp)
                {
                    if (MarketData.Category_List != null && MarketData.Category_List.Count > 0
                        && MarketData.Category_List.Where(x => x.CATEGORY_ID == item.Category_Id).FirstOrDefault() != null)
                    {
                        item.IsChecked = true;
                    }
                }
            }

            // OrderByDescending on a bool puts checked items first. LINQ ordering is stable, so
            // the service's order is kept within the checked group and within the unchecked group.
            CategoryList = new CustomObservableCollection<DSO_Category>((temp ?? new List<DSO_Category>()).OrderByDescending(x => x.IsChecked));
        }

        /// <summary>
        /// The id is compared as a string, so a numeric or a string argument both work. It must
        /// match an existing Category_Id; otherwise mdl is null and the IsChecked access throws.
        /// </summary>
        public void UpdateCheckBox(object id)
        {
            var mdl = CategoryList.Where(x => x.Category_Id == Convert.ToString(id)).FirstOrDefault();

            if (mdl.IsChecked)
                mdl.IsChecked = false;
            else
                mdl.IsChecked = true;

            // Raises a change notification for the single toggled item, so the bound list
            // refreshes that row without the collection being replaced.
            CategoryList.ReportItemChange(mdl);
        }

        public async Task<clsOutput> Save_KYC_Chng_2_Address(string dml_type, List<clsMarket_Mapping_Category_Data> dSO_Categories, clsMarket_Mapping_Shop_Data shopData)
        {
            try
            {
                return await new clsCommonDA().Save_KYC_Chng_2_Address(KYC_HDR_ID,dml_type, dSO_Categories, shopData);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// XmlSerializer writing to a StringWriter always declares utf-16 encoding. Each Replace
        /// strips that exact declaration text, so only the XML body is sent. Input3 reads
        /// App.Cust_Data[0]; if that list is empty, the exception is caught and null is returned.
        /// </summary>
        public async Task<clsOutput> Save_Market_Mapping_Data(clsMarket_Mapping_Shop_Data shop_data, List<clsMarket_Mapping_Category_Data> dSO_Categories)
        {
            try
            {
                var stringwriter = new StringWriter();
                var serializer = new XmlSerializer(typeof(clsMarket_Mapping_Shop_Data));
                serializer.Serialize(stringwriter, shop_data);

                var stringwriter2 = new StringWriter();
                XmlSerializer serializer2 = new XmlSerializer(typeof(List<clsMarket_Mapping_Category_Data>));
                serializer2.Serialize(stringwriter2, dSO_Categories);

                BORequest cls = new BORequest
                {
                    Input1 = stringwriter.ToString().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", ""),
                    Input2 = stringwriter2.ToString().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", ""),
					Input3 = App.Cust_Data[0].Retailer_Cd
				};

                return await new clsCommonDA().Save_Market_Mapping_Data(cls);
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
