/*
 * Wraps the endpoints that place a web order, validate an address, request and verify Mercury
 * payments, and read order status and the zip code, street and hotel lists. All of them go through
 * one named HttpClient created in the constructor. Each remote method builds a request, checks the
 * status or body, and deserializes the JSON reply into a model. When a reply can't be used, the
 * method returns null or an empty object. GetSelectedOptions makes no request: it turns a
 * customized menu item's chosen options into display strings, some wrapped in <strong> tags.
 */
using MIREVIO.Model.Models.Cart;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.HealthCheck;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.Order;
using MIREVIO.Model.Models.SaveOrder;
using MIREVIO.Model.Models;
using MIREVIO.Service.Abstractions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Text;
using System.Threading.Tasks;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using MIREVIO.Model.Models.DeliverySetup;

namespace MIREVIO.Services
{
    public class SaveOrderService : ISaveOrderService
    {
        /// <summary>
        /// Client from the "balzorapi" registration; every relative path below resolves against
        /// that client's base address.
        /// </summary>
        private readonly HttpClient _httpClient;
        public SaveOrderService(IHttpClientFactory httpClientFactory)
        {
            _httpClient = httpClientFactory.CreateClient("balzorapi");
        }

        public async Task<SaveOrderResponse> SaveOrder(CustomerOrder customerOrder, Cart cart, string currentTime, string customerId)
        {            
            var saveOrderMetaData = new SaveOrderCustomMetaData
            {
                cart = cart,
                currentTime = currentTime,
                customerId = customerId,
                customerOrder = customerOrder
                
            };
            // PostAsJsonAsync serializes with System.Text.Json web defaults, which camel-case
            // property names, unlike the Newtonsoft calls further down.
            var response = await _httpClient.PostAsJsonAsync("api/SaveOrder/V2/SaveOrderWeb", saveOrderMetaData); 
            // Only exactly 200 counts as success; a 201 or 204 also returns null, so callers
            // cannot tell a rejected order from a failed request.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return null;
            }
            else
            {
                return await response.Content.ReadFromJsonAsync<SaveOrderResponse>();    
            }
        }

        public async Task<ValidateAddress> ValidateAddress(string cmdName, string requestData)
        {
            // Values are URL-encoded before being concatenated into the query string, so an '&',
            // '#' or space in cmdName or requestData stays part of its value.
            var response = await _httpClient.GetStringAsync("api/SaveOrder/ValidateAddress?cmdName=" + Uri.EscapeDataString(cmdName ?? string.Empty) + "&requestData=" + Uri.EscapeDataString(requestData ?? string.Empty));
            // A non-success status surfaces as an HttpRequestException from GetStringAsync rather
            // than reaching this check; a JSON body of null deserializes to null.
            if (response != null)
            {
                return JsonConvert.DeserializeObject<ValidateAddress>(response);
            }
            return null;
        }

