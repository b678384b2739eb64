/*
 * Gathers what an order mail shows: menu items as one string, order and restaurant information,
 * money lines as strings each with a paired Flag string, payment, table, instructions, a status
 * URL and reservation details. The constructor creates the order and restaurant objects, so their
 * fields can be set straight away; ReservationConfirmation is left null.
 */
using MIREVIO.Model.Models.Reservation;
using System.ComponentModel.DataAnnotations;

namespace MIREVIO.Model.Models.Mail
{
    public class MailOrderDetails
    {
        public MailOrderDetails() {
            orderInfomation = new OrderInfomation();
            restaurantInformation = new RestaurantInformation();
        }
        public string menuItems { get; set; }
        public OrderInfomation orderInfomation  { get; set; }

        public RestaurantInformation restaurantInformation { get; set; }
        
        /// <summary>
        /// The amounts are text, so any sum has to parse them. Each Flag string is set separately,
        /// and nothing here ties a flag to its amount.
        /// </summary>
        public string SubTotal { get; set; }

        public string Tip { get; set; }

        public string ExtraCharge { get; set; }

        public string Taxes { get; set; }
        
        public string TipFlag { get; set; }
        
        public string ExtraChargeFlag { get; set; }

        public string Discount { get; set; }
        
        public string DiscountFlag { get; set; }

        public string TaxesFlag { get; set; }

        public string Total { get; set; }

        public string PaymentMethod { get; set; }

        public string Table { get; set; }

        public string CardpaymentInfo { get; set; }

        public string RewardDiscount { get; set; }

        public string RewardDiscountFlag { get; set; }

        public string OrderInstructions { get; set; }

        public string OrderStatusURL { get; set; }

        public bool IsReservationOrder { get; set; }

        public string ReservationBookedTime { get; set; }

        public Confirmation ReservationConfirmation { get; set; }

        /// <summary>
        /// Defaults to "0", while ServiceFeeFlag has no default and stays null.
        /// </summary>
        public string ExtraFee { get; set; } = "0";

        public string ServiceFeeFlag { get; set; }

    }

    

    /// <summary>
    /// ProcessTime is its only int; the other fields are strings.
    /// </summary>
    public class OrderInfomation
    {
        public string OrderNumber { get; set; }
        public string OrderType { get; set; }
        public string OrderFor { get; set; }
        public int ProcessTime { get; set; }
        public string OrderWhen { get; set; }


    }



    public class RestaurantInformation
    {
        public string Street { get; set; }
        public string Locality { get; set; }
        public string State { get; set; }
        public string PinCode { get; set; }
        public string Hours { get; set; }
        public string PhoneNumber { get; set; }
    }
    /// <summary>
    /// Wraps a single EmailStatus string.
    /// </summary>
    public class MailResponce
    {
        public string EmailStatus { get; set; }
    }



}
