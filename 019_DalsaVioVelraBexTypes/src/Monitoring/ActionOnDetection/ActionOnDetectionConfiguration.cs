/*
 * Holds the list of script identifiers for an action-on-detection policy and exposes the list for
 * binding and serialization. Update, the copy constructor and FromXml each empty the list before
 * filling it, so the list is replaced rather than appended to. Writing XML emits only the script
 * list.
 */
using System;
using System.Collections.ObjectModel;

namespace DalsaVio.VelraBex.Types.Monitoring.ActionOnDetection
{
    public class ActionOnDetectionConfiguration : SKObject
    {
        private readonly ScriptCollection scriptCollection = new ScriptCollection();

        [System.ComponentModel.Browsable(false)]
        public int Count
        {
            get
            {
                return scriptCollection.Count;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public ScriptCollection ScriptCollection
        {
            get
            {
                return scriptCollection;
            }
        }

        /// <summary>
        /// Updates the collection
        /// </summary>
        /// <param name="collection">the content to set</param>
        public void Update(Collection<Guid> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            // Clearing first makes Update a full replacement, so an empty collection leaves no
            // scripts.
            scriptCollection.Clear();
            scriptCollection.AddRange(collection);
        }

        public ActionOnDetectionConfiguration()
        { }

        /// <summary>
        /// A null source leaves a new, empty configuration rather than throwing. Items are re-added
        /// one by one, so the two instances do not share the collection.
        /// </summary>
        public ActionOnDetectionConfiguration(ActionOnDetectionConfiguration from)
        {
            if (from == null)
                return;

            scriptCollection.Clear();
            scriptCollection.AddRange(from.ScriptCollection);
        }

        public override void FromXml(System.Xml.XmlNode node, DalsaVio._Utils.XmlGenerableEvent ev)
        {
            // Clearing before reading keeps a second FromXml on the same instance from doubling
            // the scripts.
            scriptCollection.Clear();
            base.FromXml(node, ev);
            DalsaVio._Utils.XmlUtils.CallFromXmlFor(scriptCollection, node);
        }

        /// <summary>
        /// Only the script elements are written here; no attributes of this object are emitted.
        /// </summary>
        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
        {
            scriptCollection.ToXml(w);
        }
    }
}
