/*
 * Turns a downloaded menu definition into the view models a customizing screen edits, and answers
 * related questions about availability, pickup or delivery times, instructions and validation.
 * BuildMenuModel is the main entry: it copies item and category data, then calls
 * SetMenuItemAttributes, SetMenuItemPrices and GetMenuOptions, which descends through
 * PrepareMenuOptionModel, GetMenuOptionModel, CreateMenuOptionModel and CreateMenuCategoryOptions
 * to build one option entry per choosable slot. The validation methods later read the same
 * CustomizeMenuModel after the user has changed its Selected flags. Menu and category data come
 * either straight from the API through the named HttpClient or, for availability checks, from
 * copies already held in browser local storage.
 */
using Item = MIREVIO.Model.Models.Menu.Item;
using Blazored.LocalStorage;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Service.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using MIREVIO.Model.Models.MenuCategoryItem;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.ProcessTime;
using MIREVIO.Model.Models.Promotions;
using Newtonsoft.Json;

namespace MIREVIO.Services
{
    /// <summary>
    /// Holds no per-order state: every method works only on the arguments passed in, plus the
    /// injected HTTP client and local storage.
    /// </summary>
    public class MenuService : IMenuService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageService _localStorage;
        public MenuService(IHttpClientFactory httpClientFactory
            , ILocalStorageService localStorage)
        {
            // Relative paths such as "api/Menu/GetMenu" below resolve against the base address
            // registered for the "balzorapi" client.
            _httpClient = httpClientFactory.CreateClient("balzorapi");
            _localStorage = localStorage;
        }

