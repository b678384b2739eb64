/*
 * Pairs an ordered item, identified by menu id, item id, size and crust, with a suggested item,
 * identified by menu id, item id and size. Suggestions wraps a list of these pairs and starts it
 * empty, so callers can add to it without null checks.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


namespace MIREVIO.Model.Models
{
    public class Suggest
    {
        public string OrderMenuId { get; set; }

        public string OrderItemId { get; set; }

        public string OrderItemSize { get; set; }

        public string OrderItemCrust { get; set; }

        public string SuggestMenuId { get; set; }

        public string SuggestItemId { get; set; }

        public string SuggestItemSize { get; set; }
    }

    public class Suggestions
    {
        public List<Suggest> Suggest { get; set; }

        public Suggestions()
        {
            Suggest = new List<Suggest>();
        }
    }
}
