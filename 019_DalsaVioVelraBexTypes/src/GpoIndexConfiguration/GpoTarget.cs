/*
 * A target that GPOs apply to, identified by a GUID and holding the GPO entries linked to it.
 * AddGpoCollection turns database records into entries and records each link condition, and
 * FillMissingGpo copies the target's GPO GUIDs and versions into a shared list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    [Serializable]
    public abstract class GpoTarget
    {
        [XmlAttribute("Guid")]
        public Guid AppliedToGuid { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [XmlElement("Gpo")]
        public List<GpoIndexInfo> GpoCollection => _GpoCollection;
        /// <summary>
        /// The field initializer creates the list, so both constructors and XmlSerializer, which
        /// adds into the existing list, find it non-null.
        /// </summary>
        private List<GpoIndexInfo> _GpoCollection = new List<GpoIndexInfo>();

        protected GpoTarget()
        {
            AppliedToGuid = Guid.Empty;
        }

        protected GpoTarget(Guid gpoTargetId)
        {
            AppliedToGuid = gpoTargetId;
        }
        
        public void AddGpoCollection(ICollection<GpoIndexDatabaseInfo> gpoCollection, ICollection<SKGpoGuidVersionDatabaseInfo> linksGuidCollection)
        {
            if (gpoCollection == null)
            {
                throw new ArgumentNullException(nameof(gpoCollection));
            }
            if (linksGuidCollection == null)
            {
                throw new ArgumentNullException(nameof(linksGuidCollection));
            }

            foreach (GpoIndexDatabaseInfo gpoInfo in gpoCollection)
            {
                AddGpo(gpoInfo);
                // One condition entry is appended per GPO with no duplicate check, so two GPOs
                // sharing a condition add it twice.
                linksGuidCollection.Add(new SKGpoGuidVersionDatabaseInfo(gpoInfo.ConditionGuid, gpoInfo.ConditionVersion));
            }
        }

        public void AddGpo(GpoIndexDatabaseInfo newLinkedGpo)
        {
            if (newLinkedGpo == null)
            {
                throw new ArgumentNullException(nameof(newLinkedGpo));
            }
            
            // ConditionFileName always uses the agent folder, whatever the GPO type.
            GpoIndexInfo gpoInfo = new GpoIndexInfo
            {
                GpoType = newLinkedGpo.GpoType,
                Name = newLinkedGpo.Name,
                Version = newLinkedGpo.Version,
                ConditionGuid = newLinkedGpo.ConditionGuid,
                ConditionFileName = string.Format(System.Globalization.CultureInfo.InvariantCulture, "gpo/Agent/{0}.srxml", newLinkedGpo.ConditionGuid.ToString())
            };
            string fileNameFormat = null;
            // Server configuration GPOs are written under gpo/Server and all others under
            // gpo/Agent, e.g. a ServerConfiguration GPO gives gpo/Server/{guid}.srxml.
            if (newLinkedGpo.GpoType == GpoType.ServerConfiguration)
            {
                fileNameFormat = "gpo/Server/{0}.srxml";
            }
            else
            {
                fileNameFormat = "gpo/Agent/{0}.srxml";
            }
            gpoInfo.GpoGuid = newLinkedGpo.GpoGuid;
            // Guid.ToString() gives the hyphenated 36-character form, which becomes the file name
            // stem.
            gpoInfo.FileName = string.Format(System.Globalization.CultureInfo.InvariantCulture, fileNameFormat, newLinkedGpo.GpoGuid.ToString());
            GpoCollection.Add(gpoInfo);
        }

        /// <summary>
        /// Add the GPOs of this target missing from the GPO list
        /// </summary>
        public void FillMissingGpo(ICollection<SKGpoGuidVersionDatabaseInfo> gpoGuidList)
        {
            if (gpoGuidList == null)
            {
                gpoGuidList = new List<SKGpoGuidVersionDatabaseInfo>();
            }

            foreach (GpoIndexInfo gpoInfo in GpoCollection)
            {
                SKGpoGuidVersionDatabaseInfo gpoCheck = new SKGpoGuidVersionDatabaseInfo(gpoInfo.GpoGuid, gpoInfo.Version);
                // A GUID and version pair already present is skipped, as judged by
                // SKGpoGuidVersionDatabaseInfo equality, so a GPO shared by several targets is
                // listed once.
                if (gpoGuidList.Contains(gpoCheck) == false )
                {
                    gpoGuidList.Add(gpoCheck);
                }
            }
        }
    }
}
