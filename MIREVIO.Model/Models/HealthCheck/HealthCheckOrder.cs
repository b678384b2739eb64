/*
 * Records one order for a health report, from dates and numbers through payment and device details
 * to the response status and mail outcome. It groups such records under the time they were
 * requested.
 */
using System;
using System.Collections.Generic;

namespace MIREVIO.Model.Models.HealthCheck
{
    /// <summary>
    /// Most strings default to empty, so an unset field serializes as "" rather than null. The
    /// dates, OrderNumber, FileCreationTime and OrderRequestIwiProcessingTime have no default and
    /// stay null.
    /// </summary>
    public class HealthCheckOrder
    {
        public string CreationDate { get; set; }

        public string PromisedReadyDate { get; set; }

        public string OrderNumber { get; set; }

        public string FileCreationTime { get; set; }

        public string AppVersion { get; set; } = string.Empty;

        public string OrderSource { get; set; } = string.Empty;

        public string OrderRefNumber { get; set; } = string.Empty;

        public string OrderType { get; set; } = string.Empty;

        public string OrderRequestIwiProcessingTime { get; set; }

        public string PaymentMethod { get; set; } = string.Empty;

        public string DeviceType { get; set; } = string.Empty;

        public string Subtotal { get; set; } = string.Empty;

        public string IsMobile { get; set; } = string.Empty;

        public string Filename { get; set; } = string.Empty;

        public string Resp_Status { get; set; } = string.Empty;

        public string Resp_CustomerId { get; set; } = string.Empty;

        public string Resp_OrderNumber { get; set; } = string.Empty;

        public string Resp_OrderTotal { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to true, so a record that is never updated reports the mail as sent.
        /// </summary>
        public bool MailSent { get; set; } = true;

        public string MailFailureReason { get; set; } = string.Empty;
    }

    public class HealthCheckOrderDetails
    {
        /// <summary>
        /// Takes the server's local time when the instance is created, not when it is serialized;
        /// Orders stays null until assigned.
        /// </summary>
        public DateTime RequestedDateTime { get; set; } = DateTime.Now;

        public List<HealthCheckOrder> Orders { get; set; }
    }
}
