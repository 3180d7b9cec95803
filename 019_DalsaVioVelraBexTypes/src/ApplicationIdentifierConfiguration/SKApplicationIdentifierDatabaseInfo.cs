/*
 * Plain data record describing an application identifier group as stored in a database. It holds
 * the group's name, lock owner, timestamps and attributes, plus a list of per-entry database
 * records.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
    public class SKApplicationIdentifierDatabaseInfo
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string LockOwner { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public bool Found { get; set; }
        public uint GpoCount { get; set; }
        public EIdentifierAttributes IdentifierAttributes { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public Collection<ApplicationIdentifierEntryDatabaseInfo> Entries { get; set; }

        /// <summary>
        /// Entries starts as an empty collection, but its setter is public, so callers may still
        /// replace it with null.
        /// </summary>
        public SKApplicationIdentifierDatabaseInfo()
        {
            Entries = new Collection<ApplicationIdentifierEntryDatabaseInfo>();
        }
    }
}
