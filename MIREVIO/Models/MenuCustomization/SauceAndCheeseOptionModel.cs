/*
 * Describes one sauce or cheese category for menu customization: its id, its name, a text for each
 * amount level, and its options.
 */
using MIREVIO.Model.Models.Menu;
using System.Collections.Generic;

namespace MIREVIO.Models.MenuCustomization
{
    public class SauceAndCheeseOptionModel
    {
        public string CategoryId { get; set; }
        public string CategoryName { get; set; }
        public string Regular { get; set; }
        public string Lite { get; set; }
        public string Normal { get; set; }
        public string Extra { get; set; }
        public string Side { get; set; }
        public string Double { get; set; }
        public string Triple { get; set; }
        public List<CustomizeMenuCategoryOptions> Options { get; set; }

        /// <summary>
        /// Options starts empty rather than null, so callers can add to it or iterate it at once.
        /// </summary>
        public SauceAndCheeseOptionModel()
        {
            Options = new List<CustomizeMenuCategoryOptions>();
        }
    }
}
