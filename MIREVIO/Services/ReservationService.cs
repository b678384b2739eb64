/*
 * Sends reservation slot lookups and reservation requests to the API, and builds the reservation
 * payload from a customer order. GetReservationSlots and RequestReservation each post JSON and
 * return null on any status other than 200. SetReservationModel copies the payment details and
 * every order item into the order's own ReservationModel, together with each item's selected
 * options and nested option options. It returns that same object.
 */
using OptionOption = MIREVIO.Model.Models.Reservation.OptionOption;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Reservation;
using MIREVIO.Service.Abstractions;
using System.Net.Http.Json;

namespace MIREVIO.Services
{
    /// <summary>
    /// Uses the same named HttpClient as the promotion service.
    /// </summary>
    public class ReservationService : IReservationService
    {
        private readonly HttpClient _httpClient;
        public ReservationService(IHttpClientFactory httpClientFactory)
        {
            _httpClient = httpClientFactory.CreateClient("balzorapi");
        }

        /// <summary>
        /// baseURL is placed in the query string, and the request body is serialized with
        /// System.Net.Http.Json. Any status other than 200 gives null, including other 2xx codes. A
        /// 200 body is read as ReservationResponse.
        /// </summary>
        public async Task<ReservationResponse> GetReservationSlots(string baseURL, ReservationRequestData reservationRequest)
        {
            var response = await _httpClient.PostAsJsonAsync($"api/Reservation/GetReservationSlots?baseURL={baseURL}", reservationRequest);

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return null;
            }

            return await response.Content.ReadFromJsonAsync<ReservationResponse>();
        }

        /// <summary>
        /// Follows the same pattern as GetReservationSlots for submitting a booking; a 200 body is
        /// read as RequestReservationResponse.
        /// </summary>
        public async Task<RequestReservationResponse> RequestReservation(string baseURL, ReservationModel reservationModel)
        {
            var response = await _httpClient.PostAsJsonAsync($"api/Reservation/RequestReservation?baseURL={baseURL}", reservationModel);

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return null;
            }

