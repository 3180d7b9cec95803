/*
 * Holds operating system, path and index entries and writes each of them as one XML element with
 * three attributes. The collection reports that item type and provides an Add overload that builds
 * an entry from its three values. Only writing is defined here; the entry has no read logic of its
 * own.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
    public class WhiteListingPathCertInformation : XmlGenerable
    {
        public string OperatingSystem { get; set; }

        public string Path { get; set; }

        public long Index { get; set; }

        public override void ToXmlCallBack(
            object sender,
            XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "OperatingSystem", this.OperatingSystem, w);

            XmlUtils.WriteAttribute(this, "Path", this.Path, w);

            // Index is a long and is written as the third attribute, after the operating system
            // and the path.
            XmlUtils.WriteAttribute(this, "Index", this.Index, w);
        }
    }

    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    public class WhiteListingPathCertInformationCollection : XmlGenerableCollection
    {
        [Browsable(false)]
        public override Type Type
        {
            get
            {
                return typeof(WhiteListingPathCertInformation);
            }
        }

        /// <summary>
        /// Builds the entry and appends it to the underlying List without checking for duplicates
        /// or null values.
        /// </summary>
        public void Add(string operatingSystem, string path, long index)
        {
            List.Add(new WhiteListingPathCertInformation
            {
                OperatingSystem = operatingSystem,
                Path = path,
                Index = index
            });
        }
    }
}
