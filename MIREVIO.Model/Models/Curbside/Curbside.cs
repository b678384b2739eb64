/*
 * Holds an empty Curbside class and CurbsideResponse, which adds Status and Reason.
 */
namespace MIREVIO.Model.Models.Curbside
{
    public class Curbside
    {
    }
    public class CurbsideResponse : DbTransactionBase
    {
        public string Status { get; set; }
        public string Reason { get; set; }
    }
}
