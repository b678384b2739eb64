/*
 * Describes one menu item's customization as a set of display-ready strings and lists. It covers
 * sizes, crusts, option categories with their modifiers and options, half-and-half selections,
 * instructions, price and loyalty data. Each nested level comes in two forms, a single object and
 * a list, with parallel half-and-half variants. Only some constructors create their lists, so a
 * few collections stay null until they are assigned.
 */
using System;
using System.Collections.Generic;

namespace MIREVIO.Model.Models.Menu
{
    /// <summary>
    /// Sizes and crusts are stored as lists of strings, unlike the object lists in
    /// CustomizeMenuModel. The half-and-half item ids and names are plain strings as well.
    /// </summary>
    public class MenuItemCustomization
    {
        public string UniqItemId { get; set; }
        public string ItemNumber { get; set; }
        public string MenuCategoryId { get; set; }
        public string MenuItemId { get; set; }
        public bool IsRewardCouponItem { get; set; }
        public string MenuItemName { get; set; }
        public string MenuType { get; set; }
        public string ImageFile { get; set; }
        public string TextFile { get; set; }
        /// <summary>
        /// The constructor does not create this list, so it is null until assigned.
        /// </summary>
        public List<string> MenuItems { get; set; }
        public string HalfAndHalfChoosedOneItemId { get; set; }
        public string HalfAndHalfChoosedSecondItemId { get; set; }
        public List<string> AvailableDisplaySizes { get; set; }
        /// <summary>
        /// The constructor creates AvailableDisplaySizes and AvailableDisplayCrusts, but not
        /// AvailableSizes or AvailableCrusts, which stay null.
        /// </summary>
        public List<string> AvailableSizes { get; set; }
        public List<string> AvailableDisplayCrusts { get; set; }
        public List<string> AvailableCrusts { get; set; }
        /// <summary>
        /// Each nested type appears twice, as a single instance and as a list. The constructor
        /// creates both forms, but nothing here keeps them consistent with each other.
        /// </summary>
        public OptionCategories OptionCategories { get; set; }
        public List<OptionCategories> OptionCategoriesList { get; set; }
        public OptionCategory OptionCategory { get; set; }
        public List<OptionCategory> OptionCategoryList { get; set; }
        public HalfAndHalfOptionCategories HalfAndHalfOptionCategories { get; set; }
        public List<HalfAndHalfOptionCategories> HalfAndHalfOptionCategoriesList { get; set; }
        public OptionCategory HalfAndHalfOptionCategory { get; set; }
        public List<OptionCategory> HalfAndHalfOptionCategoryList { get; set; }
        public string OneHalfChoosedItem { get; set; }
        public string SeconfHalfChoosedItem { get; set; }
        public bool IsFirstOptionCategoryItem { get; set; }
        public string ChoosenSizeAndCrust { get; set; }
        public string SpecialInstructions { get; set; }
        public string Price { get; set; }
        public List<PizzaItem> PizzaItems { get; set; }
        /// <summary>
        /// A string count, whereas IsHalfAndHalf below is a separate flag that is set
        /// independently.
        /// </summary>
        public string NumberOfSections { get; set; }
        public bool IsHalfAndHalf { get; set; }
        public string CouponId { get; set; }
        public string ItemInstructions { get; set; }
        public List<string> ItemInstructionList { get; set; }
        public double LoyaltyPoints { get; set; }
        public int LoyaltyQuantity { get; set; }
        public int LoyaltyProgramId { get; set; }
        public double LoyaltyDiscount { get; set; }

        public List<CustomizeMenuOption> CustomizeMenuOptions { get; set; }
        /// <summary>
        /// Creates the nested objects and most of the lists, so the option category tree can be
        /// filled right away. MenuItems, AvailableSizes and AvailableCrusts are left null.
        /// </summary>
        public MenuItemCustomization()
        {
            AvailableDisplaySizes = new List<string>();
            AvailableDisplayCrusts = new List<string>();
            this.OptionCategories = new OptionCategories();
            this.OptionCategory = new OptionCategory();
            OptionCategoriesList = new List<OptionCategories>();
            OptionCategoryList = new List<OptionCategory>();
            this.HalfAndHalfOptionCategories = new Menu.HalfAndHalfOptionCategories();
            HalfAndHalfOptionCategoriesList = new List<HalfAndHalfOptionCategories>();
            HalfAndHalfOptionCategory = new OptionCategory();
            HalfAndHalfOptionCategoryList = new List<OptionCategory>();
            PizzaItems = new List<PizzaItem>();
            ItemInstructionList = new List<string>();
            CustomizeMenuOptions = new List<CustomizeMenuOption>();
        }
    }

    /// <summary>
    /// Has no constructor, so both members start null.
    /// </summary>
    public class OptionCategories
    {
        public List<OptionCategory> OriginalOptionCategories { get; set; }
        public OptionCategory OriginalOptionCategory { get; set; }
    }

    /// <summary>
    /// Has no constructor either, so both members start null.
    /// </summary>
    public class HalfAndHalfOptionCategories
    {
        public List<OptionCategory> OriginalHalfAndHalfOptionCategories { get; set; }
        public OptionCategory OriginalHalfAndHalfOptionCategory { get; set; }
    }

