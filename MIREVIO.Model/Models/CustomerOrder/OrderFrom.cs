using System;

namespace MIREVIO.Model.Models.CustomerOrder
{
    /// <summary>
    /// Order Type - TakeOut, DineIn, Delivery, Curbside.
    /// </summary>
    public enum OrderType
    {
        TakeOut = 1,
        DineIn = 2,
        Delivery = 3,
        Curbside = 4,
    }

    /// <summary>
    /// Payment Type - Cash, Mercury, Other.
    /// </summary>
    public enum PaymentType
    {
        Cash = 1,
        Mercury = 2,
        Other = 3,
    }

    /// <summary>
    /// ASAP is 1 and Other is 2; zero is not a defined value.
    /// </summary>
    public enum DeliveryType
    {
        ASAP = 1,
        Other = 2,
    }
}
