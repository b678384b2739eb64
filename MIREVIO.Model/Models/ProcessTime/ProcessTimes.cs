/*
 * Holds a store's time and scheduling values as strings. It covers a processing time for each of
 * dine-in, take-out and delivery, and the current time plus the current and last business dates.
 * It also has ASAP and later availability, split into pickup and delivery variants, the earliest
 * later date and time for each, a maximum later date, and a set of *Update values for menu,
 * coupon, operation, holiday, delivery and suggestion data.
 */
using Newtonsoft.Json;

namespace MIREVIO.Model.Models.ProcessTime
{
    public class ProcessTimes
    {
        public string DineIn { get; set; }
        public string TakeOut { get; set; }
        public string Delivery { get; set; }

        public string CurrentDate { get; set; }
        public string CurrentBusinessDate { get; set; }
        public string LastBusinessDate { get; set; }
        public string CurrentTime { get; set; }
        
        /// <summary>
        /// The ASAP and later switches each come as a general and a delivery variant, so they can
        /// differ for delivery.
        /// </summary>
        public string ShowASAP { get; set; }
        public string ShowDelivASAP { get; set; }

        public string ShowLater { get; set; }
        public string ShowDelivLater { get; set; }

        public string LaterDate { get; set; }
        public string LaterTime { get; set; }
        public string LaterDelivDate { get; set; }
        public string LaterDelivTime { get; set; }
        /// <summary>
        /// One upper bound, MaxLaterDate, serves both the pickup and the delivery later dates
        /// above.
        /// </summary>
        public string MaxLaterDate { get; set; }

        public string MenuUpdate { get; set; }
        public string CouponUpdate { get; set; }
        public string OperationUpdate { get; set; }
        public string HolidayUpdate { get; set; }
        public string DeliveryUpdate { get; set; }
        public string SuggestUpdate { get; set; }
    }
}
