/*
 * Loads promotion coupons from the API and matches a coupon's item slots against the items already
 * in a customer order. ValidateCoupon turns a Coupon's flat Item1 to Item5 fields into a numbered
 * list of ValidateCouponOption slots, taking category names, images and item names from the
 * MenuSetup. CheckPartiallyAddedCouponItems then walks that list and ties each slot to a matching
 * order item that no coupon has claimed yet, marking the slot as partially added. The second
 * method reads the slots the first one builds, and it changes both the slots and the order items
 * in place.
 */
using Coupon = MIREVIO.Model.Models.Promotions.Coupon;
using CouponInfo = MIREVIO.Model.Models.Promotions.CouponInfo;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Promotions;
using MIREVIO.Service.Abstractions;
using Newtonsoft.Json;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

namespace MIREVIO.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Holds a named HttpClient for the promotion endpoint, and an IMenuService used only to find
    /// the create-your-own pizza id.
    /// </summary>
    public class PromotionService : IPromotionService
    {
        private readonly HttpClient _httpClient;
        private readonly IMenuService _menuService;
        public PromotionService(IHttpClientFactory httpClientFactory, IMenuService menuService)
        {
            _httpClient = httpClientFactory.CreateClient("balzorapi");
            _menuService = menuService;
        }

        /// <summary>
        /// Fetches the coupon list as raw JSON text and deserializes it with Newtonsoft.Json.
        /// GetStringAsync throws HttpRequestException on a non-success status rather than returning
        /// null. A body holding the JSON literal null deserializes to null.
        /// </summary>
        public async Task<CouponInfo> GetPromotions()
        {
            var dataResult = await _httpClient.GetStringAsync("api/Promotion/GetPromotions");
            if (dataResult != null)
            {
                return JsonConvert.DeserializeObject<CouponInfo>(dataResult);
            }
            return null;
        }


        /// <summary>
        /// Turns one coupon into a ValidateCoupon whose options are numbered slots for the customer
        /// to fill. For i from 1 to NumberOfItemsCovered, slot i reads the coupon's matching
        /// ItemiXxx fields. Slots that need per-item options are split so that each holds Quantity
        /// 1. menuItemCustomizations is only checked for null here.
        /// </summary>
        public ValidateCoupon ValidateCoupon(List<CustomizeMenuModel> menuItemCustomizations, Coupon coupon, MenuSetup menu)
        {
            var validateCoupon = new ValidateCoupon();
            validateCoupon.CouponId = coupon.CouponId;
            validateCoupon.CouponName = coupon.CouponName;

            // TotalItems starts at the covered count and grows by one for each split copy, so it
            // tracks the number of options added.
            validateCoupon.TotalItems = Convert.ToInt32(coupon.NumberOfItemsCovered);
            var totalItems = Convert.ToInt32(coupon.NumberOfItemsCovered);
            // Running slot number shared by all slots and their split copies, so ItemNumber runs
            // 1, 2, 3 and so on across the whole coupon.
            var itemNumber = 0;
            for (var i = 1; i <= totalItems; i++)
            {
                var coupon1 = new ValidateCouponOption();
                if (i == 1)
                {
                    coupon1.MenuCategoryId = coupon.Item1MenuCategoryId;
                    // When the coupon's category id is not in MenuConfig.Category, the category
                    // name and image stay unset, but the slot is still added.
                    var menuCategory = menu.MenuConfig.Category.FirstOrDefault(s => s.MenuCategoryId == coupon.Item1MenuCategoryId);
                    if (menuCategory != null)
                    {
                        coupon1.Menucategory = menuCategory.MenuCategoryName;
                        coupon1.SelectedItemImage = menuCategory.ImageFile;
                    }
                    coupon1.MenuItemId = coupon.Item1MenuItemId;
                    var item = menu.MenuItems.Item.FirstOrDefault(s => s.MenuItemId == coupon.Item1MenuItemId);
                    // An item id that is missing from the menu leaves MenuItem null but keeps
                    // MenuItemId, so later matching still works by id.
                    coupon1.MenuItem = item != null ? item.ItemName : null;
                    // Quantity goes through decimal first so that a fractional form such as 2.00
                    // converts. Convert.ToInt32 on a decimal rounds to the nearest integer with
                    // halves going to even, so 2.5 becomes 2.
                    coupon1.Quantity = Convert.ToInt32(Convert.ToDecimal(coupon.Item1Quantity));
                    coupon1.DisplaySize = coupon.Item1DispSize;
                    coupon1.OptionType = coupon.Item1OptionType;
                    coupon1.NumberOfOptions = coupon.Item1NumberOfOptions;
                    coupon1.OptionCategoryId = coupon.Item1OptionCategoryId;
                    coupon1.CouponId = coupon.CouponId;
                }
                else if (i == 2)
                {
                    coupon1.MenuCategoryId = coupon.Item2MenuCategoryId;
                    var menuCategory = menu.MenuConfig.Category.FirstOrDefault(s => s.MenuCategoryId == coupon.Item2MenuCategoryId);
                    if (menuCategory != null)
                    {
                        coupon1.Menucategory = menuCategory.MenuCategoryName;
                        coupon1.SelectedItemImage = menuCategory.ImageFile;
                    }
                    coupon1.MenuItemId = coupon.Item2MenuItemId;
                    var item = menu.MenuItems.Item.FirstOrDefault(s => s.MenuItemId == coupon.Item2MenuItemId);
                    coupon1.MenuItem = item != null ? item.ItemName : null;
                    coupon1.Quantity = Convert.ToInt32(Convert.ToDecimal(coupon.Item2Quantity));
                    coupon1.DisplaySize = coupon.Item2DispSize;
                    coupon1.OptionType = coupon.Item2OptionType;
                    coupon1.NumberOfOptions = coupon.Item2NumberOfOptions;
                    coupon1.OptionCategoryId = coupon.Item2OptionCategoryId;
                    coupon1.CouponId = coupon.CouponId;
                }
                else if (i == 3)
                {
                    coupon1.MenuCategoryId = coupon.Item3MenuCategoryId;
                    var menuCategory = menu.MenuConfig.Category.FirstOrDefault(s => s.MenuCategoryId == coupon.Item3MenuCategoryId);
                    if (menuCategory != null)
                    {
                        coupon1.Menucategory = menuCategory.MenuCategoryName;
                        coupon1.SelectedItemImage = menuCategory.ImageFile;
                    }
                    coupon1.MenuItemId = coupon.Item3MenuItemId;
                    var item = menu.MenuItems.Item.FirstOrDefault(s => s.MenuItemId == coupon.Item3MenuItemId);
                    coupon1.MenuItem = item != null ? item.ItemName : null;
                    coupon1.Quantity = Convert.ToInt32(Convert.ToDecimal(coupon.Item3Quantity));
                    coupon1.DisplaySize = coupon.Item3DispSize;
                    coupon1.OptionType = coupon.Item3OptionType;
                    coupon1.NumberOfOptions = coupon.Item3NumberOfOptions;
                    coupon1.OptionCategoryId = coupon.Item3OptionCategoryId;
                    coupon1.CouponId = coupon.CouponId;
                }
                else if (i == 4)
                {
                    coupon1.MenuCategoryId = coupon.Item4MenuCategoryId;
                    var menuCategory = menu.MenuConfig.Category.FirstOrDefault(s => s.MenuCategoryId == coupon.Item4MenuCategoryId);
                    if (menuCategory != null)
                    {
                        coupon1.Menucategory = menuCategory.MenuCategoryName;
                        coupon1.SelectedItemImage = menuCategory.ImageFile;
                    }
                    coupon1.MenuItemId = coupon.Item4MenuItemId;
                    var item = menu.MenuItems.Item.FirstOrDefault(s => s.MenuItemId == coupon.Item4MenuItemId);
                    coupon1.MenuItem = item != null ? item.ItemName : null;
                    coupon1.Quantity = Convert.ToInt32(Convert.ToDecimal(coupon.Item4Quantity));
                    coupon1.DisplaySize = coupon.Item4DispSize;
                    coupon1.OptionType = coupon.Item4OptionType;
                    coupon1.NumberOfOptions = coupon.Item4NumberOfOptions;
                    coupon1.OptionCategoryId = coupon.Item4OptionCategoryId;
                    coupon1.CouponId = coupon.CouponId;
                }
                else if (i == 5)
                {
                    coupon1.MenuCategoryId = coupon.Item5MenuCategoryId;
                    var menuCategory = menu.MenuConfig.Category.FirstOrDefault(s => s.MenuCategoryId == coupon.Item5MenuCategoryId);
                    if (menuCategory != null)
                    {
                        coupon1.Menucategory = menuCategory.MenuCategoryName;
                        coupon1.SelectedItemImage = menuCategory.ImageFile;
                    }
                    coupon1.MenuItemId = coupon.Item5MenuItemId;
                    var item = menu.MenuItems.Item.FirstOrDefault(s => s.MenuItemId == coupon.Item5MenuItemId);
                    coupon1.MenuItem = item != null ? item.ItemName : null;
                    coupon1.Quantity = Convert.ToInt32(Convert.ToDecimal(coupon.Item5Quantity));
                    coupon1.DisplaySize = coupon.Item5DispSize;
                    coupon1.OptionType = coupon.Item5OptionType;
                    coupon1.NumberOfOptions = coupon.Item5NumberOfOptions;
                    coupon1.OptionCategoryId = coupon.Item5OptionCategoryId;
                    coupon1.CouponId = coupon.CouponId;
                }

                // A slot with NumberOfOptions and Quantity above 1 is split into single-quantity
                // slots, because each covered item picks its own options: Quantity 4 gives three
                // copies and the original, which keeps Quantity 1.
                if (!string.IsNullOrEmpty(coupon1.NumberOfOptions) && coupon1.Quantity > 1)
                {
                    // quantity is captured once, so decrementing coupon1.Quantity inside the loop
                    // doesn't shorten it. Trace for Quantity 3 on the first slot: two copies get
                    // ItemNumber 1 and 2 and TotalItems rises by 2. The original then ends with
                    // Quantity 1 and takes ItemNumber 3 below.
                    for (int x = 1, quantity = coupon1.Quantity; x < quantity; x++)
                    {
                        coupon1.Quantity = coupon1.Quantity - 1;
                        var coupon1New = new ValidateCouponOption();
                        coupon1New.MenuCategoryId = coupon1.MenuCategoryId;
                        coupon1New.Menucategory = coupon1.Menucategory;
                        coupon1New.SelectedItemImage = coupon1.SelectedItemImage;
                        coupon1New.MenuItemId = coupon1.MenuItemId;
                        coupon1New.MenuItem = coupon1.MenuItem;
                        coupon1New.DisplaySize = coupon1.DisplaySize;
                        coupon1New.OptionType = coupon1.OptionType;
                        coupon1New.NumberOfOptions = coupon1.NumberOfOptions;
                        coupon1New.OptionCategoryId = coupon1.OptionCategoryId;
                        coupon1New.Quantity = 1;
                        coupon1New.CouponId = coupon1.CouponId;
                        itemNumber = itemNumber + 1;
                        coupon1New.ItemNumber = itemNumber;
                        validateCoupon.TotalItems = validateCoupon.TotalItems + 1;
                        validateCoupon.ValidateCouponOptions.Add(coupon1New);
                    }
                }

                // The original slot is numbered and added after its copies, so it follows them in
                // the list.
                itemNumber = itemNumber + 1;
                coupon1.ItemNumber = itemNumber;
                validateCoupon.ValidateCouponOptions.Add(coupon1);
            }

            // Only a null list marks the coupon invalid; otherwise IsValid keeps the value
            // ValidateCoupon gives it.
            if(menuItemCustomizations == null)
            {
                validateCoupon.IsValid = false;
            }
            return validateCoupon;

        }

        /// <summary>
        /// Spells out an integer from 0 to 19 in English by indexing unitsMap. For example, 7 gives
        /// Seven, and -7 gives Minus Seven through the recursive call on the absolute value.
        /// </summary>
        public string ConvertDigitToWords(int number)
        {
            if (number == 0)
            {
                return "Zero";
            }

            if (number < 0)
            {
                return "Minus " + ConvertDigitToWords(Math.Abs(number));
            }

            string words = "";

            if (number > 0)
            {
                if (words != "")
                    words += "and ";
                var unitsMap = new[] { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten", "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };

                if (number < 20)
                    words += unitsMap[number];
            }
            return words;
        }

        /// <summary>
        /// Validate coupon options at customer order model level, to find out partially added coupons
        /// </summary>
        /// <param name="validateCouponModal"></param>
        /// <param name="customerOrder"></param>
        public List<ValidateCouponOption> CheckPartiallyAddedCouponItems(ValidateCoupon validateCouponModal, CustomerOrder customerOrder, MenuSetup menuModel, Guid couponGuid)
        {
            foreach (var item in validateCouponModal.ValidateCouponOptions)
            {
                var customizeMenuItems = new List<CustomizeMenuModel>();
                CustomizeMenuModel combinedCustomizeMenuItem = null;
                // A slot with both a category and a specific item id matches only that exact item
                // within that category.
                if (!string.IsNullOrEmpty(item.MenuCategoryId) && !string.IsNullOrEmpty(item.MenuItemId) && item.MenuItemId != "L-1")
                {
                    customizeMenuItems = customerOrder.MenuItemCustomizations.Where(s => s.MenuCategoryId == item.MenuCategoryId && s.MenuItemId == item.MenuItemId && string.IsNullOrEmpty(s.CouponId)).ToList();
                }
                else if (!string.IsNullOrEmpty(item.MenuCategoryId) && !string.IsNullOrEmpty(item.MenuItemId) && item.MenuItemId == "L-1")
                {
                    // L-1 in MenuItemId marks a slot that accepts any item of the category. When
                    // the slot's category name is Pizza, the create-your-own pizza id from
                    // IMenuService is excluded from the candidates.
                    var cyoId = string.Empty;
                    if (item.Menucategory == "Pizza" && item.MenuItemId == "L-1")
                    {
                        cyoId = _menuService.GetCreateYourOwnPizzaId(menuModel, item.MenuCategoryId);
                    }
                    customizeMenuItems = customerOrder.MenuItemCustomizations.Where(s => s.MenuCategoryId == item.MenuCategoryId && string.IsNullOrEmpty(s.CouponId) && s.MenuItemId != cyoId).ToList();
                }
                
                else if (!string.IsNullOrEmpty(item.MenuCategoryId))
                {
                    // A category without an item id accepts any unclaimed item in that category.
                    customizeMenuItems = customerOrder.MenuItemCustomizations.Where(s => s.MenuCategoryId == item.MenuCategoryId && string.IsNullOrEmpty(s.CouponId)).ToList();
                }
                else if (!string.IsNullOrEmpty(item.MenuItemId) && item.MenuItemId != "L-1")
                {
                    // An item id without a category matches that item in any category. Any other
                    // slot leaves the candidate list empty and is skipped.
                    customizeMenuItems = customerOrder.MenuItemCustomizations.Where(s => s.MenuItemId == item.MenuItemId && string.IsNullOrEmpty(s.CouponId)).ToList();
                }



                if (customizeMenuItems.Count() > 0)
                {
                    var displaySizeMatch = false;
                    // An empty DisplaySize on the slot accepts candidates of every size.
                    if (string.IsNullOrEmpty(item.DisplaySize))
                    {
                        displaySizeMatch = true;
                    }
                    if (!string.IsNullOrEmpty(item.DisplaySize) && customizeMenuItems != null && customizeMenuItems.Count() > 0)
                    {
                        // A candidate with no selected display size doesn't match.
                        customizeMenuItems = customizeMenuItems.Where(s => s.MenuItemAttributes.AvailableDisplaySizes.FirstOrDefault(c => c.Selected == true)?.Text == item.DisplaySize).ToList();
                        if (customizeMenuItems.Count() > 0)
                        {
                            displaySizeMatch = true;
                        }
                    }
                    if (displaySizeMatch)
                    {
                        var optionTypeMatch = false;
                        // With no OptionCategoryId the option check passes. When OptionCategoryId
                        // is set but NumberOfOptions is empty, optionTypeMatch stays false.
                        if (string.IsNullOrEmpty(item.OptionCategoryId))
                        {
                            optionTypeMatch = true;
                        }
                        if (!string.IsNullOrEmpty(item.NumberOfOptions) && !string.IsNullOrEmpty(item.OptionCategoryId) && customizeMenuItems != null && customizeMenuItems.Count() > 0)
                        {
                            // Only the first remaining candidate is checked. It passes when at
                            // least NumberOfOptions options are selected in the slot's option
                            // category; for example, 3 selected toppings against 2 required
                            // passes. A candidate without that category leaves optionTypeMatch
                            // false.
                            var option = customizeMenuItems.First().CustomizeMenuOptions.FirstOrDefault(s => s.OptionCategoryId == item.OptionCategoryId);
                            if (option != null)
                            {
                                optionTypeMatch = option.CustomizeMenuCategoryOptionsList.Where(s => s.Selected == true).Count() >= Convert.ToInt32(item.NumberOfOptions);
                                if (optionTypeMatch)
                                {
                                    combinedCustomizeMenuItem = customizeMenuItems.First();
                                }
                            }
                        }


                        // When the option check didn't pick a candidate, the first one that passed
                        // the size filter is used.
                        if (customizeMenuItems.Count > 0 && combinedCustomizeMenuItem == null)
                        {
                            combinedCustomizeMenuItem = customizeMenuItems.First();
                        }
                        if (combinedCustomizeMenuItem != null || displaySizeMatch || optionTypeMatch)
                        {
                            // A slot previously marked as fully added is cleared before
                            // IsPartiallyAdded is worked out.
                            if (item.IsAdded)
                            {
                                item.IsAdded = false;
                            }

                            // customizeMenuItems comes from ToList and displaySizeMatch is already
                            // true in this block, so this reduces to: the slot has a DisplaySize,
                            // or the option check passed. A slot with neither DisplaySize nor
                            // OptionCategoryId is partially added through optionTypeMatch. A slot
                            // with no DisplaySize whose selected-option count falls short is not.
                            item.IsPartiallyAdded = (item.DisplaySize != null && displaySizeMatch && customizeMenuItems != null) ||
                                (customizeMenuItems != null && optionTypeMatch) ||
                                (customizeMenuItems != null && displaySizeMatch && optionTypeMatch);

                            if (item.IsPartiallyAdded)
                            {
                                // Tagging the order item with the coupon id, the slot and
                                // couponGuid links it to this coupon. It also removes the item
                                // from the unclaimed pool that later slots filter on.
                                combinedCustomizeMenuItem.CouponId = item.CouponId;
                                combinedCustomizeMenuItem.IsPartiallyAddedCoupon = true;
                                combinedCustomizeMenuItem.couponOption = item;
                                combinedCustomizeMenuItem.CouponGuid = couponGuid;
                            }
                        }

                    }
                }
            }
            // The returned list is the input's own list, with IsAdded and IsPartiallyAdded
            // updated.
            return validateCouponModal.ValidateCouponOptions;
        }
    }
}
