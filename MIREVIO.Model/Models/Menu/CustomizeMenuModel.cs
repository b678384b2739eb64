/*
 * Holds the state of one menu item while a customer customizes it: its identity and category,
 * prices, half-and-half choices, loyalty and coupon data, and option categories.
 * MenuItemAttributes groups the size and crust lists. CustomizeMenuOption pairs an option category
 * with its CustomizeMenuCategoryOptions entries. Prices holds price rows keyed by size, crust and
 * order type. The display size and display crust entries carry a Changed delegate that a dialog
 * sets and Change invokes, which is how picking an entry calls back into the dialog. The
 * constructors create the lists and most nested objects, so a new model can be filled in without
 * null checks.
 */
using MIREVIO.Model.Models.Pricing;
using MIREVIO.Model.Models.Cart;
using System;
using System.Collections.Generic;
using MIREVIO.Model.Models.Promotions;

namespace MIREVIO.Model.Models.Menu
{
    /// <summary>
    /// Prices, counts and section numbers are mostly strings here, while ItemSections is an int.
    /// NumOfSections and ItemSections are separate properties, and nothing in this class keeps them
    /// in step.
    /// </summary>
    public class CustomizeMenuModel
    {
        public string ItemNumber { get; set; }
        public string MenuCategoryId { get; set; }
        public string MenuCategoryName { get; set; }
        public string MenuItemId { get; set; }
        public string ItemName { get; set; }
        public string MenuType { get; set; }
        public string Warning { get; set; }
        public string ImageFile { get; set; }
        public string TextFile { get; set; }
        public string NumOfSections { get; set; }
        public string PizzaBaseId { get; set; }
        public string CouponId { get; set; }
        public string SauceCheeseBySection { get; set; }
        public string CheeseCatId { get; set; }
        public string SauceCatId { get; set; }
        public string ItemPrice { get; set; }
        public string FinalPrice { get; set; }
        public string SpecialInstructions { get; set; }
        public List<string> Instructions { get; set; }
        public List<Prices> Prices { get; set; }
        public MenuItemAttributes MenuItemAttributes { get; set; }
        public List<CustomizeMenuOption> CustomizeMenuOptions { get; set; } 
        public OptionItem OptionItem { get; set; }
        public Cart.Item Item { get; set; }
        public bool IsHalfAndHalfPizza { get; set; }
        public int ItemSections { get; set; }
        public string HalfOneSelectedItemId { get; set; }
        public string HalfOneSelectedItemName { get; set; }
        public string HalfTwoSelectedItemId { get; set; }
        public string HalfTwoSelectedItemName { get; set; }
        public double LoyaltyPoints { get; set; }
        public int LoyaltyQuantity { get; set; }
        public int LoyaltyProgramId { get; set; }
        public double LoyaltyDiscount { get; set; }
        /// <summary>
        /// Starts at 1, so a newly built model stands for one item until a caller changes it.
        /// </summary>
        public int Quantity { get; set; } = 1;
        public bool IsRewardCouponItem { get; set; }

        /// <summary>
        /// A Guid is a value type, so it is Guid.Empty rather than null when no coupon is set.
        /// </summary>
        public Guid  CouponGuid { get; set; }

        public bool AllowSauceCheeseBySection { get; set; }

        public string OptionAsMenuItemCategoryId { get; set; }
        public string OptionAsMenuItemCategoryName { get; set; }

        public string OptionAsMenuItemOptionId { get; set; }
        public List<CustomizeMenuOption> OptionAsMenuItemOptions { get; set; }
        public bool IsPartiallyAddedCoupon { get; set; } 
        /// <summary>
        /// The constructor does not create this object, so it stays null until something assigns
        /// it.
        /// </summary>
        public ValidateCouponOption couponOption { get; set; }
        /// <summary>
        /// Creates each list and the nested attribute, option and cart item objects up front, so
        /// callers can add entries or set nested properties right away; couponOption is the one
        /// reference left null.
        /// </summary>
        public CustomizeMenuModel()
        {
            this.MenuItemAttributes = new MenuItemAttributes();
            CustomizeMenuOptions = new List<CustomizeMenuOption>();
            this.Prices = new List<Prices>();
            OptionItem = new OptionItem();
            this.Item = new Cart.Item();
            this.Instructions = new List<string>();
            OptionAsMenuItemOptions = new List<CustomizeMenuOption>();
        }
    }

    public class MenuItemAttributes
    {
        public string SelectedSizeCrust { get; set; }
        public List<AvailableSize> AvailableSizes { get; set; }
        public List<AvailableDisplaySize> AvailableDisplaySizes { get; set; }
        public List<AvailableCrust> AvailableCrusts { get; set; }
        public List<AvailableDisplayCrust> AvailableDisplayCrusts { get; set; }


        /// <summary>
        /// Defaults to true, so the size and crust section starts collapsed unless something sets
        /// it to false.
        /// </summary>
        public bool isCollaspeSizeCrustAccordian { get; set; } = true;

        /// <summary>
        /// All four lists start empty rather than null, so a menu item with no sizes or crusts
        /// yields empty lists.
        /// </summary>
        public MenuItemAttributes()
        {
            AvailableSizes = new List<AvailableSize>();
            AvailableDisplaySizes = new List<AvailableDisplaySize>();
            AvailableCrusts = new List<AvailableCrust>();
            AvailableDisplayCrusts = new List<AvailableDisplayCrust>();
        }
    }

    public class AvailableSize
    {
        public int Value { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// The size code that the item's prices name in Price.Size.
        /// </summary>
        public string PizzaSizeId => Text;
    }

