/*
 * Backs a contact form with four required fields checked by data annotations with display names
 * and length limits. It also carries store details, a mail flag and a Contacts object.
 */
using MIREVIO.Model.Models.ContactUs;
using System.ComponentModel.DataAnnotations;

namespace MIREVIO.Model.Models.Mail
{
    public class MailContactUs
    {
        [Required]
        [Display(Name = "Name")]
        [MaxLength(100, ErrorMessage = "Name cannot be longer than 100 characters.")]
        public string Name { get; set; }

        /// <summary>
        /// Needs a 0 or 2–9 digit, two more digits, a hyphen, three digits, a hyphen and four
        /// digits, so "212-555-0100" passes but "123-555-0100" and "2125550100" fail. The ? after
        /// {2} only makes the count lazy and still requires two digits.
        /// </summary>
        [Required]
        [Display(Name = "Phone Number")]
        [RegularExpression(@"^(0|[2-9]){1}\d{2}?[-]\d{3}[-]\d{4}$", ErrorMessage = "Phone number is not valid. It should be in numeric and xxx-xxx-xxxx format and  not start with 1")]
        public string Phone { get; set; }

        [Required]
        [Display(Name = "E-mail")]
        [EmailAddress]
        [MaxLength(120, ErrorMessage = "Email cannot be longer than 120 characters.")]
        public string Email { get; set; }

        [Required]
        [Display(Name = "Message")]
        [MaxLength(200, ErrorMessage = "Message cannot be longer than 200 characters.")]
        public string Message { get; set; }

        public string SerialNo { get; set; }

        public string StoreId { get; set; }
        public string StoreName { get; set; }
        public string StoreAddress { get; set; }
        public string StorePhone { get; set; }

        /// <summary>
        /// Starts true, and Contacts below is created inline, so neither needs setting before use.
        /// </summary>
        public bool IsClientMail { get; set; } = true;

        public Contacts Contacts { get; set; } = new Contacts();

    }
}
