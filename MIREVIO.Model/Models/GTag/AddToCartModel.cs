/*
 * Builds an add-to-cart event payload. A root carries the event name and an event model with total
 * value, currency and item lines. Each item has an id, name, price, quantity, coupon, index and
 * category. The constructors create the nested model and item list, so items can be added to a new
 * root right away.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
namespace MIREVIO.Model.Models.GTag
{
    public class AddToCartRoot
    {
        /// <summary>
        /// Because event is a C# keyword, the property is named event_name, and this attribute
        /// makes System.Text.Json read and write it under the key "event".
        /// </summary>
        [JsonPropertyName("event")]
        public string event_name { get; set; }
        public AddToCartEvent eventModel { get; set; }
        public AddToCartRoot()
        {
            eventModel = new AddToCartEvent();
        }
    }
    public class AddToCartEvent
    {
        public decimal value { get; set; }
        public string currency { get; set; }      
        public List<AddToCartItemsEvent> items { get; set; }
        public AddToCartEvent()
        {
            items = new List<AddToCartItemsEvent>();
        }
    }
    public class AddToCartItemsEvent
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
