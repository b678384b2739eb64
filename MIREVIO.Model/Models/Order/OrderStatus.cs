/*
 * Order-status data shapes: Request carries an order number, and XmlToOrderStatus pairs an
 * OrderStatus with the members it inherits from DbTransactionBase.
 */
namespace MIREVIO.Model.Models.Order
{
    public class OrderStatus
    {
        public string OrderNumber { get; set; }

        public string Status { get; set; }
        public int StateId { get; set; }
    }
    public class Request
    {
        public string OrderNumber { get; set; }
    }

    public class XmlToOrderStatus : DbTransactionBase
    {
        public OrderStatus OrderStatus { get; set; }
    }
}
