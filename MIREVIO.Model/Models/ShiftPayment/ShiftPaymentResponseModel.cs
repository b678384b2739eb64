/*
 * Models the result of a tokenized card payment. Top-level i4go_ strings give the response text
 * and code, the card type, holder, address and expiry, and several tokens, while otn carries the
 * detailed transaction record. Every top-level field is a string, including the response code,
 * which PreauthorizeClientResponceAPIModel keeps as an int, so code comparisons here are textual.
 * Nothing is initialized, so otn is null unless the source supplies it.
 */
namespace MIREVIO.Model.Models.ShiftPayment
{
    public class ShiftPaymentResponse
    {
        public string i4go_response { get; set; }
        public Otn otn { get; set; }
        public string i4go_utoken { get; set; }
        public string i4go_cardtype { get; set; }
        public string i4go_responsecode { get; set; }
        public string i4go_streetaddress { get; set; }
        public string i4go_postalcode { get; set; }
        public string i4go_cardholdername { get; set; }
        /// <summary>
        /// Expiry appears here as month and year strings. It appears again in otn as an int month,
        /// an int year and an expirationdate string.
        /// </summary>
        public string i4go_expirationmonth { get; set; }
        public string i4go_expirationyear { get; set; }
        public string i4go_metatoken { get; set; }
        public string i4go_uniqueid { get; set; }
        public string i4go_responsetext { get; set; }
        public string i4go_extendedcarddata { get; set; }
        public string i4go_applepaytoken { get; set; }
        public string i4go_googlepaytoken { get; set; }
        public string i4go_signeddata { get; set; }
    }

    public class Otn
    {
        /// <summary>
        /// Error details come as two int codes, plus short, long and text messages and an indicator
        /// string.
        /// </summary>
        public int secondaryerrorcode { get; set; }
        public int expirationmonth { get; set; }
        public string validavs { get; set; }
        public int preauthorizedtolerance { get; set; }
        public int posttotaltime { get; set; }
        /// <summary>
        /// The card number is a string, so leading zeros survive.
        /// </summary>
        public string cardnumber { get; set; }
        public string metatokendata { get; set; }
        public string shorterror { get; set; }
        public int primaryerrorcode { get; set; }
        public string contenttype { get; set; }
        /// <summary>
        /// The start and finish times for tag and post are long, so values above Int32's limit of
        /// 2,147,483,647 still fit. The matching total times are int.
        /// </summary>
        public long tagstarttime { get; set; }
        public int apiformat { get; set; }
        public string options { get; set; }
        public string invoice { get; set; }
        public string functionrequestcode { get; set; }
        public int date { get; set; }
        public long uniqueid { get; set; }
        public int timeout { get; set; }
        public int secondaryamount { get; set; }
        public string customername { get; set; }
        public string metatokentype { get; set; }
        public string responsecode { get; set; }
        /// <summary>
        /// The amounts are ints and hold whole numbers only, unlike the decimal Amount in
        /// OrderDetails.
        /// </summary>
        public int primaryamount { get; set; }
        public string apisignature { get; set; }
        public int preauthorizedamount { get; set; }
        public string cvv2indicator { get; set; }
        public int tagtotaltime { get; set; }
        public long poststarttime { get; set; }
        public int expirationyear { get; set; }
        public string apioptions { get; set; }
        public string reference { get; set; }
        public bool verbose { get; set; }
        public string cfhttp_statuscode { get; set; }
        public string errortext { get; set; }
        public string errorindicator { get; set; }
        public string longerror { get; set; }
        public int merchantid { get; set; }
        public int clerk { get; set; }
        public string authsource { get; set; }
        public string rawline1 { get; set; }
        public string rawline2 { get; set; }
        public string time { get; set; }
        public string expirationdate { get; set; }
        public string trackinformation { get; set; }
        public string utoken { get; set; }
        public string streetaddress { get; set; }
        public string vendor { get; set; }
        public long tagfinishtime { get; set; }
        public long postfinishtime { get; set; }
        public string cardtype { get; set; }
        public string authorization { get; set; }
        public string cvv2valid { get; set; }
        public int tranid { get; set; }
    }


}