    /// <summary>
    /// One option category. It holds formatted and unformatted choice strings, modifier lists in
    /// current, original and half-and-half forms, quantity-level strings, and option groups.
    /// </summary>
    public class OptionCategory
    {
        public string OptionCategoryName { get; set; }
        public string ChoosenOptions { get; set; }
        public string ChoosenOptionsWithoutFormat { get; set; }
        public string ChoosenOptionsForCheckOut { get; set; }
        public string OptionCategoryId { get; set; }
        public string Modifiers { get; set; }
        public List<Modifier> ModifierList { get; set; }
        public List<Modifier> OriginalModifierList { get; set; }
        public List<Modifier> HalfAndHalfModifierList { get; set; }
        public List<Modifier> HalfAndHalfOriginalModifierList { get; set; }

        public string TypeOfOption { get; set; }
        public int TypeOfOptionOrderNumber { get; set; }
        public string MinNumOfOptions { get; set; }
        public string MaxNumOfOptions { get; set; }

        public string Remove { get; set; }
        public string Regular { get; set; }

        public string Lite { get; set; }
        public string Normal { get; set; }
        public string Extra { get; set; }
        public string Side { get; set; }
        public string Double { get; set; }
        public string Triple { get; set; }

        public OptionCategoryOption OptionCategoryOption { get; set; }
        public List<OptionCategoryOption> OptionCategoryOptions { get; set; }
        public OptionCategoryOption HalfAndHalfOptionCategoryOption { get; set; }
        /// <summary>
        /// Lowercase name, used as it stands. It is created empty in the constructor, like the
        /// other lists.
        /// </summary>
        public List<OptionCategoryOption> halfAndHalfOptionCategoryOptions { get; set; }

        public string SearchEnableCategory { get; set; }
        /// <summary>
        /// Creates all four modifier lists and both option holders, so modifiers and options can be
        /// added without null checks.
        /// </summary>
        public OptionCategory()
        {

            ModifierList = new List<Modifier>();
            OriginalModifierList = new List<Modifier>();
            HalfAndHalfModifierList = new List<Modifier>();
            HalfAndHalfOriginalModifierList = new List<Modifier>();
            this.OptionCategoryOption = new OptionCategoryOption();
            OptionCategoryOptions = new List<OptionCategoryOption>();
            this.HalfAndHalfOptionCategoryOption = new Menu.OptionCategoryOption();
            halfAndHalfOptionCategoryOptions = new List<OptionCategoryOption>();
        }
    }

    /// <summary>
    /// One selectable modifier. OptionSection is a nullable int while HalfAndHalfSection is a
    /// string, so a half can be recorded in either form.
    /// </summary>
    public class Modifier
    {
        public string ModifierName { get; set; }
        public bool Checked { get; set; }
        public bool DefaultChoosen { get; set; }
        public int OrderNo { get; set; }
        public string RadioType { get; set; }
        public bool Removed { get; set; }
        public int? OptionSection { get; set; }
        public string HalfAndHalfSection { get; set; }
        public string OptionMenuItemId { get; set; }
    }

    /// <summary>
    /// A reduced modifier shape without the default, section or menu item fields.
    /// </summary>
    public class HalfAndHalfModifier
    {
        public string ModifierName { get; set; }
        public bool Checked { get; set; }
        public int OrderNo { get; set; }
        public string RadioType { get; set; }

        public bool Removed { get; set; }
    }

    public class OptionCategoryOption
    {
        public string OptionCategoryId { get; set; }
        public List<Option> Option { get; set; }
        public List<Option> HalfAndHalfOption { get; set; }

        /// <summary>
        /// Both option lists start empty.
        /// </summary>
        public OptionCategoryOption()
        {
            this.Option = new List<Option>();
            this.HalfAndHalfOption = new List<Option>();
        }
    }

    /// <summary>
    /// A half-and-half counterpart that holds HalfAndHalfOption entries; its list starts empty.
    /// </summary>
    public class HalfAndHalfOptionCategoryOption
    {
        public string OptionCategoryId { get; set; }
        public List<HalfAndHalfOption> HalfAndHalfOption { get; set; }

        public HalfAndHalfOptionCategoryOption()
        {
            this.HalfAndHalfOption = new List<HalfAndHalfOption>();
        }
    }

    /// <summary>
    /// One option. The display and prep orders are strings, so sorting them as numbers needs
    /// parsing.
    /// </summary>
    public class Option
    {
        public string OptionName { get; set; }
        public string OptionId { get; set; }
        public string ExcludedFromChart { get; set; }
        public string IncludedInItem { get; set; }
        public string OptionDisplayOrder { get; set; }
        public string OptionPrepOrder { get; set; }
        public string OptionMenuItemId { get; set; }
    }

    /// <summary>
    /// A subset of Option's fields, with no chart, prep order or menu item id.
    /// </summary>
    public class HalfAndHalfOption
    {
        public string OptionName { get; set; }
        public string OptionId { get; set; }
        public string IncludedInItem { get; set; }
        public string OptionDisplayOrder { get; set; }
    }

    /// <summary>
    /// Pairs an item id with its name.
    /// </summary>
    public class PizzaItem
    {
        public string ItemId { get; set; }
        public string ItemName { get; set; }
    }
}
