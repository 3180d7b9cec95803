using System;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Environment;

namespace DalsaVio.VelraBex.Types
{
    /// <summary>
    /// A policy row as the GPO stored procedures return it; GpoFound is false when no row came.
    /// </summary>
    public class SKGpoDatabaseInfo
    {
        /// <summary>
        /// When false, no row came back and there is no policy, so the other members must not be
        /// read as its values.
        /// </summary>
        public bool GpoFound { get; set; }
        public Guid GpoGuid { get; set; }
        public GpoType GpoType { get; set; }
        public string Name { get; set; }
        public string LockOwner { get; set; }
        public short Version { get; set; }
        public EAccessState AccessState { get; set; }
        public string Owner { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public short SendVersion { get; set; }
        public DateTime SendDate { get; set; }
        public EGpoSpecialAttributes SpecialAttributes { get; set; }
        public SKEnvironment Environment { get; set; }
        public byte[] GpoData { get; set; }
        public byte[] GpoDataMD5 { get; set; }
    }
}
