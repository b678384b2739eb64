/*
 * Shapes a preauthorize exchange. The request carries an action name, an access token, the client
 * IP and a basket that wraps one order's number, decimal amount and currency. The response returns
 * a country code, a URL, response text, an access block, a numeric response code and a server.
 * Property names keep the i4go_ prefix exactly, so they serialize under those literal names.
 */
namespace MIREVIO.Model.Models.ShiftPayment
{
    public class PreauthorizeClientResponceAPIModel
    {
        public string i4go_countrycode { get; set; }
        public string i4go_i4m_url { get; set; }
        public string i4go_response { get; set; }
        public string i4go_accessblock { get; set; }
        /// <summary>
        /// This code is an int, while ShiftPaymentResponse keeps its response code as a string.
        /// </summary>
        public int i4go_responsecode { get; set; }
        public string i4go_server { get; set; }
    }

    public class PreauthorizeClientRequestAPIModel
    {
        public string fuseaction { get; set; }
        public string i4go_accessToken { get; set; }
        public string i4go_clientIP { get; set; }
        public Basket i4go_basket { get; set; }
    }

    public class Basket
    {
        public OrderDetails OrderDetails { get; set; }
    }
    public class OrderDetails
    {
        /// <summary>
        /// Order Number of the Order generated in the system
        /// </summary>
        public string OrderNumber { get; set; }
        /// <summary>
        /// Total Amount of Order
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// Defaults to USD whenever the caller leaves the currency unset.
        /// </summary>
        public string CurrencyCode { get; set; } = "USD";
    }
}
