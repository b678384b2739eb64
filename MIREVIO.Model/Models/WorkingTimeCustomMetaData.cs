/*
 * Groups a date with an operation setup, a customer order and process times. Nothing is
 * initialized, so each reference starts null and date starts at DateTime.MinValue. The order and
 * setup types are namespace-qualified because their names match their namespaces.
 */
using MIREVIO.Model.Models.CustomerOrder;
using MIREVIO.Model.Models.OperationSetup;
using MIREVIO.Model.Models.ProcessTime;
using System;

namespace MIREVIO.Model.Models
{
    public class WorkingTimeCustomMetaData
    {
        public DateTime date { get; set; }

        public OperationSetup.OperationSetup operationSetup { get; set; }

        public CustomerOrder.CustomerOrder customerOrder { get; set; }

        public ProcessTimes processTime { get; set; }
    }
}
