/*
 * Loads progress-card data, groups the quarterly scheme rows by their Qtr value into titled groups
 * in ProgressCardList, and keeps the annual scheme record in AnnualSchemeDetails.
 * Get_NPG_Progress_Card first resets both properties, then fills TempItemList and
 * ProgressCardList, and then calls UpdateListContent. UpdateListContent rebuilds ExpandedItemList
 * from ProgressCardList, copying items only for groups whose Expanded flag is set.
 * ExpandedItemList is therefore a derived view: after a group's Expanded flag changes,
 * UpdateListContent has to run again to refresh it. A failure during loading is written to debug
 * output, and whatever was assigned before it stays in place.
 */
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenraRen.ViewModels
{
    public class NPGProgressCardViewModel : BaseViewModel
    {
        /// <summary>
        /// One group per distinct Qtr value, with every item in it. UpdateListContent reads this
        /// list to build ExpandedItemList.
        /// </summary>
        private ObservableCollection<NPG_Progress_Card_Group> _progressCardList;
        public ObservableCollection<NPG_Progress_Card_Group> ProgressCardList
        {
            get { return _progressCardList; }
            set
            {
                _progressCardList = value;
                OnPropertyChanged("ProgressCardList");
            }
        }

        private NPG_Progress_Card_Model _annualSchemeDetails;
        public NPG_Progress_Card_Model AnnualSchemeDetails
        {
            get { return _annualSchemeDetails; }
            set
            {
                _annualSchemeDetails = value;
                OnPropertyChanged("AnnualSchemeDetails");
            }
        }

        private ObservableCollection<RETAILER_SCHEME_FREE_HIT_SKU> _freeHitSKUList;
        public ObservableCollection<RETAILER_SCHEME_FREE_HIT_SKU> FreeHitSKUList
        {
            get { return _freeHitSKUList; }
            set
            {
                _freeHitSKUList = value;
                OnPropertyChanged("FreeHitSKUList");
            }
        }

        /// <summary>
        /// Mirrors ProgressCardList group for group, but a collapsed group keeps only its title and
        /// flag and holds no items.
        /// </summary>
        private ObservableCollection<NPG_Progress_Card_Group> _expandedItemList;
        public ObservableCollection<NPG_Progress_Card_Group> ExpandedItemList
        {
            get { return _expandedItemList; }
            set
            {
                _expandedItemList = value;
                OnPropertyChanged("ExpandedItemList");
            }
        }

        public async Task Get_NPG_Progress_Card()
        {
            try
            {
                // Both properties are reset before the fetch, so an empty or failed response never
                // leaves the previous card on screen. AnnualSchemeDetails gets an empty model
                // rather than null.
                ProgressCardList = new ObservableCollection<NPG_Progress_Card_Group>();
                AnnualSchemeDetails = new NPG_Progress_Card_Model();
                NPG_PROGRESS_CARD_JOIN _jsonData = await new clsCommonDA().Get_NPG_Progress_Card();

                if (_jsonData != null)
                {
                    if (_jsonData != null && _jsonData.QtrScheme != null && _jsonData.QtrScheme.Count > 0)
                    {
                        // Only the first row's Qtr is checked. If it is blank, nothing is grouped.
                        // If it is filled, later rows with a blank Qtr are still grouped under a
                        // blank key.
                        if (!string.IsNullOrWhiteSpace(_jsonData.QtrScheme.FirstOrDefault().Qtr))
                        {
                            TempItemList = _jsonData.QtrScheme;
                            ProgressCardList = new ObservableCollection<NPG_Progress_Card_Group>();

                            // GroupBy keeps keys in the order they first appear. For example, rows
                            // with Qtr "Q1", "Q1", "Q2" give "Q1 Performance" with 2 items, then
                            // "Q2 Performance" with 1 item.
                            foreach (var sub in TempItemList.GroupBy(x => x.Qtr).ToList())
                            {
                                // Every group starts expanded, so UpdateListContent first copies
                                // all items into ExpandedItemList.
                                NPG_Progress_Card_Group cat = new NPG_Progress_Card_Group(sub.Key + " Performance", expanded: true);
                                foreach (var item in sub.ToList())
                                {
                                    cat.Add(item);
                                }
                                this.ProgressCardList.Add(cat);
                            }
                            // Has to run after grouping, because it rebuilds ExpandedItemList from
                            // the ProgressCardList just filled.
                            UpdateListContent();
                        }
                    }

                    // The received annual record replaces the empty placeholder only when its Qtr
                    // is non-blank. Otherwise the placeholder from the reset stays.
                    if (_jsonData != null && _jsonData.AnnualScheme != null && !string.IsNullOrWhiteSpace(_jsonData.AnnualScheme.Qtr))
                    {
                        AnnualSchemeDetails = _jsonData.AnnualScheme;
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e);
            }

        }

        /// <summary>
        /// Raw quarterly rows from the last load that had a non-blank first Qtr. It is a plain
        /// field, so assigning it raises no change notification.
        /// </summary>
        public List<NPG_Progress_Card_Model> TempItemList = new List<NPG_Progress_Card_Model>();

        public void UpdateListContent()
        {
            try
            {
                ExpandedItemList = new ObservableCollection<NPG_Progress_Card_Group>();

                if (ProgressCardList != null && ProgressCardList.Count > 0)
                {
                    foreach (NPG_Progress_Card_Group group in ProgressCardList)
                    {
                        // A fresh group keeps the source group's title and Expanded flag. For
                        // example, a collapsed "Q2 Performance" with 3 items becomes a "Q2
                        // Performance" header with 0 items.
                        NPG_Progress_Card_Group sortingGroup = new NPG_Progress_Card_Group(group.Title, group.Expanded);
                        if (group.Expanded)
                        {
                            foreach (var item in group)
                            {
                                sortingGroup.Add(item);
                            }
                        }

                        // Added whether expanded or not, so group count and order always match
                        // ProgressCardList. Exceptions in this method are swallowed without
                        // logging.
                        ExpandedItemList.Add(sortingGroup);
                    }
                }
            }
            catch (Exception e)
            {
            }

        }
    }
}
