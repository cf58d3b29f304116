using System.Collections.ObjectModel;

namespace FenraRen.Models
{
    // Item-master rows of the DSO service that the app lists but reads no field of.
    public class clsDso_item_master { }

    public class clsDSO_ITEM_BEAT_TREND { }

    public class DSO_focused_product { }

    public class WebOrder { }

    /// <summary>One division's lines of a sales order, shown under a header that collapses on tap.</summary>
    public class DSO_RetailerSODtl_V2_Group : ObservableCollection<DSO_Retailer_so_dtl_int_V2>
    {
        public DSO_RetailerSODtl_V2_Group(string title, bool expanded)
        {
            Title = title;
            Expanded = expanded;
        }

        public string Title { get; set; }

        public string Subtitle => Title;

        public bool Expanded { get; set; }

        public string StateIcon => Expanded ? "collapse.png" : "expand.png";
    }

    /// <summary>The reply of the DMS web API: whether the call succeeded and its message.</summary>
    public class ApiRequest<T>
    {
        public bool success { get; set; }
        public string message { get; set; }
    }
}
