/*
 * Holds item pricing as a list of original prices plus one selected price; every Price field is a
 * string.
 */
using System.Collections.Generic;

namespace MIREVIO.Model.Models.Menu
{
    public class ItemPrices
    {
        public List<Price> OriginalItemPrices { get; set; }
        public Price ItemPrice { get; set; }
    }

    public class Price
    {
        public string Size { get; set; }
        public string OptionCount { get; set; }

        public string Period { get; set; }
        public string OrderType { get; set; }
        public string Value { get; set; }
        public string Tier { get; set; }

        public string Points { get; set; }
        public string Crust { get; set; }
        /// <summary>
        /// Read-only aliases with no setter, so changing them means setting Size or Crust.
        /// </summary>
        public string PizzaSizeId => Size;
        public string PizzaCrustId => Crust;
    }
}
