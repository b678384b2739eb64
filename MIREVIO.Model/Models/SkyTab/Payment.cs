/*
 * An empty class with only a parameterless constructor; it holds no data.
 */
namespace MIREVIO.Model.Models.SkyTab
{
    public class Payment
    {
       public Payment() { }
    }
}
