/*
 * Holds each weekday's working hours as a free-form string, one property per day from Sunday to
 * Saturday, with no parsing.
 */
namespace MIREVIO.Model.Models.OperationSetup
{
    public class RestaurantTimings
    {
        public string SundayWorkingHours { get; set; }
        public string MondayWorkingHours { get; set; }
        public string TuesdayWorkingHours { get; set; }
        public string WednesdayWorkingHours { get; set; }
        public string ThursdayWorkingHours { get; set; }
        public string FridayWorkingHours { get; set; }
        public string SaturdayWorkingHours { get; set; }
    }
}
