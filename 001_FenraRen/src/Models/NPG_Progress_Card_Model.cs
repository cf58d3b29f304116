/*
 * Models a retailer's scheme progress for a quarter: sales so far, slab achieved, credit, and the
 * shortfall and amount tied to the next slab, with optional free-hit SKU data.
 * NPG_PROGRESS_CARD_JOIN groups a list of quarterly cards with one annual card.
 * SCHEME_FREE_HIT_SKU lists free-hit items per quarter with a video URL.
 * RETAILER_SCHEME_FREE_HIT_SKU records an IS_PURCHASED value per retailer and item.
 */
using System.Collections.Generic;

namespace FenraRen.Models
{
    public class NPG_Progress_Card_Model
    {
        public string Obritia_Retailer_Cd { get; set; }
        public string Scheme_Id { get; set; }
        public string Scheme_Nm { get; set; }
        public string Qtr { get; set; }

        /// <summary>
        /// Sales, credit, shortfall and percentage values are strings, so any comparison against
        /// slab limits needs parsing first.
        /// </summary>
        public string Current_Sales { get; set; }
        public string Slab_achieved { get; set; }

        public string Credit { get; set; }
        public string Next_Slab_Shortfall { get; set; }

        public string Next_slab_Percent { get; set; }
        public string MaxAmt_From_Next_slab { get; set; }

        public string Free_Hit_Sku { get; set; }

        /// <summary>
        /// ShowFreeHitSKU is set on its own. It is not derived here from Free_Hit_Sku or
        /// RetailerFreeHitSku.
        /// </summary>
        public bool ShowFreeHitSKU { get; set; }

        /// <summary>
        /// No list is created in this class, so RetailerFreeHitSku stays null until assigned.
        /// </summary>
        public List<RETAILER_SCHEME_FREE_HIT_SKU> RetailerFreeHitSku { get; set; }

    }

    public class SCHEME_FREE_HIT_SKU
    {
        public string ITM_CD { get; set; }
        public string ITM_NM { get; set; }
        public string QTR { get; set; }
        public string VIDEO_URL { get; set; }
        public string CATEGORY { get; set; }

    }

    public class RETAILER_SCHEME_FREE_HIT_SKU
    {
        public string OBRITIA_RETAILER_CD { get; set; }
        public string RETAILER_CD { get; set; }
        public string ITM_CD { get; set; }
        public string ITM_NM { get; set; }
        public string QTR { get; set; }
        public string IS_PURCHASED { get; set; }

    }

    public class NPG_PROGRESS_CARD_JOIN
    {
        public List<NPG_Progress_Card_Model> QtrScheme { get; set; }
        public NPG_Progress_Card_Model AnnualScheme { get; set; }
    }
}
