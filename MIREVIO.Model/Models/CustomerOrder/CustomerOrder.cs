/*
 * Defines the web-side order object and the nested types that describe chosen options and coupons.
 * CustomerOrder repeats the mobile order's customer, timing, payment, coupon, loyalty and
 * reservation fields. It adds a kiosk id, an extra fee, an order period, card-holder details, a
 * separate POS payment type and a block of hotel address fields. Chosen options form a tree:
 * ChoosedOptionItem holds a ChoosedOptions wrapper, whose Option list holds ChoosedOption entries,
 * each with a list of OptionOption sub-choices. Coupons sit in a CouponInfo wrapper holding a list
 * of Coupon, and most constructors create their child collections empty.
 */
using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models.Pricing;
using MIREVIO.Model.Models.Reservation;
using MIREVIO.Model.Models.Reward;
using MIREVIO.Model.Models.SaveOrder;
using System;
using System.Collections.Generic;

namespace MIREVIO.Model.Models.CustomerOrder
{
    public class CustomerOrder
    {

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

        public int NumberOfItemsInOrder { get; set; }

        public string EditCartMenuItem { get; set; }

        public string ItemNumber { get; set; }

        public string TipAmount { get; set; }

        public string CheckoutTotal { get; set; }

        public string OrderInstructions { get; set; }

        public bool IsHalfAndHalfPizza { get; set; }

        public int IsPrepaid { get; set; }

        public string CurbsideId { get; set; }

        /// <summary>
        /// Uses CustomizeMenuModel and OptionItem rather than the ChoosedOptionItem lists of
        /// CustomerMobileOrder, so moving data between the two order types needs a conversion.
        /// </summary>
        public List<CustomizeMenuModel> MenuItemCustomizations { get; set; }

        /// <summary>
        /// Not created by the constructor, so it stays null until assigned and readers must check
        /// it before iterating.
        /// </summary>
        public List<OptionItem> OptionItems { get; set; }

        public string CCTransID { get; set; }

        public string Last4Digits { get; set; }

        public string ExpDate { get; set; }

        public bool IsCouponOrder { get; set; }

        public string CouponId { get; set; }

        public int NumOfCoupons { get; set; }

        public CouponInfo CouponInfo { get; set; }

        public string PaymentType { get; set; }
        /// <summary>
        /// Set independently of PaymentType; nothing here keeps the two in step.
        /// </summary>
        public string PaymentTypeForPOS { get; set; }
        
        public string CardNumber { get; set; }

        public bool IsLoyaltyCustomer { get; set; }

        public string LoyaltyCardId { get; set; }

        public List<LoyaltyDiscountType> LoyaltyDiscountType { get; set; }

        public string OrderRefNumber { get; set; }

        public bool IsScanQRCode { get; set; }

        public string OrderSource { get; set; } = "Web";

        public bool IsReservationOrder { get; set; }
        public ReservationModel ReservationModel { get; set; }

        public string ReservationBookedTime { get; set; }

        public Confirmation ReservationConfirmation { get; set; }

        public string KioskId { get; set; }

        public MercuryPaymentLogResponse MercuryPaymentLog { get; set; }

        public string CofToken { get; set; } = string.Empty;

        public string SaveToken { get; set; } = "0";

        /// <summary>
        /// A string defaulting to "0", so an order that never sets it parses as zero.
        /// </summary>
        public string ExtraFee { get; set; } = "0";

        public string OrderPeriod { get; set; }

        /// <summary>
        /// The hotel fields are plain strings with no defaults and stay null unless assigned.
        /// </summary>
        public string HotelName { get; set; }
        public string HotelNumber { get; set; }
        public string HotelRoomSuite { get; set; }
        public string HotelBuilding { get; set; }
        public string HotelStreet { get; set; }
        public string HotelCity { get; set; }
        public string HotelState { get; set; }
        public string HotelZip { get; set; }
        public string HotelPhone { get; set; }

