/*
 * Carries one identifier entry as read from a database: its description, path, certificate id,
 * index, per-type hash counts and the list of its hash rows. It holds data only, and the
 * constructor just sets defaults.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
    public class ApplicationIdentifierEntryDatabaseInfo
    {
        public string Description { get; set; }
        public string Path { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public Collection<ApplicationIdentifierHashEntryDatabaseInfo> HashList { get; private set; }
        public long CertificateId { get; set; }

        public long Index { get; set; }
        public int MD5Count { get; set; }
        public int SHA1Count { get; set; }

        /// <summary>
        /// Both counts start at -1 rather than 0, so an unset count stays distinct from a counted
        /// zero. HashList is created here and has only a private setter, so it is not null
        /// afterwards.
        /// </summary>
        public ApplicationIdentifierEntryDatabaseInfo()
        {
            MD5Count = -1;
            SHA1Count = -1;
            HashList = new Collection< ApplicationIdentifierHashEntryDatabaseInfo >();
        }
    }
}
