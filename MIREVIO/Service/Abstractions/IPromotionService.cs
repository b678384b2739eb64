/*
 * Declares the promotion operations: loading the coupons, checking one coupon against the
 * customized items and the menu, and spelling a number in words. It also lists
 * ValidateCouponOption entries for the coupon with a given Guid, from an earlier ValidateCoupon
 * result and the order.
 */
using Coupon = MIREVIO.Model.Models.Promotions.Coupon;
using CouponInfo = MIREVIO.Model.Models.Promotions.CouponInfo;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Promotions;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.PromotionService"/>, as the pages and components call them.
    /// </summary>
    public interface IPromotionService
    {
        Task<CouponInfo> GetPromotions();
        ValidateCoupon ValidateCoupon(List<CustomizeMenuModel> menuItemCustomizations, Coupon coupon, MenuSetup menu);
        string ConvertDigitToWords(int number);
        List<ValidateCouponOption> CheckPartiallyAddedCouponItems(ValidateCoupon validateCouponModal, CustomerOrder customerOrder, MenuSetup menuModel, Guid couponGuid);
    }
}
