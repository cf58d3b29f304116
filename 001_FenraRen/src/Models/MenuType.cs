/*
 * Names the selectable entries as enum members with implicit values, counting up from Home at 0.
 */
namespace FenraRen.Models
{
    public enum MenuType
    {
        Home,
        BRILERELNewsLetter,
        ProdCatalog,
        RetBondProg,
        MyWeeklyUpDate,
        MyEarnedPoint,
        RedemptionPoints,
        AboutBRILEREL,
        MyConsumer,
        UpdateConsumerInfo,
        ServiceRequest,

        /// <summary>
        /// Blank lines do not affect numbering, so NewServiceRequest is 11, right after
        /// ServiceRequest at 10.
        /// </summary>
        NewServiceRequest,
        ViewServiceRequest,
        TrackComplaint,
        TrackGift,
        Profile,
        Language,
        English,
        Hindi,
        OneTimeAppreciation,
        Schemes,
        ProductsDemo,
        MyVideos,
        FocusedProducts,
        PriceList,
        Outstanding,
        Ledger,
        SOReport,
        SubStockiestSO,
        Collection,
        ChangeAddress,
        MyNotifications,
        ChangeKYC,

        OmniChannel,
        OmniChannelDeclaration,
        EditOmniOrders,
        MRScheme,
        NPGScheme,
        SchemeProgressCard,
        SchemeNewLaunch,
        InactiveLetter,
        UpdateStocks,
        ContactUs,
        Logout,
        /// <summary>
        /// DiwaliDhamaka is 44, the last value. Adding a member after it keeps earlier numbers
        /// unchanged, but inserting or reordering above it shifts every later value, which matters
        /// wherever members are kept as integers.
        /// </summary>
        DiwaliDhamaka

    }
}
