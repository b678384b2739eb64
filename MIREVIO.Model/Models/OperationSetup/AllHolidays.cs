/*
 * Holds a single holiday date as a string, with no parsing.
 */
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.OperationSetup
{
    public class AllHolidays
    {
        public string Date { get; set; }
    }
}