    public class AvailableDisplaySize
    {
        public int Value { get; set; }
        public string Text { get; set; }
        public bool Selected { get; set; }
        /// <summary>
        /// Just returns Value, so the two can never differ; changing Value also changes Id.
        /// </summary>
        public int Id => Value;
        /// <summary>
        /// Set by the customization dialog; Change runs it when this size is chosen.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public Func<Task> Changed { get; set; }
        /// <summary>
        /// Returns Task.CompletedTask when no handler is set, so callers can always await the
        /// result and never get null. The delegate is marked to be ignored by both Newtonsoft.Json
        /// and System.Text.Json, so serializing the model skips it.
        /// </summary>
        public Task Change() => Changed?.Invoke() ?? Task.CompletedTask;
    }

    public class AvailableCrust
    {
        public int Value { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// The crust code that the item's prices name in Price.Crust.
        /// </summary>
        public string PizzaCrustId => Text;
    }

    public class AvailableDisplayCrust
    {
        public int Value { get; set; }
        public string Text { get; set; }
        public bool Selected { get; set; }
        /// <summary>
        /// Returns Value, like the matching property on AvailableDisplaySize.
        /// </summary>
        public int Id => Value;
        /// <summary>
        /// Set by the customization dialog; Change runs it when this crust is chosen with a size.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public Func<AvailableDisplaySize, Task> Changed { get; set; }
        /// <summary>
        /// Passes the given size through to the handler, so the dialog sees both the crust and the
        /// size. With no handler set, it returns a completed task and the size is not used.
        /// </summary>
        public Task Change(AvailableDisplaySize size) => Changed?.Invoke(size) ?? Task.CompletedTask;
    }

    public class CustomizeMenuOption
    {
        public string MenuItemId { get; set; }
        public string OptionCategoryId { get; set; }
        public string OptionCategoryName { get; set; }
        public string DisplayOptionCategoryName { get; set; }
        /// <summary>
        /// The minimum and maximum counts are strings, so anything that enforces them has to parse
        /// them first.
        /// </summary>
        public string MinNumOfOptions { get; set; }
        public string MaxNumOfOptions { get; set; }

        /// <summary>
        /// The quantity-level fields below are strings, one for each level, stored as given.
        /// </summary>
        public string Remove { get; set; }
        public string Regular { get; set; }

        public string Lite { get; set; }
        public string Normal { get; set; }
        public string Extra { get; set; }
        public string Side { get; set; }
        public string Double { get; set; }
        public string Triple { get; set; }

        public string TypeOFOption { get; set; }
        /// <summary>
        /// The number that DisplayOrder exposes; changing it reorders the category in the dialog.
        /// </summary>
        public int TypeOFOptionOrderNumber { get; set; }
        /// <summary>
        /// The dialog lists categories in this order: single selections first.
        /// </summary>
        public int DisplayOrder => TypeOFOptionOrderNumber;
        /// <summary>
        /// The half the category's options belong to: its section (a new recipe on a half
        /// replaces that half's categories).
        /// </summary>
        public int? HalfMoonSelectedSection => Section;
        public string SelectedOptions { get; set; }
        public string SelectedOptionOptions { get; set; }
        /// <summary>
        /// Section is an int, so it is 0 when unset. HalfMoonSelectedSection then reports 0, not
        /// null; for example, Section 2 gives HalfMoonSelectedSection 2.
        /// </summary>
        public int Section { get; set; }
        /// <summary>
        /// Both flags default to true, so a new category is shown and starts collapsed.
        /// </summary>
        public bool IsShow { get; set; } = true;
        public bool IsCollaspeCategoryAccordian { get; set; } = true;

        public List<CustomizeMenuCategoryOptions> CustomizeMenuCategoryOptionsList { get; set; }
        /// <summary>
        /// Creates the option list empty, so a category with no options has an empty list rather
        /// than null.
        /// </summary>
        public CustomizeMenuOption()
        {
            CustomizeMenuCategoryOptionsList = new List<CustomizeMenuCategoryOptions>();
        }
    }

    public class CustomizeMenuCategoryOptions
    {
        public string OptionName { get; set; }
        public string OptionId { get; set; }
        public string OptionMenuItemId { get; set; }
        public string IncludedInItem { get; set; }
        public string DisplayOrder { get; set; }
        public bool Selected { get; set; }
        public bool IsShow { get; set; } = true;

        /// <summary>
        /// Unlike the category-level property, this one is nullable and starts null, so "not on a
        /// half" is null here but 0 on the category.
        /// </summary>
        public int? HalfMoonSelectedSection { get; set; } = null;
        public string SelectedOptionType { get; set; }
        /// <summary>
        /// "0" until the option is put on a half moon, so the dialog lists it for the whole pizza.
        /// </summary>
        public string HalfMoonSelection { get; set; } = "0";
        /// <summary>
        /// Kept as a string and stored as given.
        /// </summary>
        public string AllowToSectionEighty { get; set; }
        public bool IsEveryItemOnEntirePizza { get; set; }
    }

    /// <summary>
    /// One price row. Size and Crust hold the codes that AvailableSize.PizzaSizeId and
    /// AvailableCrust.PizzaCrustId expose. Value and Points are strings, so they must be parsed
    /// before doing arithmetic.
    /// </summary>
    public class Prices
    {
        public string Size { get; set; }
        public string Value { get; set; }
        public string Points { get; set; }
        public string OrderType { get; set; }

        string _crust;
        /// <summary>
        /// Returns the stored value, which is null until something sets it.
        /// </summary>
        public string Crust { get { return _crust ?? null; } set { _crust = value; } }
    }

    /// <summary>
    /// Pairs an item id with its name for the half-and-half choices.
    /// </summary>
    public class HalfAndHalfPizzaItems
    {
        public string ItemId { get; set; }
        public string ItemName { get; set; }
    }
}
