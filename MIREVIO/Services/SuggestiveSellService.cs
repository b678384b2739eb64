/*
 * Loads suggestive-sell rules from the API and turns the ones that apply into a ValidateCoupon of
 * suggested items. SetSuggestSell picks either general suggestions or those tied to one order
 * item. processItems numbers them and builds one option each through SetItem. SetItem fills
 * category, item name, image and display size by looking the suggestion up in the loaded
 * MenuSetup.
 */
using MIREVIO.Model.Models;
using MIREVIO.Model.Models.Promotions;
using MIREVIO.Service.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using MIREVIO.Model.Models.Menu;
namespace MIREVIO.Services
{
    public class SuggestiveSellService : ISuggestSellService
    {
        private readonly HttpClient _httpClient;

        public SuggestiveSellService(IHttpClientFactory httpClientFactory)
        {
            _httpClient = httpClientFactory.CreateClient("balzorapi");
        }
        public async Task<Suggestions> GetSuggestSell()
        {
            // This first request only tests for a body; the returned Suggestions comes from a
            // second, typed request to the same path.
            var response = await _httpClient.GetStringAsync("api/SuggestSell/GetSuggestiveSell");
            if (response != null)
            {
                return await _httpClient.GetFromJsonAsync<Suggestions>("api/SuggestSell/GetSuggestiveSell");
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// When isOrderSuggest is false, only suggestions with no OrderMenuId and no OrderItemId
        /// are used. Otherwise only those whose OrderItemId equals orderItemId are used. With no
        /// match the result is a new, empty ValidateCoupon, never null.
        /// </summary>
        public ValidateCoupon SetSuggestSell(string orderItemId, Suggestions suggestions, MenuSetup menu, bool isOrderSuggest)
        {
            var suggestedItem = new ValidateCoupon();
            if (!isOrderSuggest)
            {
                var suggests = suggestions.Suggest.Where(s => string.IsNullOrEmpty(s.OrderMenuId) && string.IsNullOrEmpty(s.OrderItemId)).ToList();
                if (suggests.Any())
                {
                    suggestedItem = processItems(suggests, menu);
                }
            }
            else
            {
                var suggests = suggestions.Suggest.Where(s => s.OrderItemId == orderItemId.ToString()).ToList();
                if (suggests.Any())
                {
                    suggestedItem = processItems(suggests, menu);
                }
            }
            return suggestedItem;
        }
        public ValidateCoupon processItems(List<Suggest> suggests, MenuSetup menu)
        {
            if (suggests.Any())
            {
                var validateCoupon = new ValidateCoupon();

                // Item numbers start at 1 and follow the order of the suggests list, e.g. three
                // suggestions get 1, 2 and 3.
                int itemNumber = 1;
                foreach (var suggest in suggests)
                {
                    var ValidateCouponOptions = SetItem(suggest, menu);
                    ValidateCouponOptions.ItemNumber = itemNumber;
                    if (ValidateCouponOptions != null)
                    {
                        validateCoupon.ValidateCouponOptions.Add(ValidateCouponOptions);
                    }
                    itemNumber++;
                }
                return validateCoupon;
            }
            return null;
        }

        public ValidateCouponOption SetItem(Suggest suggest, MenuSetup menu)
        {
            // Returned even when the category is not found, in which case only the defaults are
            // set (no category, item or quantity).
            var ValidateCouponOptions = new ValidateCouponOption();
            // Matches the suggestion's SuggestMenuId against category ids, taking the first hit if
            // ids repeat.
            var category = menu.MenuConfig.Category.FirstOrDefault(s => s.MenuCategoryId == suggest.SuggestMenuId);
            if (category != null)
            {
                if (category != null)
                {
                    ValidateCouponOptions.MenuCategoryId = category.MenuCategoryId;
                    ValidateCouponOptions.Menucategory = category.MenuCategoryName;
                    ValidateCouponOptions.SelectedItemImage = category.ImageFile;
                    ValidateCouponOptions.MenuItemId = suggest.SuggestItemId;
                    ValidateCouponOptions.Quantity = 1;

                    // A missing item leaves MenuItem and DisplaySize unset while the category
                    // fields and quantity stay filled.
                    var item = menu.MenuItems.Item.FirstOrDefault(s => s.MenuItemId == suggest.SuggestItemId);
                    // set menu item
                    if (item != null)
                    {
                        ValidateCouponOptions.MenuItem = item?.ItemName;
                        if(!string.IsNullOrEmpty(suggest.SuggestItemSize))
                        {
                            if (!string.IsNullOrEmpty(item.Attributes?.AvailableSizes))
                            {
                                if (!string.IsNullOrEmpty(item.Attributes?.AvailableDisplaySizes))
                                {
                                    // AvailableSizes and AvailableDisplaySizes are parallel
                                    // ";;"-separated lists matched by position. For example, sizes
                                    // "S;;M;;L", display "Small;;Medium;;Large" and a suggested
                                    // size "M " give index 1 and the display size "Medium".
                                    var sizeList = item.Attributes.AvailableSizes.Split(";;").ToList();
                                    var sizeDisplayList = item.Attributes.AvailableDisplaySizes.Split(";;").ToList();
                                    int index = sizeList.FindIndex(s => s.Trim() == suggest.SuggestItemSize.Trim());
                                    // The bounds check covers a size that isn't found (index -1)
                                    // and a display list shorter than the size list; either way
                                    // DisplaySize stays unset.
                                    if (index >= 0 && index < sizeDisplayList.Count)
                                    {
                                        ValidateCouponOptions.DisplaySize = sizeDisplayList.ElementAt(index).Trim();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return ValidateCouponOptions;
        }
    }
}
