/*
 * Models sign-up. The request carries contact details, the password twice, a one-time code and a
 * csrf token, with several flags held as strings. The response returns action, status, message and
 * session id, plus the same member record used by login.
 */
using System;

namespace MIREVIO.Model.Models.User
{
    public class RegisterRequest
    {
        public string Name { get; set; }

        public string PrimaryPhoneNumber { get; set; }

        public string Ext { get; set; }

        /// <summary>
        /// The string "3", the text form of the int 3 that OrderAsGuest.PhoneType and
        /// Phone.phone_type default to.
        /// </summary>
        public string Type { get; set; } = "3";

        public string Email { get; set; }

        public string Password { get; set; }

        public string ConfirmPassword { get; set; }

        public string OTP { get; set; }

        public string csrf_token { get; set; }

        /// <summary>
        /// IsResend and LoyaltySignup default to the string "false", not a bool, so they serialize
        /// as quoted text. Source defaults to Web unless a caller sets it.
        /// </summary>
        public string IsResend { get; set; } = "false";

        public string LoyaltySignup { get; set; } = "false";

        public string Source { get; set; } = "Web";

        public bool OptedForEmail { get; set; }

        public bool OptedForSMS { get; set; }
    }

    public class RegisterRequestData
    {
        public string requestData { get; set; }
    }

    public class RegisterResponse
    {
        public string action { get; set; }

        public string status { get; set; }

        public string message { get; set; }

        public string session_id { get; set; }

        public LoginMember member { get; set; }
    }
}
