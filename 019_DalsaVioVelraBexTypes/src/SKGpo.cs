using System;
using System.ComponentModel;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Environment;

namespace DalsaVio.VelraBex.Types
{
    /// <summary>
    /// Base of every policy object: a versioned entity of one GpoType whose content is stored as
    /// its XML data.
    /// </summary>
    public class SKGpo : SKEntity
    {
        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public static string DBType { get { return string.Empty; } }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public virtual GpoType GpoType { get { return default(GpoType); } }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public EGpoSpecialAttributes SpecialAttributes { get; set; }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public long SendVersion { get; set; }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public DateTime SendDate { get; set; }

        [Browsable(false)]
        public virtual bool CanHaveLinks { get { return true; } }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public SKEnvironment Environment { get; set; }

        /// <summary>
        /// True once the policy's data was read from the database (or it needs none).
        /// </summary>
        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public bool IsGpoAlreadyLoadedFromDatabase { get; set; }

        /// <summary>
        /// Reads the policy's configuration from its stored XML data.
        /// </summary>
        public bool LoadConfiguration(byte[] data)
        {
            return XmlUtils.LoadConfiguration(this, data);
        }

        /// <summary>
        /// A new object of the same type holding this one's identity overlaid with the stored data.
        /// </summary>
        public virtual SKGpo CreateGpoFromDatabaseInformation()
        {
            var gpo = (SKGpo)Activator.CreateInstance(GetType());
            gpo.Clone(this);
            XmlUtils.LoadConfiguration(gpo, GetDatabaseData());
            gpo.UpdateMD5();
            return gpo;
        }

        public virtual bool HasSomeAntivirusReferences()
        {
            return false;
        }
    }
}
