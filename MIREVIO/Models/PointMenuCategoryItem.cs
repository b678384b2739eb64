/*
 * Represents one menu item that can be bought with points, with its money and point prices,
 * availability flags and an optional reward coupon.
 */
using MIREVIO.Model.Models.Promotions;

namespace MIREVIO.Models
{
    public class PointMenuCategoryItem
    {
        public string MenuCategoryId { get; set; }

        public string MenuItemId { get; set; }

        public string ItemName { get; set; }

        public string ImageFile { get; set; }

        public string ItemPrice { get; set; }

        public int ItemPoints { get; set; }

        public string ItemPointPrice { get; set; }

        public bool IsDisable { get; set; }

        public bool IsMenuItemNotAvailable { get; set; }

        public Coupon rewardCoupon { get; set; }
        
        public bool IsParmTwistMenu { get; set; }

        /// <summary>
        /// Unless it is set, ParmTwistSize reads "12 Twists", even when IsParmTwistMenu is false.
        /// </summary>
        public string ParmTwistSize { get; set; } = "12 Twists";
    }
}
