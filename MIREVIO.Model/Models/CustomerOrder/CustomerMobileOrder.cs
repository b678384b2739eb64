/*
 * Carries one customer order from a client app in a single object. It holds customer and address
 * details, order timing, cart customizations, payment, coupon, loyalty and reservation data. Every
 * member is a settable property, and the constructor pre-creates the nested collections and child
 * objects so a new instance can be filled in place. Money amounts such as TipAmount and
 * CheckoutTotal are strings, so any arithmetic has to parse them first.
 */
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Reservation;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Model.Models.SaveOrder;
using System;
using System.Collections.Generic;

namespace MIREVIO.Model.Models.CustomerOrder
{
    public class CustomerMobileOrder
    {
        public int StoreId { get; set; }

        public string CustomerName { get; set; }

        public string CustomerId { get; set; }

        public string CustomerPhoneNumber { get; set; }

        public string CustomerEmail { get; set; }

        public int CustomerPhoneType { get; set; }

        public string Address { get; set; }

        public string Apartment { get; set; }

        public string AddressNumber { get; set; }

        public string AddressStreet { get; set; }

        public string AddressCity { get; set; }

        public string AddressState { get; set; }

        public string ZipCode { get; set; }

        public string NameOfAddress { get; set; }

        public string OrderType { get; set; }

        public string OrderWhen { get; set; }

        public DateTime OrderDate { get; set; }

        public string OrderTime { get; set; }

        public string MenuCategoryId { get; set; }

        public string MenuItemId { get; set; }

        public int  NumberOfItemsInOrder { get; set; }

        public string EditCartMenuItem { get; set; }

        public string ItemNumber { get; set; }

        public string TipAmount { get; set; }

        public string CheckoutTotal { get; set; }

        public string OrderInstructions { get; set; }

        public bool IsHalfAndHalfPizza { get; set; }

        /// <summary>
        /// An int rather than a bool, so code reading it compares numbers instead of testing true
        /// or false.
        /// </summary>
        public int IsPrepaid { get; set; }

        public string CurbsideId { get; set; }

        public List<MenuItemCustomization> MenuItemCustomizations { get; set; }

        /// <summary>
        /// This Option-prefixed pair and the plain pair use the same element types but are separate
        /// lists, so a change to one list does not show up in the other.
        /// </summary>
        public List<MenuItemCustomization> OptionMenuItemCustomizations { get; set; }

        public List<ChoosedOptionItem> OptionItemList { get; set; }

        public List<ChoosedOptionItem> OptionMenuItemOptionItemList { get; set; }

        public string CCTransID { get; set; }

        public string Last4Digits { get; set; }

        public string ExpDate { get; set; }

        public bool IsCouponOrder { get; set; }

        public string CouponId { get; set; }

        public int NumOfCoupons { get; set; }

        public CouponInfo CouponInfo { get; set; }

        public string PaymentType { get; set; }

        public string CardNumber { get; set; }

        public bool IsLoyaltyCustomer { get; set; }
         
        public string LoyaltyCardId { get; set; }
        
        public List<LoyaltyDiscountType> LoyaltyDiscountType { get; set; }
            
        public string OrderRefNumber { get; set; }
        
        public bool IsScanQRCode { get; set; }

        /// <summary>
        /// Defaults to "Web" when a caller or payload leaves it unset, so any other source has to
        /// be set explicitly to be told apart.
        /// </summary>
        public string OrderSource { get; set; } = "Web";

        public bool IsReservationOrder { get; set; }
        public ReservationModel ReservationModel { get; set; }

        public string ReservationBookedTime { get; set; }

        public Confirmation ReservationConfirmation { get; set; }

        public MercuryPaymentLogResponse MercuryPaymentLog { get; set; }

        public string AppPlatform { get; set; }

        public string AppVersion { get; set; }

        public string CofToken { get; set; } = string.Empty;

        /// <summary>
        /// Starts as the string "0" rather than a number or bool, so checks against it are text
        /// comparisons; CofToken above starts empty.
        /// </summary>
        public string SaveToken { get; set; } = "0";
        /// <summary>
        /// Property initializers such as OrderSource run before this body. The body then creates
        /// empty lists, an empty CouponInfo and a blank ReservationModel, so callers can add items
        /// without null checks. ReservationConfirmation and MercuryPaymentLog are not created and
        /// stay null until assigned.
        /// </summary>
        public CustomerMobileOrder()
        {
            CouponInfo = new CouponInfo();
            MenuItemCustomizations = new List<MenuItemCustomization>();
            OptionItemList = new List<ChoosedOptionItem>();
            OptionMenuItemCustomizations = new List<MenuItemCustomization>();
            OptionMenuItemOptionItemList = new List<ChoosedOptionItem>();
            LoyaltyDiscountType = new List<LoyaltyDiscountType>();
            ReservationModel = new ReservationModel();
        }
        public string TableNo { get; set; }       
        
        public string CurrentBusinessDate { get; set; }
    }
}
