/*
 * Holds the sauce and cheese names chosen by default for each half of a half-and-half pizza.
 */
namespace MIREVIO.Model.Models.Menu
{
    public class ChoosenHalfAndHalfSauceAndCheeseModel
    {
        public string HalfOneDefaultChoosenSauce { get; set; }
        public string HalfOneDefaultChoosenCheese { get; set; }
        public string HalfTwoDefaultChoosenSauce { get; set; }
        public string HalfTwoDefaultChoosenCheese { get; set; }
    }
}