        public async Task<MercuryToken> GetMercuryToken(Cart cart, string captchaResponse, string ipAddress)
        {
            // Fields are joined with the "@valvirel@" separator in a fixed order: total, tax, the
            // literal 1, "zero_auth", then the captcha response. The receiving endpoint splits on
            // that order, so reordering or adding a field changes what it reads.
            string sendString = cart.Total + "@valvirel@" + cart.TaxAmount + "@valvirel@1@valvirel@zero_auth@valvirel@" + captchaResponse;
            // Code page 28591 is ISO-8859-1, so each character up to U+00FF becomes exactly one
            // byte before the Base64 step.
            var stringToByte = Encoding.GetEncoding(28591).GetBytes(sendString);
            string base64String = Convert.ToBase64String(stringToByte);
            var postMercuryToken = new PostMercuryToken
            {
                Base64Data = base64String, IPAddress = ipAddress
            };
            // Serialized with Newtonsoft, so the property names go out as declared (Base64Data,
            // IPAddress) rather than camel-cased.
            var content = new StringContent(JsonConvert.SerializeObject(postMercuryToken), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.PostAsync("api/mercury/mercurytoken", content);
            if(response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<MercuryToken>(await response.Content.ReadAsStringAsync());
            }           
        }

        public async Task<MercuryPaymentLogResponse> GetMercuryCarrierDate(string PaymentId, string recaptchaCode)
        {
            var PostMercury = new PostVerifyMercury
            {
                PaymentId = PaymentId,
                CaptchaCode = recaptchaCode,
            };

            var content = new StringContent(JsonConvert.SerializeObject(PostMercury), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.PostAsync("api/mercury/verifyMercuryPayment", content);            
            // 204 No Content is accepted alongside 200, so an empty body still takes the
            // deserialize path.
            if (response.StatusCode == System.Net.HttpStatusCode.OK || response.StatusCode == System.Net.HttpStatusCode.NoContent)
            {
                var Value = await response.Content.ReadAsStringAsync();
                if (Value == null)
                {
                    return null;
                }
                else
                {
                    return JsonConvert.DeserializeObject<MercuryPaymentLogResponse>(Value);
                }                
            }
            // Any other status yields a new, empty response object rather than null, so callers
            // must inspect its fields to detect failure.
            return new MercuryPaymentLogResponse();
            
        }

        /// <summary>
        /// Pairs with GetSaveOrderDeserializeObj: both use Newtonsoft, so a string produced here
        /// reads back into an equal SaveOrderResponse.
        /// </summary>
        public string GetSaveOrderserializeObj(SaveOrderResponse saveOrderResponse)
        {
            return JsonConvert.SerializeObject(saveOrderResponse);
        }
        public SaveOrderResponse GetSaveOrderDeserializeObj(string saveOrderStringObj)
        {
            return JsonConvert.DeserializeObject<SaveOrderResponse>(saveOrderStringObj);
        }

        /// <summary>
        /// Throws NotSupportedException on every call.
        /// </summary>
        public Task<HealthCheckOrderDetails> GetOrderDetails(DateTime requestedDateTime)
        {
            throw new NotSupportedException();
        }
        public async Task<OrderStatus> GetOrderStatus(int orderStatusTransactionId)
        {
            // The id is an int, so plain concatenation yields only digits and an optional minus
            // sign, and no escaping is needed.
            var response = await _httpClient.GetStringAsync("api/SaveOrder/OrderStatus?orderStatusTransactionId=" + orderStatusTransactionId);
            if (response != null)
            {
                return JsonConvert.DeserializeObject<OrderStatus>(response);
            }
            return null;
        }

        /// <summary>
        /// Returns display strings for the options chosen in one section of a customized item,
        /// choosing the source options by one of three rules before formatting them. An empty list
        /// comes back when the model is null or has no CustomizeMenuOptions.
        /// </summary>
        public List<string> GetSelectedOptions(int section, CustomizeMenuModel customizeMenuModel, OperationSetup operationSetup, bool isSelectOptionOptions)
        {
            List<string> options = new List<string>();
            List<CustomizeMenuCategoryOptions> categoryOptions = new List<CustomizeMenuCategoryOptions>();
            if(customizeMenuModel != null && customizeMenuModel.CustomizeMenuOptions.Any())
            {
                // For half&half Option, when only whole base item is selected, it will show extra options in half section too.
                if (operationSetup != null && operationSetup.OptionDisplay != null && operationSetup.OptionDisplay.ToLower() == "half moon"
                     && customizeMenuModel.MenuItemId == customizeMenuModel.PizzaBaseId)
                {
                    // Whole base pizza under half-moon display: all categories are scanned, and an
                    // option is kept when it is selected or included ("1"). It must also apply to
                    // the whole item (HalfMoonSelectedSection 0) or to the requested section. For
                    // example, with section 2, an option on section 1 is dropped and one on 0 is
                    // kept.
                    foreach (var item in customizeMenuModel.CustomizeMenuOptions.OrderByDescending(s => s.TypeOFOption))
                    {
                        var costumizedList = item.CustomizeMenuCategoryOptionsList.Where(s =>
                                              (s.Selected || s.IncludedInItem == "1")
                                              && (s.HalfMoonSelectedSection == 0 || s.HalfMoonSelectedSection == section)).ToList();

                        if (costumizedList.Any())
                        {
                            categoryOptions.AddRange(costumizedList);
                        }
                    }
                }
                //Half&Half Options, Each side will have different options 
                else if (!isSelectOptionOptions)  
                {
                    // Only categories assigned to the requested section are used, highest
                    // TypeOFOption first, so each half lists its own options.
                    foreach (var item in customizeMenuModel.CustomizeMenuOptions.Where(s => s.Section == section).ToList().OrderByDescending(s => s.TypeOFOption))
                    { 
                        var costumizedList = item.CustomizeMenuCategoryOptionsList.Where(s =>s.Selected || s.IncludedInItem == "1").ToList();
                        if (costumizedList.Any())
                        {
                            categoryOptions.AddRange(costumizedList);
                        }
                    }
                }
                else  // For item having subitems like pizza deal side
                {
                    // Options come from OptionAsMenuItemOptions in their stored order, with no
                    // section filter; this branch is still entered only when CustomizeMenuOptions
                    // is non-empty.
                    foreach (var item in customizeMenuModel.OptionAsMenuItemOptions)
                    {                        
                        var costumizedList = item.CustomizeMenuCategoryOptionsList.Where(s => s.Selected || s.IncludedInItem == "1").ToList();
                        if (costumizedList.Any())
                        {
                            categoryOptions.AddRange(costumizedList);
                        }
                    }
                }
            }
            
            foreach (var Item in categoryOptions)
            {
                // A selected option whose type is neither "Normal" nor "Remove" is shown bold with
                // its type, e.g. type "Extra" and name "Cheese" give "<strong>Extra
                // Cheese</strong>".
                if (Item.SelectedOptionType != "Normal" &&
                    Item.SelectedOptionType != "Remove" && Item.Selected)
                {
                    options.Add("<strong>" + Item.SelectedOptionType + " " + Item.OptionName + "</strong>");
                }
                //Information box for POS
                else if (Item.IncludedInItem == "1" && !Item.Selected && Item.SelectedOptionType == "Remove")
                {
                    options.Add("<strong> No " + Item.OptionName + "</strong>");
                }
                //Information box for POS
                else if (Item.IncludedInItem == "1" && !Item.Selected)
                {
                    options.Add("<strong> No " + Item.OptionName + "</strong>");
                }
                else
                {
                    // Everything else appears as the bare option name, including selected Normal
                    // options and a selected Remove option.
                    options.Add(Item.OptionName);
                }
            }
            return options;

        }
        public async Task<ZipCodes> GetZipCodes()
        {
            var zipcodes = await _httpClient.GetStringAsync("api/SaveOrder/GetZipCodes");
            if (zipcodes != null)
            {
                return JsonConvert.DeserializeObject<ZipCodes>(zipcodes);
            }
            return null;
        }

        //Get Streets
        public async Task<Streets> GetStreets()
        {
            var streets = await _httpClient.GetStringAsync("api/SaveOrder/GetStreets");
            if (streets != null)
            {
                return JsonConvert.DeserializeObject<Streets>(streets);
            }
            return null;
        }

        /// <summary>
        /// Throws NotSupportedException on every call.
        /// </summary>
        public Task<SaveOrderResponse> SaveOrderMobile(CustomerMobileOrder customerOrder, Cart cart, string currentTime, string customerId)
        {
            throw new NotSupportedException();
        }

        public async Task<List<Hotel>> GetHotelAddresses()
        {
            var hotelAddress = await _httpClient.GetStringAsync("api/SaveOrder/GetHotelAddresses");
            if (hotelAddress != null)
            {
                return JsonConvert.DeserializeObject<List<Hotel>>(hotelAddress);
            }
            return null;
        }
        /// <summary>
        /// Request body for api/mercury/mercurytoken.
        /// </summary>
        public class PostMercuryToken
        {
            public string Base64Data { get; set; }
            public string IPAddress { get; set; }
        }
        /// <summary>
        /// Request body for api/mercury/verifyMercuryPayment.
        /// </summary>
        public class PostVerifyMercury
        {
            public string PaymentId { get; set; }
            public string CaptchaCode { get; set; }
        }
    }
}
