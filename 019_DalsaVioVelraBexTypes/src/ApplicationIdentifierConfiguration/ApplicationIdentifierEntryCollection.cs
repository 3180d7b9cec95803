/*
 * Holds application identifier entries as an XML-serializable collection and looks them up by
 * their numeric index. GetByIndex scans in order and returns the first entry whose Index matches,
 * or null when none does. Copy appends fresh copies of another collection's entries without
 * clearing the existing ones.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    public class ApplicationIdentifierEntryCollection : XmlGenerableCollection, IIndexIdentifiableCollection
    {
        [Browsable(false)]
        public override Type Type { get { return (typeof(ApplicationIdentifierEntry)); } }

        public IIndexIdentifiable GetByIndex(long value)
        {
            foreach (ApplicationIdentifierEntry item in this)
            {
                if (item.Index == value)
                    return (item);
            }
            return (null);
        }

        /// <summary>
        /// Appends rather than replaces, so calling it twice adds the entries twice. Entries for
        /// which CreateEntry returns null are skipped.
        /// </summary>
        public void Copy(ApplicationIdentifierEntryCollection other)
        {
            if (other == null)
                throw new ArgumentNullException("other");

            ApplicationIdentifierEntry entry = null;

            foreach (ApplicationIdentifierEntry entry2 in other)
            {
                entry = ApplicationIdentifierEntry.CreateEntry(entry2);
                if (entry != null)
                    Add(entry);
            }
        }
    }
}
