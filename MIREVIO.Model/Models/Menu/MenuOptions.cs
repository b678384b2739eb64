/*
 * Nests menu options as items, then option categories, then options; each level holds a list and a
 * single entry of the same element type.
 */
using System.Collections.Generic;

namespace MIREVIO.Model.Models.Menu
{
    public class MenuOptions
    {
        public List<MenuItem> MenuItem { get; set; }       
    }

    public class MenuItem
    {
        public string MenuItemId { get; set; }
        public List<MenuOptionCategory> OriginalOptionCategories { get; set; }
        
        public MenuOptionCategory OriginalOptionCategory { get; set; }
        
    }

    public class MenuOptionCategory
    {
        public string OptionCategoryId { get; set; }
        public List<Option> OriginalOptions { get; set; }
        public Option OriginalOption { get; set; }
        /// <summary>
        /// A string, so ordering by it directly puts "10" before "2".
        /// </summary>
        public string DisplayOrder { get; set; }
    }

    
    
}
