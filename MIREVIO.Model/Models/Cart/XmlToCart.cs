/*
 * Exposes a CartReponse as OrderTotals on a class derived from DbTransactionBase.
 */
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.Cart
{
    public class XmlToCart : DbTransactionBase
    {
        public CartReponse OrderTotals { get; set; }
    }
}
