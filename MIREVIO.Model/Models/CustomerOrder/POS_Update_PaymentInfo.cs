/*
 * Holds plain data shapes for a payment result, a POS order status update and the reply to it.
 * POS_Update_PaymentInfo carries card payment result fields keyed by OrderNumber,
 * POS_UpdateRequest carries POS order status with raw request data, URL, command, response and
 * timing, and POS_UpdateResponse holds a result and its detail. None carries serialization
 * attributes, so a name-based serializer uses the member names as written, mixed casing included.
 */
namespace MIREVIO.Model.Models.CustomerOrder
{
    public class POS_Update_PaymentInfo
    {
        public string OrderNumber { get; set; }
        public string PaymentId { get; set; }
        public string PaymentStatusCode_ { get; set; }
        public string paymentStatusMessage { get; set; }
        public string PaymentStatus { get; set; }
        public string DisplayMessage { get; set; }
        public string AcqRefData { get; set; }
        /// <summary>
        /// Amount is the only numeric field and PaymentIDExpired the only bool, so both hold a
        /// value (0 and false) even when never set, unlike the string fields, which stay null.
        /// </summary>
        public double Amount { get; set; }
        public string AuthCode { get; set; }
        public string AvsResult { get; set; }
        public string AVSAddress { get; set; }
        public string AVSZip { get; set; }
        public string CardholderName { get; set; }
        public string CardType { get; set; }
        public string CvvResult { get; set; }
        public string Invoice { get; set; }
        public bool PaymentIDExpired { get; set; }
        public string MaskedAccount { get; set; }
        public string Memo { get; set; }
        public string Token { get; set; }
        public string TranType { get; set; }
        public string ProcessData { get; set; }
        public string RefNo { get; set; }

    }

    public class POS_UpdateResponse
    {
        public string result { get; set; }
        public string resultDetail { get; set; }
        
    }

    public class POS_UpdateRequest
    {

        public string OrderNumber { get; set; }
        public string PosOrderStatus { get; set; }
        public string PosOrderStatusCode { get; set; }
        public string PosOrderStatusReason { get; set; }
        public string PosOrderConfirmationNumber { get; set; }
        public string PosOrderDate { get; set; }
        public string PosOrderTime { get; set; }
        /// <summary>
        /// The raw request, URL, command, response and timing values are all strings, so any time
        /// or duration is kept as text and needs parsing before arithmetic.
        /// </summary>
        public string posOrder_RequestData { get; set; }
        public string posOrder_RequestUrl { get; set; }
        public string posOrder_RequestCommand { get; set; }
        public string posOrder_Response { get; set; }
        public string posOrder_ProcessingTime { get; set; }
        public string posOrder_CurrentTime { get; set; }
    }

}
