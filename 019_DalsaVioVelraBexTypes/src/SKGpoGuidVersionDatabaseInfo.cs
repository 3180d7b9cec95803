using System;

namespace DalsaVio.VelraBex.Types
{
    /// <summary>
    /// A policy Guid with its version, as listed for an index. Equal when both match.
    /// </summary>
    public class SKGpoGuidVersionDatabaseInfo : IEquatable<SKGpoGuidVersionDatabaseInfo>
    {
        public Guid Guid { get; set; }
        public long Version { get; set; }

        public SKGpoGuidVersionDatabaseInfo(Guid guid, long version)
        {
            Guid = guid;
            Version = version;
        }

        public bool Equals(SKGpoGuidVersionDatabaseInfo other)
        {
            return other != null && Guid == other.Guid && Version == other.Version;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SKGpoGuidVersionDatabaseInfo);
        }

        public override int GetHashCode()
        {
            return Guid.GetHashCode() ^ Version.GetHashCode();
        }
    }
}
