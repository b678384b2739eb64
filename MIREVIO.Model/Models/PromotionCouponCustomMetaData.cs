/*
 * Bundles a list of menu item customizations, a coupon and a menu setup in one object. The
 * constructor creates all three as new empty instances, so none starts null unless a caller later
 * assigns null.
 */
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Promotions;
using System.Collections.Generic;
using System.Text.Unicode;

namespace MIREVIO.Model.Models
{
    public class PromotionCouponCustomMetaData
    {
        public PromotionCouponCustomMetaData() {
            menuItemCustomizations = new List<MenuItemCustomization>();
            coupon = new Coupon();
            menu = new MenuSetup();
        }

        public List<MenuItemCustomization> menuItemCustomizations { get; set; }

        public Coupon coupon { get; set; }

        public MenuSetup menu { get; set; }
    }
}
