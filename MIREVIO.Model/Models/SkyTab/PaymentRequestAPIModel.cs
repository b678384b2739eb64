/*
 * Describes one card payment applied to a check. It names the check and employee and gives the
 * decimal amount and tip as separate fields. Card details are limited to type, last four digits,
 * expiry and holder name, followed by authorization, gateway, invoice and token strings.
 */
namespace MIREVIO.Model.Models.SkyTab
{
    public class PaymentRequestAPIModel : CommonIsiModel
    {
        public string checkId { get; set; }

        public string employeeId { get; set; }

        public decimal amount { get; set; }

        public decimal tip { get; set; }

        public string cardType { get; set; }

        public string cardLast4 { get; set; }

        public string cardExpDate { get; set; }

        public string cardHolderName { get; set; }

        public string authCode { get; set; }

        public string gatewayId { get; set; }

        public string invoiceNumber { get; set; }

        public string token { get; set; }
    }
}
