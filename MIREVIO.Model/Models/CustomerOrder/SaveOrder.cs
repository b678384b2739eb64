/*
 * Describes an order for the POS as customer contact and address fields, double-valued amounts,
 * and int ids for order type, delivery type and payment mode. It also holds a list of LstOrderItem
 * lines. Unlike CustomerOrder, the amounts here are numbers, so building one from a customer order
 * means parsing its string amounts.
 */
using System;
using System.Collections.Generic;

namespace MIREVIO.Model.Models.CustomerOrder
{
    public class POS_SaveOrder
    {
        public int StoreId { get; set; }
        public string Store { get; set; }
        public string Cust_EmailId { get; set; }
        public string  Cust_AddressLine1 { get; set; }
        public string Cust_City { get; set; }
        public string Cust_Name { get; set; }
        public string Cust_Phone { get; set; }
        public double DiscountAmount { get; set; }
        public double TotalOrderAmount { get; set; }
        public double TipAmount { get; set; }
        public DateTime DeliveryDateTime { get; set; }
        public double SubTotalAmount { get; set; }
        public int OrderTypeId { get; set; }
        public int DeliveryTypeId { get; set; }
        public string Cust_State { get; set; }
        public int PaymentModeId { get; set; }
        /// <summary>
        /// No constructor creates this list, so it is null until assigned.
        /// </summary>
        public List<LstOrderItem> lst_OrderItem { get; set; }
        public string Cust_PinCode { get; set; }
    }

    /// <summary>
    /// One order line, with NoOfItems as its count and a double ItemPrice.
    /// </summary>
    public class LstOrderItem
    {
        public int OrderItemTypeId { get; set; }
        public string  Crust { get; set; }
        public string ItemName { get; set; }
        public double ItemPrice { get; set; }
        public int ItemSerialNumber { get; set; }
        public string PosMenuItemCategoryId { get; set; }
        public string PosMenuItemCategoryName { get; set; }
        public string PosMenuItemId { get; set; }
        public string PosMenuItemOptionCategoryId { get; set; }
        public int NoOfItems { get; set; }
        public string Size { get; set; }
        public string PosMenuItemOptionCategoryName { get; set; }
    }
}
