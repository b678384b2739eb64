/*
 * Declares the ordering operations: saving a web or mobile order with its cart, the time and the
 * customer id, and getting a payment token and payment log, each with a captcha response. It also
 * covers looking up addresses, zip codes, streets and hotels, reading order status and details,
 * and turning a SaveOrderResponse into a string and back.
 */
using MIREVIO.Model.Models.Cart;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.HealthCheck;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.Order;
using MIREVIO.Model.Models.SaveOrder;
using MIREVIO.Model.Models;
using MIREVIO.Model.Models.DeliverySetup;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.SaveOrderService"/>, as the pages and components call them.
    /// </summary>
    public interface ISaveOrderService
    {
        Task<SaveOrderResponse> SaveOrder(CustomerOrder customerOrder, Cart cart, string currentTime, string customerId);
        Task<ValidateAddress> ValidateAddress(string cmdName, string requestData);
        Task<MercuryToken> GetMercuryToken(Cart cart, string captchaResponse, string ipAddress);
        Task<MercuryPaymentLogResponse> GetMercuryCarrierDate(string PaymentId, string recaptchaCode);
        string GetSaveOrderserializeObj(SaveOrderResponse saveOrderResponse);
        SaveOrderResponse GetSaveOrderDeserializeObj(string saveOrderStringObj);
        Task<HealthCheckOrderDetails> GetOrderDetails(DateTime requestedDateTime);
        /// <summary>
        /// The order is found by its numeric transaction id, not by its order number string.
        /// </summary>
        Task<OrderStatus> GetOrderStatus(int orderStatusTransactionId);
        List<string> GetSelectedOptions(int section, CustomizeMenuModel customizeMenuModel, OperationSetup operationSetup, bool isSelectOptionOptions);
        Task<ZipCodes> GetZipCodes();
        Task<Streets> GetStreets();
        Task<SaveOrderResponse> SaveOrderMobile(CustomerMobileOrder customerOrder, Cart cart, string currentTime, string customerId);
        Task<List<Hotel>> GetHotelAddresses();
    }
}
