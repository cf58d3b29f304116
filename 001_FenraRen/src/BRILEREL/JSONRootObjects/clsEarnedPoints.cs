/*
 * Holds a retailer's point figures for one cycle plus a click callback; every property except
 * OnClickListener is a string, so a sum such as BASIC_EARNED_PT plus EXTRA_EARNED_PTS needs
 * parsing first, and nothing here computes TOTAL_PTS from its parts.
 */
using System;

namespace BRILEREL.JSONRootObjects
{
  public  class clsEarnedPoints
    {
        public string OBRITIA_RETAILER_CD { get; set; }
        public string BASIC_EARNED_PT { get; set; }
        public string BILLING_FREQUENCY { get; set; }
        public string CLOSING_POINT_CYCLE { get; set; }
        public string CUMULATIVE_POINTS_EARNED { get; set; }
        public string CUMULATIVE_POINTS_REDEEMED { get; set; }
        public string CYCLE_END_DT { get; set; }
        public string CYCLE_ID { get; set; }
        public string CYCLE_START_DT { get; set; }
        public string EXTRA_EARNED_PTS { get; set; }
        public string FRQ_MULTIPLIER_PER { get; set; }
        public string FRQ_PTS { get; set; }
        public string MULTIPLIER_PER { get; set; }
        public string NET_SKU_COUNT { get; set; }
        public string POINTS_REDEEMED_IN_CYCLE { get; set; }
        public string RMA_EARNED_PT { get; set; }
        public string SKU_COUNT { get; set; }
        public string SLS_PT { get; set; }
        public string TOTAL_PTS { get; set; }
        public string QTY_CONSUMER { get; set; }
        public string BASIC_POINT_CONSUMER { get; set; }
        public string BONUS_PT { get; set; }
        /// <summary>
        /// A string rather than a bool, so callers compare its text to read it.
        /// </summary>
        public string isVisibleCell { get; set; }
        /// <summary>
        /// Null until assigned, so invoke it only after a null check; the callback receives the
        /// item itself, so one handler can serve many instances.
        /// </summary>
        public Action<clsEarnedPoints> OnClickListener { get; set; }
        public string LOYALITY_POINTS { get; set; }
        public string Consistent_Cycle { get; set; }
        public string Consistent_points { get; set; }
        public string SLS_VALUE { get; set; }
        public string SCHEME_POINTS { get; set; }
        public string CUMM_SLS_VALUE { get; set; }     
        public string special_points { get; set; }
        public string special_desc { get; set; }
    }
}
