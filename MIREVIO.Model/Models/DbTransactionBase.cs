/*
 * Holds one integer transaction id, set after the empty constructor runs.
 */
using MIREVIO.Model;

namespace MIREVIO.Model.Models
{
    public class DbTransactionBase
    {
        public int TransactionId { get; set; }

        public DbTransactionBase()
        {
        }
    }
}
