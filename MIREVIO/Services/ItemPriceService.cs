/*
 * Builds a pricing request for a customized menu item and posts it to the pricing API.
 * SetOptionItem flattens a CustomizeMenuModel into an OptionItem. That covers the item and
 * category ids, order type and period, pizza section layout, the ticked crust and size, and
 * quantity. It adds one Option per chosen topping, and can nest a held item's own choices as
 * OptionOptions. GetItemPrice sends that OptionItem through the "balzorapi" HttpClient and returns
 * the parsed price, or null unless the reply is 200 OK. The two methods share only the client, so
 * SetOptionItem's result is what GetItemPrice expects as its argument.
 */
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Pricing;
using MIREVIO.Service.Abstractions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;
using System.Net.Http.Json;

namespace MIREVIO.Services
{
    /// <summary>
    /// Keeps no per-request state; each call works only from its arguments and the shared
    /// HttpClient.
    /// </summary>
    public class ItemPriceService : IItemPriceService
    {
        private readonly HttpClient _httpClient;

        public ItemPriceService(IHttpClientFactory httpClientFactory)
        {
            // The client is taken from the factory by the name "balzorapi", so its base address
            // and default headers are whatever was registered under that name, and the relative
            // paths below resolve against it.
            _httpClient = httpClientFactory.CreateClient("balzorapi");
        }

        /// <summary>
        /// Posts the OptionItem as JSON and reads an ItemPriceResponse from the body. Any status
        /// other than exactly 200 OK, including other 2xx codes, yields null instead of an
        /// exception, so callers must handle a missing price.
        /// </summary>
        public async Task<ItemPriceResponse?> GetItemPrice(OptionItem optionItem, string requestData = "")
        {
            var response = await _httpClient.PostAsJsonAsync("api/ItemPrice/GetItemPrice", optionItem);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }
            // ReadFromJsonAsync uses System.Text.Json with web defaults, so property names match
            // case-insensitively and camelCase JSON maps onto the model.
            return await response.Content.ReadFromJsonAsync<ItemPriceResponse>();
        }

