namespace MIREVIO.Model.Constants
{
    /// <summary>
    /// Storage keys shared by the pages; they match the literal keys used elsewhere.
    /// </summary>
    public static class DataConstants
    {
        public const string ALL_COUPON_UPDATA = "AllCouponUpdata";
        public const string CUSTOMERORDER = "CustomerOrder";
        public const string CUSTOMERCOUPONORDER = "CustomerCouponOrder";
    }
}
