/*
 * Groups the fields of a card payment result into one object. Date and Time are two separate
 * DateTime values, and each holds both a date and a time part; ExpDate is kept as text.
 */
using System;

namespace MIREVIO.Model.Models.Payment
{
    public class TransCloudPaymentResponse
    {
        public string AcqRefData { get; set; }
        public string ProcessData { get; set; }
        public string AuthCode { get; set; }
        public string InvoiceNo { get; set; }
        public string RefNo { get; set; }
        public string RecordNo { get; set; }
        public string Status { get; set; }
        public DateTime Date { get; set; }
        public DateTime Time { get; set; }
        public string CardholderName { get; set; }
        public string CardType { get; set; }
        public string ExpDate { get; set; }

    }
}
