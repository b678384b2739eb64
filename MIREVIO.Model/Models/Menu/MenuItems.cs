/*
 * Holds menu item records: name, ids, tax rates by order type, size and crust attribute strings,
 * prices, instructions and availability flags. This Item is separate from the MenuCategoryItem
 * Item of the same name.
 */
using System.Collections.Generic;

namespace MIREVIO.Model.Models.Menu
{
    public class MenuItems1
    {
        public List<Item> Item { get; set; }
    }

    public class Item
    {
        public string ItemName { get; set; }
        public string MenuItemId { get; set; }
        public string ParentId { get; set; }
        public string SoldBy { get; set; }
        public string TextFile { get; set; }
        public string ImageFile { get; set; }
        public TaxRates TaxRates { get; set; }
        public Attributes Attributes { get; set; }
        public ItemPrices ItemPrices { get; set; }
        public string Period { get; set; }
        public Instructions Instructions { get; set; }
        public string Warning { get; set; }
        public string TaxIncluded { get; set; }

        public bool NotAvailable { get; set; }
        /// <summary>
        /// Reuses the OptionCategories type from the customization model.
        /// </summary>
        public List<OptionCategories> OriginalOptionCategories { get; set; }
        public OptionCategories OriginalOptionCategory { get; set; }
        /// <summary>
        /// Defaults to true, so an item counts as available for the current order type unless this
        /// is set to false.
        /// </summary>
        public bool ItemAvailableForSelectedOrderType { get; set; } = true;
    }

    public class Instructions
    {
        public List<string> ItemInstructionList { get; set; }
        public string ItemInstruction { get; set; }
    }

    public class TaxRates
    {
        public string DineIn { get; set; }
        public string TakeOut { get; set; }
        public string Delivery { get; set; }
    }

    /// <summary>
    /// Sizes and crusts are single strings here, unlike the lists in MenuItemCustomization, so they
    /// have to be split before use.
    /// </summary>
    public class Attributes
    {
        public string AvailableSizes { get; set; }
        public string AvailableDisplaySizes { get; set; }
        public string AvailableCrusts { get; set; }
        public string AvailableDisplayCrusts { get; set; }
    }
}
