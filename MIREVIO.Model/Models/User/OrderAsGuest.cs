/*
 * Contact details for checking out without an account. PhoneType defaults to 3, matching
 * Phone.phone_type.
 */
namespace MIREVIO.Model.Models.User
{
    public class OrderAsGuest
    {
        public string Name { get; set; }

        public string PrimaryPhoneNumber { get; set; }

        public string Ext { get; set; }

        public int PhoneType { get; set; } = 3;

        public string Email { get; set; }

        public string ConfirmEmail { get; set; }

        public bool EighteenOlder { get; set; }
    }
}
