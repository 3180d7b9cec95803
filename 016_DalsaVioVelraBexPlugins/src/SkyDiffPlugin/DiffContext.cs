/*
 * Entry point of the diff plugin. It validates two versions of an object and passes pairs derived
 * from SKEntity to a GpoSkyDiff that is created once per DiffContext. It turns the resulting
 * ISkyDiffItem into bytes through the item's own Serialize, and it also creates empty SkyDiffItem
 * instances and rebuilds one from an XML stream.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using System.Windows.Forms;
using DalsaVio._Utils;
using DalsaVio.VelraBex.PluginsInterface;

namespace DalsaVio.VelraBex.Plugins.SkyDiffPlugin
{
    public class DiffContext : IDiffPlugin
    {
        private GpoSkyDiff _gpoSkyDiff;

        public DiffContext()
        {
            _gpoSkyDiff = new GpoSkyDiff();
        }

        public ISkyDiffItem LaunchDifferentialComparison(object oldVersion, object newVersion)
        {
            if (oldVersion == null)
            {
                throw new ArgumentNullException("odlVersion");
            }

            if (newVersion == null)
            {
                throw new ArgumentNullException("newVersion");
            }

            if (oldVersion.GetType() != newVersion.GetType())
            {
                throw new ArgumentException("Both objects must be of the same type");
            }

            // IsSubclassOf is strict, so an object of exactly Types.SKEntity gets null here, just
            // like an unrelated type.
            if (!oldVersion.GetType().IsSubclassOf(typeof(Types.SKEntity)))
            {
                return null;
            }

            return _gpoSkyDiff.LaunchDifferentialComparison(oldVersion, newVersion);
        }

        /// <summary>
        /// Returns null whenever the comparison returns null, because the overload below maps a
        /// null item to null.
        /// </summary>
        public byte[] GenerateDiffBuffer(object oldVersion, object newVersion)
        {
            return GenerateDiffBuffer(LaunchDifferentialComparison(oldVersion, newVersion));
        }

        public byte[] GenerateDiffBuffer(ISkyDiffItem diffItem)
        {
            if (diffItem != null)
            {
                return diffItem.Serialize();
            }

            return null;
        }

        public ISkyDiffItem CreateSkyDiffItem()
        {
            return new SkyDiffItem();
        }

        /// <summary>
        /// The serializer for SkyDiffItem reads from the stream's current position, and malformed
        /// XML throws instead of returning null.
        /// </summary>
        public ISkyDiffItem DeserializeDiffItem(Stream stream)
        {
            XmlSerializer systemSerializer = new XmlSerializer(typeof(SkyDiffItem));
            return systemSerializer.Deserialize(stream) as SkyDiffItem;
        }
    }
}
