/*
 * A receipt is text plus a list of integer line numbers marked bold. CheckReceipt names the check
 * by id.
 */
using System.Collections.Generic;

namespace MIREVIO.Model.Models.SkyTab
{
    public class Receipt
    {
        public string text { get; set; }

        public List<int> boldLines { get; set; }
    }

    public class CheckReceipt : CommonIsiModel
    {
        public string CheckId { get; set; }
    }
}
