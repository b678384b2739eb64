/*
 * Pairs a clicked coupon with whether a reward is applied.
 */
using MIREVIO.Model.Models.Promotions;

namespace MIREVIO.Models.IndexPageModel
{
    public class CouponClickCallbackModel
    {
        public Coupon Coupon { get; set; }

        public bool IsRewardApplied { get; set; }
    }
}
