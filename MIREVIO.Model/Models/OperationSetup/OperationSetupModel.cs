/*
 * Store-level settings held as a flat bag of properties, almost all of them strings, so on/off
 * switches are text values such as "0", "1" or "ON" rather than booleans. A property with an
 * initializer starts with that value on a fresh instance. The rest start null, or zero for the int
 * ones, until something assigns them. SecuredOperationSetup inherits every setting and adds
 * merchant identifiers and a Shift4 key pair, so it can be passed anywhere an OperationSetup is
 * expected.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace MIREVIO.Model.Models.OperationSetup
{
    /// <summary>
    /// Adds four credential-style fields on top of the base settings. Code that holds the object
    /// through the OperationSetup type cannot reach these fields without a cast.
    /// </summary>
    public class SecuredOperationSetup: OperationSetup
    {
        public string MerchantID { get; set; }
        public string MerchantCode { get; set; }
        public string Shift4AccessKey { get; set; }
        public string Shift4SecretKey { get; set; }
        
    }
    public class OperationSetup
    {
        /// <summary>
        /// Flags with an initializer start as "0" here. Flags without one, such as SerialNo or
        /// PrepayCurbside, start as null, so a test for "0" and a test for null are not the same
        /// check.
        /// </summary>
        public string AskTableNo { get; set; } = "0";
        /// <summary>
        /// This property and the next three default to the empty string, so they are never null on
        /// a fresh instance, unlike the other string settings.
        /// </summary>
        public string JsPath { get; set; } = "";
        public string FavUrl { get; set; } = "";
        public string PageTitle { get; set; } = "";
        public string GTagID { get; set; } = "";
        public string DisableReCaptcha { get; set; } = "0";
        public string AllowStartMyOrder { get; set; } = "0";
        public string SerialNo { get; set; }
        public string StoreID { get; set; }
        public string Name { get; set; }
        public string ID { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string GeoCode { get; set; }
        public string TimeZone { get; set; }
        public string OperationTypes { get; set; }
        public string PrepayCurbside { get; set; }
        public string MultiSchedule { get; set; }
        public string DeferredOrderWindow { get; set; }
        public string PaymentTypes { get; set; }
        public string ChargeCode { get; set; }
        public string Holidays { get; set; }
        /// <summary>
        /// Nested objects such as Schedule, OrderInstructions and Devices are not created by this
        /// class and stay null until assigned.
        /// </summary>
        public Schedule Schedule { get; set; }
        public string AreaCode { get; set; }
        public string Reservation { get; set; }
        public string MinBanquetGuest { get; set; }
        public string AllowBanquetOrder { get; set; }
        public string AllowReservationOrder { get; set; }
        public string ReservationDeposit { get; set; }
        public string CreditCards { get; set; }
        public string CreditCardOption { get; set; }
        public string MinimumDelivery { get; set; }
        public string CardOnFile { get; set; } = "0";
        public string LoyaltyExists { get; set; }
        public string LoyaltyProc { get; set; }
        public string LoyaltyURL { get; set; }
        public string ChainId { get; set; }
        public string ChainUser { get; set; }
        public string ChainPwd { get; set; }
        public string POSId { get; set; }
        public string Repository { get; set; }
        /// <summary>
        /// This setting and LegacyMobileAPI default to words ("Standard", "ON") rather than
        /// "0"/"1", so the text settings do not all share one encoding.
        /// </summary>
        public string OptionDisplay { get; set; } = "Standard";
        public string MapKey { get; set; }
        public string AutoCompChars { get; set; }
        public string PromoAsCategory { get; set; }
        public string PromoCategoryOnTop { get; set; }
        public string ShowPromoBox { get; set; }
        public string tipAllowed { get; set; }
        public string SkipLine { get; set; }
        public string ChangeLocation { get; set; }
        public string CVVCodes { get; set; }
        public string AVSCodes { get; set; }
        /// <summary>
        /// Typed as object, so any value can be stored here and a reader must inspect its runtime
        /// type. Holidays above is a separate string property.
        /// </summary>
        public object AllHolidays { get; set; }
        /// <summary>
        /// This setting and CollapseModifier are the flags that default to "1" instead of "0".
        /// </summary>
        public string AllowHalfSpecial { get; set; } = "1";
        public string mercuryType { get; set; }
        /// <summary>
        /// A real bool, independent of the string LoyaltyExists above; neither property is derived
        /// from the other.
        /// </summary>
        public bool loyaltyEnabled { get; set; }
        public string heartlandPublicKey { get; set; }
        /// <summary>
        /// The int settings, showCouponsDesc and defaultTip, default to 0 rather than to text.
        /// </summary>
        public int showCouponsDesc { get; set; }
        /// <summary>
        /// Stays null until assigned; tipValues below is a separate string, and nothing here keeps
        /// the two in step.
        /// </summary>
        public List<string> tipBtnsList { get; set; }
        public string tipValues { get; set; }
        public int defaultTip { get; set; }
        public string terms_link { get; set; }
        public Orderinstructions OrderInstructions { get; set; }
        public string ItemInstructionMethod { get; set;}
        public string OrderInstructionMethod { get; set; }
        public string CollapseModifier { get; set; } = "1";
        public string TablePrepaid { get; set; }
        public string BlockUI { get; set; } = "0";
        public string HideStartingAtPrice { get; set; } = "0";
        public string LegacyMobileAPI { get; set; } = "ON";
        public string RestaurentSpecificHours { get; set; }
        public string CCDBURL { get; set; }
        public string OptionalCheckoutMessage { get; set; }
        public string OverlayImage { get; set; }
        public string PaymentURL { get; set; }
        public string AllowLoginRegistration { get; set; }
        public string OnOffSwitch { get; set; }
        public string POSVersion { get; set; }
        public string IWIVersion { get; set; }
        public string AddressResolution { get; set; }
        /// <summary>
        /// A rate stored as text with a default of "0", so a reader must parse it before doing any
        /// arithmetic.
        /// </summary>
        public string ExtraFeeRate { get; set; } = "0";
        public Devices Devices { get; set; }
        public string TranCMerc { get; set; }
        public string TranCUser { get; set; }
        public string TranCPass { get; set; }
        public string TranDeviceId { get; set; }
        public string BCC { get; set; }
        public string WorldPayUserName { get; set; }
        public string WorldPayPassword { get; set; }
        public string KioskURL { get; set; }
        public string Timeout { get; set; }
        public string CardMustBePresent { get; set; } = "0";
    }
}
