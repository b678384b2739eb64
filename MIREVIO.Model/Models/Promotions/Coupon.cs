namespace MIREVIO.Model.Models.Promotions
{
    /// <summary>
    /// One promotion as the backend sends it: every field is text, and each covered item slot
    /// (Item1 to Item5) names its category, item, quantity, size and option rule.
    /// </summary>
    public class Coupon
    {
        /// <summary>
        /// Every field here is text, including ids, flags, counts and amounts, so code that reads a
        /// coupon must parse or compare strings itself. A missing value arrives as null or empty
        /// text rather than as zero or false.
        /// </summary>
        public string CouponId { get; set; }
        public string CouponName { get; set; }
        public string CouponDefinition { get; set; }
        public string ImageFile { get; set; }
        /// <summary>
        /// Visible is text, not a boolean, so any visibility test is a string comparison.
        /// </summary>
        public string Visible { get; set; }
        public string OrderType { get; set; }
        public string PromotionCodes { get; set; }
        public string RewardPoints { get; set; }
        /// <summary>
        /// NumberOfItemsCovered is kept as text next to five fixed item slots, so the class itself
        /// does not tie the count to the slots.
        /// </summary>
        public string NumberOfItemsCovered { get; set; }
        /// <summary>
        /// The discount type and the three amount fields below are all strings. The class does not
        /// link one to another; the code that reads a coupon decides which amount applies.
        /// </summary>
        public string CouponPriceDiscountType { get; set; }
        public string FixedDiscountAmount { get; set; }
        public string PercentageDiscountAmount { get; set; }
        public string DiscountedItemPrice { get; set; }
        /// <summary>
        /// Only slot 1 has a Size field. Slots 2 to 5 carry DispSize but no Size, so code that
        /// loops over the slots cannot read Size the same way for every slot.
        /// </summary>
        public string Item1Size { get; set; }
        public string Item1MenuCategoryId { get; set; }
        public string Item1MenuItemId { get; set; }
        public string Item1Quantity { get; set; }
        public string Item1DispSize { get; set; }
        public string Item1OptionType { get; set; }
        public string Item1NumberOfOptions { get; set; }
        public string Item1OptionCategoryId { get; set; }
        public string Item2MenuCategoryId { get; set; }
        public string Item2MenuItemId { get; set; }
        public string Item2Quantity { get; set; }
        public string Item2DispSize { get; set; }
        public string Item2OptionType { get; set; }
        public string Item2NumberOfOptions { get; set; }
        public string Item2OptionCategoryId { get; set; }
        public string Item3MenuCategoryId { get; set; }
        public string Item3MenuItemId { get; set; }
        public string Item3Quantity { get; set; }
        public string Item3DispSize { get; set; }
        public string Item3OptionType { get; set; }
        public string Item3NumberOfOptions { get; set; }
        public string Item3OptionCategoryId { get; set; }
        public string Item4MenuCategoryId { get; set; }
        public string Item4MenuItemId { get; set; }
        public string Item4Quantity { get; set; }
        public string Item4DispSize { get; set; }
        public string Item4OptionType { get; set; }
        public string Item4NumberOfOptions { get; set; }
        public string Item4OptionCategoryId { get; set; }
        public string Item5MenuCategoryId { get; set; }
        public string Item5MenuItemId { get; set; }
        public string Item5Quantity { get; set; }
        public string Item5DispSize { get; set; }
        public string Item5OptionType { get; set; }
        public string Item5NumberOfOptions { get; set; }
        public string Item5OptionCategoryId { get; set; }
        /// <summary>
        /// Schedule is the only property that is not a string; it holds a Schedule object.
        /// </summary>
        public Schedule Schedule { get; set; }
    }
}
