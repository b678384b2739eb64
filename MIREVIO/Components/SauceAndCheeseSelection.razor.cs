/*
 * Shows a modal dialog that walks the user through a queue of option categories one at a time,
 * taking one option and one option type for each, and writes the choice into the OptionItem
 * pricing list as two entries, one for section 1 and one for section 2. Show takes the queue and
 * the menu model, pulls the first category that has options, and opens the dialog. A radio or
 * image click records the chosen option id, and a change in the type dropdown builds the two half
 * entries. The Select button needs both halves; it marks the option on the category, records the
 * category, adds the entries and moves to the next category. When no category with options is
 * left, the dialog hides and the two callbacks fire, the menu model first and then the return
 * model.
 */
using Option = MIREVIO.Model.Models.Pricing.Option;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Pricing;
using MIREVIO.Models;
using MIREVIO.Models.MenuCustomization;
using MIREVIO.Service;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace MIREVIO.Components
{
    /// <summary>
    /// Builds its markup by hand in BuildRenderTree and keeps all dialog state in the private
    /// fields below, from the parent's Show call until the closing callbacks.
    /// </summary>
    public class SauceAndCheeseSelectionComponent : ComponentBase
    {
        #region public parameter
        [Parameter]
        public MenuItemCustomization MenuItemCustomization { get; set; }
        [Parameter]
        public MenuSetup MenuModel { get; set; }
        /// <summary>
        /// Pricing item whose Options.Option list this component reads and changes in place;
        /// SetOptionItem, RemoveExistingPricingOption and AddOptionItem all need that list to be
        /// non-null.
        /// </summary>
        [Parameter]
        public OptionItem OptionItem { get; set; }
        /// <summary>
        /// Receives the accumulated return model once the last category has been answered.
        /// </summary>
        [Parameter]
        public EventCallback<SauceAndCheeseSelectionReturnModel> SelectSauceAndCheese { get; set; }
        [Parameter]
        public EventCallback<MenuItemCustomization> MenuCustomizationFromSauceAndCheeseSelection { get; set; }
        /// <summary>
        /// Receives the CustomizeMenuModel given to Show, invoked just before SelectSauceAndCheese.
        /// </summary>
        [Parameter]
        public EventCallback<CustomizeMenuModel> SetMenuModelFromSauceAndCheeseSelection { get; set; }
        /// <summary>
        /// Switches between the radio-plus-dropdown layout and the half-moon layout, and makes
        /// SetSauceAndCheeseOption reset each option's HalfMoonSelectedSection to 0.
        /// </summary>
        [Parameter]
        public bool IsHalfMoonOptionDisplay { get; set; } = false;

        #endregion public parameter

        #region private variable

        /// <summary>
        /// Same list object the caller passed to Show, so the caller's list shrinks as categories
        /// are shown and removed.
        /// </summary>
        private List<CustomizeMenuOption> optionCategoriesToBePopedUp = new();
        /// <summary>
        /// Category on screen now; it is added to the return model on Select, before
        /// SetSauceAndCheeseOption replaces it with the next one.
        /// </summary>
        private CustomizeMenuOption selectedMenuOptionCategory = new CustomizeMenuOption(); // for one item at a time
        /// <summary>
        /// Searched by RemoveExistingPricingOption for the category and section being replaced,
        /// then handed back through SetMenuModelFromSauceAndCheeseSelection.
        /// </summary>
        private CustomizeMenuModel CustomizeMenuModel = new CustomizeMenuModel();
        /// <summary>
        /// Holds exactly one model, for the current category, whenever SetSauceAndCheeseOption
        /// finds a category with options.
        /// </summary>
        private List<SauceAndCheeseOptionModel> sauceAndCheeseOptions = new List<SauceAndCheeseOptionModel>();
        /// <summary>
        /// Entries for sections 1 and 2 built by SetOptionItem; an empty OptionId on either one
        /// makes Select show the required message instead of moving on.
        /// </summary>
        private Option halfOnePricingOption = new Option();
        private Option halfTwoPricingOption = new Option();
        /// <summary>
        /// Reset by each Show, so categories from an earlier session are not returned again.
        /// </summary>
        private SauceAndCheeseSelectionReturnModel sauceAndCheeseSelectionReturnModel = new SauceAndCheeseSelectionReturnModel();

        /// <summary>
        /// "show" and "block" open the dialog; an empty string and "none" close it. Show and Hide
        /// set both together.
        /// </summary>
        private string show = "";
        private bool areaHidden = true;
        private string display = "none";
        /// <summary>
        /// "active" expands the option list under the category header; an empty string collapses
        /// it.
        /// </summary>
        private string sauceAccoridan = string.Empty;
        /// <summary>
        /// OptionId of the option picked with the radio or image; it decides which row is checked
        /// or highlighted and which required-message text appears.
        /// </summary>
        private string choosenOption = string.Empty;
        private bool showBackdrop;
        private bool optionRequiredMessageShow;
        #endregion private variable

        #region render

        /// <summary>
        /// Sequence numbers are fixed per source position, as Blazor's diffing expects, so inside
        /// the loops the same numbers repeat for each option while the two layouts use separate
        /// ranges.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal fade product-detail-modal " + show);
            builder.AddAttribute(2, "tabindex", "-1");
            builder.AddAttribute(3, "role", "dialog");
            builder.AddAttribute(4, "aria-labelledby", "attentionTitle");
            builder.AddAttribute(5, "style", "display:" + display + "; padding-right: 17px;");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "modal-dialog modal-lg");
            builder.AddAttribute(8, "role", "document");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "modal-content");
            builder.AddAttribute(11, "style", "height:auto;padding-bottom:30px !important");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "modal-body");

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "section-title");
            // The title and header are skipped only when the current category is null; Show and
            // the constructor both leave a non-null value.
            if (selectedMenuOptionCategory != null)
            {
                builder.OpenElement(16, "h2");
                builder.AddContent(17, "Please select one " + selectedMenuOptionCategory.OptionCategoryName + " for your Pizza");
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "product-detail-block other-menu-item");
            builder.AddAttribute(20, "style", "padding-top:0px !important");
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "detail-section");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "for-pizza-seletion-only");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "detail-section");
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "set");

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "content-title " + sauceAccoridan);
            // Toggles the accordion; the content div below is displayed only while sauceAccoridan
            // is "active".
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SauceAccordianOperation));
            if (selectedMenuOptionCategory != null)
            {
                builder.OpenElement(32, "h6");
                builder.AddContent(33, selectedMenuOptionCategory.OptionCategoryName);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "set-content");
            builder.AddAttribute(36, "style", "display: " + (sauceAccoridan == "active" ? "block" : "none") + ";");
            // Set by Select when a half entry is missing. The text asks for an option if none is
            // chosen yet, and for an option type otherwise.
            if (optionRequiredMessageShow)
            {
                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "class", "blink-text");
                if (string.IsNullOrEmpty(choosenOption))
                    builder.AddContent(39, "Please select one option");
                else
                    builder.AddContent(40, "Please select one option type");
                builder.CloseElement();
            }

            // Holds one category at a time, so the outer loop runs once and the inner loop renders
            // one row per option in that category.
            if (sauceAndCheeseOptions.Any())
            {
                foreach (var item in sauceAndCheeseOptions)
                {
                    foreach (var option in item.Options)
                    {
                        // Standard layout: a radio per option, with a type dropdown that is
                        // visible only under the chosen radio.
                        if (!IsHalfMoonOptionDisplay)
                        {
                            builder.OpenElement(41, "div");
                            builder.AddAttribute(42, "class", "choose-options-box");
                            builder.OpenElement(43, "div");
                            builder.AddAttribute(44, "class", "choose-option-form");
                            builder.OpenElement(45, "div");
                            builder.AddAttribute(46, "class", "custom-control custom-radio form-group");
                            builder.OpenElement(47, "input");
                            builder.AddAttribute(48, "type", "radio");
                            builder.AddAttribute(49, "class", "custom-control-input");
                            builder.AddAttribute(50, "id", option.OptionName);
                            // The name joins category and option name, so no two radios share a
                            // group; the checked state comes from choosenOption each time the
                            // component renders.
                            builder.AddAttribute(51, "name", item.CategoryName + "_" + option.OptionName);
                            builder.AddAttribute(52, "checked", choosenOption == option.OptionId);
                            // The foreach variable is captured per iteration, so each radio's
                            // handler passes its own option's id.
                            builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOptionChange(option.OptionId)));
                            builder.CloseElement();
                            builder.OpenElement(54, "label");
                            builder.AddAttribute(55, "class", "custom-control-label");
                            builder.AddAttribute(56, "for", option.OptionName);
                            builder.AddContent(57, option.OptionName);
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();

                            builder.OpenElement(58, "div");
                            builder.AddAttribute(59, "style", "display:" + (option.OptionId == choosenOption ? "block!important" : "none"));
                            builder.OpenElement(60, "select");
                            // The dropdown's value is the option type text; passing the option
                            // lets SetOptionItem build entries for it.
                            builder.AddAttribute(61, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => OnOptionTypeChange(e, item.CategoryName, item.CategoryId, option)));
                            builder.OpenElement(62, "option");
                            builder.AddAttribute(63, "value", "select");
                            builder.AddContent(64, "---Select---");
                            builder.CloseElement();
                            // A type appears only when the category's flag for it is exactly "1";
                            // AddOptionTypeItem uses three sequence numbers, so these calls are
                            // spaced by three.
                            if (item.Regular == "1") AddOptionTypeItem(builder, 65, "Regular");
                            if (item.Lite == "1") AddOptionTypeItem(builder, 68, "Lite");
                            if (item.Extra == "1") AddOptionTypeItem(builder, 71, "Extra");
                            if (item.Side == "1") AddOptionTypeItem(builder, 74, "Side");
                            if (item.Triple == "1") AddOptionTypeItem(builder, 77, "Triple");
                            if (item.Double == "1") AddOptionTypeItem(builder, 80, "Double");
                            if (item.Normal == "1") AddOptionTypeItem(builder, 83, "Normal");
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                        else
                        {
                            // Half-moon layout: the label, dropdown and image are always shown,
                            // and the chosen option's boxes get the active_opt class.
                            builder.OpenElement(86, "div");
                            builder.AddAttribute(87, "class", "choose-options-box " + (choosenOption == option.OptionId ? "active_opt" : string.Empty));
                            builder.OpenElement(88, "div");
                            builder.AddAttribute(89, "class", "choose-option-form");
                            builder.OpenElement(90, "div");
                            builder.AddAttribute(91, "class", "form-group");
                            builder.OpenElement(92, "label");
                            builder.AddAttribute(93, "for", item.CategoryName + "_" + option.OptionName);
                            builder.AddContent(94, option.OptionName);
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();

                            builder.OpenElement(95, "div");
                            builder.AddAttribute(96, "class", "moon-selection-options " + (choosenOption == option.OptionId ? "active_opt" : string.Empty));
                            builder.OpenElement(97, "select");
                            builder.AddAttribute(98, "id", item.CategoryName + "_" + option.OptionName);
                            builder.AddAttribute(99, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => OnOptionTypeChange(e, item.CategoryName, item.CategoryId, option)));
                            builder.AddAttribute(100, "style", "height:33px !important; line-height: inherit !important");
                            builder.OpenElement(101, "option");
                            builder.AddAttribute(102, "value", "select");
                            builder.AddContent(103, "---Select---");
                            builder.CloseElement();
                            // Same seven types as the standard layout, listed from Normal to
                            // Regular instead of from Regular to Normal.
                            if (item.Normal == "1") AddOptionTypeItem(builder, 104, "Normal");
                            if (item.Lite == "1") AddOptionTypeItem(builder, 107, "Lite");
                            if (item.Extra == "1") AddOptionTypeItem(builder, 110, "Extra");
                            if (item.Side == "1") AddOptionTypeItem(builder, 113, "Side");
                            if (item.Double == "1") AddOptionTypeItem(builder, 116, "Double");
                            if (item.Triple == "1") AddOptionTypeItem(builder, 119, "Triple");
                            if (item.Regular == "1") AddOptionTypeItem(builder, 122, "Regular");
                            builder.CloseElement();

                            builder.OpenElement(125, "ul");
                            builder.AddAttribute(126, "class", "moon-selection");
                            builder.OpenElement(127, "div");
                            builder.AddAttribute(128, "class", "custom-control custom-radio form-group");
                            builder.OpenElement(129, "input");
                            builder.AddAttribute(130, "type", "radio");
                            builder.AddAttribute(131, "class", "custom-control-input");
                            builder.AddAttribute(132, "checked", choosenOption == option.OptionId);
                            builder.AddAttribute(133, "id", option.OptionId + "-fullmoon");
                            builder.AddAttribute(134, "name", option.OptionId + "-fullmoon");
                            builder.CloseElement();
                            builder.OpenElement(135, "label");
                            builder.AddAttribute(136, "class", "custom-control-label");
                            builder.AddAttribute(137, "for", item.CategoryName + "_" + option.OptionName + "-fullmoon");
                            // The image inside the label is the click target that records this
                            // option as chosen, just like the radio in the standard layout.
                            builder.OpenElement(138, "img");
                            builder.AddAttribute(139, "src", "images/full-moon-circle.svg");
                            builder.AddAttribute(140, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOptionChange(option.OptionId)));
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                    }
                }
            }
            builder.CloseElement(); // set-content
            builder.CloseElement(); // set
            builder.CloseElement(); // detail-section
            builder.CloseElement(); // for-pizza-seletion-only
            builder.CloseElement(); // detail-section
            builder.CloseElement(); // product-detail-block
            builder.CloseElement(); // modal-body

            builder.OpenElement(141, "div");
            builder.AddAttribute(142, "class", "modal-footer");
            builder.OpenElement(143, "div");
            builder.AddAttribute(144, "class", "next-btn");
            builder.AddAttribute(145, "style", "margin-left:515px");
            builder.OpenElement(146, "a");
            builder.AddAttribute(147, "href", "javascript:;");
            builder.AddAttribute(148, "class", "btn");
            builder.AddAttribute(149, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSelectClick));
            builder.AddContent(150, "Select");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement(); // modal-footer

            builder.CloseElement(); // modal-content
            builder.CloseElement(); // modal-dialog
            builder.CloseElement(); // modal

            // Rendered after the dialog so the backdrop shows behind it; Show and Hide toggle it
            // together with the modal classes.
            if (showBackdrop)
                builder.AddMarkupContent(151, "<div class=\"modal-backdrop fade show\"></div>");
        }

        /// <summary>
        /// Writes one dropdown option whose value and text are both optionType, using sequence,
        /// sequence+1 and sequence+2, so callers must leave three free numbers per call.
        /// </summary>
        private static void AddOptionTypeItem(RenderTreeBuilder builder, int sequence, string optionType)
        {
            builder.OpenElement(sequence, "option");
            builder.AddAttribute(sequence + 1, "value", optionType);
            builder.AddContent(sequence + 2, optionType);
            builder.CloseElement();
        }

        #endregion render

        #region public method

        /// <summary>
        /// Starts a new session: resets the return model, takes over the category list when it has
        /// items, opens the dialog with the list expanded and the required message hidden, and
        /// forces a render because it is called from outside the component's own events.
        /// </summary>
        public void Show(List<CustomizeMenuOption> optionCategories, CustomizeMenuModel menu)
        {
            sauceAndCheeseSelectionReturnModel = new SauceAndCheeseSelectionReturnModel();
            // With an empty list the previous queue and current category stay as they were, and
            // only the dialog state is reset.
            if (optionCategories.Any())
            {
                optionCategoriesToBePopedUp = optionCategories;
                SetSauceAndCheeseOption();
            }
            show = "show";
            display = "block";
            showBackdrop = true;
            CustomizeMenuModel = menu;
            sauceAccoridan = "active";
            optionRequiredMessageShow = false;
            StateHasChanged();
        }

        /// <summary>
        /// Closes the dialog without clearing the queue, the chosen option or the half entries.
        /// </summary>
        public void Hide()
        {
            show = "";
            display = "none";
            showBackdrop = false;
            StateHasChanged();
        }

        #endregion public method

        #region private method
        /// <summary>
        /// Needs no StateHasChanged, because a handler made with EventCallback.Factory.Create for
        /// this component causes a render after it runs.
        /// </summary>
        public void SauceAccordianOperation()
        {
            if (sauceAccoridan == "active")
                sauceAccoridan = string.Empty;
            else
                sauceAccoridan = "active";
        }

        /// <summary>
        /// Picking an option clears the required message, but the half entries stay as they were
        /// until a type is chosen from a dropdown.
        /// </summary>
        private void OnOptionChange(string optionId)
        {
            choosenOption = optionId;
            if (optionRequiredMessageShow) optionRequiredMessageShow = false;
        }

        /// <summary>
        /// Passes the selected dropdown value as text, for example "Extra" or the placeholder
        /// "select".
        /// </summary>
        private void OnOptionTypeChange(ChangeEventArgs e, string categoryName, string categoryId, CustomizeMenuCategoryOptions option)
        {
            SetOptionItem(e.Value.ToString(), categoryName, categoryId, option);
        }

        /// <summary>
        /// Commits the current category when both half entries exist, then either shows the next
        /// category or closes the dialog and reports back.
        /// </summary>
        private async Task OnSelectClick()
        {
            if (!string.IsNullOrEmpty(halfOnePricingOption.OptionId)
                && !string.IsNullOrEmpty(halfTwoPricingOption.OptionId))
            {
                // Order matters: the modifier and AddOptionItem read halfOnePricingOption and
                // halfTwoPricingOption, so both must run before the halves are reset below, and
                // the return model must record selectedMenuOptionCategory before
                // SetSauceAndCheeseOption replaces it.
                SetSauceAndCheeseModifier(selectedMenuOptionCategory);
                SetSauceAndCheeseSelectionReturnModel();
                AddOptionItem();
                // Fresh empty entries make the next category fail the check above until a type is
                // chosen for it.
                halfOnePricingOption = new Option();
                halfTwoPricingOption = new Option();
                // Categories already shown have been removed from the queue, so this only looks at
                // ones not yet shown; categories with empty option lists do not keep the dialog
                // open.
                if (optionCategoriesToBePopedUp.Any(s => s.CustomizeMenuCategoryOptionsList.Any()))
                {
                    SetSauceAndCheeseOption();
                    choosenOption = string.Empty;
                }
                else
                {
                    Hide();
                    // The menu model is sent first and the return model second, both after Hide
                    // has closed the dialog.
                    await SetMenuModelFromSauceAndCheeseSelection.InvokeAsync(CustomizeMenuModel); // return to menu item selection
                    await SelectSauceAndCheese.InvokeAsync(sauceAndCheeseSelectionReturnModel); // return to menu item selection
                }
            }
            else
            {
                optionRequiredMessageShow = true;
            }
        }

        /// <summary>
        /// Calls itself once for each category with no options at the front of the queue, until it
        /// finds one with options or the queue is empty.
        /// </summary>
        private void SetSauceAndCheeseOption()
        {
            if (optionCategoriesToBePopedUp.Any())
            {
                // The queue is used as a FIFO. The front item is shown and then removed. If a
                // category has an empty option list, it is removed without being shown and the
                // next one is tried.
                selectedMenuOptionCategory = optionCategoriesToBePopedUp.FirstOrDefault()!;
                if (selectedMenuOptionCategory.CustomizeMenuCategoryOptionsList.Any())
                {
                    if (IsHalfMoonOptionDisplay)
                        selectedMenuOptionCategory.CustomizeMenuCategoryOptionsList.ForEach(s => s.HalfMoonSelectedSection = 0);
                    // A new list replaces the old one, so rows from the previous category don't
                    // remain.
                    sauceAndCheeseOptions = new();
                    sauceAndCheeseOptions.Add(SetSauceAndCheeseOptionModel(selectedMenuOptionCategory));
                    optionCategoriesToBePopedUp.Remove(selectedMenuOptionCategory);
                }
                else
                {
                    optionCategoriesToBePopedUp.Remove(selectedMenuOptionCategory);
                    SetSauceAndCheeseOption();
                }
            }
        }

        /// <summary>
        /// Copies the category's name, id and seven type-availability flags, which the renderer
        /// checks against "1", then adds the category's options to the model's Options list.
        /// </summary>
        private SauceAndCheeseOptionModel SetSauceAndCheeseOptionModel(CustomizeMenuOption menuOption)
        {
            var result = new SauceAndCheeseOptionModel
            {
                CategoryName = menuOption.OptionCategoryName,
                CategoryId = menuOption.OptionCategoryId,
                Regular = menuOption.Regular,
                Lite = menuOption.Lite,
                Normal = menuOption.Normal,
                Extra = menuOption.Extra,
                Side = menuOption.Side,
                Double = menuOption.Double,
                Triple = menuOption.Triple
            };
            result.Options.AddRange(menuOption.CustomizeMenuCategoryOptionsList);
            return result;
        }

        /// <summary>
        /// Builds both half entries for the same option and type. For each section, an entry
        /// already in OptionItem with the same category, option and section is updated in place;
        /// otherwise a new entry is built and other options of that category in that section are
        /// cleared first.
        /// </summary>
        private void SetOptionItem(string optionType, string categoryName, string categoryId, CustomizeMenuCategoryOptions option)
        {
            // Example: choosing "Lite" for an option already stored with SectionNumber 1 but not 2
            // updates the stored section-1 entry and creates a new section-2 entry.
            Option? existingPricingOptionHalfOne = OptionItem.Options.Option!.FirstOrDefault(s => s.OptionCategoryId == categoryId
                                                                                               && s.OptionId == option.OptionId
                                                                                               && s.SectionNumber == 1);
            if (existingPricingOptionHalfOne == null)
                halfOnePricingOption = SetOptionItemModel(null, optionType, categoryName, categoryId, option, 1);
            else
                halfOnePricingOption = SetOptionItemModel(existingPricingOptionHalfOne, optionType, string.Empty, string.Empty, null, 0);

            Option? existingPricingOptionHalfTwo = OptionItem.Options.Option!.FirstOrDefault(s => s.OptionCategoryId == categoryId
                                                                                               && s.OptionId == option.OptionId
                                                                                               && s.SectionNumber == 2);
            if (existingPricingOptionHalfTwo == null)
                halfTwoPricingOption = SetOptionItemModel(null, optionType, categoryName, categoryId, option, 2);
            else
                halfTwoPricingOption = SetOptionItemModel(existingPricingOptionHalfTwo, optionType, string.Empty, string.Empty, null, 0);
        }

        /// <summary>
        /// Sets exactly one of the seven type flags to 1 when optionType matches a type name in any
        /// letter case; any other value, such as "select", leaves all seven at 0.
        /// </summary>
        private Option SetOptionItemModel(Option? existingPricingOption,
                                          string optionType,
                                          string categoryName,
                                          string categoryId,
                                          CustomizeMenuCategoryOptions? option,
                                          int section)
        {
            // The existing entry is already in OptionItem's list, so changing it here is enough,
            // and AddOptionItem will not add it again.
            if (existingPricingOption != null)
            {
                existingPricingOption.Normal = optionType.ToLower() == "normal" ? 1 : 0;
                existingPricingOption.Regular = optionType.ToLower() == "regular" ? 1 : 0;
                existingPricingOption.Lite = optionType.ToLower() == "lite" ? 1 : 0;
                existingPricingOption.Extra = optionType.ToLower() == "extra" ? 1 : 0;
                existingPricingOption.Side = optionType.ToLower() == "side" ? 1 : 0;
                existingPricingOption.Double = optionType.ToLower() == "double" ? 1 : 0;
                existingPricingOption.Triple = optionType.ToLower() == "triple" ? 1 : 0;
                return existingPricingOption;
            }
            //existing pricing option is Sauce or Cheese and user selecting option from other type will remove the previous sauce or cheese selection
            RemoveExistingPricingOption(categoryId, option!.OptionId, section);
            return new Option
            {
                OptionName = option.OptionName,
                OptionId = option.OptionId,
                SectionNumber = section,
                OptionCategoryId = categoryId,
                OptionCategoryName = categoryName,
                Normal = optionType.ToLower() == "normal" ? 1 : 0,
                Regular = optionType.ToLower() == "regular" ? 1 : 0,
                Lite = optionType.ToLower() == "lite" ? 1 : 0,
                Extra = optionType.ToLower() == "extra" ? 1 : 0,
                Side = optionType.ToLower() == "side" ? 1 : 0,
                Double = optionType.ToLower() == "double" ? 1 : 0,
                Triple = optionType.ToLower() == "triple" ? 1 : 0,
            };
        }

        /// <summary>
        /// Clears every other option of the same category and section from OptionItem, so the
        /// section ends with one choice for that category.
        /// </summary>
        private void RemoveExistingPricingOption(string categoryId, string optionId, int section)
        {
            // Needs a category in CustomizeMenuModel with this id and section whenever at least
            // one entry matches below, since the lookup result is dereferenced inside the loop.
            var menuCategoriesRemove = CustomizeMenuModel.CustomizeMenuOptions.FirstOrDefault(s => s.OptionCategoryId == categoryId && s.Section == section);
            // ToList takes a snapshot, so removing entries from OptionItem's list inside the loop
            // doesn't break the enumeration.
            foreach (var pricingOption in OptionItem.Options.Option!.Where(s => s.OptionId != optionId && s.OptionCategoryId == categoryId && s.SectionNumber == section).ToList())
            {
                var menuOptionList = menuCategoriesRemove!.CustomizeMenuCategoryOptionsList.Where(s => s.IncludedInItem == "1" && s.Selected).ToList();
                // An entry for an option that is part of the item and currently selected is kept,
                // with all type flags at 0 and Remove set to "1"; any other entry is deleted from
                // the list.
                if (menuOptionList.Any() && menuOptionList.FirstOrDefault(s => s.OptionId == pricingOption.OptionId) != null)
                {
                    pricingOption.Normal = 0;
                    pricingOption.Regular = 0;
                    pricingOption.Lite = 0;
                    pricingOption.Extra = 0;
                    pricingOption.Side = 0;
                    pricingOption.Double = 0;
                    pricingOption.Triple = 0;
                    pricingOption.Remove = "1";
                }
                else
                {
                    OptionItem.Options.Option.Remove(pricingOption);
                }
            }
        }

        /// <summary>
        /// Adds the new half entries to OptionItem; entries SetOptionItem reused are already
        /// present and are skipped, so nothing is added twice.
        /// </summary>
        private void AddOptionItem()
        {
            var existingPricingOptionHalfOne = OptionItem.Options.Option!.FirstOrDefault(s => s.OptionId == halfOnePricingOption.OptionId
                                                                                                && s.SectionNumber == 1);
            if (existingPricingOptionHalfOne == null)
                OptionItem.Options.Option.Add(halfOnePricingOption);

            // Both halves always come from the same option, so looking up the section-2 entry by
            // halfOnePricingOption's id finds the same entry as halfTwoPricingOption's id would.
            var existingPricingOptionHalfTwo = OptionItem.Options.Option!.FirstOrDefault(s => s.OptionId == halfOnePricingOption.OptionId
                                                                                                && s.SectionNumber == 2);
            if (existingPricingOptionHalfTwo == null)
                OptionItem.Options.Option.Add(halfTwoPricingOption);
        }

        /// <summary>
        /// Moves the category's selection to the option named in the section-1 entry and records
        /// its type on both the option and the category.
        /// </summary>
        private void SetSauceAndCheeseModifier(CustomizeMenuOption menuOption)
        {
            // Only the first option marked Selected is cleared, and its SelectedOptionType ends as
            // an empty string.
            var existingOption = menuOption.CustomizeMenuCategoryOptionsList.FirstOrDefault(s => s.Selected);
            if (existingOption != null)
            {
                if (existingOption.IncludedInItem == "1")
                    existingOption.SelectedOptionType = "Remove";
                existingOption.Selected = false;
                existingOption.SelectedOptionType = string.Empty;
            }

            // Matches by option name without regard to case, because the entry may be a reused one
            // whose name came from OptionItem rather than from this list.
            var selectedOption = menuOption.CustomizeMenuCategoryOptionsList.FirstOrDefault(s => s.OptionName.ToLower() == halfOnePricingOption.OptionName.ToLower());
            if (selectedOption != null)
            {
                selectedOption.Selected = true;
                // Takes the first flag set, in the order Normal, Regular, Lite, Extra, Side,
                // Double, Triple; for example, Extra = 1 with all others 0 gives "Extra", and all
                // flags at 0 give an empty string.
                selectedOption.SelectedOptionType = halfOnePricingOption.Normal == 1
                    ? "Normal"
                    : halfOnePricingOption.Regular == 1
                    ? "Regular"
                    : halfOnePricingOption.Lite == 1
                    ? "Lite"
                    : halfOnePricingOption.Extra == 1
                    ? "Extra"
                    : halfOnePricingOption.Side == 1
                    ? "Side"
                    : halfOnePricingOption.Double == 1
                    ? "Double"
                    : halfOnePricingOption.Triple == 1
                    ? "Triple"
                    : string.Empty;
                // The category's SelectedOptions holds the name of the chosen option.
                menuOption.SelectedOptions = selectedOption.OptionName;
            }
        }

        private void SetSauceAndCheeseSelectionReturnModel()
        {
            // Categories build up across the whole queue. Show starts a fresh model for each
            // session.
            sauceAndCheeseSelectionReturnModel.SelectedOptionCategoriesReturnModel.Add(selectedMenuOptionCategory);
            // Stores the OptionItem object itself, so the return model shows every later change
            // made to it during this session.
            sauceAndCheeseSelectionReturnModel.ReturnOptionItem = OptionItem;
        }

        /// <summary>
        /// Builds a new category with the same fields as the given one and Section set to 2; it
        /// passes the same options list rather than building a new one.
        /// </summary>
        private CustomizeMenuOption SetSauceOrCheeseSelectionReturnModelForHalf2(CustomizeMenuOption menuOption)
        {
            return new CustomizeMenuOption
            {
                MenuItemId = menuOption.MenuItemId,
                OptionCategoryId = menuOption.OptionCategoryId,
                OptionCategoryName = menuOption.OptionCategoryName,
                DisplayOptionCategoryName = menuOption.DisplayOptionCategoryName,
                MinNumOfOptions = menuOption.MinNumOfOptions,
                MaxNumOfOptions = menuOption.MaxNumOfOptions,
                Remove = menuOption.Remove,
                Regular = menuOption.Regular,
                Lite = menuOption.Lite,
                Normal = menuOption.Normal,
                Extra = menuOption.Extra,
                Side = menuOption.Side,
                Double = menuOption.Double,
                Triple = menuOption.Triple,
                TypeOFOption = menuOption.TypeOFOption,
                SelectedOptions = menuOption.SelectedOptions,
                Section = 2,
                IsShow = menuOption.IsShow,
                CustomizeMenuCategoryOptionsList = menuOption.CustomizeMenuCategoryOptionsList
            };
        }
        #endregion
    }
}
