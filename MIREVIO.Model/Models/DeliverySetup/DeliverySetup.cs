/*
 * Describes a delivery area in several independent forms: a list of lat/long points, zip code
 * data, NetTopologySuite Point locations, named streets with start and end numbers, and a list of
 * hotels. Nothing links these forms to one another. The constructor creates only ZipCodeSingleObjs
 * and ZipCodeList, so coordinates, Locations, Streets and Hotels stay null until assigned.
 */
using NetTopologySuite.Geometries;
using System.Collections.Generic;

namespace MIREVIO.Model.Models.DeliverySetup
{
    public class DeliverySetup
    {
        public DeliverySetup()
        {
            ZipCodeSingleObjs = new ZipCodeSingleObj();
            ZipCodeList = new List<ZipCodeList>();
        }

        public Coordinates coordinates { get; set; }
        /// <summary>
        /// A string, so any numeric comparison has to parse it first.
        /// </summary>
        public string Minimum { get; set; }
        /// <summary>
        /// Typed dynamic, so member access is bound at run time and a misspelled member fails with
        /// a runtime binder exception instead of a compile error.
        /// </summary>
        public dynamic ZipCodes { get; set; }
        public ZipCodeSingleObj ZipCodeSingleObjs { get; set; }
        public List<ZipCodeList> ZipCodeList { get; set; }
        public List<Point> Locations { get; set; }
        public Streets Streets { get; set; }
        public Hotels Hotels { get; set; }
    }
    public class Coordinates
    {
        public List<PointModel> point { get; set; }
    }
    public class PointModel
    {
        public double lat { get; set; }
        /// <summary>
        /// The @ prefix lets the keyword long serve as a property name; its serialized name is
        /// "long".
        /// </summary>
        public double @long { get; set; }
    }

    public class ZipCodes
    {
        /// <summary>
        /// Creates all four lists empty, but the nullable Single* values start null.
        /// </summary>
        public ZipCodes()
        {
            ZipCities = new List<string>();
            ZipStates = new List<string>();
            ZipCodeList = new List<string>();
            CitySateList = new List<string>();
        }
        public List<string> ZipCities { get; set; }
        public string? SingleZipCity { get; set; }

        public List<string> ZipStates { get; set; }
        public string? SingleZipState { get; set; }

        public List<string> ZipCodeList { get; set; }
        public string? SingleZipCode { get; set; }

        public List<string> CitySateList { get; set; }

    }

    public class Streets
    {
        public Streets()
        {
            FullStreetAddress = new List<string>();
            ZipCodeList = new List<string>();
            Numbers = new List<string>();
        }
        /// <summary>
        /// Unlike the three string lists, this list is not created by the constructor and stays
        /// null until assigned.
        /// </summary>
        public List<Street> Street { get; set; }
        public List<string> FullStreetAddress { get; set; }
        public List<string> ZipCodeList { get; set; }
        public List<string> Numbers { get; set; }
    }
    public class Street
    {
        public string Name { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public int Start { get; set; }
        public int End { get; set; }
    }

    /// <summary>
    /// Three separate lists with no check that their lengths match; ZipCodeList below keeps city,
    /// state and zip together in one entry.
    /// </summary>
    public class ZipCodeSingleObj
    {
        public List<string> ZipCity { get; set; }
        public List<string> ZipState { get; set; }
        public List<string> Zipcode { get; set; }
    }
    public class ZipCodeList
    {
        public string ZipCity { get; set; }
        public string ZipState { get; set; }
        public string Zipcode { get; set; }
    }

    public class ZipCodeListObj
    {
        public List<ZipCodeList> ZipCode { get; set; }
    }

    public class Hotel
    {
        public string Name { get; set; }
        public string Number { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string HotelDesc { get; set; }
    }
    public class Hotels
    {
        public List<Hotel> Hotel { get; set; }
    }

}
