/*
 * Holds one health snapshot: CPU and memory percentages and response time as strings, links, order
 * details, local and UTC server time, a branch and version strings. With no constructor or
 * defaults, every member is null until set.
 */
using System.Collections.Generic;

namespace MIREVIO.Model.Models.HealthCheck
{
    public class HealthCheckParameters
    {
        public string CurrentCpuPercentage { get; set; }

        public string CurrentMemoryPercentage { get; set; }

        public string HealthCheckResponseTime { get; set; }

        public List<string> UsefulLinks { get; set; }

        public HealthCheckOrderDetails OrderDetails { get; set; }

        public string CurrentServerTime { get; set; }

        public string CurrentServerTimeUtc { get; set; }

        public string Branch { get; set; }

        public string POSVersion { get; set; }

        public string IWIVersion { get; set; }

        public string BlazorVersion { get; set; }
    }
}
