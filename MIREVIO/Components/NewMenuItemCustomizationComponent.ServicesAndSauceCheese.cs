/*
 * Holds the state, injected services and helper methods for a Blazor menu-item customization
 * modal. Special instructions are read from the page through JS interop and checked for length and
 * characters. Section 1 single-selection categories whose choice differs from section 2 are sent
 * to the sauce-and-cheese selection component, and the returned choices are written into both
 * sections before the modal reopens. An option that is itself a menu item opens a nested
 * customization by swapping customizeMenuModel with holdCustomizeMenuModel. Half-moon sections are
 * tagged on selected options, and customerOrder can be reloaded from session storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using MIREVIO.Components;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Payment;
using MIREVIO.Model.Models.Pricing;
using MIREVIO.Service.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace MIREVIO.Components
{
    public partial class NewMenuItemCustomizationComponent
    {
        /// <summary>
        /// Prefix of the element id that ValidateInstructions queries; the menu item id is appended
        /// after an underscore.
        /// </summary>
        [Parameter] public string ModalId { get; set; } = "add_instruction_modal";
        [Inject] private ILocalStorageService localStorage { get; set; }
        [Inject] private IPromotionService promotionService { get; set; }
        [Inject] private IJSRuntime JsRuntime { get; set; }
        [Inject] private ISessionStorageService sessionStorage { get; set; }
        [Inject] private ICartService cartService { get; set; }
        [Inject] private IItemPriceService itemPriceService { get; set; }
        [Inject] private IAmazonS3Service AmazonS3Service { get; set; }
        [Inject] private IMenuService menuService { get; set; }
        private List<string> itemInstructionData { get; set; } = new List<string>();
        private WarningComponent warningComponent = new WarningComponent();
        private SauceAndCheeseSelectionComponent sauceAndCheeseSelectionComponent = new SauceAndCheeseSelectionComponent();
        private CustomizeMenuModel customizeMenuModel = new CustomizeMenuModel();
        /// <summary>
        /// Keeps the outer item's model while a nested option-as-menu-item model is being edited;
        /// SetOptionAsMenuItem swaps the two.
        /// </summary>
        private CustomizeMenuModel holdCustomizeMenuModel = new CustomizeMenuModel();
        private OptionItem optionItem = new OptionItem();
        private OptionItem optionOptionItem = new OptionItem();
        private List<HalfAndHalfPizzaItems> halfAndHalfPizzaItems = new List<HalfAndHalfPizzaItems>();
        private string show = string.Empty;
        private string modalShow = string.Empty;
        bool areaHidden = true;
        /// <summary>
        /// These display strings hold CSS display values, "none" or "block"; ValidateInstructions
        /// sets the two special-instruction ones.
        /// </summary>
        private string display = "none";
        private string specialInstructionsLengthShow = "none";
        private string specialInstructionsSpecialChar = "none";
        private string activeAccordian = string.Empty;
        private string activeChildAccordian = string.Empty;
        private string menuModelStrForPricingReload = string.Empty;
        private bool showPriceLoader = true;

        private bool isCustomTagAllowed = true;
        string optionErrorMessage = string.Empty;
        string warningError = string.Empty;
        private string strPointItemPriceVal = string.Empty;
        private string selectedCouponItemDisplaySize = string.Empty;
        private string selectedCouponCateryId = string.Empty;

        /// <summary>
        /// Checks the special-instruction text gathered from the multi-select element whose id is
        /// ModalId plus "_" plus the menu item id. Both checks always run, so both error messages
        /// can be shown at once; returns false if either fails.
        /// </summary>
        public async Task<bool> ValidateInstructions()
        {
            bool isValid = true;
            string[] itemValues = await JsRuntime.InvokeAsync<string[]>("getMultipleSelectionValues", "#" + ModalId + "_" + customizeMenuModel.MenuItemId);
            // The selected values are joined with no separator, so the 200-character limit applies
            // to their combined text: two 120-character values give 240 and fail.
            string value = string.Join("", itemValues);
            // Only letters, digits and spaces pass; an empty string matches, so an empty selection
            // passes both checks.
            Regex rx = new Regex("^[a-zA-Z0-9 ]*$");
            if (value.Length <= 200)
            {
                specialInstructionsLengthShow = "none";
            }
            else
            {
                specialInstructionsLengthShow = "block";
                isValid = false;
            }
            if (rx.IsMatch(value))
            {
                specialInstructionsSpecialChar = "none";
            }
            else
            {
                specialInstructionsSpecialChar = "block";
                isValid = false;
            }
            return isValid;
        }
        private async void ShowSauceAndCheeseCategoryPopup()
        {
            List<CustomizeMenuOption> SauceCheeseCategoryOptions = new List<CustomizeMenuOption>();
            foreach (CustomizeMenuOption sectionOneCategoryOptions in customizeMenuModel.CustomizeMenuOptions)
            {
                // Only section 1 categories of type "single selection" are candidates; the type
                // check ignores case.
                if (sectionOneCategoryOptions.Section == 1 && sectionOneCategoryOptions.TypeOFOption.ToLower() == "single selection")
                {
                    CustomizeMenuOption sectionTwoCategoryOptions = customizeMenuModel.CustomizeMenuOptions.Where(s => s.OptionCategoryId == sectionOneCategoryOptions.OptionCategoryId && s.Section == 2).FirstOrDefault();
                    // A category is offered only when section 2 has the same OptionCategoryId and
                    // the two SelectedOptions values compare unequal with !=; categories with no
                    // section 2 counterpart are skipped.
                    if (sectionTwoCategoryOptions != null && sectionOneCategoryOptions.SelectedOptions != sectionTwoCategoryOptions.SelectedOptions)
                    {
                        SauceCheeseCategoryOptions.Add(sectionOneCategoryOptions);
                    }
                }
            }
            // With no mismatched categories nothing happens and this modal stays open.
            if (SauceCheeseCategoryOptions.Any())
            {
                sauceAndCheeseSelectionComponent.Show(SauceCheeseCategoryOptions, customizeMenuModel);
                await Hide();
            }
        }
        private void SetMenuModelFromSauceAndCheeseSelection(CustomizeMenuModel menu)
        {
            customizeMenuModel = menu;
            // Records that the model was replaced by the sauce-and-cheese selection component.
            isSauceOrCheeseChange = true;
        }
        private void SelectSauceAndCheese(SauceAndCheeseSelectionReturnModel sauceAndCheeseSelectionReturnModel)
        {
            optionItem = sauceAndCheeseSelectionReturnModel.ReturnOptionItem;
            // Each returned category is written to both sections, so after this the two halves
            // carry the same sauce and cheese choice.
            foreach (CustomizeMenuOption item in sauceAndCheeseSelectionReturnModel.SelectedOptionCategoriesReturnModel)
            {
                SetReturnedSauceAndCheeseOptions(item, 1);
                SetReturnedSauceAndCheeseOptions(item, 2);
            }
            // Reopens this modal with the updated customizeMenuModel and the returned optionItem.
            Show(null, false, null, 0, "0.00", false);
        }
        private void SetReturnedSauceAndCheeseOptions(CustomizeMenuOption item, int section)
        {
            // Only the first selected modifier is used; a category with nothing selected leaves
            // the model unchanged.
            CustomizeMenuCategoryOptions selectedModifier = item.CustomizeMenuCategoryOptionsList.FirstOrDefault(s => s.Selected);
            if (selectedModifier != null)
            {
                CustomizeMenuOption customizeMenuOption = customizeMenuModel.CustomizeMenuOptions.FirstOrDefault(s => s.Section == section && s.OptionCategoryId == item.OptionCategoryId);
                if (customizeMenuOption != null)
                {
                    // All choices are cleared before matching by OptionName, so if the name is
                    // missing in this section the category ends with nothing selected.
                    customizeMenuOption.CustomizeMenuCategoryOptionsList.ForEach(s => s.Selected = false);
                    CustomizeMenuCategoryOptions senctionOneCategoryOptions = customizeMenuOption.CustomizeMenuCategoryOptionsList.FirstOrDefault(s => s.OptionName == selectedModifier.OptionName);
                    if (senctionOneCategoryOptions != null)
                    {
                        senctionOneCategoryOptions.Selected = true;
                        senctionOneCategoryOptions.SelectedOptionType = selectedModifier.SelectedOptionType;
                    }
                }

            }
        }
        #region BUILD OPTION MENU
        private void SetOptionAsMenuItem(int section, string optionCategoryId, string optionCategoryName, string optionId, CustomizeMenuCategoryOptions optionData)
        {
            optionAsMenuItemChoosenSection = section;
            isOptionAsMenuItemCustomizationOpen = true;
            // A new nested model is built when the option is not already active in optionItem
            // (Remove is "0" or empty) or when a cart item is being edited; otherwise the model
            // built earlier is swapped back in.
            if (optionItem.Options.Option.FirstOrDefault(s => s.OptionId == optionId && (s.Remove == "0" || string.IsNullOrEmpty(s.Remove))) == null || !string.IsNullOrEmpty(customerOrder.EditCartMenuItem))
            {
                // This copies the reference, so the OptionAsMenuItem fields below are set on the
                // outer model itself, which is then kept in holdCustomizeMenuModel.
                holdCustomizeMenuModel = customizeMenuModel;
                holdCustomizeMenuModel.OptionAsMenuItemCategoryId = optionCategoryId;
                holdCustomizeMenuModel.OptionAsMenuItemCategoryName = optionCategoryName;
                holdCustomizeMenuModel.OptionAsMenuItemOptionId = optionId;
                customizeMenuModel = menuService.BuildMenuModel(MenuModel, optionData.OptionMenuItemId, false, string.Empty, selectedCouponItemDisplaySize, string.Empty);
                if (!string.IsNullOrEmpty(customerOrder.EditCartMenuItem))
                {
                    // When editing, the saved option categories replace the freshly built ones
                    // with the same category id. Remove then Add moves each replaced category to
                    // the end of the list. Saved categories with no match are ignored.
                    foreach (var item in holdCustomizeMenuModel.OptionAsMenuItemOptions)
                    {
                        CustomizeMenuOption category = customizeMenuModel.CustomizeMenuOptions.FirstOrDefault(s => s.OptionCategoryId == item.OptionCategoryId);
                        if (category != null)
                        {
                            customizeMenuModel.CustomizeMenuOptions.Remove(category);
                            customizeMenuModel.CustomizeMenuOptions.Add(item);
                        }
                    }
                }

            }
            else
            {
                // Swaps the two models so the nested model built earlier returns and the current
                // one is kept for the next swap.
                CustomizeMenuModel temp = customizeMenuModel;
                customizeMenuModel = holdCustomizeMenuModel;
                holdCustomizeMenuModel = temp;
            }
        }
        #endregion

        #region HALFMOON
        private void SetHalfMoonSelectedSection(List<CustomizeMenuOption> CustomizeMenuOptions)
        {
            // The filter ignores the item and reads only isHalfMoonOptionDisplay, so either every
            // category is processed or none is.
            foreach (CustomizeMenuOption item in CustomizeMenuOptions.Where(s => isHalfMoonOptionDisplay))
            {
                foreach (CustomizeMenuCategoryOptions option in item.CustomizeMenuCategoryOptionsList.Where(s => s.Selected))
                {
                    // For a half-and-half pizza, selected options on an item other than
                    // PizzaBaseId take their category's section; for example, a section 2 topping
                    // gets 2. In every other case they get 0.
                    if (customerOrder.MenuItemId!=customizeMenuModel.PizzaBaseId && customerOrder.IsHalfAndHalfPizza)
                    {
                    option.HalfMoonSelectedSection = item.Section;
                    }
                    else
                    {
                    option.HalfMoonSelectedSection = 0;
                    }

                }
            }
        }
        #endregion
        private async Task SetUpdatedCustomerSessionObject()
        {
            // If the "CustomerOrder" entry is missing or empty, customerOrder keeps its current
            // value.
            string sessionobj = await sessionStorage.GetItemAsync<string>("CustomerOrder");
            if (!string.IsNullOrEmpty(sessionobj))
            {
                customerOrder = cartService.GetCustomerOrderDeserializeObj(sessionobj);
            }
        }

    }
}
