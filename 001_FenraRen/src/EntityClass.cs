/*
 * Serves as one item type for two roles: a selectable menu entry and a per-cycle points summary.
 * As a menu entry it has a title, icons, a selection flag, nested children and a click callback.
 * As a summary its points, counts and dates are all strings, so callers parse them before doing
 * arithmetic, and a null field carries no value. ExtendedListView binds a collection of these as
 * its Items.
 */
using System;
using System.Collections.Generic;

namespace FenraRen
{
    public class EntityClass
    {
        public int Id { get; set; }
        public string Title { get; set; }

        public string SelectedStateIcon { get; set; }
        public string DeselectedStateIcon { get; set; }
        public bool IsSelected { get; set; }

        /// <summary>
        /// Children nest recursively, and nothing here initialises the list, so it stays null until
        /// assigned.
        /// </summary>
        public List<EntityClass> ChildItems { get; set; }

        public string OBRITIA_RETAILER_CD { get; set; }
        public string BASIC_EARNED_PT{ get; set; }
        public string BILLING_FREQUENCY{ get; set; }
        public string CLOSING_POINT_CYCLE{ get; set; }
        public string CUMULATIVE_POINTS_EARNED{ get; set; }
        public string CUMULATIVE_POINTS_REDEEMED{ get; set; }
        public string CYCLE_END_DT{ get; set; }
        /// <summary>
        /// Cycle id and dates are text, so ordering cycles by these fields sorts them as strings.
        /// </summary>
        public string CYCLE_ID { get; set; }
        public string CYCLE_START_DT{ get; set; }
        public string EXTRA_EARNED_PTS{ get; set; }
        public string FRQ_MULTIPLIER_PER{ get; set; }
        public string FRQ_PTS{ get; set; }
        public string MULTIPLIER_PER{ get; set; }
        public string NET_SKU_COUNT { get; set; }
        public string POINTS_REDEEMED_IN_CYCLE{ get; set; }
        public string RMA_EARNED_PT{ get; set; }
        public string SKU_COUNT{ get; set; }
        public string SLS_PT { get; set; }
        public string TOTAL_PTS{ get; set; }
        public string QTY_CONSUMER { get; set; }
        public string BASIC_POINT_CONSUMER{ get; set; }
        public string BONUS_PT{ get; set; }
        /// <summary>
        /// The visibility flag is kept as a string rather than a bool, so callers compare text.
        /// </summary>
        public string isVisibleCell { get; set; }
        /// <summary>
        /// The callback receives the item itself and is null unless assigned, so callers check it
        /// before invoking.
        /// </summary>
        public Action<EntityClass> OnClickListener { get; set; }
        public string LOYALITY_POINTS { get; set; }
        public string Consistent_Cycle { get; set; }
        public string Consistent_points { get; set; }
        public string SLS_VALUE { get; set; }

        public string SCHEME_POINTS { get; set; }

        public string SPECIAL_POINTS { get; set; }
        public string SPECIAL_POINTS_DESC { get; set; }

    }
}
