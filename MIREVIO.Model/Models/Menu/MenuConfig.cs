/*
 * Holds menu categories in a string-based shape: each Category has its name, id, item list text,
 * type, files, availability and pizza attributes. The types declared in this namespace take
 * precedence over the MenuCategoryItem types of the same name, so Category and PizzaAttributes
 * resolve to the versions here, while Availability comes from MenuCategoryItem.
 */
using System.Collections.Generic;
using MIREVIO.Model.Models.MenuCategoryItem;

namespace MIREVIO.Model.Models.Menu
{
    public class MenuConfig
    {
        public List<Category> Category { get; set; }
    }

    public class Category
    {
        public string MenuCategoryName { get; set; }
        public string MenuCategoryId { get; set; }
        public string MenuItems { get; set; }
        public string MenuType { get; set; }
        public string ImageFile { get; set; }
        public string TextFile { get; set; }
        public List<Availability> AvailabilityList { get; set; }
        /// <summary>
        /// Holds a single availability record next to the list above. Nothing in these classes ties
        /// the two together.
        /// </summary>
        public Availability AvailabilityModel { get; set; }
        public PizzaAttributes PizzaAttributes { get; set; }
    }

    public class PizzaAttributes
    {
        /// <summary>
        /// A string here, whereas the PizzaAttributes in MenuCategoryItem uses an int for
        /// NumOfSections.
        /// </summary>
        public string NumOfSections { get; set; }
        public string PizzaBaseId { get; set; }
        public string ToppingCatId { get; set; }
        public string CheeseCatId { get; set; }
        public string SauceCatId { get; set; }
        public string ExtCheeseId { get; set; }
        public string SauceCheeseBySection { get; set; }
        public string SectionPricingCriteria { get; set; }
    }
}