        /// <summary>
        /// Returns a filled OptionItem only when the model has both a category id and an item id,
        /// else an empty one. optionAsMenuItem changes which options are sent: each category keeps
        /// only options whose OptionMenuItemId equals holdMenuModel's item, and that held item's
        /// crust, size and picks are folded in. isHalfMoonOptionDisplay lets a whole base pizza
        /// carry per-half toppings.
        /// </summary>
        public OptionItem SetOptionItem(CustomizeMenuModel menuModel, string orderType, string orderPeriod, bool optionAsMenuItem, CustomizeMenuModel? holdMenuModel, bool isHalfMoonOptionDisplay = false)
        {
            if (!string.IsNullOrEmpty(menuModel.MenuCategoryId) && !string.IsNullOrEmpty(menuModel.MenuItemId))
            {
                var optionItem = new OptionItem();
                optionItem.OrderType = orderType;
                optionItem.MenuItemId = menuModel.MenuItemId;
                optionItem.ParentId = menuModel.MenuCategoryId;
                optionItem.MenuType = menuModel.MenuType;
                optionItem.OrderPeriod = orderPeriod;
                // Only menu type "p", compared case-insensitively, is treated as a pizza with
                // sections; every other type sends "0". A pizza is one section, or two when split
                // half and half, with each half's chosen item id sent separately.
                if (menuModel.MenuType.ToLower() != "p")
                {
                    optionItem.NumOfSections = "0";
                }
                else
                {
                    if (menuModel.IsHalfAndHalfPizza)
                    {
                        optionItem.NumOfSections = "2";
                        optionItem.MenuIdOfSection1 = menuModel.HalfOneSelectedItemId;
                        optionItem.MenuIdOfSection2 = menuModel.HalfTwoSelectedItemId;
                    }
                    else
                    {
                        optionItem.NumOfSections = "1";
                    }
                }

                // The display list says which crust is ticked, and its Value is looked up in
                // AvailableCrusts to send that entry's Text. Example: a ticked display crust with
                // Value "3" sends the Text of the AvailableCrusts entry whose Value is "3". With
                // nothing ticked, Crust stays unset.
                if (menuModel.MenuItemAttributes.AvailableDisplayCrusts != null && menuModel.MenuItemAttributes.AvailableDisplayCrusts.Count > 0)
                {
                    var selectedCrust = menuModel.MenuItemAttributes.AvailableDisplayCrusts.FirstOrDefault(s => s.Selected);
                    if (selectedCrust != null)
                    {
                        var crustDetail = menuModel.MenuItemAttributes.AvailableCrusts.FirstOrDefault(s => s.Value == selectedCrust.Value);
                        optionItem.Crust = crustDetail.Text;
                    }
                }

                // Size uses the same two-list lookup as crust: the ticked display size's Value
                // selects the AvailableSizes entry whose Text is sent.
                if (menuModel.MenuItemAttributes.AvailableDisplaySizes != null && menuModel.MenuItemAttributes.AvailableDisplaySizes.Count > 0)
                {
                    var selectedSize = menuModel.MenuItemAttributes.AvailableDisplaySizes.FirstOrDefault(s => s.Selected);
                    if (selectedSize != null)
                    {
                        var sizeDetail = menuModel.MenuItemAttributes.AvailableSizes.FirstOrDefault(s => s.Value == selectedSize.Value);
                        optionItem.Size = sizeDetail.Text;
                    }
                }

                optionItem.Quantity = menuModel.Quantity;

                foreach (var option in menuModel.CustomizeMenuOptions)
                {
                    var selectedOptions = new List<CustomizeMenuCategoryOptions>();
                    if (!optionAsMenuItem)
                    {
                        // Options marked "Remove" are kept even when unticked, because that is the
                        // only way removal of an included topping reaches the Remove flag below.
                        selectedOptions = option.CustomizeMenuCategoryOptionsList.Where(s => s.Selected || s.SelectedOptionType == "Remove").ToList();
                    }
                    else
                    {
                        // Here an option is chosen by matching its OptionMenuItemId to the held
                        // item, not by its ticked state.
                        selectedOptions = option.CustomizeMenuCategoryOptionsList.Where(s => s.OptionMenuItemId == holdMenuModel.MenuItemId).ToList();
                    }

                    foreach (var selectedOption in selectedOptions)
                    {
                        var optionObject = new Model.Models.Pricing.Option();
                        optionObject.OptionName = selectedOption.OptionName;
                        optionObject.OptionId = selectedOption.OptionId;
                        // Defaults to 0 and changes only in the half-and-half cases below.
                        // Sections 1 and 2 are what the final section check looks for.
                        optionObject.SectionNumber = 0;
                        optionObject.OptionCategoryId = option.OptionCategoryId;
                        optionObject.OptionCategoryName = option.OptionCategoryName;

                        // Sections apply when the pizza is split in two, or when it is the base
                        // pizza and half-moon display is on. A section picked on the option itself
                        // (HalfMoonSelectedSection) wins over its category's section.
                        if (menuModel.IsHalfAndHalfPizza || (menuModel.PizzaBaseId == menuModel.MenuItemId && isHalfMoonOptionDisplay))
                        {
                            if (selectedOption.HalfMoonSelectedSection != null)
                            {
                                optionObject.SectionNumber = selectedOption.HalfMoonSelectedSection.Value;
                            }
                            else
                            {
                                optionObject.SectionNumber = option.Section;
                            }
                        }

                        // At most one portion flag is set to 1 from SelectedOptionType, and an
                        // unknown type sets none. "Remove" sets the string "1" only for an option
                        // included in the item and now unticked, so a ticked Remove option is sent
                        // with no flag.
                        if (selectedOption.SelectedOptionType == "Normal")
                        {
                            optionObject.Normal = 1;
                        }
                        else if (selectedOption.SelectedOptionType == "Extra")
                        {
                            optionObject.Extra = 1;
                        }
                        else if (selectedOption.SelectedOptionType == "Lite")
                        {
                            optionObject.Lite = 1;
                        }
                        else if (selectedOption.SelectedOptionType == "Side")
                        {
                            optionObject.Side = 1;
                        }
                        else if (selectedOption.SelectedOptionType == "Double")
                        {
                            optionObject.Double = 1;
                        }
                        else if (selectedOption.SelectedOptionType == "Triple")
                        {
                            optionObject.Triple = 1;
                        }
                        else if (selectedOption.SelectedOptionType == "Remove" && selectedOption.IncludedInItem == "1" && !selectedOption.Selected)
                        {
                            optionObject.Remove = "1";
                        }

                        // The held item's id is attached, and its crust and size overwrite the
                        // OptionItem's own. When several options are sent this way, the last one
                        // processed decides crust and size.
                        if (optionAsMenuItem)
                        {
                            optionObject.MenuItemId = holdMenuModel.MenuItemId;
                            if (holdMenuModel.MenuItemAttributes.AvailableDisplayCrusts != null && holdMenuModel.MenuItemAttributes.AvailableDisplayCrusts.Count > 0)
                            {
                                var selectedCrust = holdMenuModel.MenuItemAttributes.AvailableDisplayCrusts.FirstOrDefault(s => s.Selected);
                                if (selectedCrust != null)
                                {
                                    var crustDetail = holdMenuModel.MenuItemAttributes.AvailableCrusts.FirstOrDefault(s => s.Value == selectedCrust.Value);
                                    optionItem.Crust = crustDetail.Text;
                                }
                            }

                            if (holdMenuModel.MenuItemAttributes.AvailableDisplaySizes != null && holdMenuModel.MenuItemAttributes.AvailableDisplaySizes.Count > 0)
                            {
                                var selectedSize = holdMenuModel.MenuItemAttributes.AvailableDisplaySizes.FirstOrDefault(s => s.Selected);
                                if (selectedSize != null)
                                {
                                    var sizeDetail = holdMenuModel.MenuItemAttributes.AvailableSizes.FirstOrDefault(s => s.Value == selectedSize.Value);
                                    optionItem.Size = sizeDetail.Text;
                                }
                            }

                            foreach (var itemOption in holdMenuModel.CustomizeMenuOptions)
                            {
                                // Each ticked or Remove-marked option of the held item becomes an
                                // OptionOption nested in this Option. It follows the same
                                // portion-flag rules as above but carries no section or category.
                                var itemSelectedOptions = itemOption.CustomizeMenuCategoryOptionsList.Where(s => s.Selected || s.SelectedOptionType == "Remove").ToList();
                                foreach (var selectedItemOption in itemSelectedOptions)
                                {
                                    var optionOptionObject = new OptionOption();
                                    optionOptionObject.OptionOptionName = selectedItemOption.OptionName;
                                    optionOptionObject.OptionOptionId = selectedItemOption.OptionId;

                                    if (selectedItemOption.SelectedOptionType == "Normal")
                                    {
                                        optionOptionObject.Normal = 1;
                                    }
                                    else if (selectedItemOption.SelectedOptionType == "Extra")
                                    {
                                        optionOptionObject.Extra = 1;
                                    }
                                    else if (selectedItemOption.SelectedOptionType == "Lite")
                                    {
                                        optionOptionObject.Lite = 1;
                                    }
                                    else if (selectedItemOption.SelectedOptionType == "Side")
                                    {
                                        optionOptionObject.Side = 1;
                                    }
                                    else if (selectedItemOption.SelectedOptionType == "Double")
                                    {
                                        optionOptionObject.Double = 1;
                                    }
                                    else if (selectedItemOption.SelectedOptionType == "Triple")
                                    {
                                        optionOptionObject.Triple = 1;
                                    }
                                    else if (selectedItemOption.SelectedOptionType == "Remove" && selectedItemOption.IncludedInItem == "1" && !selectedItemOption.Selected)
                                    {
                                        optionOptionObject.Remove = "1";
                                    }

                                    optionObject.OptionOptions.Add(optionOptionObject);
                                }
                            }
                        }
                        // The Option is added whether or not any portion flag was set.
                        optionItem.Options.Option.Add(optionObject);
                    }
                }

                // A base pizza shown with half-moon options but not split half and half still
                // needs two sections once any option landed in section 1 or 2. Both halves then
                // get the pizza's own item id. Example: a base pizza with one topping on section 1
                // sends NumOfSections "2" and both section ids equal to MenuItemId.
                if (isHalfMoonOptionDisplay && menuModel.PizzaBaseId == menuModel.MenuItemId && menuModel.MenuType.ToLower() == "p")
                {
                    if (string.IsNullOrEmpty(optionItem.MenuIdOfSection1) || string.IsNullOrEmpty(optionItem.MenuIdOfSection2))
                    {
                        if (optionItem.Options.Option.Where(s => s.SectionNumber == 1 || s.SectionNumber == 2).ToList().Any())
                        {
                            if (string.IsNullOrEmpty(optionItem.MenuIdOfSection1) || string.IsNullOrEmpty(optionItem.MenuIdOfSection2))
                            {
                                optionItem.NumOfSections = "2";
                                optionItem.MenuIdOfSection1 = menuModel.MenuItemId;
                                optionItem.MenuIdOfSection2 = menuModel.MenuItemId;
                            }
                        }
                    }
                }

                return optionItem;
            }
            else
            {
                // Missing ids return an empty request rather than null, so callers always receive
                // an object.
                return new OptionItem();
            }
        }
    }
}
