/*
 * Declares the menu operations: loading the menu, its categories and its unavailable items, and
 * building a CustomizeMenuModel for one item with its attributes, prices and option lists for each
 * section. It also covers checking chosen options and coupon items, half-and-half choices, and
 * listing order times and instructions. The alias pins Item to the menu model's type.
 */
using Item = MIREVIO.Model.Models.Menu.Item;
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.MenuCategoryItem;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.ProcessTime;
using MIREVIO.Model.Models.Promotions;

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.MenuService"/>, as the pages and components call them.
    /// </summary>
    public interface IMenuService
    {
        /// <summary>
        /// itemNumber is optional and defaults to null. The same couponOrRewardDispSize value is
        /// also taken by SetMenuItemAttributes.
        /// </summary>
        CustomizeMenuModel BuildMenuModel(MenuSetup menuSetup, string menuItemId, bool isHalfAndHalf, string halfAndHalfPizzaItemId, string couponOrRewardDispSize, string itemNumber = null);
        MenuItemAttributes SetMenuItemAttributes(Item menuItem, string couponOrRewardDispSize);
        List<Prices> SetMenuItemPrices(ItemPrices ItemPrices);
        /// <summary>
        /// The parameters of the option builders narrow step by step: from the whole MenuSetup, to
        /// OptionCategories, to one OptionCategory, and then to one Option in
        /// CreateMenuCategoryOptions. Each of the first four carries the same section number.
        /// </summary>
        List<CustomizeMenuOption> GetMenuOptions(string menuItemId, MenuSetup menuSetup, int section, bool isHalfAndHalf, bool allowSauceCheeseBySection);
        List<CustomizeMenuOption> PrepareMenuOptionModel(bool isHalfAndHalf, bool allowSauceCheeseBySection, OptionCategories optionCategories, string menuItemId, MenuSetup menuSetup, int section);
        List<CustomizeMenuOption> GetMenuOptionModel(OptionCategory optionCategory, string menuItemId, MenuSetup menuSetup, int section);
        CustomizeMenuOption CreateMenuOptionModel(OptionCategory optionCategory, string menuItemId, int numberOfOptionCategory, int section);
        CustomizeMenuCategoryOptions CreateMenuCategoryOptions(Option option);
        string GetSelectedOptions(CustomizeMenuOption menuOption);
        /// <summary>
        /// Returns times as strings, not DateTime values. Besides the date, it takes the store
        /// setup, the order and the process times.
        /// </summary>
        List<string> GetAllWorkingTimes(DateTime date, OperationSetup operationSetup, CustomerOrder customerOrder, ProcessTimes processTime);
        Task<MenuSetup> GetMenu();
        Task<MenuCategorySetup> GetMenuCategoryItems();
        Task<MenuExclusions> NotAvailableMenuItems();
        Task<bool> IsItemAvailForOrderType(string orderType, string menuCategoryId, string MenuItemId);
        List<string> GetItemInstructions(MenuSetup menuSetup, string menuItemId);
        List<string> GetWebInstructions(string orderType, Orderinstructions OrderInstructions);
        string CheckMenuOptionValidations(List<CustomizeMenuOption> menuOptions);
        string GetCreateYourOwnPizzaId(MenuSetup menuModel, string menuCategoryId);
        List<HalfAndHalfPizzaItems> GetHalfAndHalfPizzaItems(string menuCategoryId, MenuSetup menuSetup);
        ChoosenHalfAndHalfSauceAndCheeseModel GetSelectedSauceAndCheeseOptions(CustomizeMenuModel menuModel);
        string CheckCouponItemValidations(ValidateCouponOption couponOption, CustomizeMenuModel customizeMenuModel, MenuSetup menuModel);
    }
}
