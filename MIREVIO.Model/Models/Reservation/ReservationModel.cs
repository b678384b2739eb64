/*
 * Models a reservation request serialized as XML under a Request root, plus the plain response
 * types that return a status, a reason and a confirmation number, date and time. Constructors
 * chain, so a new request already holds an OrderDetails with an empty OrderInfo and an Items whose
 * list is empty, letting callers append items at once.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.Reservation
{
    /// <summary>
    /// Only the root name is overridden, so other members are written under their property names;
    /// every scalar is a string, so dates, counts and amounts must already be text.
    /// </summary>
    [XmlRoot(ElementName = "Request")]
    public class ReservationModel
    {
        public string RequestDate { get; set; }
        public string RequestTime { get; set; }
        public string NoGuests { get; set; }
        public string SlotID { get; set; }
        public string GuestID { get; set; }
        public string GuestName { get; set; }
        public string Organization { get; set; }
        public string PhoneNo { get; set; }
        public string EmailAddr { get; set; }
        public string SMSAddr { get; set; }
        public string DepositAmount { get; set; }
        public string CardNumber { get; set; }
        public string ExpDate { get; set; }
        public string CCTransID { get; set; }
        public string Last4Digits { get; set; }
        public OrderDetails OrderDetails { get; set; }

        public ReservationModel()
        {
            OrderDetails = new OrderDetails();
        }
    }

    public class OrderDetails
    {
        public OrderInfo OrderInfo { get; set; }
        public Items Items { get; set; }
        public OrderDetails()
        {
            OrderInfo = new OrderInfo();
            Items = new Items();
        }
    }

    public class OrderInfo
    {
        /// <summary>
        /// The item count and mobile flag are strings here, unlike the int fields of the save-order
        /// OrderInfo.
        /// </summary>
        public string NumOfItemsInOrder { get; set; }
        public string Instructions { get; set; }
        public string IsMobile { get; set; }
    }

    public class Confirmation
    {
        public string Number { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
    }

    public class Reservation
    {
        public string Reason { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// No constructor creates this, so it stays null when a response lacks the element.
        /// </summary>
        public Confirmation Confirmation { get; set; }
    }

    public class RequestReservationResponse
    {
        public Reservation Reservation { get; set; }
    }

    public class RequestReservationConfirmationResponse
    {
        public string Number { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
    }

    /// <summary>
    /// This Items, which shares its name with the save-order Items, holds this namespace's own
    /// Item entries (ReservationItemsAndSlots.cs).
    /// </summary>
    [XmlRoot(ElementName = "Items")]
    public class Items
    {
        [XmlElement(ElementName = "Item")]
        public List<Item> Item { get; set; }

        public Items()
        {
            Item = new List<Item>();
        }
    }
}
