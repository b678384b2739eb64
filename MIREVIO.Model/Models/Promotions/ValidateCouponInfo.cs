/*
 * A coupon check result: ValidateCoupon carries the coupon's id, name, discount type, item count
 * and status flags, plus a list of ValidateCouponOption entries. Each entry describes a menu
 * category or item with its quantity, size and option details, and whether it has been added in
 * full or in part. The constructor creates the empty list, so entries can be appended without a
 * null check.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.Promotions
{
    // Main class
    public class ValidateCoupon
    {
        public ValidateCoupon()
        {
            ValidateCouponOptions = new List<ValidateCouponOption>();
        }
        public string CouponId { get; set; }
        public string CouponName { get; set; }
        public string CouponPriceDiscountType { get; set; }
        public int TotalItems { get; set; }
        public bool IsValid { get; set; }
        public bool IsItemSuggestions { get; set; }
        /// <summary>
        /// Starts true, while IsValid and IsItemSuggestions start false, so a fresh instance reads
        /// as a coupon that is not yet valid.
        /// </summary>
        public bool IsCoupon { get; set; } = true;
        public List<ValidateCouponOption> ValidateCouponOptions { get; set; }
    }
    // Options inside main class
    public class ValidateCouponOption
    {
        public int ItemNumber { get; set; }
        public string MenuCategoryId { get; set; }
        public string Menucategory { get; set; }
        public string MenuItemId { get; set; }
        public string MenuItem { get; set; }
        public int Quantity { get; set; }
        public string DisplaySize { get; set; }
        public string OptionType { get; set; }
        public string NumberOfOptions { get; set; }
        public string OptionCategoryId { get; set; }
        public string OptionCategory { get; set; }
        /// <summary>
        /// IsAdded and IsPartiallyAdded are independent bools, and nothing here keeps them
        /// exclusive.
        /// </summary>
        public bool IsAdded { get; set; }
        public bool IsPartiallyAdded { get; set; }
        public string SelectedItemImage { get; set; }
        public string CouponId { get; set; }
        /// <summary>
        /// Sits alongside the string CouponId and defaults to Guid.Empty until assigned.
        /// </summary>
        public Guid CouponGuid { get; set; }
        public bool IsRewardCouponApplied { get; set; }
    }

}
