/*
 * Identifies a device by vendor id, product id and serial, with value equality over all three and
 * a dash-separated text form that FromFullIdentifier parses back.
 */
using System;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities
{
    public class DeviceIdentifier : IEquatable<DeviceIdentifier>
    {
        public UInt32 VendorId { get; set; }
        public UInt32 ProductId { get; set; }
        public String SerialId { get; set; }

        public string FullIdentifier
            => String.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{0}-{1}-{2}", VendorId, ProductId, SerialId ?? "");

        /// <summary>
        /// Needs exactly three dash-separated parts with decimal ids, such as 1234-5678-AB12; a
        /// serial containing a dash, or a missing part, gives null. A null SerialId is written as
        /// an empty string and comes back as empty, which Equals treats as different.
        /// </summary>
        public static DeviceIdentifier FromFullIdentifier(string fullIdentifier)
        {
            string[] parts = fullIdentifier.Split('-');
            if (parts.Length != 3)
            {
                return null;
            }
            UInt32 vendorId;
            if (!UInt32.TryParse(parts[0], out vendorId))
            {
                return null;
            }
            UInt32 productId;
            if (!UInt32.TryParse(parts[1], out productId))
            {
                return null;
            }
            string serialId = parts[2];
            return new DeviceIdentifier { VendorId = vendorId, ProductId = productId, SerialId = serialId };
        }

        public override bool Equals(object obj)
        {
            DeviceIdentifier other = obj as DeviceIdentifier;
            return Equals(other);
        }

        /// <summary>
        /// XOR of the three hashes stays consistent with Equals, which compares the serial
        /// ordinally.
        /// </summary>
        public override int GetHashCode()
        {
            return VendorId.GetHashCode() ^ ProductId.GetHashCode() ^ (SerialId != null ? SerialId.GetHashCode() : 0);
        }

        public bool Equals(DeviceIdentifier other)
        {
            if (other == null)
            {
                return false;
            }
            return other.VendorId == this.VendorId
                && other.ProductId == this.ProductId
                && other.SerialId == this.SerialId;
        }
    }
}
