/*
 * Carries the menu category and item plus the click-type flags passed to a health-warning check
 * callback.
 */
namespace MIREVIO.Models.IndexPageModel
{
    public class CheckAndShowHealthWarningCallbackModel
    {
        public string MenuCategoryId { get; set; }

        public string MenuItemId { get; set; }

        public bool IsCustomize { get; set; }

        public bool IsCoupon { get; set; }

        public bool IsHalfAndHalfPizzaClick { get; set; }
    }
}
