/*
 * Holds one row read from a device import CSV along with its source line number; Identifier starts
 * as a new empty DeviceIdentifier, so it exists before any field is assigned.
 */
namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities
{
    public class CsvFileDatum
    {
        public int SourceLineNumber { get; set; }

        public string DomainName { get; set; }
        public string UserName { get; set; }

        public DeviceIdentifier Identifier { get; set; } = new DeviceIdentifier();

        public string Comment { get; set; }
    }
}