            return await response.Content.ReadFromJsonAsync<RequestReservationResponse>();
        }

        /// <summary>
        /// Fills customerOrder.ReservationModel in place and returns that same instance.
        /// ReservationModel, its OrderDetails and its OrderInfo must already exist.
        /// </summary>
        public ReservationModel SetReservationModel(CustomerOrder customerOrder)
        {          
            customerOrder.ReservationModel.CCTransID = customerOrder.CCTransID;
            // Keeps only the last four characters, so 123456789012 becomes 9012. Last4Digits must
            // hold at least four characters, or Substring throws ArgumentOutOfRangeException.
            customerOrder.ReservationModel.Last4Digits = customerOrder.Last4Digits.Substring(customerOrder.Last4Digits.Length - 4);
            customerOrder.ReservationModel.CardNumber = customerOrder.CardNumber;

            // With no customizations, the order details are left untouched and only the payment
            // fields are set.
            if (customerOrder.MenuItemCustomizations.Any())
            {
                // The count is of order lines, not a sum of their quantities: two lines with
                // quantity 3 each give 2.
                customerOrder.ReservationModel.OrderDetails.OrderInfo.NumOfItemsInOrder = customerOrder.MenuItemCustomizations.Count().ToString();
                customerOrder.ReservationModel.OrderDetails.OrderInfo.Instructions = customerOrder.OrderInstructions;
                customerOrder.ReservationModel.OrderDetails.OrderInfo.IsMobile = "0";

                // Creation of items
                var itemList = new List<Item>();
                // Each customization becomes one Item. It keeps its ItemNumber, its category id
                // goes out as ParentId, and its two half selections go out as section ids.
                foreach (var customizedMenu in customerOrder.MenuItemCustomizations)
                {
                    var item = new Item();
                    item.ItemNumber = customizedMenu.ItemNumber;
                    item.ItemName = customizedMenu.ItemName;
                    item.MenuItemId = customizedMenu.MenuItemId;
                    item.ParentId = customizedMenu.MenuCategoryId;
                    item.MenuType = customizedMenu.MenuType;
                    item.MenuIdOfSection1 = customizedMenu.HalfOneSelectedItemId;
                    item.MenuIdOfSection2 = customizedMenu.HalfTwoSelectedItemId;
                    item.Quantity = customizedMenu.Quantity;
                   

                    foreach (var customizeMenuOption in customizedMenu.CustomizeMenuOptions)
                    {
                        // For MenuType P, half-and-half gives 2 sections, otherwise the stored
                        // NumOfSections is used, otherwise 1. Sections, Size and Crust are set
                        // inside the option loop, so an item with no CustomizeMenuOptions is sent
                        // without them.
                        if (item.MenuType == "P")
                        {
                            if (customizedMenu.IsHalfAndHalfPizza)
                            {
                                item.NumOfSections = "2";
                            }
                            else if (customizedMenu.NumOfSections != null)
                            {
                                item.NumOfSections = customizedMenu.NumOfSections.ToString();
                            }
                            else
                            {
                                item.NumOfSections = "1";
                            }
                        }

                        item.Size = customizedMenu.OptionItem.Size;


                        item.Crust = customizedMenu.OptionItem.Crust;

                        // Only selected options and removed ones are sent; a removal goes out even
                        // though it is not Selected.
                        foreach (var option in customizeMenuOption.CustomizeMenuCategoryOptionsList.Where(s => s.Selected == true || s.SelectedOptionType == "Remove"))
                        {
                            var opt = new Option();
                            opt.OptionName = option.OptionName;
                            opt.OptionId = option.OptionId;
                            opt.OptionCategoryId = customizeMenuOption.OptionCategoryId;
                            if (item.MenuType == "P")
                            {
                                // Section numbers come from the option category's Section and are
                                // sent only for MenuType P.
                                opt.SectionNumber = customizeMenuOption.Section.ToString();

                            }
                            // Each SelectedOptionType sets one flag; a value that matches none of
                            // these leaves every flag unset.
                            if (option.SelectedOptionType == "Remove")
                            {
                                opt.Remove = "1";
                            }
                            if (option.SelectedOptionType == "Side")
                            {
                                opt.Side = 1;
                            }
                            if(option.SelectedOptionType == "Extra")
                            {
                                opt.Extra = 1;
                            }
                            if (option.SelectedOptionType == "Double")
                            {
                                opt.Double = 1;
                            }
                            if (option.SelectedOptionType == "Triple")
                            {
                                opt.Triple = 1;
                            }
                            if (option.SelectedOptionType == "Regular")
                            {
                                opt.Regular = 1;
                            }
                            if (option.SelectedOptionType == "Normal")
                            {
                                opt.Normal = 1;
                            }
                            if (option.SelectedOptionType == "Lite")
                            {
                                opt.Lite = 1;
                            }
                            // When the item carries an option-as-menu-item id, every option sent
                            // gets that id plus the item's size and crust. Each option also gets
                            // the selected or removed options from OptionAsMenuItemOptions. Each
                            // of those has a 1 on the flag matching its type and 0 on the rest,
                            // with Remove given as text.
                            if (!string.IsNullOrEmpty(customizedMenu.OptionAsMenuItemOptionId))
                            {
                                opt.MenuItemId = customizedMenu.OptionAsMenuItemOptionId;
                                opt.Size = item.Size;
                                opt.Crust = item.Crust;
                                var optionOptions = new List<OptionOption>();
                                foreach (var optn in customizedMenu.OptionAsMenuItemOptions)
                                {
                                    foreach (var optnOption in optn.CustomizeMenuCategoryOptionsList.Where(s => s.Selected == true || s.SelectedOptionType == "Remove"))
                                    {
                                        var optionOption = new OptionOption();
                                        optionOption.OptionOptionName = optnOption.OptionName;
                                        optionOption.OptionOptionId = optnOption.OptionId;
                                        optionOption.Regular = optnOption.SelectedOptionType == "Regular" ? 1 : 0;
                                        optionOption.Normal = optnOption.SelectedOptionType == "Normal" ? 1 : 0;
                                        optionOption.Extra = optnOption.SelectedOptionType == "Extra" ? 1 : 0;
                                        optionOption.Side = optnOption.SelectedOptionType == "Side" ? 1 : 0;
                                        optionOption.Double = optnOption.SelectedOptionType == "Double" ? 1 : 0;
                                        optionOption.Triple = optnOption.SelectedOptionType == "Triple" ? 1 : 0;
                                        optionOption.Lite = optnOption.SelectedOptionType == "Lite" ? 1 : 0;
                                        optionOption.Remove = optnOption.SelectedOptionType == "Remove" ? "1" : "0";
                                        optionOptions.Add(optionOption);
                                    }
                                }
                                opt.OptionOptions = optionOptions;

                            }
                            // Adding option to options -> opt
                            item.Options.Option.Add(opt);
                        }

                      
                    }
                    itemList.Add(item);
                }

                // Items.Item is replaced with the built list only when that list has entries.
                if (itemList.Any())
                {
                    customerOrder.ReservationModel.OrderDetails.Items.Item = itemList;
                }
            }

            return customerOrder.ReservationModel;

        }
    }
}
