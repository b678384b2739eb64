/*
 * Builds a purchase event payload in the same shape as the add-to-cart one, adding a transaction
 * id, tax and an order-level coupon alongside the item lines. The constructors create the nested
 * model and item list.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
namespace MIREVIO.Model.Models.GTag
{
    public class Root
    {
        [JsonPropertyName("event")]
        public string event_name { get; set; }
        public PurchaseEvent eventModel { get; set; }
        public Root()
        {
            eventModel = new PurchaseEvent();
        }
    }
    public class PurchaseEvent
    {
        /// <summary>
        /// value and tax are decimals, so amounts keep exact cents instead of binary floating-point
        /// rounding.
        /// </summary>
        public decimal value { get; set; }
        public string currency { get; set; }
        public string transaction_id { get; set; }
        public decimal tax { get; set; }
        public string coupon { get; set; }
        public List<PurchaseItemsEvent> items { get; set; }
        public PurchaseEvent()
        {
            items = new List<PurchaseItemsEvent>();
        }
    }
    public class PurchaseItemsEvent
    {
        public string item_id { get; set; }
        public string item_name { get; set; }
        public decimal price { get; set; }
        public int quantity { get; set; }
        public string coupon { get; set; }
        public int index { get; set; }
        public string item_category { get; set; }
    }
}
