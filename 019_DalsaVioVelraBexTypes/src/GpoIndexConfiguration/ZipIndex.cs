/*
 * Describes zip content as an Index root holding one file element per entry; each NameMD5Pono
 * records a name, an MD5 as text, an environment GUID, a version and a sync type stored as an int.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using System.Diagnostics.CodeAnalysis;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    [Serializable]
    [XmlRoot("Index")]
    public class ZipIndex
    {
        #region Fields
        private Collection<NameMD5Pono> _files;
        #endregion

        #region  Properties
        [XmlElement("file")]
        public Collection<NameMD5Pono> Files { get { return _files; } }
        #endregion

        #region Constructors
        /// <summary>
        /// The parameterless constructor starts Files as an empty collection.
        /// </summary>
        public ZipIndex()
        {
            _files = new Collection<NameMD5Pono>();
        }
        public ZipIndex(Collection<NameMD5Pono> newFiles)
        {
            if (newFiles == null)
                throw new ArgumentNullException("newFiles");
            // The given collection is kept as is, not copied, so the caller still shares it.
            _files = newFiles;
        }
        #endregion
    }

    [Serializable]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Pono")]
    public class NameMD5Pono
    {
        /// <summary>
        /// The parameterless constructor lets XmlSerializer create entries when reading the XML.
        /// </summary>
        public NameMD5Pono() { }
        public NameMD5Pono(string name, byte[] md5Hash, Guid environmentId, int version, ESyncType syncType)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (md5Hash == null) throw new ArgumentNullException("md5Hash");
            Version = version;
            Environment = environmentId;
            Name = name;
            // The enum is stored as its integer value, so the type attribute holds a number.
            FileType = (int)syncType;

            // stringMD5 turns the raw hash bytes into the text kept in the md5 attribute, the same
            // way GlobalIndex fills MD5Hash.
            stringMD5 hashString = new stringMD5();
            hashString.md5 = md5Hash;
            MD5Hash = hashString.GetMd5HashString();
        }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("md5")]
        public string MD5Hash { get; set; }

        [XmlAttribute("environment")]
        public Guid Environment { get; set; }

        [XmlAttribute("version")]
        public int Version { get; set; }

        [XmlAttribute("type")]
        public int FileType { get; set; }
    }
}