        /// <summary>
        /// Creates CouponInfo, which in turn creates its own Coupon list, plus the loyalty list, a
        /// blank ReservationModel and the customization list. OptionItems, ReservationConfirmation
        /// and MercuryPaymentLog are left null.
        /// </summary>
        public CustomerOrder()
        {
            CouponInfo = new CouponInfo();
            LoyaltyDiscountType = new List<LoyaltyDiscountType>();
            ReservationModel = new ReservationModel();
            MenuItemCustomizations = new List<CustomizeMenuModel>();
        }
        public string TableNo { get; set; }

        public string CurrentBusinessDate { get; set; }
        public string CreditCardType { get; set; }

        public string CardHolderName { get; set; }
        public string AppPlatform { get; set; }
         
        public string AppVersion { get; set; }

    }

    /// <summary>
    /// The constructor creates Options, so Options.Option can be appended to at once.
    /// </summary>
    public class ChoosedOptionItem
    {
        public string ItemNumber { get; set; }
        public string OrderType { get; set; }
        public string MenuItemId { get; set; }
        public string ParentId { get; set; }
        public string MenuType { get; set; }
        /// <summary>
        /// A string, while ChoosedOption.SectionNumber is an int, so matching an option to a
        /// section means parsing this value.
        /// </summary>
        public string NumOfSections { get; set; }
        public string Size { get; set; }
        public string Crust { get; set; }
        public int Quantity { get; set; }
        public ChoosedOptions Options { get; set; }

        public ChoosedOptionItem()
        {
            Options = new ChoosedOptions();
        }
    }
    public class ChoosedOptions
    {
        /// <summary>
        /// Named Option although it is a list; the ChoosedOptions wrapper holds nothing but this
        /// list.
        /// </summary>
        public List<ChoosedOption> Option { get; set; }
        public ChoosedOptions()
        {
            Option = new List<ChoosedOption>();
        }
    }
    public class ChoosedOption
    {
        public string OptionName { get; set; }

        public string OptionId { get; set; }
        public int SectionNumber { get; set; }
        public string OptionCategoryId { get; set; }
        public string OptionCategoryName { get; set; }
        /// <summary>
        /// Each portion level is its own int, while Remove alone is a string; nothing here limits
        /// how many levels are non-zero at once.
        /// </summary>
        public int Normal { get; set; }
        public string Remove { get; set; }
        public int Regular { get; set; }
        public int Lite { get; set; }
        public int Extra { get; set; }
        public int Side { get; set; }
        public int Double { get; set; }
        public int Triple { get; set; }
        public string MenuItemId { get; set; }
        public string Size { get; set; }
        public string Crust { get; set; }
        public List<OptionOption> OptionOptions { get; set; }

        public ChoosedOption()
        {
            OptionOptions = new List<OptionOption>();
        }
    }
    /// <summary>
    /// Has the same portion fields as ChoosedOption, including the string Remove, and no
    /// constructor because it holds no collections.
    /// </summary>
    public class OptionOption
    {
        public string OptionOptionName { get; set; }
        public string OptionOptionId { get; set; }
        public string Remove { get; set; }
        public int Normal { get; set; }
        public int Regular { get; set; }
        public int Side { get; set; }
        public int Lite { get; set; }
        public int Extra { get; set; }
        public int Double { get; set; }
        public int Triple { get; set; }
    }

    public class CouponInfo
    {
        public List<Coupon> Coupon { get; set; }
        public CouponInfo()
        {
            // Created empty, so an order with no coupons still has a non-null Coupon list.
            this.Coupon = new List<Coupon>();
        }
    }

    public class Coupon
    {
        /// <summary>
        /// Guid.Empty unless assigned, since Guid is a value type; the two bool flags below default
        /// to false.
        /// </summary>
        public Guid CouponGuid { get; set; }
        public string CouponCode { get; set; }
        /// <summary>
        /// Text, so any total built from it has to parse it first.
        /// </summary>
        public string DiscountAmount { get; set; }
        public string RewardType { get; set; }
        public string RewardId { get; set; }
        public bool IsAppliedOnCheckout { get; set; }
        public bool IsRewardApplied { get; set; }
    }
}
