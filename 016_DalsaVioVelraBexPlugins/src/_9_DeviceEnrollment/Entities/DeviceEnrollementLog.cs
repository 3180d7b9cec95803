/*
 * Holds one enrollment log entry: id, UTC time, action, owner and the device's vendor, product and
 * serial ids, where vendor and product may be absent.
 */
using System;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities
{
    public class DeviceEnrollementLog
    {
        public long Id { get; set; }
        public DateTime UtcTimestamp { get; set; }
        public string Action { get; set; }
        public string OwnerName { get; set; }
        public long? VendorId { get; set; }
        public long? ProductId { get; set; }
        public string SerialId { get; set; }
    }
}
