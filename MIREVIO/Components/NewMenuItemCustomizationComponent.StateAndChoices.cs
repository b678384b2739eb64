/*
 * Holds the state of a menu-item customization dialog and the handlers that edit it. Show opens
 * the dialog, builds a customization model through SetupMenuCustomization from the menu and the
 * current order or coupon option, and starts a one-second timer. Each tick serializes the model to
 * JSON and asks the price service again only when that text differs from the last priced snapshot,
 * so the handlers for size, crust, options, search and quantity just edit the model in place.
 * OnAfterRenderAsync wires size and crust callbacks on every render and, once after each Show,
 * sets up the instruction select through JavaScript. Hide either closes the dialog and stops
 * polling, or leaves an open option-as-item customization and returns to the held outer model.
 */
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.Pricing;
using MIREVIO.Model.Models.Promotions;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Service.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MIREVIO.Components
{
    public partial class NewMenuItemCustomizationComponent
    {
        /// <summary>
        /// Set by Show and cleared by the next OnAfterRenderAsync, so the JavaScript select setup
        /// runs once per opening, after the dialog's markup has been rendered.
        /// </summary>
        private bool isModalShow = false;
        /// <summary>
        /// Coupon option the dialog was opened for, or null. When set and the order is not
        /// half-and-half, its MenuItemId and DisplaySize choose the item that
        /// SetupMenuCustomization builds. Hide clears it.
        /// </summary>
        public ValidateCouponOption validateCouponOption;
        /// <summary>
        /// Reward held while the dialog is open; Hide passes it to IsRewardAdded once and then
        /// clears it.
        /// </summary>
        private UserReward userRewardObj;

        private bool showBackdrop = false;
        private bool isInsideMainContentBlock = false;
        private bool isRemoveOptionClicked;
        private bool isInSearchBox = false;
        /// <summary>
        /// Polling timer created by CallPricingReloadTimer. RefreshPrice disposes it while a price
        /// request is running and starts a new one afterwards; Hide disposes it.
        /// </summary>
        private Timer priceTimer;
        private bool showPrice;
        /// <summary>
        /// Number of the open half section, 1 or 2, or 0 when none is open; ToggleChildAccordian
        /// looks in this section first.
        /// </summary>
        private int halfAndHalfAccordian;
        private int itemPointsVal;
        private bool isRewardCouponApplied;
        private bool isParmTwistPointItem;
        private int selectedCouponNumberOfOptions;
        /// <summary>
        /// While set, Show keeps the current model instead of rebuilding it; Hide clears it.
        /// </summary>
        private bool isSauceOrCheeseChange;
        /// <summary>
        /// True while an option that is itself a menu item is being customized. It changes how Hide
        /// closes, stops RefreshPrice from pricing, and makes OnMenuOptionChange edit options in
        /// place.
        /// </summary>
        private bool isOptionAsMenuItemCustomizationOpen;
        private int optionAsMenuItemChoosenSection;
        /// <summary>
        /// Menu the customization model is built from; while it is null SetupMenuCustomization does
        /// nothing.
        /// </summary>
        [Parameter]
        public MenuSetup MenuModel { get; set; }
        /// <summary>
        /// Settings read here: option display style, half special, modifier collapsing, instruction
        /// method, and the phone number shown in price warnings.
        /// </summary>
        [Parameter]
        public OperationSetup OperationSetupModel { get; set; }
        /// <summary>
        /// Current order; its item id, category, half-and-half flag and edit fields decide which
        /// item is built or reused.
        /// </summary>
        [Parameter]
        public CustomerOrder customerOrder { get; set; }
        /// <summary>
        /// When true, SetupMenuCustomization reuses the customization stored in the order for the
        /// edited line instead of building a new one.
        /// </summary>
        [Parameter]
        public bool IsCartEdit { get; set; }

        [Parameter]
        public EventCallback<int> OnCartChange { get; set; }

        [Parameter]
        public EventCallback<string> OnCouponTempCartChange { get; set; }

        [Parameter]
        public EventCallback<bool> RewardPopupClose { get; set; }
        /// <summary>
        /// Raised by Hide with the reward the dialog held.
        /// </summary>
        [Parameter]
        public EventCallback<UserReward> IsRewardAdded { get; set; }

        /// <summary>
        /// Replaced by an empty order in ClearCustomerCouponOrder.
        /// </summary>
        [Parameter]
        public CustomerOrder customerCouponOrder { get; set; }

        [Parameter]
        public EventCallback IsRewardRemoved { get; set; }

        /// <summary>
        /// True when a reward is held with a positive point value, or a reward coupon is applied.
        /// For example, a reward held with 0 points and no coupon gives false.
        /// </summary>
        private bool isDialogOpenFromReward
        {
            get
            {
                return (userRewardObj is not null && itemPointsVal > 0) || isRewardCouponApplied;
            }
        }

        /// <summary>
        /// Compares case-insensitively, so "Half Moon" matches. When true, pizza models get their
        /// half-moon sections set and OnMenuOptionChange records the half-moon section chosen for
        /// an option.
        /// </summary>
        private bool isHalfMoonOptionDisplay
        {
            get
            {
                return OperationSetupModel is not null && OperationSetupModel.OptionDisplay is not null
                    && OperationSetupModel.OptionDisplay.ToLower() == "half moon";
            }
        }
        /// <summary>
        /// Only the exact string "1" counts; a null or any other value gives false.
        /// </summary>
        private bool isAllowHalfSpecial
        {
            get
            {
                return OperationSetupModel is not null && OperationSetupModel.AllowHalfSpecial is not null
                    && OperationSetupModel.AllowHalfSpecial == "1";
            }
        }

        /// <summary>
        /// Shows the dialog and prepares it. The steps run in order: visible state, collapse flags,
        /// coupon option, model build, then the price timer, so the first tick prices the model
        /// just built.
        /// </summary>
        public void Show(ValidateCouponOption? couponOption = null, bool isRewardItem = false, UserReward? userReward = null,
            int itemPoints = 0, string strPointItemPrice = "0.00", bool isParmTwistItem = false)
        {
            show = "show";
            modalShow = "modal-open-overflow";
            display = "block";
            showBackdrop = true;
            itemInstructionData = new List<string>();
            // Collapsing is on when the setting is missing or "1", and off when there is no setup
            // model or the setting has another value.
            isCollapseModifier = OperationSetupModel is not null && (OperationSetupModel.CollapseModifier == null
                || OperationSetupModel.CollapseModifier == "1");
            // Both halves of a half-and-half pizza start with the same collapse state as the whole
            // item.
            if(customerOrder.IsHalfAndHalfPizza)
            {
                isCollapseHalfOneModifier = isCollapseModifier;
                isCollapseHalfTwoModifier = isCollapseModifier;
            }
            if (couponOption is not null)
            {
                validateCouponOption = couponOption;
            }
            else
            {
                validateCouponOption = null;
            }
            // Returning to the dialog after a sauce or cheese change, an option-as-item
            // customization or an option error keeps the choices already made instead of
            // rebuilding the model.
            if (!isSauceOrCheeseChange && !isOptionAsMenuItemCustomizationOpen && string.IsNullOrEmpty(optionErrorMessage))
                SetupMenuCustomization();
            CallPricingReloadTimer();
            // Read by the next render, which then sets up the instruction select for this opening.
            isModalShow = true;
            // Starts with an empty held model, so an option-as-item customization from an earlier
            // opening is not carried over.
            holdCustomizeMenuModel = new CustomizeMenuModel();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs on every render because Show, Hide and SetupMenuCustomization replace the
            // model, and new size and crust entries would otherwise have no callbacks.
            WireSizeCrustChange();
            if (isModalShow)
            {
                isModalShow = false;
                // The select is found by ModalId plus item id. It is destroyed before it is
                // initialized, so opening the dialog again does not set it up twice.
                await JsRuntime.InvokeVoidAsync("DestroySelect2", "#" + ModalId + "_" + customizeMenuModel.MenuItemId);
                // With the "item" instruction method, custom tags are turned off before the select
                // is initialized.
                if (OperationSetupModel?.ItemInstructionMethod?.ToLower() == "item")
                    isCustomTagAllowed = false;
                await JsRuntime.InvokeVoidAsync("multipleSelectInitialize", "#" + ModalId + "_" + customizeMenuModel.MenuItemId, "",
                    "#" + ModalId + "_" + customizeMenuModel.MenuCategoryId + "_" + customizeMenuModel.MenuItemId, isCustomTagAllowed);
                ItemInstructionSetup();
                await SetOrderInstruction();
            }
            await base.OnAfterRenderAsync(firstRender);
        }
        public async Task Hide()
        {
            // With no inner customization open, this closes the dialog: all per-opening state is
            // reset, and the timer is disposed so no price request starts after closing.
            if (!isOptionAsMenuItemCustomizationOpen)
            {
                show = string.Empty;
                modalShow = string.Empty;
                display = "none";
                showBackdrop = false;
                customizeMenuModel = new CustomizeMenuModel();
                ModalId = string.Empty;
                validateCouponOption = null;
                itemPointsVal = 0;
                strPointItemPriceVal = string.Empty;
                isRewardCouponApplied = false;
                selectedCouponCateryId = string.Empty;
                selectedCouponNumberOfOptions = 0;
                selectedCouponItemDisplaySize = string.Empty;
                isParmTwistPointItem = false;
                isSauceOrCheeseChange = false;
                optionErrorMessage = string.Empty;
                if(priceTimer != null)
                {
                    priceTimer.Dispose();
                }
                
                // The reward goes back to the parent once and is then cleared, so a second Hide
                // does not raise the event again.
                if (userRewardObj is not null)
                {
                    await IsRewardAdded.InvokeAsync(userRewardObj);
                    userRewardObj = null;
                }
            }
            else
            {
                // Leaving an inner customization restores the held outer model. When the held
                // model records which option opened it, its inner option list is emptied and the
                // hold is reset, and the option markers are then cleared so the outer dialog shows
                // again.
                customizeMenuModel = holdCustomizeMenuModel;
                if (!string.IsNullOrEmpty(customizeMenuModel.OptionAsMenuItemCategoryId) && !string.IsNullOrEmpty(customizeMenuModel.OptionAsMenuItemCategoryName) &&
                    !string.IsNullOrEmpty(customizeMenuModel.OptionAsMenuItemOptionId))
                {
                    customizeMenuModel.OptionAsMenuItemOptions = new();
                    holdCustomizeMenuModel = new CustomizeMenuModel();
                }
                optionAsMenuItemChoosenSection = 0;
                isOptionAsMenuItemCustomizationOpen = false;
                customizeMenuModel.OptionAsMenuItemCategoryId = string.Empty;
                customizeMenuModel.OptionAsMenuItemCategoryName = string.Empty;
                customizeMenuModel.OptionAsMenuItemOptionId = string.Empty;
            }
        }

        /// <summary>
        /// Set by SetupMenuCustomization when the built item is the create-your-own pizza.
        /// </summary>
        private bool isCYOPizzaSelected
        {
            get; set;
        }

        private bool isCollapseModifier { get; set; }
        private bool isCollapseHalfOneModifier { get; set; }
        private bool isCollapseHalfTwoModifier { get; set; }

        public void MouseIn(bool isIn)
        {
            if (isIn)
            {
                isInsideMainContentBlock = true;
            }
            else
            {
                isInsideMainContentBlock = false;
            }
        }

        /// <summary>
        /// Builds or reuses the customization model for the current order. It needs MenuModel and
        /// either an item id on the order or a coupon option; otherwise the current model is left
        /// as it is. Open accordions are closed first in every case.
        /// </summary>
        public void SetupMenuCustomization(bool isResetMenuCustomization = false)
        {
            activeAccordian = string.Empty;
            activeChildAccordian = string.Empty;
            halfAndHalfAccordian = 0;
            if (MenuModel is not null)
            {
                if ((!string.IsNullOrEmpty(customerOrder.MenuItemId) || validateCouponOption is not null))
                {
                    customizeMenuModel = new CustomizeMenuModel();
                    string? defaultItemId = customerOrder.MenuItemId;

                    // For a half-and-half pizza the base item is the category's create-your-own
                    // pizza, and the items offered for each half are loaded. A coupon option is
                    // used only when the order is not half-and-half.
                    if (customerOrder.IsHalfAndHalfPizza)
                    {
                        defaultItemId = menuService.GetCreateYourOwnPizzaId(MenuModel, customerOrder.MenuCategoryId);
                        halfAndHalfPizzaItems = menuService.GetHalfAndHalfPizzaItems(customerOrder.MenuCategoryId, MenuModel);
                    }
                    else
                    {
                        if(validateCouponOption is not null)
                        {
                            defaultItemId = validateCouponOption.MenuItemId;
                            selectedCouponItemDisplaySize = validateCouponOption.DisplaySize;
                        }
                    }

                    // A new model is built when not editing, or when a reset is asked for, as
                    // RemoveAllCustomization does. A reset during an edit passes the order's item
                    // number, so the rebuilt model keeps its cart line.
                    if (!IsCartEdit || isResetMenuCustomization)
                    {
                        if(!IsCartEdit)
                        {
                            customizeMenuModel = menuService.BuildMenuModel(MenuModel, defaultItemId, customerOrder.IsHalfAndHalfPizza,
                            customerOrder.MenuItemId, selectedCouponItemDisplaySize);
                        }
                        else
                        {
                            customizeMenuModel = menuService.BuildMenuModel(MenuModel, defaultItemId, customerOrder.IsHalfAndHalfPizza,
                            customerOrder.MenuItemId, selectedCouponItemDisplaySize, customerOrder.ItemNumber);
                        }
                        
                        // Menu type "p" is compared case-insensitively; half-moon sections are set
                        // only for these items.
                        if(customizeMenuModel.MenuType.ToLower() == "p" && isHalfMoonOptionDisplay)
                        {
                            SetHalfMoonSelectedSection(customizeMenuModel.CustomizeMenuOptions);
                        }
                    }
                    else
                    {
                        // The stored customization is matched by the edited item id and item
                        // number; when none matches, a new model is built for that line.
                        customizeMenuModel = customerOrder.MenuItemCustomizations.FirstOrDefault(s => s.MenuItemId == customerOrder.EditCartMenuItem && s.ItemNumber == customerOrder.ItemNumber);
                        if(customizeMenuModel is null)
                        {
                            customizeMenuModel = menuService.BuildMenuModel(MenuModel, defaultItemId, customerOrder.IsHalfAndHalfPizza,
                            customerOrder.MenuItemId, selectedCouponItemDisplaySize, customerOrder.ItemNumber);
                        }
                    }

                    // With collapsing off, the size and crust section and every option category
                    // start open.
                    if (!isCollapseModifier)
                    {
                        customizeMenuModel.MenuItemAttributes.isCollaspeSizeCrustAccordian = false;
                        customizeMenuModel.CustomizeMenuOptions.ForEach(s => { s.IsCollaspeCategoryAccordian = false; });
                    }

                    // && binds tighter than ||, so there are two cases. For a whole item the base
                    // must equal the order's item. For half-and-half both halves must also be the
                    // base: base "10", halves "10" and "12" gives false.
                    if (customerOrder.IsHalfAndHalfPizza && customizeMenuModel.PizzaBaseId == customerOrder.MenuItemId &&
                        customizeMenuModel.HalfOneSelectedItemId == customizeMenuModel.PizzaBaseId && 
                        customizeMenuModel.HalfTwoSelectedItemId == customizeMenuModel.PizzaBaseId ||
                        !customerOrder.IsHalfAndHalfPizza && customizeMenuModel.PizzaBaseId == customerOrder.MenuItemId)
                    {
                        isCYOPizzaSelected = true;
                    }
                    else
                    {
                        isCYOPizzaSelected = false;
                    }

                    StateHasChanged();
                }
            }
        }

        /// <summary>
        /// A value of 0 means that part is unchanged. Size is handled first because it resets
        /// SelectedSizeCrust, and the crust then appends to it; a crust alone starts again from the
        /// selected size. For example, "Large" with "Thin" gives "Large - Thin". The new choice is
        /// marked selected before the previous one, found as the other selected entry, is cleared.
        /// </summary>
        public void OnSizeCrustChange(int sizeVal, int crustVal)
        {
            // Polling stops while the selection changes and is started again at the end, so the
            // first new tick prices the new size or crust at once.
            priceTimer.Dispose();
            if (sizeVal != 0)
            {
                AvailableDisplaySize selectedSize = customizeMenuModel.MenuItemAttributes.AvailableDisplaySizes.FirstOrDefault(s => s.Value == sizeVal);
                if (selectedSize is not null)
                {
                    selectedSize.Selected = true;
                    customizeMenuModel.MenuItemAttributes.SelectedSizeCrust = selectedSize.Text;
                    AvailableDisplaySize unSelectedSize = customizeMenuModel.MenuItemAttributes.AvailableDisplaySizes.FirstOrDefault(s => s.Selected && s.Value != sizeVal);

                    if (unSelectedSize is not null)
                    {
                        unSelectedSize.Selected = false;
                    }
                }
            }

            if (crustVal != 0)
            {
                AvailableDisplayCrust selectedCrust = customizeMenuModel.MenuItemAttributes.AvailableDisplayCrusts.FirstOrDefault(s => s.Value == crustVal);
                if (selectedCrust is not null)
                {
                    selectedCrust.Selected = true;
                    if (sizeVal == 0)
                    {
                        // With no size selected this gives null, and adding to null gives just the
                        // crust part, such as " - Thin".
                        customizeMenuModel.MenuItemAttributes.SelectedSizeCrust = customizeMenuModel.MenuItemAttributes.AvailableDisplaySizes.FirstOrDefault(s => s.Selected)?.Text;
                    }
                    customizeMenuModel.MenuItemAttributes.SelectedSizeCrust += " - " + selectedCrust.Text;
                    AvailableDisplayCrust unSelectedCrust = customizeMenuModel.MenuItemAttributes.AvailableDisplayCrusts.FirstOrDefault(s => s.Selected && s.Value != crustVal);

                    if (unSelectedCrust is not null)
                    {
                        unSelectedCrust.Selected = false;
                    }
                }
            }
            CallPricingReloadTimer();
        }

        /// <summary>
        /// Applies a select or remove on one option of a category found by id, display name and
        /// section. Plain options, and every option while an inner customization is open, are
        /// edited here. An option that is itself a menu item instead opens its own customization
        /// through SetOptionAsMenuItem.
        /// </summary>
        public void OnMenuOptionChange(string optionCategoryId, string optionCategoryName, string optionId, string optionType,
            bool isRemove, int section, int? halfMoonSelectedSection = null)
        {
            CustomizeMenuOption menuOption = GetMenuOptionData(optionCategoryId, optionCategoryName, section);
            if (menuOption is not null)
            {
                CustomizeMenuCategoryOptions categoryOption = menuOption.CustomizeMenuCategoryOptionsList.FirstOrDefault(s => s.OptionId == optionId);
                if (string.IsNullOrEmpty(categoryOption.OptionMenuItemId) || isOptionAsMenuItemCustomizationOpen)
                {
                    if(isHalfMoonOptionDisplay && halfMoonSelectedSection is not null)
                    {
                        categoryOption.HalfMoonSelectedSection = halfMoonSelectedSection;
                    }
                    if (categoryOption is not null && !isRemove)
                    {
                        categoryOption.Selected = true;
                        categoryOption.SelectedOptionType = optionType;
                        // The category type is compared exactly here. In a single-selection
                        // category the option chosen earlier is cleared; if that option was a menu
                        // item, the held model with its inner choices is dropped too.
                        if (menuOption.TypeOFOption == "Single Selection")
                        {
                            CustomizeMenuCategoryOptions unSelectedCategoryOption = menuOption.CustomizeMenuCategoryOptionsList.
                                FirstOrDefault(s => s.Selected && s.OptionId != optionId);
                            if(unSelectedCategoryOption is not null)
                            {
                                if (unSelectedCategoryOption.OptionId != optionId)
                                {
                                    unSelectedCategoryOption.Selected = false;
                                    unSelectedCategoryOption.SelectedOptionType = string.Empty;
                                }
                                if (!string.IsNullOrEmpty(unSelectedCategoryOption.OptionMenuItemId))
                                {
                                    holdCustomizeMenuModel = new CustomizeMenuModel();
                                }
                            }
                            
                        }
                    }
                    else if (isRemove)
                    {
                        // An option that is part of the item by default is kept as "Remove", so
                        // taking it off is recorded; any other option is just cleared.
                        categoryOption.Selected = false;
                        if (categoryOption.IncludedInItem == "1")
                        {
                            categoryOption.SelectedOptionType = "Remove";
                        }
                        else
                        {
                            categoryOption.SelectedOptionType = string.Empty;
                        }
                        if (!isHalfMoonOptionDisplay)
                            isRemoveOptionClicked = true;
                    }
                    // Rebuilds the category's summary of chosen options after each change.
                    menuOption.SelectedOptions = menuService.GetSelectedOptions(menuOption);
                    // When sauce and cheese can't differ by section on a half-and-half pizza, the
                    // section 2 copy of a single-selection category is given the same option list
                    // object, so both halves share one choice and one summary.
                    if (!customizeMenuModel.AllowSauceCheeseBySection && customizeMenuModel.IsHalfAndHalfPizza &&
                        menuOption.TypeOFOption.ToLower() == "single selection")
                    {
                        CustomizeMenuOption categorySauce = customizeMenuModel.CustomizeMenuOptions
                            .FirstOrDefault(s => s.OptionCategoryId == menuOption.OptionCategoryId && s.Section == 2);
                        if (categorySauce is not null)
                        {
                            categorySauce.CustomizeMenuCategoryOptionsList = menuOption.CustomizeMenuCategoryOptionsList;
                            categorySauce.SelectedOptions = menuService.GetSelectedOptions(categorySauce);
                        }
                    }

                    // During an inner customization the changed category is stored in the held
                    // model, replacing any earlier copy with the same category id. The summary
                    // then joins the choices of every inner category with "; ", for example
                    // "Ranch; Extra Cheese".
                    if (isOptionAsMenuItemCustomizationOpen)
                    {
                        CustomizeMenuOption OptionAsMenuHoldOption = holdCustomizeMenuModel.OptionAsMenuItemOptions?.
                            FirstOrDefault(s=>s.OptionCategoryId == menuOption.OptionCategoryId);

                        if(OptionAsMenuHoldOption is not null)
                        {
                            holdCustomizeMenuModel.OptionAsMenuItemOptions.Remove(OptionAsMenuHoldOption);
                        }

                        holdCustomizeMenuModel.OptionAsMenuItemOptions.Add(menuOption);
                        if (customizeMenuModel.OptionAsMenuItemOptions.Any())
                        {
                            menuOption.SelectedOptionOptions = string.Empty;
                            foreach (var item in customizeMenuModel.OptionAsMenuItemOptions)
                            {
                                if (string.IsNullOrEmpty(menuOption.SelectedOptionOptions))
                                {
                                    menuOption.SelectedOptionOptions = menuService.GetSelectedOptions(item);
                                }
                                else
                                {
                                    menuOption.SelectedOptionOptions += "; " +
                                        menuService.GetSelectedOptions(item);
                                }
                            }
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(categoryOption.OptionMenuItemId))
                {
                    SetOptionAsMenuItem(section, optionCategoryId, optionCategoryName, optionId, categoryOption);
                }
            }
        }

        public void IsSearchBoxIn(bool isIn)
        {
            if (isIn)
            {
                isInSearchBox = true;
            }
            else
            {
                isInSearchBox = false;
            }
        }

        /// <summary>
        /// Shows only the options whose names contain the search text, ignoring case, so "pep"
        /// keeps "Pepperoni". A null or empty value shows every option again.
        /// </summary>
        public void SearchBoxChange(ChangeEventArgs e, string optionCategoryId, int section)
        {
            CustomizeMenuOption optionCategory = customizeMenuModel.CustomizeMenuOptions
                            .FirstOrDefault(s => s.OptionCategoryId == optionCategoryId && s.Section == section);

            if (e.Value is not null)
            {
                if (!string.IsNullOrEmpty(e.Value.ToString()))
                {
                    string searchValue = e.Value.ToString();
                    optionCategory.CustomizeMenuCategoryOptionsList.ForEach(s =>
                    {
                        s.IsShow = s.OptionName.ToLower().Contains(searchValue.ToLower()) ? true : false;
                    });
                }
                else
                {
                    optionCategory.CustomizeMenuCategoryOptionsList.ForEach(x => x.IsShow = true);
                }
            }
            else
            {
                optionCategory.CustomizeMenuCategoryOptionsList.ForEach(x => x.IsShow = true);
            }

        }

        /// <summary>
        /// Quantity never goes below 1 through a decrease. With both flags set, 1 becomes 2 and
        /// then 1 again.
        /// </summary>
        public void ItemQuantityClick(bool isIncrease, bool isDecrease)
        {
            if (isIncrease)
            {
                customizeMenuModel.Quantity += 1;
            }

            if (isDecrease && customizeMenuModel.Quantity != 1)
            {
                customizeMenuModel.Quantity -= 1;
            }
        }

        /// <summary>
        /// Due time 0 and period 1000 ms, so the first check runs at once and then every second.
        /// The callback runs off the render thread, so InvokeAsync brings RefreshPrice and
        /// StateHasChanged back onto the component's dispatcher. Each call replaces the running
        /// Timer.
        /// </summary>
        public void CallPricingReloadTimer()
        {
            priceTimer?.Dispose();
            priceTimer = new Timer(_ => InvokeAsync(async () => { await RefreshPrice(); StateHasChanged(); }), null, 0, 1000);
        }

        /// <summary>
        /// Runs on each timer tick. It does nothing while the model's JSON equals the last priced
        /// snapshot or an inner customization is open. The timer is disposed for the request so
        /// ticks don't overlap.
        /// </summary>
        public async Task RefreshPrice()
        {
            try
            {
                string currentMenuModelStr = JsonConvert.SerializeObject(customizeMenuModel);
                if (menuModelStrForPricingReload != currentMenuModelStr && !isOptionAsMenuItemCustomizationOpen)
                {
                    warningError = string.Empty;
                    priceTimer.Dispose();
                    showPriceLoader = true;
                    showPrice = false;
                    SetOptionItem();
                    // With no item id there is nothing to price: the snapshot is saved and polling
                    // is not restarted here; the next CallPricingReloadTimer call starts it again.
                    if (string.IsNullOrEmpty(optionItem.MenuItemId))
                    {
                        menuModelStrForPricingReload = JsonConvert.SerializeObject(customizeMenuModel);
                        priceTimer.Dispose();
                        return;
                    }

                    // Snapshot of the model as sent, compared after the await to find choices made
                    // during the request.
                    string pricedMenuModelStr = JsonConvert.SerializeObject(customizeMenuModel);
                    ItemPriceResponse? itemprice = await itemPriceService.GetItemPrice(optionItem);
                    // A choice made while this price was asked for makes the answer stale: it is
                    // dropped, and the next tick prices the last choice.
                    if (JsonConvert.SerializeObject(customizeMenuModel) != pricedMenuModelStr)
                    {
                        CallPricingReloadTimer();
                        return;
                    }
                    // A null response shows the general warning with the restaurant's phone
                    // number.
                    if (itemprice is null)
                    {
                        showPriceLoader = false;
                        warningError = "Sorry, something went wrong! Please contact the restaurant at " + OperationSetupModel.PhoneNumber;
                        warningComponent.Show();
                    }
                    else
                    {
                        // A failed status shows the service's reason when it has one, and the
                        // general warning otherwise.
                        if (itemprice.Status == "Fail")
                        {
                            if (!string.IsNullOrEmpty(itemprice.Reason))
                            {
                                showPriceLoader = false;
                                warningError = itemprice.Reason;
                                warningComponent.Show();
                            }
                            else
                            {
                                showPriceLoader = false;
                                warningError = "Sorry, something went wrong! Please contact the restaurant at " + OperationSetupModel.PhoneNumber;
                                warningComponent.Show();
                            }
                        }
                        else
                        {
                            showPriceLoader = false;
                            showPrice = true;
                            customizeMenuModel.ItemPrice = itemprice.Price;
                        }
                    }

                    // The snapshot is taken after ItemPrice is set; since the price is part of the
                    // JSON, an earlier snapshot would make the next tick ask again.
                    menuModelStrForPricingReload = JsonConvert.SerializeObject(customizeMenuModel);
                    CallPricingReloadTimer();
                }
            }
            catch (Exception)
            {
                // A failed call, such as a lost connection, is shown as an unanswered one; the
                // snapshot is kept so polling goes on and the next choice is priced.
                showPriceLoader = false;
                warningError = "Sorry, something went wrong! Please contact the restaurant at " + OperationSetupModel.PhoneNumber;
                warningComponent.Show();
                menuModelStrForPricingReload = JsonConvert.SerializeObject(customizeMenuModel);
                CallPricingReloadTimer();
            }
        }

        /// <summary>
        /// Returns the category whose id, display name and section all match, or null when none
        /// does.
        /// </summary>
        public CustomizeMenuOption GetMenuOptionData(string optionCategoryId, string optionCategoryName, int section)
        {
            var option = customizeMenuModel.CustomizeMenuOptions.
                FirstOrDefault(s => s.OptionCategoryId == optionCategoryId && s.DisplayOptionCategoryName == optionCategoryName && s.Section == section);
            if (option is not null)
            {
                return option;
            }
            return null;
        }

        /// <summary>
        /// Replaces the coupon order with an empty one and always returns true.
        /// </summary>
        public async Task<bool> ClearCustomerCouponOrder()
        {
            customerCouponOrder = new();
            return true;
        }

        // The handlers that the markup (NewMenuItemCustomizationComponent.Markup.cs) binds, each joined to the
        // logic above.

        /// <summary>
        /// The size and crust radios call Change on the entries they show; the entries of the model on
        /// screen are pointed at OnSizeCrustChange after each render.
        /// </summary>
        private void WireSizeCrustChange()
        {
            MenuItemAttributes attributes = customizeMenuModel?.MenuItemAttributes;
            if (attributes is null)
            {
                return;
            }
            attributes.AvailableDisplaySizes.ForEach(size => size.Changed = () => { OnSizeCrustChange(size.Value, 0); return Task.CompletedTask; });
            // The crust callback passes the Value of the entry it receives as the size value
            // together with its own crust value, so one call can update both; a size value of 0
            // leaves the size as it is.
            attributes.AvailableDisplayCrusts.ForEach(crust => crust.Changed = size => { OnSizeCrustChange(size.Value, crust.Value); return Task.CompletedTask; });
        }

        private void OnModalMouseOver() => MouseIn(true);

        private void OnModalMouseOut() => MouseIn(false);

        /// <summary>
        /// Closes any open half section and opens the size and crust section.
        /// </summary>
        private void ShowSizeAndCrustSection()
        {
            halfAndHalfAccordian = 0;
            activeAccordian = "SizeAndCrust";
        }

        private void ShowHalfOneSection() => ActiveHalfAndHalfAccordian(1);

        private void ShowHalfTwoSection() => ActiveHalfAndHalfAccordian(2);

        private void ToggleHalfSection(int section) => ActiveHalfAndHalfAccordian(section);

        private void OnHalfItemChanged(ChangeEventArgs e, int section) => HalfAndHalfPizzaItemChange(e, section);

        private void RemoveAllCustomization() => SetupMenuCustomization(true);

        /// <summary>
        /// Choosing the open section closes it and any other opens it, so at most one section is
        /// open at a time.
        /// </summary>
        private void ToggleSizeCrustAccordian() => activeAccordian = activeAccordian == "SizeAndCrust" ? string.Empty : "SizeAndCrust";

        /// <summary>
        /// Categories are keyed by display name, so the same name toggles the same section.
        /// </summary>
        private void ToggleOptionCategoryAccordian(CustomizeMenuOption item) =>
            activeAccordian = activeAccordian == item.DisplayOptionCategoryName ? string.Empty : item.DisplayOptionCategoryName;

        private void OnSearchMouseOver() => IsSearchBoxIn(true);

        private void OnSearchMouseOut() => IsSearchBoxIn(false);

        private void OnSearchOptions(CustomizeMenuOption item, string searchText) =>
            SearchBoxChange(new ChangeEventArgs { Value = searchText }, item.OptionCategoryId, item.Section);

        /// <summary>
        /// Opens or closes an option's amount list and selects the option, at the amount the user
        /// picked in it or else "Normal". The option is looked up by name, in the half that is open
        /// first.
        /// </summary>
        private void ToggleChildAccordian(string optionName)
        {
            activeChildAccordian = activeChildAccordian == optionName ? string.Empty : optionName;
            // Options are found by name in any category; ordering puts the open half's section
            // first, so with section 2 open an option in both halves is taken from section 2.
            CustomizeMenuOption menuOption = customizeMenuModel.CustomizeMenuOptions
                .Where(s => s.CustomizeMenuCategoryOptionsList.Any(o => o.OptionName == optionName))
                .OrderBy(s => s.Section == halfAndHalfAccordian ? 0 : 1).FirstOrDefault();
            CustomizeMenuCategoryOptions option = menuOption?.CustomizeMenuCategoryOptionsList.First(o => o.OptionName == optionName);
            if (option is not null)
            {
                // "Remove" counts as no amount, so reopening a removed default option selects it
                // again at "Normal".
                string optionType = string.IsNullOrEmpty(option.SelectedOptionType) || option.SelectedOptionType == "Remove" ? "Normal" : option.SelectedOptionType;
                OnMenuOptionChange(menuOption.OptionCategoryId, menuOption.DisplayOptionCategoryName, option.OptionId, optionType, false, menuOption.Section);
            }
        }

        /// <summary>
        /// Removes the option with an empty type; OnMenuOptionChange then sets "Remove" or clears
        /// it.
        /// </summary>
        private void RemoveOption(CustomizeMenuOption item, CustomizeMenuCategoryOptions childItem) =>
            OnMenuOptionChange(item.OptionCategoryId, item.DisplayOptionCategoryName, childItem.OptionId, string.Empty, true, item.Section);

        private void DecreaseQuantity() => ItemQuantityClick(false, true);

        private void IncreaseQuantity() => ItemQuantityClick(true, false);

        // The coupon option shown stays in validateCouponOption; handing it to AddToCart would
        // rebuild the item and lose the choices made in the dialog.
        private Task AddToOrder() => AddToCart(null);
    }
}
