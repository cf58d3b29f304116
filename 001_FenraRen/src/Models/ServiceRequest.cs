/*
 * ServiceRequest bundles one CustomerDetail, a list of ItemDetail entries, a ServiceToken and a
 * Search_SR_Data value. Each ItemDetail identifies the product through company, unit, group, type
 * and model ids. It also holds the problem text, serial and unit ids, and a list of ProductImage
 * items. All scalar fields are strings.
 */
using System.Collections.Generic;

namespace FenraRen.Models
{
    public class ServiceRequest
    {
        public CustomerDetail Cust_Detail { get; set; }
        /// <summary>
        /// No list is created here. List_Pr_Detail and each Pr_Image stay null until assigned, so
        /// loops over them must allow for null.
        /// </summary>
        public List<ItemDetail> List_Pr_Detail { get; set; }
        public string ServiceToken { get; set; }

        public Search_SR_Data Search_Detail { get; set; }

    }

    public class CustomerDetail
    {
        public string custName { get; set; }
        public string custAdd1 { get; set; }
        public string custAdd2 { get; set; }
        public string custAdd3 { get; set; }
        public string custAdd4 { get; set; }
        public string custCity { get; set; }
        public string custState { get; set; }
        public string custPincode { get; set; }
        public string custHomeNo { get; set; }
        public string custMobileNo { get; set; }
        public string custOfficeNo { get; set; }
        public string custEmail { get; set; }
        public string custType { get; set; }
        public string custID { get; set; }
        public string strAreaID { get; set; }
        /// <summary>
        /// strLat and strLng are strings, so the caller decides how coordinates are formatted.
        /// </summary>
        public string strLat { get; set; }
        public string strLng { get; set; }
        public string strresult { get; set; }
        public string strcallingno { get; set; }
    }

    public class ItemDetail
    {
        public string strCompId { get; set; }
        public string strBUId { get; set; }
        public string strPGId { get; set; }
        public string strPTId { get; set; }
        public string strModelID { get; set; }
        public string strProb { get; set; }
        public string strCallInCityOutCity { get; set; }
        public string strAreaID { get; set; }
        public string strLoginID { get; set; }
        public string strBccdID { get; set; }
        public string strUpdBy { get; set; }
        public string strIP { get; set; }
        public string strPrSrNo { get; set; }
        public string strPrUnitId { get; set; }

        /// <summary>
        /// Pr_Image holds the images for this one item, so each ItemDetail carries its own list.
        /// </summary>
        public List<ProductImage> Pr_Image { get; set; }

    }


}
