/*
 * Bundles a profile update: user fields, a list of phones and device info. The constructor creates
 * all three, so a fresh instance serializes with empty objects and an empty phone list rather than
 * nulls. Many user fields are annotated as nullable strings, marking them as optional to fill.
 */
using System.Collections.Generic;

namespace MIREVIO.Model.Models.User
{
    public class UpdateUser
    {
        public User user { get; set; }

        /// <summary>
        /// Annotated nullable, yet the constructor sets an empty list; only an explicit assignment
        /// makes it null.
        /// </summary>
        public List<Phone>? phones { get; set; }

        public DeviceInfoAPI device { get; set; }

        public UpdateUser()
        {
            user = new User();
            phones = new List<Phone>();
            device = new DeviceInfoAPI();
        }
    }

    public class User
    {
        public string name { get; set; }

        public string email { get; set; }

        public bool enableEmailNotifications { get; set; }

        public bool enableSMSNotifications { get; set; }

        public string? smsCelPhone { get; set; }

        public string? id { get; set; }

        public string? password { get; set; }

        public string csrf_token { get; set; }

        public string? membershipId { get; set; }

        public string? birthdate { get; set; }

        /// <summary>
        /// Defaults to the string "1", not a bool, unlike the two bool notification flags above.
        /// </summary>
        public string askForLoyalty { get; set; } = "1";

        public string? cofToken { get; set; }

        public string? last4Digits { get; set; }
    }


    public class Phone
    {
        public string number { get; set; }

        public string extension { get; set; }

        /// <summary>
        /// Defaults to 3, the same value as OrderAsGuest.PhoneType.
        /// </summary>
        public int phone_type { get; set; } = 3;
    }

    public class ResponseStaus
    {
        public string status { get; set; }

        public string message { get; set; }
    }

    /// <summary>
    /// Every device field is a plain string with no default, so all three start null.
    /// </summary>
    public class DeviceInfoAPI
    {
        public string device_id { get; set; }

        public string device_type { get; set; }

        public string device_token { get; set; }
    }    
}
