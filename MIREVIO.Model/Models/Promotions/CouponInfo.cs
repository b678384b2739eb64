/*
 * XML shapes for coupons and schedules; XmlElement on each list makes its items repeat directly
 * under the parent element. Day and Hours are two separate lists with no link between them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.Promotions
{
    public class CouponInfo
    {
		[XmlElement("Coupon")]
        public List<Coupon> Coupon { get; set; }
	}
    public class Schedule
    {
        [XmlElement("Day")]
        public List<string> Day { get; set; }
        [XmlElement("Hours")]
        public List<string> Hours { get; set; }
    }
}
