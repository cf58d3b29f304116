/*
 * Holds grouped sales-order detail rows for an expandable list and builds a display copy in which
 * collapsed groups carry no rows. UpdateListContent reads ItemList and replaces ExpandedItemList
 * with new group objects, so ItemList must be set before it is called.
 */
using FenraRen.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenraRen.ViewModels
{
   public class SODetailsViewModel : BaseViewModel
    {
        #region Global Declaration

       private ObservableCollection<DSO_RetailerSODtl_V2_Group> _itemList;

        public ObservableCollection<DSO_RetailerSODtl_V2_Group> ItemList
        {
            get => _itemList;
            set
            {
                _itemList = value;
                OnPropertyChanged(nameof(ItemList));
            }
        }
        private ObservableCollection<DSO_RetailerSODtl_V2_Group> _expandedItemList;

        public ObservableCollection<DSO_RetailerSODtl_V2_Group> ExpandedItemList
        {
            get => _expandedItemList;
            set
            {
                _expandedItemList = value;
                OnPropertyChanged(nameof(ExpandedItemList));
            }
        }

        /// <summary>
        /// Builds a new collection instead of editing the old one, so one assignment raises one
        /// change notification. Each group keeps its Title and Expanded flag, and its rows are
        /// copied only when Expanded is true. Example: groups of 3 and 2 rows with only the first
        /// expanded give groups of 3 and 0 rows. A null ItemList throws at the loop.
        /// </summary>
        public void UpdateListContent()
        {
            ExpandedItemList = new ObservableCollection<DSO_RetailerSODtl_V2_Group>();
            foreach (var sub in ItemList)
            {
                var group = new DSO_RetailerSODtl_V2_Group(sub.Title, sub.Expanded);
                if (sub.Expanded)
                {
                    foreach (var sub1 in sub)
                    {
                        group.Add(sub1);
                    }
                }

                ExpandedItemList.Add(group);
            }
        }

        #endregion

        #region Constructor and other method

        /// <summary>
        /// A public field rather than a property, so assigning it raises no change notification.
        /// </summary>
        public List<DSO_Retailer_so_dtl_int_V2> TempItemList = new List<DSO_Retailer_so_dtl_int_V2>();

        public SODetailsViewModel()
        {
        }

        #endregion
    }
}
