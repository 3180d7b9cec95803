/*
 * Models an identifier entry made of file hashes, held either as a loaded HashEntryCollection or
 * only as MD5 and SHA1 counts from a database. HashLoaded picks the source: when false, ToString
 * and HasHash rely on MD5DBCount and SHA1DBCount; when true, they use HashList. Copy, DeepCopy and
 * the copy constructor duplicate the list entry by entry. ValidateEntries rebuilds the list from a
 * raw sequence with repeated values removed. XML reading and writing extend the base entry's data
 * with the hash list.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
    public class ApplicationIdentifierHashEntry : ApplicationIdentifierEntry
    {
        public const int MaxHashCount = 50000;

        public int MD5DBCount { get; set; }
        public int SHA1DBCount { get; set; }
        /// <summary>
        /// True when HashList holds the actual hashes. When false, ToString, HasHash and
        /// AreValuesEqual do not consult HashList.
        /// </summary>
        public bool HashLoaded { get; set; }
        [LocalizableEnumTypeConverter(new string[] { "", "__type_path_certificate__", "__g_column_hash_identifier__" }, typeof(EIdentifierEntryType), typeof(GenericEnumTypeConverter))]
        public override EIdentifierEntryType EntryType { get { return (EIdentifierEntryType.Hash); } }
        public override string Value { get { return ToString(); } }

        public HashEntryCollection HashList { get; private set; }
        [LocalizableName("__g_column_hash_identifier__")]
        public string HashListDiff
        {
            get { return (HashList.StringHashList); }
        }

        #region Constructors
        public ApplicationIdentifierHashEntry()
        {
            IsOSProtection = false;
            HashList = new HashEntryCollection();
            // A new entry counts as loaded, so its empty HashList, not the zero database counts,
            // decides its validity.
            HashLoaded = true;
        }

        public ApplicationIdentifierHashEntry(bool isOSProtection)
            : this()
        {
            IsOSProtection = isOSProtection;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ApplicationIdentifierHashEntry(ApplicationIdentifierHashEntry from)
            : this()
        {
            Copy(from);
        }
        #endregion

        public override void Copy(ApplicationIdentifierEntry from)
        {
            ApplicationIdentifierHashEntry othersource = from as ApplicationIdentifierHashEntry;

            if (othersource == null)
                throw new ArgumentException("You should copy from a ApplicationIdentifierHashEntry", "from");
            base.Copy(from);
            // The hashes are deep-copied, along with the database counts.
            HashList.Copy(othersource.HashList);
            HashLoaded = othersource.HashLoaded;
            MD5DBCount = othersource.MD5DBCount;
            SHA1DBCount = othersource.SHA1DBCount;
        }

        public override string ToString()
        {
            // Example with counts only: MD5DBCount 3 and SHA1DBCount 2 give "3 Md5, 2 Sha1", 3 and
            // 0 give "3 Md5", and both zero give an empty string.
            if (!HashLoaded)
            {
                StringBuilder sb = new StringBuilder();

                if (MD5DBCount > 0)
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0} Md5", MD5DBCount);
                if (MD5DBCount > 0 && SHA1DBCount > 0)
                    sb.Append(", ");
                if (SHA1DBCount > 0)
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0} Sha1", SHA1DBCount);
                return (sb.ToString());
            }
            else
                return ((HashList as object).ToString());
        }

        /// <summary>
        /// An OS-protection entry matches only when safe is true. After that, an empty term matches
        /// everything; otherwise the term must occur, ignoring case, in the description or in any
        /// hash value of the list.
        /// </summary>
        public override bool Matches(bool safe, string searchTerm)
        {
            if (!IsValid())
                return (false);

            return ((IsOSProtection ? safe : true)
                   && (string.IsNullOrEmpty(searchTerm)
                       || (Description.IndexOf(searchTerm, StringComparison.OrdinalIgnoreCase) != -1)
                       || HashList.Matches(searchTerm)));
        }

        public override bool IsValid()
        {
            return HasHash;
        }

        public bool HasHash
        {
            get
            {
                // Without loaded hashes, the entry is valid if the database reports at least one
                // MD5 or SHA1 hash.
                if (!HashLoaded)
                    return ((MD5DBCount > 0) || (SHA1DBCount > 0));
                return (HashList != null && HashList.Count > 0);
            }
        }

        public override void Clear()
        {
            base.Clear();
            // Assigns a new collection instead of clearing the old one, so code still holding the
            // previous HashList keeps its entries.
            HashList = new HashEntryCollection();
        }
        
        public void ValidateEntries( IEnumerable< HashEntry > temporaryList )
        {
            if (temporaryList == null)
                throw new ArgumentNullException("temporaryList");
            // The HashSet with the value-only comparer drops repeated hash values, keeping one
            // entry per value. The resulting order follows the set's enumeration, not the input
            // order.
            var result = new HashSet<HashEntry>(new HashEntryCollection(temporaryList), new HashEntryValueOnlyComparer());
            HashList.Clear();
	        if ( result.Count > 0 )
				HashList.AddRange( result );
        }

        public override bool AreValuesEqual(ApplicationIdentifierEntry other)
        {
            ApplicationIdentifierHashEntry otherEntry = other as ApplicationIdentifierHashEntry;

            if (otherEntry == null)
                return (false);

            // Hash lists are compared only when loaded; with counts only, the decision falls to
            // the base comparison. SequenceEqual is ordered, so the same hashes in a different
            // order count as different.
            if(HashLoaded)
            {
                if (HasHash != otherEntry.HasHash)
                    return false;

                if (!HashList.SequenceEqual(otherEntry.HashList, new HashEntryValuesComparer()))
                 return false;
            }

            return (base.AreValuesEqual(other));
        }

	    public override void FromXml( XmlNode node, XmlGenerableEvent ev )
	    {
		    base.FromXml( node, ev );
            // The hash list is read from the same XML node, after the base entry's fields.
            XmlUtils.CallFromXmlFor(HashList, node);
        }


        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
	        // The hash list goes out through the same writer, after the base entry's data.
	        HashList.ToXml( w );
        }

        public override ApplicationIdentifierEntry DeepCopy()
        {
            ApplicationIdentifierHashEntry entry = new ApplicationIdentifierHashEntry();

            entry.Copy(this);
            return (entry);
        }
    }
}
