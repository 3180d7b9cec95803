/*
 * Keeps a list of HashEntry rows together with running counts of MD5 and SHA1 entries. Add, Remove
 * and AddRange update the counts through OnAdd and OnRemove, Clear resets them, and ToString
 * reports them as a summary. The class also offers search, lookup by database index, deep copying
 * and a value-based difference between two entry sequences.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Diagnostics.CodeAnalysis;

using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	public class HashEntryCollection : CsvEntryCollection< HashEntry >
	{
		[Browsable(false)]
		public override Type Type { get { return (typeof(HashEntry)); } }

		public string StringHashList
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (HashEntry hash in this)
					sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0};{1}", hash.Value, hash.Description));
				return sb.ToString();
			}
		}

		/// <summary>
		/// The counts reflect only changes made through this class's Add, Remove, AddRange and
		/// Clear. Entries of type None are counted in neither.
		/// </summary>
		private int Md5Count;
		private int Sha1Count;
		#region Constructors
		public HashEntryCollection()
		{ }

		public HashEntryCollection(IEnumerable< HashEntry > entries)
		{
			AddRange(entries);
		}
		#endregion

		#region Methods
		public override void Add(HashEntry entry)
		{
			if (entry == null)
				throw new ArgumentNullException("entry");
			base.Add(entry);
			OnAdd(entry);
		}

		private HashEntry OnAdd(HashEntry entry)
		{
			if (entry == null)
				throw new ArgumentNullException("entry");
			switch (entry.HashType)
			{
				case EHashType.MD5:
					Md5Count++;
					break;
				case EHashType.SHA1:
					Sha1Count++;
					break;
			}
			return (entry);
		}

		public override void Clear()
		{
			base.Clear();
			Md5Count = 0;
			Sha1Count = 0;
		}

		public void Copy(CsvEntryCollection< HashEntry > other)
		{
			HashEntryCollection csvOther = other as HashEntryCollection;

			if (csvOther != null)
			{
				Clear();
				// Entries are cloned one by one. When other is not a HashEntryCollection, nothing
				// happens and the current entries remain.
				AddRange(from entry in csvOther.Generic< HashEntry >() select entry.Clone());
			}
		}

		public override void Remove(HashEntry entry)
		{
			if (entry == null)
				throw new ArgumentNullException("entry");
			base.Remove(entry);
			OnRemove(entry);
		}

		private HashEntry OnRemove(HashEntry entry)
		{
			if (entry == null)
				throw new ArgumentNullException("entry");
			switch (entry.HashType)
			{
				case EHashType.MD5:
					Md5Count--;
					break;
				case EHashType.SHA1:
					Sha1Count--;
					break;
			}
			return (entry);
		}

		public int AddRange(IEnumerable< HashEntry > list)
		{
			// OnAdd is passed as the per-entry callback, so range additions also update the type
			// counts.
			return (AddRange(list, OnAdd));
		}

		public bool Matches(string searchTerm)
		{
			foreach (var entry in List)
				if (((HashEntry)entry).Matches(searchTerm))
					return (true);
			return (false);
		}

		public static HashSet< HashEntry > Diff(IEnumerable< HashEntry > first, IEnumerable< HashEntry > second, bool validate)
		{
			if (first == null)
				throw new ArgumentNullException("first");
			if (second == null)
				throw new ArgumentNullException("second");
			HashEntryValueOnlyComparer comp = new HashEntryValueOnlyComparer();
			// Returns the entries of second whose value, ignoring case, is absent from first,
			// optionally keeping only valid ones. Example: first {A} and second {A, B} give {B}.
			return (new HashSet< HashEntry >(second.Where(entry => !validate || entry.IsValid()).Except( first, comp )));
		}


		public HashEntry GetById( long id )
		{
			// Returns the first entry with that database index, or null when none matches.
			return this.Generic< HashEntry >().FirstOrDefault(entry => entry.DatabaseIndex == id);
		}
		#endregion

		public override string ToString()
		{
			// An empty list yields an empty string. Otherwise, for example, 2 MD5 entries and 1
			// SHA1 entry give "2 Md5, 1 Sha1".
			if (List.Count == 0)
				return (string.Empty);

			StringBuilder sb = new StringBuilder();

			if (Md5Count > 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0} Md5", Md5Count);
			if (Md5Count > 0 && Sha1Count > 0)
				sb.Append(", ");
            if (Sha1Count > 0)
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0} Sha1", Sha1Count);
			return (sb.ToString());
		}
	}
}
