/*
 * Describes one check as returned by SkyTab: identifiers, when it opened, its table and employee,
 * decimal money totals, a guest count, closed and locked flags, and its line items. The
 * constructor starts items as an empty list, so iterating works when no items arrive. Each item
 * holds a name, a price, a quantity and its modifiers as one string.
 */
using System.Collections.Generic;

namespace MIREVIO.Model.Models.SkyTab
{
    public class GetChecksDetailsResponseAPIModel
    {
        public string message { get; set; }
        public string guid { get; set; }
        public int order { get; set; }
        public string openedAt { get; set; }
        public string table { get; set; }
        public string employee { get; set; }
        public decimal subtotal { get; set; }
        public decimal taxes { get; set; }
        public decimal total { get; set; }
        public decimal amountPaid { get; set; }
        public decimal amountDue { get; set; }
        public int guestCount { get; set; }
        public bool closed { get; set; }
        public bool locked { get; set; }
        public List<OrderItemListResponceModel> items { get; set; }

        public GetChecksDetailsResponseAPIModel()
        {
            items = new List<OrderItemListResponceModel>();
        }
    }

    public class OrderItemListResponceModel
    {
        public string guid { get; set; }
        public string name { get; set; }
        public decimal price { get; set; }
        /// <summary>
        /// Quantity is decimal, so fractional quantities such as 0.5 fit.
        /// </summary>
        public decimal quantity { get; set; }
        public string modifiers { get; set; }
    }
}