        /// <summary>
        /// Returns null when the item id is not in MenuItems, when its ParentId matches no
        /// category, or when any step throws (the exception is written to the console). For a
        /// half-and-half pizza, halfAndHalfPizzaItemId supplies the options for both halves, while
        /// the model's own id and name stay those of menuItemId.
        /// </summary>
        public CustomizeMenuModel BuildMenuModel(MenuSetup menuSetup, string menuItemId, bool isHalfAndHalf,
            string halfAndHalfPizzaItemId, string couponOrRewardDispSize, string itemNumber = null)
        {
            try
            {
                var menuItem = menuSetup.MenuItems.Item.FirstOrDefault(s => s.MenuItemId == menuItemId);
                if (menuItem != null)
                {
                    var menuCategory = menuSetup.MenuConfig.Category.FirstOrDefault(s => s.MenuCategoryId == menuItem.ParentId);
                    if (menuCategory != null)
                    {
                        var menuModel = new CustomizeMenuModel();
                        // ItemNumber is left at its default unless a non-empty value is passed, so
                        // callers can tell a fresh item from one being re-edited.
                        if(!string.IsNullOrEmpty(itemNumber))
                        {
                            menuModel.ItemNumber = itemNumber;
                        }
                        menuModel.MenuCategoryId = menuCategory.MenuCategoryId;
                        menuModel.MenuCategoryName = menuCategory.MenuCategoryName;
                        menuModel.MenuItemId = menuItem.MenuItemId;
                        menuModel.ItemName = menuItem.ItemName;
                        menuModel.MenuType = menuCategory.MenuType;
                        menuModel.Warning = menuItem.Warning;
                        menuModel.ImageFile = menuItem.ImageFile;
                        menuModel.TextFile = menuItem.TextFile;

                        // Only categories with pizza attributes carry section, base, sauce and
                        // cheese settings; for others these fields keep their defaults, and
                        // AllowSauceCheeseBySection keeps its default too.
                        if (menuCategory.PizzaAttributes != null)
                        {
                            menuModel.NumOfSections = menuCategory.PizzaAttributes.NumOfSections;
                            menuModel.PizzaBaseId = menuCategory.PizzaAttributes.PizzaBaseId;
                            menuModel.SauceCheeseBySection = menuCategory.PizzaAttributes.SauceCheeseBySection;
                            menuModel.CheeseCatId = menuCategory.PizzaAttributes.CheeseCatId;
                            menuModel.SauceCatId = menuCategory.PizzaAttributes.SauceCatId;

                            // Any value other than the exact text "Not Allowed" lets sauce and
                            // cheese vary per section, including an empty or null setting.
                            menuModel.AllowSauceCheeseBySection = menuCategory.PizzaAttributes.SauceCheeseBySection == "Not Allowed" ? false : true;
                        }
                        
                        menuModel.Instructions = GetItemInstructions(menuSetup, menuModel.MenuItemId);

                        menuModel.IsHalfAndHalfPizza = isHalfAndHalf;
                        // A half-and-half pizza is modelled as two sections, 1 and 2; everything
                        // else has a single section 1.
                        menuModel.ItemSections = isHalfAndHalf ? 2 : 1;

                        if (isHalfAndHalf)
                        {
                            var halfAndHalfMenuItem = menuSetup.MenuItems.Item.FirstOrDefault(s => s.MenuItemId == halfAndHalfPizzaItemId);
                            // Both halves start out as the same chosen item; if the id is not
                            // found the half fields stay unset but two sections are still built.
                            if (halfAndHalfMenuItem != null)
                            {
                                menuModel.HalfOneSelectedItemId = halfAndHalfPizzaItemId;
                                menuModel.HalfTwoSelectedItemId = halfAndHalfPizzaItemId;
                                menuModel.HalfOneSelectedItemName = halfAndHalfMenuItem.ItemName;
                                menuModel.HalfTwoSelectedItemName = halfAndHalfMenuItem.ItemName;
                            }
                        }

                        menuModel.MenuItemAttributes = SetMenuItemAttributes(menuItem, couponOrRewardDispSize);
                        menuModel.Prices = SetMenuItemPrices(menuItem.ItemPrices);

                        // Option entries are built once per section and appended to the same list,
                        // so a half-and-half pizza holds every option category twice, told apart
                        // by the Section value 1 or 2.
                        for(int section = 1; section <= menuModel.ItemSections; section++)
                        {
                            menuModel.CustomizeMenuOptions.AddRange(GetMenuOptions(isHalfAndHalf ? halfAndHalfPizzaItemId :  menuModel.MenuItemId, menuSetup, section, isHalfAndHalf, menuModel.AllowSauceCheeseBySection));
                        }

                        return menuModel;
                    }

                }
                return null;

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }
        /// <summary>
        /// Splits the ";;"-separated size and crust strings into numbered choices and preselects
        /// one size and one crust. Example: AvailableDisplaySizes "Small ;; Large" and
        /// AvailableDisplayCrusts "Thin" give sizes {1,"Small"} and {2,"Large"}, crust {1,"Thin"},
        /// with Small and Thin selected and SelectedSizeCrust "Small - Thin".
        /// </summary>
        public MenuItemAttributes SetMenuItemAttributes(Item menuItem, string couponOrRewardDispSize)
        {
            var menuItemAttributes = new MenuItemAttributes();
            if (menuItem.Attributes != null)
            {
                List<string> availableDisplaySizes = !string.IsNullOrEmpty(menuItem.Attributes.AvailableDisplaySizes)
                    ? menuItem.Attributes.AvailableDisplaySizes.Split(";;").ToList()
                    : new List<string>();
                List<string> availableSizes = !string.IsNullOrEmpty(menuItem.Attributes.AvailableSizes)
                    ? menuItem.Attributes.AvailableSizes.Split(";;").ToList()
                    : new List<string>();
                List<string> availableCrusts = !string.IsNullOrEmpty(menuItem.Attributes.AvailableCrusts)
                    ? menuItem.Attributes.AvailableCrusts.Split(";;").ToList()
                    : new List<string>();
                List<string> availableDisplayCrusts = !string.IsNullOrEmpty(menuItem.Attributes.AvailableDisplayCrusts)
                    ? menuItem.Attributes.AvailableDisplayCrusts.Split(";;").ToList()
                    : new List<string>();

                // Values are 1-based positions within each list, and the counter restarts for
                // every list, so equal Values in different lists do not refer to the same thing.
                var index = 1;
                foreach (var availableDisplaySize in availableDisplaySizes)
                {
                    AvailableDisplaySize displaySize = new AvailableDisplaySize();
                    displaySize.Value = index;
                    // Spaces around each ";;" piece are removed, which the coupon match further
                    // down relies on because it compares Text exactly.
                    displaySize.Text = availableDisplaySize.TrimStart().TrimEnd();
                    menuItemAttributes.AvailableDisplaySizes.Add(displaySize);
                    index++;
                }
                index = 1;
                foreach (var availableSize in availableSizes)
                {
                    AvailableSize size = new AvailableSize();
                    size.Value = index;
                    size.Text = availableSize.TrimStart().TrimEnd();
                    menuItemAttributes.AvailableSizes.Add(size);
                    index++;
                }
                index = 1;
                foreach (var availableDisplayCrust in availableDisplayCrusts)
                {
                    AvailableDisplayCrust displayCrust = new AvailableDisplayCrust();
                    displayCrust.Value = index;
                    displayCrust.Text = availableDisplayCrust.TrimStart().TrimEnd();
                    menuItemAttributes.AvailableDisplayCrusts.Add(displayCrust);
                    index++;
                }
                index = 1;
                foreach (var availableCrust in availableCrusts)
                {
                    AvailableCrust crust = new AvailableCrust();
                    crust.Value = index;
                    crust.Text = availableCrust.TrimStart().TrimEnd();
                    menuItemAttributes.AvailableCrusts.Add(crust);
                    index++;
                }
                index = 1;
            }
            // A coupon or reward size takes priority over the default first size; if it matches no
            // display size text exactly, no size is selected and SelectedSizeCrust stays unset.
            if (!string.IsNullOrEmpty(couponOrRewardDispSize))
            {
                var availableDispSize = menuItemAttributes.AvailableDisplaySizes.FirstOrDefault(s => s.Text == couponOrRewardDispSize);
                if (availableDispSize != null)
                {
                    availableDispSize.Selected = true;
                    menuItemAttributes.SelectedSizeCrust = availableDispSize.Text;
                }
            }
            else if (menuItemAttributes.AvailableDisplaySizes.Any())
            {
                menuItemAttributes.AvailableDisplaySizes.FirstOrDefault().Selected = true;
                menuItemAttributes.SelectedSizeCrust = menuItemAttributes.AvailableDisplaySizes[0].Text;
            }

            // The first display crust is always preselected when any exist; when no size was
            // chosen the null SelectedSizeCrust concatenates as empty, giving " - Thin" in the
            // example above.
            if (menuItemAttributes.AvailableDisplayCrusts.Any())
            {
                menuItemAttributes.AvailableDisplayCrusts.FirstOrDefault().Selected = true;
                menuItemAttributes.SelectedSizeCrust = menuItemAttributes.SelectedSizeCrust + " - " + menuItemAttributes.AvailableDisplayCrusts[0].Text;
            }

            return menuItemAttributes;
        }

        /// <summary>
        /// Produces a flat price list from the menu's price data, which holds either one price or a
        /// list of prices. A single ItemPrice wins when present; otherwise each OriginalItemPrices
        /// entry is copied in order. Null input or no prices gives an empty list, never null.
        /// </summary>
        public List<Prices> SetMenuItemPrices(ItemPrices ItemPrices)
        {
            var prices = new List<Prices>();
            if (ItemPrices != null)
            {
                if (ItemPrices.ItemPrice != null)
                {
                    Prices price = new Prices();
                    price.Size = ItemPrices.ItemPrice.Size;
                    price.Value = ItemPrices.ItemPrice.Value;
                    price.OrderType = ItemPrices.ItemPrice.OrderType;
                    price.Points = ItemPrices.ItemPrice.Points;
                    price.Crust = ItemPrices.ItemPrice.Crust;
                    prices.Add(price);
                }
                else if (ItemPrices.OriginalItemPrices != null && ItemPrices.OriginalItemPrices.Count() > 0)
                {
                    foreach (var itemPrice in ItemPrices.OriginalItemPrices)
                    {
                        Prices price = new Prices();
                        price.Size = itemPrice.Size;
                        price.Value = itemPrice.Value;
                        price.OrderType = itemPrice.OrderType;
                        price.Points = itemPrice.Points;
                        price.Crust = itemPrice.Crust;
                        prices.Add(price);
                    }
                }
            }
            return prices;
        }

        /// <summary>
        /// Finds the item by id and collects the option entries for every option category attached
        /// to it, whether the item holds one category or a list of them. The result is empty when
        /// neither is present.
        /// </summary>
        public List<CustomizeMenuOption> GetMenuOptions(string menuItemId, MenuSetup menuSetup, int section, bool isHalfAndHalf, bool allowSauceCheeseBySection)
        {
            var menuItem = menuSetup.MenuItems.Item.FirstOrDefault(s => s.MenuItemId == menuItemId);
            List<CustomizeMenuOption> menuOptions = new List<CustomizeMenuOption>();
            if (menuItem?.OriginalOptionCategory != null)
            {
                menuOptions = PrepareMenuOptionModel(isHalfAndHalf, allowSauceCheeseBySection, menuItem.OriginalOptionCategory, menuItem.MenuItemId, menuSetup, section);
            }
            else if (menuItem.OriginalOptionCategories != null && menuItem.OriginalOptionCategories.Count() > 0)
            {
                foreach (var optionCategories in menuItem.OriginalOptionCategories)
                {
                    var options = PrepareMenuOptionModel(isHalfAndHalf, allowSauceCheeseBySection, optionCategories, menuItem.MenuItemId, menuSetup, section);
                    menuOptions.AddRange(options);
                }
            }
            return menuOptions;


        }

        /// <summary>
        /// Expands one option-category group into option entries, handling either a single category
        /// or a list of categories inside it. When a half-and-half pizza does not allow sauce and
        /// cheese by section, single-selection categories are hidden afterwards, so the shared
        /// choice is made only through the whole-pizza defaults.
        /// </summary>
        public List<CustomizeMenuOption> PrepareMenuOptionModel(bool isHalfAndHalf, bool allowSauceCheeseBySection,
            OptionCategories optionCategories, string menuItemId, MenuSetup menuSetup, int section)
        {
            var menuOptions = new List<CustomizeMenuOption>();
            if (optionCategories?.OriginalOptionCategory != null)
            {
                menuOptions.AddRange(GetMenuOptionModel(optionCategories.OriginalOptionCategory, menuItemId, menuSetup, section));
            }
            else if (optionCategories.OriginalOptionCategories != null)
            {
                foreach (var optionCategory in optionCategories?.OriginalOptionCategories)
                {
                    menuOptions.AddRange(GetMenuOptionModel(optionCategory, menuItemId, menuSetup, section));
                }
            }


            if (isHalfAndHalf && !allowSauceCheeseBySection)
            {
                SetShowOptionCategory(menuOptions);
            }


            return menuOptions;
        }

        /// <summary>
        /// Builds the option entries for one category by finding the item's choices in MenuOptions
        /// and matching them on OptionCategoryId. One entry is created per allowed selection slot:
        /// MaxNumOfOptions empty or "1" gives one entry, "3" gives three, "0" gives none, and a
        /// non-numeric value makes Convert.ToInt32 throw a FormatException. Returns an empty list
        /// when the item has no entry in MenuOptions or no category matches.
        /// </summary>
        public List<CustomizeMenuOption> GetMenuOptionModel(OptionCategory optionCategory, string menuItemId, MenuSetup menuSetup, int section)
        {
            var menuOptions = new List<CustomizeMenuOption>();
            var menuOptionsItem = menuSetup.MenuOptions.MenuItem.FirstOrDefault(s => s.MenuItemId == menuItemId);
            if (menuOptionsItem != null)
            {
                // Each slot gets its own freshly built copies of the choices, so selecting a
                // choice in one slot does not mark it in another.
                if (menuOptionsItem.OriginalOptionCategory != null)
                {
                    if (menuOptionsItem.OriginalOptionCategory.OptionCategoryId == optionCategory.OptionCategoryId)
                    {
                        var numberOfOptions = string.IsNullOrEmpty(optionCategory.MaxNumOfOptions) || optionCategory.MaxNumOfOptions == "1"
                           ? 1 : Convert.ToInt32(optionCategory.MaxNumOfOptions);

                        foreach (var numberOfOptionCategory in Enumerable.Range(1, Convert.ToInt32(numberOfOptions)))
                        {
                            var menuOption = CreateMenuOptionModel(optionCategory, menuItemId, numberOfOptionCategory, section);

                            if (menuOptionsItem.OriginalOptionCategory.OriginalOption != null)
                            {
                                menuOption.CustomizeMenuCategoryOptionsList.Add(CreateMenuCategoryOptions(menuOptionsItem.OriginalOptionCategory.OriginalOption));
                                // Sorting by Selected descending puts choices already included in
                                // the item ahead of the rest; OrderByDescending is stable, so the
                                // menu order is kept within each group.
                                menuOption.CustomizeMenuCategoryOptionsList = menuOption.CustomizeMenuCategoryOptionsList
                                                                    .OrderByDescending(s => s.Selected).ToList();
                            }
                            else if (menuOptionsItem.OriginalOptionCategory.OriginalOptions != null)
                            {
                                foreach (var option in menuOptionsItem.OriginalOptionCategory.OriginalOptions)
                                {
                                    menuOption.CustomizeMenuCategoryOptionsList.Add(CreateMenuCategoryOptions(option));
                                    menuOption.CustomizeMenuCategoryOptionsList = menuOption.CustomizeMenuCategoryOptionsList
                                                                        .OrderByDescending(s => s.Selected).ToList();
                                }
                            }
                            // SelectedOptions starts as the names of choices included by default,
                            // joined as built by GetSelectedOptions.
                            menuOption.SelectedOptions = GetSelectedOptions(menuOption);
                            menuOptions.Add(menuOption);
                        }
                    }
                }
                else if (menuOptionsItem.OriginalOptionCategories != null)
                {
                    // Several entries of the item's category list may share the category id; each
                    // match produces its own set of slots.
                    foreach (var originalOptionCategory in menuOptionsItem.OriginalOptionCategories.Where(s => s.OptionCategoryId == optionCategory.OptionCategoryId).ToList())
                    {
                        var numberOfOptions = string.IsNullOrEmpty(optionCategory.MaxNumOfOptions) || optionCategory.MaxNumOfOptions == "1"
                            ? 1 : Convert.ToInt32(optionCategory.MaxNumOfOptions);

                        foreach (var numberOfOptionCategory in Enumerable.Range(1, Convert.ToInt32(numberOfOptions)))
                        {
                            var menuOption = CreateMenuOptionModel(optionCategory, menuItemId, numberOfOptionCategory, section);
                            if (originalOptionCategory.OriginalOption != null)
                            {
                                menuOption.CustomizeMenuCategoryOptionsList.Add(CreateMenuCategoryOptions(originalOptionCategory.OriginalOption));
                                menuOption.CustomizeMenuCategoryOptionsList = menuOption.CustomizeMenuCategoryOptionsList
                                                                    .OrderByDescending(s => s.Selected).ToList();
                            }
                            else if (originalOptionCategory.OriginalOptions != null)
                            {
                                foreach (var orgOption in originalOptionCategory.OriginalOptions)
                                {
                                    menuOption.CustomizeMenuCategoryOptionsList.Add(CreateMenuCategoryOptions(orgOption));
                                    menuOption.CustomizeMenuCategoryOptionsList = menuOption.CustomizeMenuCategoryOptionsList
                                                                        .OrderByDescending(s => s.Selected).ToList();
                                }
                            }
                            menuOption.SelectedOptions = GetSelectedOptions(menuOption);
                            menuOptions.Add(menuOption);
                        }
                    }
                }
            }
            
            return menuOptions;
        }

        /// <summary>
        /// Copies the category rules into a new option entry for one slot and section. The display
        /// name carries the slot number only when more than one slot is allowed, e.g. "Toppings -
        /// (2)" for the second of three. TypeOfOption must not be null, since it is lowercased
        /// without a check.
        /// </summary>
        public CustomizeMenuOption CreateMenuOptionModel(OptionCategory optionCategory, string menuItemId, int numberOfOptionCategory, int section)
        {
            var menuOption = new CustomizeMenuOption();
            menuOption.OptionCategoryId = optionCategory.OptionCategoryId;
            menuOption.OptionCategoryName = optionCategory.OptionCategoryName;
            if (string.IsNullOrEmpty(optionCategory.MaxNumOfOptions) || optionCategory.MaxNumOfOptions == "1")
            {
                menuOption.DisplayOptionCategoryName = optionCategory.OptionCategoryName;
            }
            else
            {
                menuOption.DisplayOptionCategoryName = optionCategory.OptionCategoryName + " - (" + numberOfOptionCategory.ToString() + ")";
            }
            menuOption.MenuItemId = menuItemId;
            menuOption.MinNumOfOptions = optionCategory.MinNumOfOptions;
            menuOption.MaxNumOfOptions = optionCategory.MaxNumOfOptions;
            menuOption.Remove = optionCategory.Remove;
            menuOption.Regular = optionCategory.Regular;
            menuOption.Lite = optionCategory.Lite;
            menuOption.Normal = optionCategory.Normal;
            menuOption.Extra = optionCategory.Extra;
            menuOption.Side = optionCategory.Side;
            menuOption.Double = optionCategory.Double;
            menuOption.Triple = optionCategory.Triple;
            menuOption.TypeOFOption = optionCategory.TypeOfOption;
            // The comparison ignores case; "Single Selection" gets order number 1 and every other
            // option type gets 2.
            if (menuOption.TypeOFOption.ToLower() == "single selection")
            {
                menuOption.TypeOFOptionOrderNumber = 1;
            }
            else
            {
                menuOption.TypeOFOptionOrderNumber = 2;
            }
            menuOption.Section = section;
            return menuOption;
        }

        /// <summary>
        /// Turns one menu choice into a selectable entry. A choice whose IncludedInItem is exactly
        /// "1" starts selected with the "Normal" amount; any other value leaves it unselected with
        /// no amount.
        /// </summary>
        public CustomizeMenuCategoryOptions CreateMenuCategoryOptions(Option option)
        {
            var customizeMenuCategoryOptions = new CustomizeMenuCategoryOptions();
            customizeMenuCategoryOptions.OptionId = option.OptionId;
            customizeMenuCategoryOptions.OptionName = option.OptionName;
            customizeMenuCategoryOptions.OptionMenuItemId = option.OptionMenuItemId;
            customizeMenuCategoryOptions.IncludedInItem = option.IncludedInItem;
            if (option.IncludedInItem == "1")
            {
                customizeMenuCategoryOptions.Selected = true;
                customizeMenuCategoryOptions.SelectedOptionType = "Normal";
            }
            customizeMenuCategoryOptions.DisplayOrder = option.OptionDisplayOrder;
            return customizeMenuCategoryOptions;
        }

        /// <summary>
        /// Joins the names of the selected choices in list order with "; ", e.g. "Mozzarella;
        /// Basil"; returns an empty string when nothing is selected.
        /// </summary>
        public string GetSelectedOptions(CustomizeMenuOption menuOption)
        {
            string selectedOptions = string.Empty;
            var menuOptionModel = menuOption.CustomizeMenuCategoryOptionsList.Where(s => s.Selected).ToList();
            if (menuOptionModel.Count() > 0)
            {
                selectedOptions = string.Join("; ", menuOptionModel.Select(s => s.OptionName).ToList());
            }
            return selectedOptions;
        }

        /// <summary>
        /// Turns off IsShow for every single-selection category, matched ignoring case; other
        /// categories keep whatever IsShow they already have.
        /// </summary>
        private void SetShowOptionCategory(List<CustomizeMenuOption> menuOptions)
        {
            if (menuOptions.Any())
            {
                foreach (var menuOption in menuOptions)
                {
                    if (menuOption.TypeOFOption.ToLower() == "single selection")
                    {
                        menuOption.IsShow = false;
                    }
                }
            }
        }

        /// <summary>
        /// Lists the selectable order times for a date in 15-minute steps, formatted "hh:mm tt",
        /// for delivery or non-delivery hours of that weekday. Returns null when no schedule entry
        /// matches the weekday or its range does not split into two parts on "-". Example: hours
        /// "11:00-02:00" for a future date give "11:00 AM" through "11:45 PM", then "12:15 AM"
        /// through "02:00 AM".
        /// </summary>
        public List<string> GetAllWorkingTimes(DateTime date, OperationSetup operationSetup,
            CustomerOrder customerOrder, ProcessTimes processTime)
        {
            var setTime = true;
            var setBreakTime = string.Empty;
            var workingTimes = new List<string>();
            var startTimeEndTime = new string[2];

            DateTime storeDate = DateTime.Now;
            // True when the processing data's current date equals its business date and that
            // business date is later than the last business date.
            bool isNextBusinessDay = processTime.CurrentDate == processTime.CurrentBusinessDate && Convert.ToDateTime(processTime.CurrentBusinessDate) > Convert.ToDateTime(processTime.LastBusinessDate);
            // && binds tighter than ||, so the passed date is used either when the business date
            // is set and isNextBusinessDay holds, or whenever the date is after today; otherwise
            // the schedule for today's weekday is used.
            if (!String.IsNullOrWhiteSpace(processTime.CurrentBusinessDate) && isNextBusinessDay || date.Date > DateTime.Now.Date)
            {
                storeDate = date;
            }
            // Weekdays are matched on their first three letters ignoring case, e.g. a Monday
            // matches a schedule Day of "Mon" or "MON".
            var dayOfWeek = operationSetup.Schedule.DayOfWeek.FirstOrDefault(s => s.Day.ToLower() == storeDate.DayOfWeek.ToString().Substring(0, 3).ToLower());
            if (dayOfWeek != null)
            {
                if (customerOrder.OrderType == "Delivery")
                {
                    // Delivery orders use the Deliv1 range and every other order type uses Hours;
                    // a missing range leaves null, which the check below turns into a null result.
                    startTimeEndTime = dayOfWeek?.Deliv1?.Split("-");
                }
                else
                {
                    startTimeEndTime = dayOfWeek?.Hours?.Split("-");
                }
            }

            // The array starts as two nulls, so both parts must have been filled in from the
            // schedule before any times are produced.
            if(startTimeEndTime != null && startTimeEndTime.Where(t => t != null).Count() > 1)
            {
                // A closing time of "24:00" is moved to "23:59", which keeps it parseable and on
                // the same day; in this case no overnight check is made.
                if(startTimeEndTime[1] == "24:00")
                {
                    startTimeEndTime[1] = "23:59";
                }
                else
                {
                    TimeSpan timeSpan1 = TimeSpan.Parse(startTimeEndTime[0]);
                    TimeSpan timeSpan2 = TimeSpan.Parse(startTimeEndTime[1]);
                    // An end earlier than the start, such as 11:00-02:00, is an overnight range:
                    // the day is cut at 23:59 and the hours after midnight are kept in
                    // setBreakTime for the second loop.
                    if (timeSpan1 > timeSpan2)
                    {
                        setBreakTime = startTimeEndTime[1];
                        startTimeEndTime[1] = "23:59";
                    }
                }
                // Parsing a bare time gives that time on today's date, so opening, closing and
                // break times are all compared on the same calendar day.
                var closingTime = DateTime.Parse(startTimeEndTime[1]);
                DateTime? openingTime = null;
                // CurrentBusinessDate must be in "yyyy-MM-dd" form; ParseExact throws on anything
                // else, including null.
                var currentBusinessDate = DateTime.ParseExact(processTime.CurrentBusinessDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                // On the current business date the first slot comes from the later-order time
                // rather than the schedule start; if that time is blank, openingTime stays null
                // and only overnight slots, if any, are listed.
                if (currentBusinessDate.Date == date.Date)
                {
                    if (customerOrder.OrderType == "Delivery")
                    {
                        if (!string.IsNullOrWhiteSpace(processTime.LaterDelivTime))
                        {
                            openingTime = DateTime.Parse(processTime.LaterDelivTime);
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrWhiteSpace(processTime.LaterTime))
                        {
                            openingTime = DateTime.Parse(processTime.LaterTime);
                        }
                    }
                }
                else
                {
                    openingTime = DateTime.Parse(startTimeEndTime[0]);
                }

                if (openingTime != null)
                {
                    // The first slot is added once through setTime; after that each 15-minute step
                    // is added only if it does not pass closing. Example: 10:00 to 10:40 gives
                    // 10:00 AM, 10:15 AM and 10:30 AM, then stops once 10:45 passes.
                    while (openingTime < closingTime)
                    {
                        if (setTime)
                        {
                            workingTimes.Add(openingTime.Value.ToString("hh:mm tt"));
                            setTime = false;
                        }
                        var time = openingTime.Value.AddMinutes(15);
                        if (time <= closingTime)
                        {
                            workingTimes.Add(time.ToString("hh:mm tt"));
                        }
                        openingTime = time;
                    }
                }

                // The after-midnight part starts at 00:15, not 00:00, and runs up to and including
                // the break end, e.g. "02:00" adds 12:15 AM through 02:00 AM.
                if (!string.IsNullOrWhiteSpace(setBreakTime))
                {
                    var startTime = DateTime.Parse("00:00");
                    var endTime = DateTime.Parse(setBreakTime);
                    while (startTime < endTime)
                    {
                        var time = startTime.AddMinutes(15);
                        if (time <= closingTime)
                        {
                            workingTimes.Add(time.ToString("hh:mm tt"));
                        }
                        startTime = time;
                    }
                }
                return workingTimes;
            }
            return null;
        }

        /// <summary>
        /// Downloads the full menu as JSON and deserializes it with Newtonsoft.Json; an empty body
        /// gives null. GetStringAsync throws HttpRequestException on a non-success status, so
        /// callers see an exception rather than null for server errors.
        /// </summary>
        public async Task<MenuSetup> GetMenu()
        {
            var response = await _httpClient.GetStringAsync("api/Menu/GetMenu");
            if (!string.IsNullOrEmpty(response))
            {
                return JsonConvert.DeserializeObject<MenuSetup>(response);
            }
            return null;
        }

        /// <summary>
        /// Same pattern as GetMenu for the category list with its per-order-type availability.
        /// </summary>
        public async Task<MenuCategorySetup> GetMenuCategoryItems()
        {
            var response = await _httpClient.GetStringAsync("api/Menu/GetMenuCategoryItems");
            if (!string.IsNullOrEmpty(response))
            {
                return JsonConvert.DeserializeObject<MenuCategorySetup>(response);
            }
            return null;
        }

        /// <summary>
        /// Unlike the two calls above, only a null body is turned into null here; an empty body is
        /// passed on to the deserializer.
        /// </summary>
        public async Task<MenuExclusions> NotAvailableMenuItems()
        {
            var response = await _httpClient.GetStringAsync("api/Menu/NotAvailableMenuItems");
            if (response != null)
            {
                return JsonConvert.DeserializeObject<MenuExclusions>(response);
            }
            return null;
        }

        /// <summary>
        /// Decides whether an item can be ordered for an order type, using cached data rather than
        /// the API. Blank order type or item id gives false at once. When category data is cached,
        /// the answer comes only from the category's availability, and menuCategoryId must match;
        /// when it is not cached, the answer comes from the item's own price entries in the cached
        /// full menu.
        /// </summary>
        public async Task<bool> IsItemAvailForOrderType(string orderType, string menuCategoryId, string MenuItemId)
        {
            bool isItemAvailSelectedOrderType = false;
            if (string.IsNullOrWhiteSpace(orderType) || string.IsNullOrWhiteSpace(MenuItemId))
            {
                return isItemAvailSelectedOrderType;
            }

            // The category check compares the order type ignoring case; "hotel" is answered by the
            // Delivery availability, and any other order type stays false. An availability field
            // counts as available whenever it is non-empty, whatever its text.
            var menuCatItems = await _localStorage.GetItemAsync<MenuCategorySetup>("AllMenuCategoryData");
            if (menuCatItems != null)
            {
                var category = menuCatItems.Category.FirstOrDefault(c => c.MenuCategoryId == menuCategoryId);
                if (category != null && category.Availability != null)
                {
                    if (orderType.ToLower() == "dinein" && !string.IsNullOrEmpty(category.Availability.DineIn))
                    {
                        isItemAvailSelectedOrderType = true;
                    }
                    else if (orderType.ToLower() == "takeout" && !string.IsNullOrEmpty(category.Availability.TakeOut))
                    {
                        isItemAvailSelectedOrderType = true;
                    }
                    else if (orderType.ToLower() == "curbside" && !string.IsNullOrEmpty(category.Availability.Curbside))
                    {
                        isItemAvailSelectedOrderType = true;
                    }
                    else if (orderType.ToLower() == "delivery" || orderType.ToLower() == "hotel")
                    {
                        if (!string.IsNullOrEmpty(category.Availability.Delivery))
                        {
                            isItemAvailSelectedOrderType = true;
                        }
                    }
                }
            }

            // This fallback runs only when no category data is cached; it expects "AllMenuData" to
            // be present in local storage.
            if (menuCatItems == null)
            {
                var menu = await _localStorage.GetItemAsync<MenuSetup>("AllMenuData");
                var menuItemExist = menu.MenuItems.Item.FirstOrDefault(s => s.MenuItemId == MenuItemId);

                isItemAvailSelectedOrderType = CheckItemAvailForSelectedOrderType(menuItemExist, orderType);

                // A curbside item with no curbside price still counts as available when it has a
                // TakeOut price; this test matches "Curbside" with exact case.
                if (orderType == "Curbside" && !isItemAvailSelectedOrderType)
                {
                    isItemAvailSelectedOrderType = CheckItemAvailForSelectedOrderType(menuItemExist, "TakeOut");
                }
            }
            return isItemAvailSelectedOrderType;
        }

        /// <summary>
        /// True when the item's single price, or any of its listed prices, carries exactly this
        /// order type; the comparison is case-sensitive, so "takeout" does not match "TakeOut". A
        /// missing item or missing prices gives false.
        /// </summary>
        private bool CheckItemAvailForSelectedOrderType(Item menuItemExist, string orderType)
        {
            bool isItemAvailSelectedOrderType = false;
            if (menuItemExist != null && menuItemExist.ItemPrices != null)
            {
                if (menuItemExist.ItemPrices.ItemPrice != null)
                {
                    isItemAvailSelectedOrderType = menuItemExist.ItemPrices.ItemPrice.OrderType == orderType;
                }
                else
                {
                    isItemAvailSelectedOrderType = menuItemExist.ItemPrices.OriginalItemPrices.Any(x => x.OrderType == orderType);
                }
            }
            return isItemAvailSelectedOrderType;
        }

        /// <summary>
        /// Collects the item's instructions, trimmed, with list entries first and the single
        /// ItemInstruction last. Returns an empty list when the item has no instructions; the item
        /// id is expected to exist in MenuItems.
        /// </summary>
        public List<string> GetItemInstructions(MenuSetup menuSetup, string menuItemId)
        {
            List<string> itemInstructions = new List<string>();
            var menuItem = menuSetup.MenuItems.Item.FirstOrDefault(s => s.MenuItemId == menuItemId);
            if (menuItem.Instructions != null)
            {
                if (menuItem.Instructions.ItemInstructionList != null && menuItem.Instructions.ItemInstructionList.Any())
                {
                    itemInstructions.AddRange(menuItem.Instructions.ItemInstructionList.Select(s => s.Trim()));
                }

                if (!string.IsNullOrEmpty(menuItem.Instructions.ItemInstruction))
                {
                    itemInstructions.Add(menuItem.Instructions.ItemInstruction.Trim());
                }
            }
            return itemInstructions;
        }

        /// <summary>
        /// Picks the order-level instructions for one order type, trimmed. Order types must match
        /// case exactly ("Delivery", "TakeOut", "DineIn", "Curbside"); anything else, or a missing
        /// section, gives an empty list.
        /// </summary>
        public List<string> GetWebInstructions(string orderType, Orderinstructions OrderInstructions)
        {
            List<string> webInstructions = new List<string>();
            switch (orderType)
            {
                case "Delivery":
                    if (OrderInstructions?.Delivery != null)
                        webInstructions.AddRange(OrderInstructions.Delivery.Instruction.Select(s => s.Trim()));
                    break;
                case "TakeOut":
                    if (OrderInstructions?.TakeOut != null)
                        webInstructions.AddRange(OrderInstructions.TakeOut.Instruction.Select(s => s.Trim()));
                    break;
                case "DineIn":
                    if (OrderInstructions?.DineIn != null)
                        webInstructions.AddRange(OrderInstructions.DineIn.Instruction.Select(s => s.Trim()));
                    break;
                case "Curbside":
                    if (OrderInstructions?.Curbside != null)
                        webInstructions.AddRange(OrderInstructions.Curbside.Instruction.Select(s => s.Trim()));
                    break;
                default:
                    break;
            }
            return webInstructions;
        }

        /// <summary>
        /// Checks that each option category with a non-zero minimum has enough slots filled and
        /// returns an HTML message with one paragraph per failing category, or an empty string when
        /// all pass. Because GetMenuOptionModel makes one entry per slot, the count is of filled
        /// slots, not of chosen names. Example: a category with three slots and minimum "2" passes
        /// when two slots have a selection and fails with one.
        /// </summary>
        public string CheckMenuOptionValidations(List<CustomizeMenuOption> menuOptions)
        {
            string validationMessage = string.Empty;

            var checkMinNumOfOptionExist = menuOptions.Where(s => !string.IsNullOrEmpty(s.MinNumOfOptions)).ToList();
            if (checkMinNumOfOptionExist.Count() > 0)
            {
                // One record per category that has a minimum other than "0", across all sections;
                // its minimum is taken from the first entry of that category.
                var minNumOfOptionModels = checkMinNumOfOptionExist
                                            .Where(s => !string.IsNullOrEmpty(s.MinNumOfOptions) && s.MinNumOfOptions != "0")
                                            .GroupBy(s => s.OptionCategoryId)
                                            .Select(s => new MinimumOptionSelectionValidation
                                            {
                                                OptionCategoryId = s.FirstOrDefault().OptionCategoryId,
                                                CategoryName = s.FirstOrDefault().OptionCategoryName,
                                                MinNumOfOptions = checkMinNumOfOptionExist
                                                                    .Where(c => c.OptionCategoryId == s.FirstOrDefault().OptionCategoryId)
                                                                    .FirstOrDefault().MinNumOfOptions,
                                                SelectedOptions = s.Count().ToString()
                                            })
                                            .ToList();

                // Counts, per category, only the entries that have at least one selected choice; a
                // category with nothing selected gets no record here and therefore fails below.
                var selectedOptionSections = checkMinNumOfOptionExist
                                            .Where(s => s.CustomizeMenuCategoryOptionsList.Where(c => c.Selected).Count() > 0)
                                            .GroupBy(s => s.OptionCategoryId)
                                            .Select(s => new MinimumOptionSelectionValidation
                                            {
                                                OptionCategoryId = s.FirstOrDefault().OptionCategoryId,
                                                CategoryName = s.FirstOrDefault().OptionCategoryName,
                                                MinNumOfOptions = checkMinNumOfOptionExist
                                                                    .Where(c => c.OptionCategoryId == s.FirstOrDefault().OptionCategoryId)
                                                                    .FirstOrDefault().MinNumOfOptions,
                                                SelectedOptions = s.Count().ToString()
                                            })
                                            .ToList();

                if (minNumOfOptionModels.Count() > 0)
                {
                    foreach (var item in minNumOfOptionModels)
                    {
                        // MinNumOfOptions must be numeric, since Convert.ToInt32 throws a
                        // FormatException otherwise.
                        var optionSelected = selectedOptionSections.FirstOrDefault(s => s.OptionCategoryId == item.OptionCategoryId && Convert.ToInt32(s.MinNumOfOptions) <= Convert.ToInt32(s.SelectedOptions));
                        if (optionSelected == null)
                        {
                            validationMessage = validationMessage + "<p>Please select minimum " + item.MinNumOfOptions + " option(s) from " + item.CategoryName + "</br></p>";
                        }
                    }
                }
            }
            
            return validationMessage;
        }
        /// <summary>
        /// Returns the category's PizzaBaseId, or an empty string when the category is not found or
        /// has no pizza attributes.
        /// </summary>
        public string GetCreateYourOwnPizzaId(MenuSetup menuModel, string menuCategoryId)
        {
            var createYourOwnPizzaId = string.Empty;
            var category = menuModel.MenuConfig.Category.FirstOrDefault(s => s.MenuCategoryId == menuCategoryId);
            if(category?.PizzaAttributes != null)
            {
                createYourOwnPizzaId = category.PizzaAttributes.PizzaBaseId;
            }
            return createYourOwnPizzaId;
        }
        /// <summary>
        /// Lists the id and name of every menu item whose ParentId is the category, in menu order,
        /// as choices for the halves of a half-and-half pizza.
        /// </summary>
        public List<HalfAndHalfPizzaItems> GetHalfAndHalfPizzaItems(string menuCategoryId, MenuSetup menuSetup)
        {
            var getMenuItemsByCategory = menuSetup.MenuItems.Item.Where(s => s.ParentId == menuCategoryId).ToList();

            var halfAndHalfPizzaItems = new List<HalfAndHalfPizzaItems>();
            foreach (var item in getMenuItemsByCategory)
            {
                var halfAndHalfPizzaItem = new HalfAndHalfPizzaItems();
                halfAndHalfPizzaItem.ItemId = item.MenuItemId;
                halfAndHalfPizzaItem.ItemName = item.ItemName;
                halfAndHalfPizzaItems.Add(halfAndHalfPizzaItem);
            }
            return halfAndHalfPizzaItems;
        }

        /// <summary>
        /// Reads the default sauce and cheese chosen for each half of a half-and-half pizza from
        /// the options built by BuildMenuModel. Any half or category that has no matching option,
        /// or no selected choice, leaves that field at its default or an empty string.
        /// </summary>
        public ChoosenHalfAndHalfSauceAndCheeseModel GetSelectedSauceAndCheeseOptions(CustomizeMenuModel menuModel)
        {
            var halfOnSauceModel = GetSauceAndCheeseCategoryOptions(menuModel, 1, true, false);
            var halfOneCheeseModel = GetSauceAndCheeseCategoryOptions(menuModel, 1, false, true);

            var halfTwoSauceModel = GetSauceAndCheeseCategoryOptions(menuModel, 2, true, false);
            var halfTwoCheeseModel = GetSauceAndCheeseCategoryOptions(menuModel, 2, false, true);

            var selectedSauceAndCheeseOptions = new ChoosenHalfAndHalfSauceAndCheeseModel();

            if (halfOnSauceModel != null)
            {
                selectedSauceAndCheeseOptions.HalfOneDefaultChoosenSauce = GetSauceAndCheeseSelectedModifier(halfOnSauceModel);
            }

            if (halfOneCheeseModel != null)
            {
                selectedSauceAndCheeseOptions.HalfOneDefaultChoosenCheese = GetSauceAndCheeseSelectedModifier(halfOneCheeseModel);
            }

            if (halfTwoSauceModel != null)
            {
                selectedSauceAndCheeseOptions.HalfTwoDefaultChoosenSauce = GetSauceAndCheeseSelectedModifier(halfTwoSauceModel);
            }

            if (halfTwoCheeseModel != null)
            {
                selectedSauceAndCheeseOptions.HalfTwoDefaultChoosenCheese = GetSauceAndCheeseSelectedModifier(halfTwoCheeseModel);
            }

            return selectedSauceAndCheeseOptions;
        }

        /// <summary>
        /// Strings of exactly eight characters such as "09:30 PM" are read as 12-hour clock times;
        /// anything else, such as "21:30", goes to TimeSpan.Parse, which throws on null or bad
        /// input.
        /// </summary>
        private TimeSpan ConvertStringToTimeSpan(string timestr)
        {
            if (timestr?.Length == 8)
            {
                DateTime incomingtime = DateTime.ParseExact(timestr, "hh:mm tt", CultureInfo.InvariantCulture);
                return incomingtime.TimeOfDay;
            }
            else
            {
                return TimeSpan.Parse(timestr);
            }
        }

        /// <summary>
        /// Finds the sauce or cheese option entry of one section among entries whose IsShow is
        /// false, such as the single-selection categories that SetShowOptionCategory turned off.
        /// The category ids come from the model's SauceCatId and CheeseCatId.
        /// </summary>
        private CustomizeMenuOption GetSauceAndCheeseCategoryOptions(CustomizeMenuModel menuModel, int section, bool isSauceCategory, bool isCheeseCategory)
        {
            var menuOption = menuModel.CustomizeMenuOptions
                .FirstOrDefault(s => !s.IsShow && s.Section == section && s.OptionCategoryId == (isSauceCategory ? menuModel.SauceCatId : isCheeseCategory ? menuModel.CheeseCatId : null));
            if (menuOption != null)
            {
                return menuOption;
            }
            return null;
        }

        /// <summary>
        /// Returns the name of the first selected choice, which after the sort in
        /// GetMenuOptionModel is the first choice included by default, or an empty string when none
        /// is selected.
        /// </summary>
        private string GetSauceAndCheeseSelectedModifier(CustomizeMenuOption menuOption)
        {
            string optionItem = string.Empty;
            if(menuOption != null)
            {
                var selectedOptionModel = menuOption.CustomizeMenuCategoryOptionsList.FirstOrDefault(s => s.Selected);
                if(selectedOptionModel != null)
                {
                    optionItem = selectedOptionModel.OptionName;
                }
            }
            return optionItem;
        }

        /// <summary>
        /// Checks a customized item against a coupon's requirements: display size, category, item
        /// and how many choices are selected in one option category. Each check passes unless its
        /// coupon field is set, and one fixed message is returned if any set check fails; null
        /// coupon or model gives an empty string.
        /// </summary>
        public string CheckCouponItemValidations(ValidateCouponOption couponOption, CustomizeMenuModel customizeMenuModel, MenuSetup menuModel)
        {
            string validationMessage = string.Empty;

            bool isValidDispSize = true;
            bool isValidMenuCategory = true;
            bool isValidMenuItem = true;
            bool isOptionCategoryExist = true;
            bool isValidNumberOfOptions = true;

            if (couponOption != null && customizeMenuModel != null)
            {
                if (!string.IsNullOrEmpty(couponOption.DisplaySize))
                {
                    // Compares with the display size the user currently has selected; no selected
                    // size fails any size requirement.
                    isValidDispSize = customizeMenuModel.MenuItemAttributes.AvailableDisplaySizes.FirstOrDefault(s => s.Selected)?.Text == couponOption.DisplaySize ? true : false;
                }

                if (!string.IsNullOrEmpty(couponOption.MenuCategoryId))
                {
                    isValidMenuCategory = customizeMenuModel.MenuCategoryId == couponOption.MenuCategoryId ? true : false;
                }

                // Any item value other than "L-1" requires the exact item id; "L-1" instead
                // accepts any item in the category except the one given as its PizzaBaseId, and
                // accepts everything when the category has none.
                if (!string.IsNullOrEmpty(couponOption.MenuItem) && couponOption.MenuItem != "L-1")
                {
                    isValidMenuItem = customizeMenuModel.MenuItemId == couponOption.MenuItemId ? true : false;
                }
                else if (!string.IsNullOrEmpty(couponOption.MenuItem) && couponOption.MenuItem == "L-1")
                {
                    var getPossibleCreateYourOwnPizzaId = GetCreateYourOwnPizzaId(menuModel, customizeMenuModel.MenuCategoryId);
                    if (!string.IsNullOrEmpty(getPossibleCreateYourOwnPizzaId))
                    {
                        isValidMenuItem = customizeMenuModel.MenuItemId != getPossibleCreateYourOwnPizzaId ? true : false;
                    }
                }

                var optionCategory = new CustomizeMenuOption();
                if (!string.IsNullOrEmpty(couponOption.OptionCategoryId))
                {
                    // Only the first entry for the category is checked, so on a half-and-half
                    // pizza this is the section 1 entry.
                    optionCategory = customizeMenuModel.CustomizeMenuOptions.FirstOrDefault(s => s.OptionCategoryId == couponOption.OptionCategoryId);
                    isOptionCategoryExist = optionCategory != null ? true : false;
                }

                if (!string.IsNullOrEmpty(couponOption.NumberOfOptions) && optionCategory != null)
                {
                    // Example: NumberOfOptions "2" passes with two or more selected choices in
                    // that entry and fails with one; a non-numeric value makes Convert.ToInt32
                    // throw a FormatException.
                    isValidNumberOfOptions = optionCategory.CustomizeMenuCategoryOptionsList.Where(s => s.Selected).Count()
                        >= Convert.ToInt32(couponOption.NumberOfOptions) ? true : false;
                }

                if (!isValidDispSize || !isValidMenuCategory || !isValidMenuItem || !isOptionCategoryExist || !isValidNumberOfOptions)
                {
                    return validationMessage = "This item is not valid for promotion requirement";
                }
            }
            return validationMessage;
        }

        /// <summary>
        /// One row of CheckMenuOptionValidations: a category, its minimum as text, and the number
        /// of its entries counted, also stored as text and converted back to numbers when compared.
        /// </summary>
        public class MinimumOptionSelectionValidation
        {
            public string OptionCategoryId { get; set; }
            public string CategoryName { get; set; }
            public string MinNumOfOptions { get; set; }
            public string SelectedOptions { get; set; }
        }
    }
}
