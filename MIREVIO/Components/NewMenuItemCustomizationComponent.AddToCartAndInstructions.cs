/*
 * Commits a customized menu item and handles the dialog's special instructions and half-and-half
 * pizza controls. AddToCart takes any reward or coupon context, validates, and rebuilds optionItem
 * through SetOptionItem. It then either merges the item into an equal cart line or appends it,
 * sends the whole order to the cart service, and saves cart and order in session storage. Coupon
 * items go instead into a separate coupon order. Instructions travel through a JavaScript
 * multi-select: SetOrderInstruction writes the saved list into it, and
 * OnSaveOrderInstructionsClick reads it back just before the item is stored.
 */
using Item = MIREVIO.Model.Models.Menu.Item;
using Option = MIREVIO.Model.Models.Pricing.Option;
using MIREVIO.Model.Models.Cart;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Payment;
using MIREVIO.Model.Models.Pricing;
using MIREVIO.Model.Models.Promotions;
using MIREVIO.Model.Models.Reward;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace MIREVIO.Components
{
    public partial class NewMenuItemCustomizationComponent : ComponentBase
    {
        #region Event

        /// <summary>
        /// The menu page's add of an item with nothing to choose: built from the order's item and
        /// put straight into the cart.
        /// </summary>
        public Task<bool> AddToCart() => AddToCart(null, true);

        public async Task<bool> AddToCart(ValidateCouponOption? couponOption, bool isDirectlyAddTocart = false, UserReward? userReward = null, int itempoints = 0, string strPointItemPrice = "0.00", string couponCateryId = "", int numberOfOptions = 0, string itemSize = "", bool isParmTwistItemPoint = false)
        {
            // Stays false on every validation failure, on a failed cart call and on the
            // option-as-menu-item path.
            bool isAddedToCartSuccess = false;
            if (!isOptionAsMenuItemCustomizationOpen)
            {
                bool isValid = true;

                // The loyalty steps further down read these fields, not the parameters, so reward
                // data is kept on the component after this call.
                if (userReward != null)
                {
                    userRewardObj = new UserReward();
                    userRewardObj = userReward;
                    itemPointsVal = itempoints;
                    strPointItemPriceVal = strPointItemPrice;
                    isRewardCouponApplied = true;
                    selectedCouponCateryId = couponCateryId;
                    selectedCouponNumberOfOptions = numberOfOptions;
                    selectedCouponItemDisplaySize = itemSize;
                    isParmTwistPointItem = isParmTwistItemPoint;
                    // Tells the parent to close its reward popup once the reward has been taken
                    // over.
                    await RewardPopupClose.InvokeAsync(true);
                }
                // Direct and coupon adds build the customization from scratch and skip instruction
                // validation. Other adds come from the open dialog and must pass
                // ValidateInstructions.
                if (isDirectlyAddTocart || couponOption != null)
                {
                    validateCouponOption = couponOption;
                    if (validateCouponOption != null)
                    {
                        // The session object is refreshed before the order is flagged as a coupon
                        // order, and the coupon's display size replaces any size passed in.
                        await SetUpdatedCustomerSessionObject();
                        customerOrder.IsCouponOrder = true;
                        selectedCouponItemDisplaySize = validateCouponOption.DisplaySize;
                    }
                    else if (validateCouponOption == null && string.IsNullOrEmpty(itemSize))
                    {
                        // With neither a coupon nor a size passed, any size left from an earlier
                        // coupon is cleared.
                        selectedCouponItemDisplaySize = string.Empty;
                    }

                    SetupMenuCustomization();
                }
                else
                {
                    isValid = await ValidateInstructions();
                }

                // optionItem must be rebuilt from the current model before validation and merging
                // read it.
                SetOptionItem();

                if (isValid)
                {
                    if (userRewardObj != null)
                    {
                        customizeMenuModel.LoyaltyPoints = itemPointsVal;
                        // The price arrives as text and is converted with the current culture; the
                        // default "0.00" yields 0.
                        customizeMenuModel.LoyaltyDiscount = Convert.ToDouble(strPointItemPriceVal);
                        customizeMenuModel.LoyaltyProgramId = userRewardObj.LoyaltyProgramId;
                    }
                    //Update Available Loyalty Points for editing

                    if (IsCartEdit && customizeMenuModel.LoyaltyProgramId > 0)
                    {
                        // Editing a reward line hands its points back. For example, UsedPoints 30
                        // and a line worth 10 gives 20. If the result, or RemainingPoints, is 0 or
                        // less, the reward is reset to unused. The list is written back under the
                        // same key.
                        var userRewards = await localStorage.GetItemAsync<List<UserReward>>("LoginUserRewards");
                        if (userRewards != null)
                        {
                            UserReward? usedReward = userRewards.Where(x => x.LoyaltyProgramId == customizeMenuModel.LoyaltyProgramId).FirstOrDefault();
                            if (usedReward != null)
                            {
                                usedReward.UsedPoints -= Convert.ToInt32(customizeMenuModel.LoyaltyPoints);
                                if (usedReward.RemainingPoints <= 0 || usedReward.UsedPoints <= 0)
                                {
                                    usedReward.UsedPoints = 0;
                                    usedReward.IsRedeemed = false;
                                }

                                await localStorage.SetItemAsync("LoginUserRewards", userRewards);
                            }
                        }

                        // Iterates a copy so Remove is allowed, and stops after the first entry
                        // for this program.
                        if (customerOrder.LoyaltyDiscountType != null)
                        {
                            foreach (var loyaltyReward in customerOrder.LoyaltyDiscountType.ToList())
                            {
                                if (loyaltyReward.objReward.LoyaltyProgramId == customizeMenuModel.LoyaltyProgramId)
                                {
                                    customerOrder.LoyaltyDiscountType.Remove(loyaltyReward);
                                    break;
                                }
                            }
                        }

                        customizeMenuModel.LoyaltyDiscount = 0;
                        customizeMenuModel.LoyaltyPoints = 0;
                        customizeMenuModel.LoyaltyProgramId = 0;
                        customizeMenuModel.LoyaltyQuantity = 0;

                        customizeMenuModel.Item.LoyaltyDiscount = 0;
                        customizeMenuModel.Item.LoyaltyPoints = 0;
                        customizeMenuModel.Item.LoyaltyProgramId = 0;
                        customizeMenuModel.Item.LoyaltyQuantity = 0;

                        await IsRewardRemoved.InvokeAsync();
                    }

                    // A new non-coupon line is numbered after the existing ones; 3 lines gives
                    // "4". A coupon line counts both orders: 3 cart lines plus 2 coupon lines
                    // gives "6". Without a coupon order it uses NumberOfItemsInOrder + 1.
                    if (string.IsNullOrEmpty(customizeMenuModel.ItemNumber) && !customerOrder.IsCouponOrder)
                        customizeMenuModel.ItemNumber = (customerOrder.MenuItemCustomizations.Count() + 1).ToString();
                    else if (customerOrder.IsCouponOrder && validateCouponOption != null)
                    {
                        customizeMenuModel.CouponGuid = validateCouponOption.CouponGuid;
                        customizeMenuModel.CouponId = validateCouponOption?.CouponId;
                        customizeMenuModel.couponOption = validateCouponOption;
                        customizeMenuModel.ItemNumber = customerCouponOrder != null ? (customerOrder.MenuItemCustomizations.Count() + customerCouponOrder.MenuItemCustomizations.Count() + 1).ToString() : (customerOrder.NumberOfItemsInOrder + 1).ToString();
                    }

                    // Finds the line that carries the same number and menu item, that is, the line
                    // being edited.
                    CustomizeMenuModel? checkModelExistToCustomerOrder = customerOrder.MenuItemCustomizations.FirstOrDefault(s => s.ItemNumber == customizeMenuModel.ItemNumber && s.MenuItemId == customizeMenuModel.MenuItemId);
                    // If that line was a coupon line and no longer passes the coupon's checks, the
                    // coupon is dropped from the order. Every line sharing its guid is detached,
                    // and this model loses its coupon data too.
                    if (checkModelExistToCustomerOrder != null && checkModelExistToCustomerOrder.CouponId != null && checkModelExistToCustomerOrder.couponOption != null && !string.IsNullOrEmpty(menuService.CheckCouponItemValidations(checkModelExistToCustomerOrder.couponOption, customizeMenuModel, MenuModel)))
                    {
                        var couponObj = customerOrder.CouponInfo.Coupon.FirstOrDefault(s => s.CouponGuid == checkModelExistToCustomerOrder.CouponGuid);
                        if(couponObj != null)
                        {
                            customerOrder.CouponInfo.Coupon.Remove(couponObj);
                        }

                        customerOrder.MenuItemCustomizations.Where(s => s.CouponGuid == checkModelExistToCustomerOrder.CouponGuid).ToList().ForEach(s =>
                                            {
                                                s.CouponGuid = Guid.Empty;
                                                s.CouponId = null;
                                            });

                        customizeMenuModel.CouponId = null;                        
                        customizeMenuModel.couponOption = null;
                        customizeMenuModel.CouponGuid = Guid.Empty;
                    }

                    // In edit mode the old line is removed, so the rebuilt model replaces it
                    // instead of duplicating it.
                    if (checkModelExistToCustomerOrder != null && IsCartEdit)
                    {
                        customerOrder.MenuItemCustomizations.Remove(checkModelExistToCustomerOrder);
                    }

                    // An empty message means valid; coupon items are checked against the coupon's
                    // rules instead of the option rules.
                    if (validateCouponOption != null)
                        optionErrorMessage = menuService.CheckCouponItemValidations(validateCouponOption, customizeMenuModel, MenuModel);
                    else
                        optionErrorMessage = menuService.CheckMenuOptionValidations(customizeMenuModel.CustomizeMenuOptions);

                    if (string.IsNullOrEmpty(optionErrorMessage))
                    {
                        // Reads the instruction selection from the page before the model is
                        // stored.
                        await OnSaveOrderInstructionsClick();

                        //SETUP RESTRICTED OPTIONS FOR EDIT FUNCTION
                        if (optionOptionItem != null && optionOptionItem.Options.Option.Count > 0)
                        {
                            // Copies restricted option lists and menu item ids from
                            // optionOptionItem into optionItem's categories that share an
                            // OptionCategoryId, so a later edit sees them.
                            foreach (Option optionNew in optionOptionItem.Options.Option)
                            {
                                foreach (Option optionOld in optionItem.Options.Option)
                                {
                                    if (optionNew.OptionCategoryId == optionOld.OptionCategoryId)
                                    {
                                        optionOld.OptionOptions = optionNew.OptionOptions;
                                        optionOld.MenuItemId = optionNew.MenuItemId;
                                    }
                                }
                            }
                        }

                        //Added the item to cart temp object
                        customizeMenuModel.OptionItem = optionItem;
                        // SetCartItem's result replaces the model, so everything below works on
                        // that object.
                        customizeMenuModel = cartService.SetCartItem(customizeMenuModel);

                        if (couponOption == null && !customerOrder.IsCouponOrder)
                        {
                            // Stays true unless an existing line absorbs this item's quantity.
                            var add = true;
                            // Candidates must match on category, item, menu type, loyalty program,
                            // coupon and size/crust; option selections are compared below.
                            var usedItems = customerOrder.MenuItemCustomizations
                                .Where(x => x.MenuCategoryId == customizeMenuModel.MenuCategoryId &&
                                             x.MenuItemId == customizeMenuModel.MenuItemId &&
                                             x.MenuType == customizeMenuModel.MenuType &&
                                             x.LoyaltyProgramId == customizeMenuModel.LoyaltyProgramId && 
                                             x.CouponId == customizeMenuModel.CouponId &&    x.MenuItemAttributes?.SelectedSizeCrust == customizeMenuModel.MenuItemAttributes?.SelectedSizeCrust)
                                .ToList();

                            if (usedItems != null && usedItems.Count > 0)
                            {
                                // Three cases per candidate. If the line has selected options, it
                                // merges only when the selected counts match and every old
                                // selection has an equal new one. If it has option categories but
                                // nothing selected, it merges only when the new item has nothing
                                // selected either. If it has no option categories, it always
                                // merges. The first merge ends the loop.
                                foreach (var item in usedItems)
                                {
                                    if (item.CustomizeMenuOptions != null && item.CustomizeMenuOptions.Count > 0)
                                    {
                                        var oldCustomizeMenuCategoryOptions = item.CustomizeMenuOptions
                                            .SelectMany(x => x.CustomizeMenuCategoryOptionsList.Where(y => y.Selected == true))
                                            .ToList();
                                        if (oldCustomizeMenuCategoryOptions != null && oldCustomizeMenuCategoryOptions.Count > 0)
                                        {
                                            var newCustomizeMenuCategoryOptions = customizeMenuModel.CustomizeMenuOptions
                                                .SelectMany(x => x.CustomizeMenuCategoryOptionsList.Where(y => y.Selected == true))
                                                .ToList();
                                            // Selections are compared only after the counts match;
                                            // an item whose selected-option count differs (none
                                            // selected included, below) is never merged and the
                                            // next candidate is tried.
                                            if (newCustomizeMenuCategoryOptions.Count != oldCustomizeMenuCategoryOptions.Count)
                                                continue;
                                            else if (oldCustomizeMenuCategoryOptions.Count(x => newCustomizeMenuCategoryOptions.Any(z => z.OptionId == x.OptionId && z.HalfMoonSelectedSection == x.HalfMoonSelectedSection && z.IncludedInItem == x.IncludedInItem
                                                && z.IsShow == x.IsShow && z.OptionMenuItemId == x.OptionMenuItemId && z.OptionName == x.OptionName && z.Selected == x.Selected && z.SelectedOptionType == x.SelectedOptionType)) == (newCustomizeMenuCategoryOptions.Count))
                                                add = false;

                                            // Counts matched but at least one selection differed,
                                            // so this candidate is skipped.
                                            if (add)
                                                continue;

                                            // Merging adds quantities (2 + 1 gives 3) and keeps
                                            // Item and OptionItem in step; reward points and
                                            // discount are added as well.
                                            item.Quantity = item.Quantity + customizeMenuModel.Quantity;
                                            item.Item.Quantity = item.Quantity;
                                            item.OptionItem.Quantity = item.Quantity;
                                            if (userRewardObj != null)
                                            {
                                                item.LoyaltyPoints = item.LoyaltyPoints + itemPointsVal;
                                                item.LoyaltyDiscount = item.LoyaltyDiscount + Convert.ToDouble(strPointItemPriceVal);
                                            }
                                            break;
                                        }
                                        else
                                            add = customizeMenuModel.CustomizeMenuOptions.Any(x => x.CustomizeMenuCategoryOptionsList.Any(y => y.Selected == true));

                                        // add is true here when the new item has any selection; a
                                        // line with none only absorbs an item that also has none.
                                        if (add)
                                            continue;

                                        item.Quantity = item.Quantity + customizeMenuModel.Quantity;
                                        item.Item.Quantity = item.Quantity;
                                        item.OptionItem.Quantity = item.Quantity;
                                        if (userRewardObj != null)
                                        {
                                            item.LoyaltyPoints = item.LoyaltyPoints + itemPointsVal;
                                            item.LoyaltyDiscount = item.LoyaltyDiscount + Convert.ToDouble(strPointItemPriceVal);
                                        }
                                        break;
                                    }
                                    else
                                        add = false;

                                    // A candidate with no option categories at all reaches here
                                    // with add false and always absorbs the item.
                                    if (!add)
                                    {
                                        item.Quantity = item.Quantity + customizeMenuModel.Quantity;
                                        item.Item.Quantity = item.Quantity;
                                        item.OptionItem.Quantity = item.Quantity;
                                        if (userRewardObj != null)
                                        {
                                            item.LoyaltyPoints = item.LoyaltyPoints + itemPointsVal;
                                            item.LoyaltyDiscount = item.LoyaltyDiscount + Convert.ToDouble(strPointItemPriceVal);
                                        }
                                        break;
                                    }
                                }
                            }
                            // No candidate absorbed the quantity, so the item becomes a new line.
                            if (add)
                            {
                                customerOrder.MenuItemCustomizations.Add(customizeMenuModel);
                            }

                            // After an edit, every line is renumbered by its list position. For
                            // example, removing "2" from 1,2,3 and appending the edited line gives
                            // 1,2,3 again; Item.ItemNumber is kept in step.
                            if (checkModelExistToCustomerOrder != null && IsCartEdit)
                            {
                                foreach (var customization in customerOrder.MenuItemCustomizations)
                                {
                                    customization.ItemNumber = Convert.ToString(customerOrder.MenuItemCustomizations.IndexOf(customization) + 1);
                                    customization.Item.ItemNumber = customization.ItemNumber;
                                }
                            }

                            // The whole order is sent, not just this line. A null result or status
                            // "Fail" closes the dialog and shows the server's reason, or a
                            // fallback message with the restaurant phone number.
                            Cart? cart = await cartService.AddToCart(customerOrder, false);
                            if (cart == null || cart.Status == "Fail")
                            {
                                await this.Hide();
                                if (cart != null && !string.IsNullOrEmpty(cart.Reason))
                                {
                                    warningError = cart.Reason;
                                    warningComponent.Show();
                                }
                                else
                                {
                                    warningError = "Sorry, something went wrong! Please contact the restaurant at " + OperationSetupModel.PhoneNumber;
                                    warningComponent.Show();
                                }
                            }
                            else
                            {
                                // On success the cart and the order are saved under "Cart" and
                                // "CustomerOrder". NumberOfItemsInOrder is set to the line count
                                // before serializing, and the parent gets the cart's chosen-item
                                // count.
                                string cartObj = cartService.GetCartserializeObj(cart);
                                await sessionStorage.SetItemAsync("Cart", cartObj);

                                customerOrder.NumberOfItemsInOrder = customerOrder.MenuItemCustomizations.Count();
                                string CustomerorderObj = cartService.GetCustomerOrderserializeObj(customerOrder);
                                await sessionStorage.SetItemAsync("CustomerOrder", CustomerorderObj);
                                await OnCartChange.InvokeAsync(cart.MenuChoosedItems.Count());
                            }
                        }
                        else
                        {
                            // Coupon items are never merged. The coupon order is created on first
                            // use, appended to, saved under "CustomerCouponOrder" and reported by
                            // menu item id.
                            if (customerCouponOrder == null)
                                customerCouponOrder = new MIREVIO.Model.Models.CustomerOrder.CustomerOrder();
                            customerCouponOrder.MenuItemCustomizations.Add(customizeMenuModel);
                            customerCouponOrder.NumberOfItemsInOrder = customerCouponOrder.MenuItemCustomizations.Count();
                            string CustomerCouponOrderObj = cartService.GetCustomerOrderserializeObj(customerCouponOrder);
                            await sessionStorage.SetItemAsync("CustomerCouponOrder", CustomerCouponOrderObj);
                            await OnCouponTempCartChange.InvokeAsync(customizeMenuModel.MenuItemId);
                        }

                        // The price timer is released only once the item is stored.
                        if (priceTimer != null && string.IsNullOrWhiteSpace(optionErrorMessage))
                        {
                            priceTimer.Dispose();
                        }
                        isAddedToCartSuccess = true;
                        await this.Hide();
                    }
                    else
                    {
                        // On a validation message, the dialog is shown again with the message when
                        // the coupon state and the order's coupon flag agree, or when the add was
                        // direct. Otherwise the dialog closes.
                        if ((isDirectlyAddTocart == true || string.IsNullOrEmpty(optionErrorMessage) == false) && ((validateCouponOption != null && customerOrder.IsCouponOrder == true) || (validateCouponOption == null && customerOrder.IsCouponOrder == false)))
                        {
                            isAddedToCartSuccess = false;
                            if (string.IsNullOrEmpty(optionErrorMessage) == false)
                            {
                                Show(validateCouponOption, false);
                            }
                        }
                        else
                        {
                            await this.Hide();
                        }
                    }
                }

            }
            else
            {
                (customizeMenuModel, holdCustomizeMenuModel) = (holdCustomizeMenuModel, customizeMenuModel);
                // After the swap above, customizeMenuModel is the parent again and the sub-item
                // sits in holdCustomizeMenuModel. It is passed to SetOptionItem with the hold flag
                // set.
                optionOptionItem = itemPriceService.SetOptionItem(customizeMenuModel, customerOrder.OrderType, customerOrder.OrderPeriod, true, holdCustomizeMenuModel);
                // Hands the remembered category, option id and half section back to
                // OnMenuOptionChange, so the sub-item is applied as the chosen option on the
                // parent.
                OnMenuOptionChange(customizeMenuModel.OptionAsMenuItemCategoryId, customizeMenuModel.OptionAsMenuItemCategoryName, customizeMenuModel.OptionAsMenuItemOptionId,string.Empty, false, optionAsMenuItemChoosenSection);
                isOptionAsMenuItemCustomizationOpen = false;
                optionAsMenuItemChoosenSection = 0;
                customizeMenuModel.OptionAsMenuItemCategoryId = string.Empty;
                customizeMenuModel.OptionAsMenuItemCategoryName = string.Empty;
                customizeMenuModel.OptionAsMenuItemOptionId = string.Empty;
                holdCustomizeMenuModel = new CustomizeMenuModel();
            }
            return isAddedToCartSuccess;
        }

        public void SetOptionItem()
        {
            // The hold model counts only when it has a MenuItemId, i.e. while an
            // option-as-menu-item sub-customization is in progress.
            this.optionItem = itemPriceService.SetOptionItem(customizeMenuModel, customerOrder.OrderType, customerOrder.OrderPeriod, holdCustomizeMenuModel != null && !string.IsNullOrEmpty(holdCustomizeMenuModel.MenuItemId), holdCustomizeMenuModel, isHalfMoonOptionDisplay);

            // With half-moon display on, a two-section pizza base with neither half chosen starts
            // as a half-and-half with the base item on both halves.
            if (!string.IsNullOrEmpty(optionItem.MenuItemId) && !string.IsNullOrEmpty(optionItem.ParentId) && isHalfMoonOptionDisplay && customizeMenuModel.MenuItemId == customizeMenuModel.PizzaBaseId 
                && optionItem.NumOfSections == "2" && string.IsNullOrEmpty(customizeMenuModel.HalfOneSelectedItemId) && string.IsNullOrEmpty(customizeMenuModel.HalfTwoSelectedItemId))
            {
                customizeMenuModel.IsHalfAndHalfPizza = true;
                customizeMenuModel.HalfOneSelectedItemId = customizeMenuModel.MenuItemId;
                customizeMenuModel.HalfOneSelectedItemName = customizeMenuModel.ItemName;
                customizeMenuModel.HalfTwoSelectedItemId = customizeMenuModel.MenuItemId;
                customizeMenuModel.HalfTwoSelectedItemName = customizeMenuModel.ItemName;
            }
        }

        //Instructions Clcik Event
        public void ItemInstructionSetup()
        {
            // The list is rebuilt on every call. An ItemInstructionMethod outside the four cases
            // leaves it empty and leaves isCustomTagAllowed unchanged.
            this.itemInstructionData = new List<string>() { };
            switch (OperationSetupModel.ItemInstructionMethod)
            {
                case "Item":
                    ItemInstructions();
                    isCustomTagAllowed = false;
                    break;
                case "Item+User":
                    ItemInstructions();
                    isCustomTagAllowed = true;
                    break;
                case "Web":
                    WebInstructions();
                    isCustomTagAllowed = false;
                    break;
                case "Web+User":
                    WebInstructions();
                    isCustomTagAllowed = true;
                    break;
            }

            // Instructions already saved on the item are taken out of the offered list. For
            // example, "No onions, Extra sauce" is split on commas and trimmed, and both entries
            // are removed; List.Remove drops only the first equal entry.
            if (!string.IsNullOrEmpty(customizeMenuModel.SpecialInstructions) && itemInstructionData.Any())
            {
                foreach (string specialInstruction in customizeMenuModel.SpecialInstructions.Split(",").Select(s => s.Trim()).ToList())
                {
                    itemInstructionData.Remove(specialInstruction);
                }
            }

        }
        public void ItemInstructions()
        {
            // Instructions defined for this menu item in the loaded menu.
            itemInstructionData = menuService.GetItemInstructions(MenuModel, customizeMenuModel.MenuItemId);
        }
        public void WebInstructions()
        {
            // Instructions from the operation setup, filtered by the order type.
            itemInstructionData = menuService.GetWebInstructions(customerOrder.OrderType, OperationSetupModel.OrderInstructions);
        }

        //Sets selected instructions after the modal open
        private async Task SetOrderInstruction()
        {
            // A null or blank value sends an empty array, which leaves nothing selected. Splitting
            // here does not trim, unlike ItemInstructionSetup.
            var selectedValues = customizeMenuModel.SpecialInstructions ?? string.Empty;
            string[] selectedValuesArr = new List<string>().ToArray();
            if (!string.IsNullOrWhiteSpace(selectedValues))
            {
                selectedValuesArr = selectedValues.Split(',');
            }
            // The selector is built from ModalId and MenuItemId and must stay the same one that
            // OnSaveOrderInstructionsClick reads from.
            await JsRuntime.InvokeVoidAsync("setMultipleSelectionValues", $"#{ModalId}_{customizeMenuModel.MenuItemId}", selectedValuesArr);
            StateHasChanged();
        }
        //Item Instructions Save Event - Saves the option to the choosen item 
        public async Task OnSaveOrderInstructionsClick()
        {
            if (customizeMenuModel != null)
            {
                // The values are joined with "," and no spaces, the same format
                // SetOrderInstruction splits again.
                var specialInstructions = await JsRuntime.InvokeAsync<string[]>("getMultipleSelectionValues", $"#{ModalId}_{customizeMenuModel.MenuItemId}");
                // An empty selection clears the saved instructions.
                customizeMenuModel.SpecialInstructions = string.Join(",", specialInstructions);
            }
        }
        /// <summary>
        /// halfAndHalfAccordian holds the open half, or 0 for none. A different half whose flag is
        /// true opens. A half whose flag is false gets its flag set and closes all. Otherwise (the
        /// open half clicked again) all close. For example, open 1, click 2 with its flag true
        /// gives 2, and clicking 2 again gives 0.
        /// </summary>
        public void ActiveHalfAndHalfAccordian(int section)
        {
            activeAccordian = string.Empty;
            if (halfAndHalfAccordian != section && ((section == 1 && isCollapseHalfOneModifier == true) || (section == 2 && isCollapseHalfTwoModifier == true)))
            {
                halfAndHalfAccordian = section;
            }
            else if (section == 1 && isCollapseHalfOneModifier == false)
            {
                isCollapseHalfOneModifier = true;
                halfAndHalfAccordian = 0;
            }
            else if (section == 2 && isCollapseHalfTwoModifier == false)
            {
                isCollapseHalfTwoModifier = true;
                halfAndHalfAccordian = 0;
            }
            else
            {
                halfAndHalfAccordian = 0;
            }
        }
        /// <summary>
        /// Switching a half replaces only that half's options. The new item's options are loaded
        /// for the section, optionItem is rebuilt, and the sauce/cheese popup or half-moon sections
        /// are updated where enabled.
        /// </summary>
        public void HalfAndHalfPizzaItemChange(ChangeEventArgs e, int section)
        {
            if (e.Value != null)
            {
                // The chosen item is looked up by the id from the select element to get its
                // display name.
                Item selectedItem = MenuModel.MenuItems.Item.FirstOrDefault(m => m.MenuItemId == e.Value.ToString());
                if (section == 1)
                {
                    customizeMenuModel.HalfOneSelectedItemId = e.Value.ToString();
                    customizeMenuModel.HalfOneSelectedItemName = selectedItem.ItemName;
                }
                else if (section == 2)
                {
                    customizeMenuModel.HalfTwoSelectedItemId = e.Value.ToString();
                    customizeMenuModel.HalfTwoSelectedItemName = selectedItem.ItemName;
                }

                // Iterates a copy so options can be removed from the model while looping.
                foreach (var itemOption in customizeMenuModel.CustomizeMenuOptions.Where(m => m.HalfMoonSelectedSection == section).ToList())
                {
                    customizeMenuModel.CustomizeMenuOptions.Remove(itemOption);
                }

                var customizeMenuOptions = menuService.GetMenuOptions(e.Value.ToString(), MenuModel, section, customerOrder.IsHalfAndHalfPizza, customizeMenuModel.AllowSauceCheeseBySection);

                // Options of a half whose modifier section has not been opened yet are loaded
                // hidden.
                if ((section == 1 && isCollapseHalfOneModifier == false) || (section == 2 && isCollapseHalfTwoModifier == false))
                    customizeMenuOptions.ForEach(m => m.IsShow = false);
                if (customizeMenuOptions.Any())
                {
                    customizeMenuModel.CustomizeMenuOptions.AddRange(customizeMenuOptions);
                }
                // Must follow the option changes so optionItem reflects the new half.
                SetOptionItem();
                if (customerOrder.IsHalfAndHalfPizza && !customizeMenuModel.AllowSauceCheeseBySection)
                {
                    // With the order set to half-and-half and sauce/cheese not allowed per
                    // section, those categories are handled in a separate popup.
                    ShowSauceAndCheeseCategoryPopup();
                }
                if (isHalfMoonOptionDisplay)
                {
                    // Half-moon sections are applied to the full option list, including the
                    // options just added.
                    SetHalfMoonSelectedSection(customizeMenuModel.CustomizeMenuOptions);
                }
            }
        }

        #endregion

    }
}
