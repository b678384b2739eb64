/*
 * Item and option shapes reusing the element names of the pricing models, plus reservation request
 * and response types. Here properties carry no XmlElement names, so each element takes its
 * property's name. Option.SectionNumber is a string, and Item adds ItemNumber, Instructions,
 * ItemName and SoldBy. ReservationRequestData is written as a "Request" element with date, guest
 * count and time. ReservationResponse returns status, reason, deposit and a Slots holder.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.Reservation
{
    [XmlRoot(ElementName = "Item")]
    public class Item
    {
        /// <summary>
        /// Only the Options wrapper and its Option list are created here; each Option's
        /// OptionOptions list stays null.
        /// </summary>
        public Item()
        {
            this.Options = new Options();
        }
        public string ItemNumber { get; set; }
        public string Instructions { get; set; }
        public string ItemName { get; set; }
        public string MenuItemId { get; set; }
        public string ParentId { get; set; }
        public string MenuType { get; set; }
        public string NumOfSections { get; set; }
        public string Size { get; set; }
        public string Crust { get; set; }
        public int Quantity { get; set; }
        public string MenuIdOfSection1 { get; set; }
        public string MenuIdOfSection2 { get; set; }
        /// <summary>
        /// Defaults to "Quantity" unless set.
        /// </summary>
        public string SoldBy { get; set; } = "Quantity";
        public Options Options { get; set; }
        
    }

    [XmlRoot(ElementName = "Options")]
    public class Options
    {
        public Options()
        {
            this.Option = new List<Option>();
        }
        [XmlElement("Option")]
        public List<Option> Option { get; set; }
    }

    /// <summary>
    /// Without XmlElement on OptionOptions, XmlSerializer writes that list as one OptionOptions
    /// wrapper holding OptionOption items. This differs from the unwrapped form in the pricing
    /// Option.
    /// </summary>
    public class Option
    {
        public string OptionName { get; set; }
        public string OptionId { get; set; }
        public string OptionCategoryId { get; set; }
        /// <summary>
        /// A string here, where the pricing Option uses int, so a non-numeric value is accepted and
        /// stored as is.
        /// </summary>
        public string SectionNumber { get; set; }
        public int Lite { get; set; }
        public int Extra { get; set; }
        public int Side { get; set; }
        public int Double { get; set; }
        public int Triple { get; set; }
        public int Regular { get; set; }
        public int Normal { get; set; }
        public string Remove { get; set; }
        public string MenuItemId { get; set; }
        public string Size { get; set; }
        public string Crust { get; set; }
        public List<OptionOption> OptionOptions { get; set; }
    }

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

    [XmlRoot(ElementName = "Request")]
    public class ReservationRequestData
    {
        public string RequestDate { get; set; }
        /// <summary>
        /// The guest count is text and is not checked as a number.
        /// </summary>
        public string NoGuests { get; set; }
        public string RequestTime { get; set; }
    }

    public class ReservationRequest
    {
        public string requestData { get; set; }
    }

    public class ReservationResponse
    {
        public string Status { get; set; }
        public string Reason { get; set; }
        /// <summary>
        /// Deposit is kept as text like Status and Reason.
        /// </summary>
        public string Deposit { get; set; }
        public Slots Slots { get; set; }
    }

    public class Slot
    {
        public string Date { get; set; }
        public string Time { get; set; }
        public string SlotID { get; set; }
        public string Alternate { get; set; }
    }

    public class Slots
    {
        /// <summary>
        /// Typed as object, so any value can be stored; the constructor prepares only SlotList, and
        /// Slot stays null until assigned.
        /// </summary>
        public object Slot { get; set; }
        public List<Slot> SlotList { get; set; }

        public Slots()
        {
            SlotList = new List<Slot>();
        }
    }
}
