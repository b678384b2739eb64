/*
 * Shapes a login exchange. The request holds an email and password, the wrapper carries a request
 * as one requestData string, and the response holds a result string and a member record. The
 * member bundles identity, contact details, an auth token, loyalty and notification settings, and
 * saved-card fields.
 */
namespace MIREVIO.Model.Models.User
{
    public class LoginRequest
    {
        public string Email { get; set; }

        public string Password { get; set; }
    }

    public class LoginRequestData
    {
        public string requestData { get; set; }
    }

    public class LoginResponse
    {
        public string result { get; set; }

        /// <summary>
        /// Null when the response carries no member, so check it before reading fields.
        /// </summary>
        public LoginMember member { get; set; }
    }

    public class LoginMember
    {
        public string MemberId { get; set; }

        public string Email { get; set; }

        public string Name { get; set; }

        public string Phone { get; set; }

        public string AuthToken { get; set; }

        public string CustomerIdForStore { get; set; }

        public string MembershipId { get; set; }

        public bool AskForLoyalty { get; set; }

        public bool HasRewards { get; set; }

        /// <summary>
        /// This is a string, unlike the other flags, which are bools, so tests on it compare text.
        /// </summary>
        public string IsMemberVerified { get; set; }

        public bool SMSNotification { get; set; }

        public bool EmailNotification { get; set; }

        public string Phone_Ext { get; set; }

        /// <summary>
        /// An int here, while RegisterRequest keeps its phone type in the string Type.
        /// </summary>
        public int Phone_Type { get; set; }

        public string CofToken { get; set; }

        public string Last4Digits { get; set; }

        public string AccountNo { get; set; }
    }

}
