/*
 * Holds a list of devices, plus a single device, each with a kiosk id. Address and Port are typed
 * as object, so they accept whatever value kind the source provides.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.OperationSetup
{
    public class Devices
    {
        public List<Device> DevicesModel { get; set; }
        public Device DeviceModel { get; set; }
    }

    public class Device
    {
        public string KioskId { get; set; }

        public object Address { get; set; }

        public object Port { get; set; }
    }
}
