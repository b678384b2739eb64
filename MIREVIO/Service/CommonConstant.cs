/*
 * Holds the fixed texts shared by pages and services, so a wording change made here reaches every
 * place that shows it.
 */
namespace MIREVIO.Service
{
    /// <summary>
    /// The messages the pages show, and the status text the backend answers on success.
    /// </summary>
    public static class CommonConstant
    {
        /// <summary>
        /// This value is lower case, so any case-sensitive comparison against a backend status
        /// depends on that exact spelling.
        /// </summary>
        public const string SuccessStatus = "success";
        public const string AccountDeleted = "Your account has been deleted.";
        public const string CheckCardMustBePresentWarning = "The card used to pay must be presented when the order is received.";
        public const string CouponIsNotAvailForTheSelectedDateTime = "This coupon is not available for the selected date and time.";
        public const string EmailContactTheRestaturant = "Contact the restaurant";
        public const string EmailReportATechnicalIssues = "Report a technical issue";
        public const string ErrorAdminMsg = "Something went wrong. Please contact the restaurant.";
        /// <summary>
        /// Ends with "at", so the page has to append the restaurant's contact number after it.
        /// </summary>
        public const string ErrorRestaturantContactMsg = "This page could not be loaded. Please contact the restaurant at";
        public const string ErrorTryAgainMsg = "Something went wrong. Please try again.";
        public const string ItemIsNotAvailForTheSelectedOrderType = "This item is not available for the selected order type.";
        public const string LoginSessionTimeOut = "Your login session has timed out. Please log in again.";
        public const string OrderTypeAndTimeRequired = "Please choose an order type and time first.";
        public const string RegisterLoyaltyUserSuccessfully = "You have joined the loyalty program.";
        /// <summary>
        /// Also ends with "at" and expects a phone number after it. The mobile message below ends
        /// the sentence instead.
        /// </summary>
        public const string Shift4Failure = "The payment could not be processed. Please try again or call the restaurant at";
        public const string Shift4failureForMobile = "The payment could not be processed. Please try again.";
        public const string UpdateProfileSuccessfully = "Your profile has been updated.";
        /// <summary>
        /// Worded as a question, so the user can confirm or cancel before the coupon is removed.
        /// </summary>
        public const string WarningForAppliedCoupon = "The applied coupon will be removed from your cart. Do you want to continue?";
        public const string WarningForMenuRemoveFromCart = "Items that are not available for the new order type will be removed from your cart. Do you want to continue?";
    }
}
