/*
 * Plain data record for one stored hash row: its numeric type code, value, index and description.
 */
namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
    public class ApplicationIdentifierHashEntryDatabaseInfo
    {
        public int HashType { get; set; }
        public string Value { get; set; }
        public long Index { get; set; }
        public string Description { get; set; }
    }
}
