/*
 * Returns an optional OptionItem together with a list of selected CustomizeMenuOption entries. The
 * constructor creates the list empty, while ReturnOptionItem may stay null.
 */
using MIREVIO.Model.Models.Pricing;
using System.Collections.Generic;

namespace MIREVIO.Model.Models.Menu
{
    public class SauceAndCheeseSelectionReturnModel
    {
        public OptionItem? ReturnOptionItem { get; set; }
        public List<CustomizeMenuOption> SelectedOptionCategoriesReturnModel { get; set; }

        public SauceAndCheeseSelectionReturnModel()
        {
            SelectedOptionCategoriesReturnModel = new List<CustomizeMenuOption>();
        }
    }
}
