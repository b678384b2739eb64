/*
 * Lists the four ways an order can be served, valued 0 to 3 in declared order.
 */
namespace MIREVIO.Model.Eums
{
    public enum OrderTypeEnum
    {
        DineIn,
        TakeOut,
        Delivery,
        Curbside
    }
}
