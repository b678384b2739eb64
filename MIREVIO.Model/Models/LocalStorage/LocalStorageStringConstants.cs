/*
 * Keeps key names as compile-time constants, so code that stores a value and code that reads it
 * refer to one shared string instead of repeating the literal.
 */
namespace MIREVIO.Model.Models.LocalStorage
{
    public static class LocalStorageStringConstants
    {
        public const string LoginMemberId = "LoginMemberId";
        public const string LoginMemberName = "LoginMemberName";
        public const string OrderAsGuestModal = "OrderAsGuestModal";
        public const string LoginResponseModal = "LoginResponseModal";
        public const string CustomerId = "CustomerId";
        public const string LoginUserRewards = "LoginUserRewards";
        /// <summary>
        /// The value differs from the constant's name, so stored data appears under "ProcessTimes",
        /// not "ProcessTimeModel".
        /// </summary>
        public const string ProcessTimeModel = "ProcessTimes";
        public const string OperationSetupModel = "OperationSetup";
        public const string AmazonURL = "AmazonURL";
        public const string LoggedInTime = "LoggedInTime";
        public const string AnotherOrder = "AnotherOrder";
        public const string MenuUpdate = "MenuUpdate";
        public const string MenuCategoryUpdate = "MenuCategoryUpdate";
        public const string AllMenuData = "AllMenuData";
        public const string AllMenuCategoryData = "AllMenuCategoryData";
        /// <summary>
        /// Const values are copied into each assembly that uses them at compile time, so changing
        /// one only takes effect after those assemblies are rebuilt.
        /// </summary>
        public const string AllCouponUpdata = "AllCouponUpdata";
        public const string OperationUpdate = "OperationUpdate";
        public const string HolidayUpdate = "HolidayUpdate";
        public const string AllStoreHolidayData = "AllStoreHolidayData";
        public const string DeliveryUpdate = "DeliveryUpdate";
        public const string SuggestUpdate = "SuggestUpdate";
        public const string PointMenuCategoryItem = "PointMenuCategoryItem";
    }
}
