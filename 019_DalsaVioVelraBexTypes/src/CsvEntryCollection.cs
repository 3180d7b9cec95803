/*
 * Gives CSV-backed entries a common base in which equality and hashing follow the ordinal Value
 * string, and a generic collection that adds, merges, diffs and compares sets of such entries.
 * Entries report validity through GetInvalidColumnIndex, and the Valid sentinel means every column
 * passed. The collection's query operations (Merge's filter, FindAll, Diff) build lazy LINQ
 * sequences, while AddRange materializes its input before inserting anything.
 * CsvCollectionEventArgs pairs a collection with a flag telling whether entries were removed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DalsaVio._Utils;
using DalsaVio._Utils.Csv;
namespace DalsaVio.VelraBex.Types
{
	/// <summary>
	/// Event args for CSV collection event
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class CsvCollectionEventArgs<T> : EventArgs where T : ICsvEntry
	{
		public ICsvEntryCollection<T> Collection { get; private set; }
		public bool Removed { get; private set; }

		public CsvCollectionEventArgs(ICsvEntryCollection<T> collection, bool removed)
		{
			Collection = collection;
			Removed = removed;
		}
	}

	/// <summary> 
	/// Base for list entries
	/// </summary>
	public abstract class CsvEntry : XmlGenerable, ICsvEntry, IStringValueIdentifiable, IEquatable<CsvEntry>
	{
		#region Methods
		/// <summary>
		/// Sentinel that GetInvalidColumnIndex returns when no column is invalid; any smaller value
		/// is the index of the first bad column.
		/// </summary>
		public const int Valid = Int32.MaxValue;

		public abstract int GetInvalidColumnIndex();

		public abstract void Clear();
		#endregion
		public Boolean Editable { get; set; }

		public bool IsValid()
		{
			return (GetInvalidColumnIndex() == Valid);
		}

		/// <summary>
		/// Value is assigned before Key; a null source leaves this entry unchanged.
		/// </summary>
		public virtual void Copy(CsvEntry from)
		{
			if (from != null)
			{
				Value = from.Value;
				Key = from.Key;
			}
		}

		public abstract string Value { get; set; }
		protected abstract void ValidateAndSetNewValue(string value, int attributeIndex);

		protected CsvEntry()
		{
			// New entries start editable.
			Editable = true;
		}

		#region IEquatable implementation
		public virtual bool Equals(CsvEntry other)
		{
			// A null Value never matches anything, so an entry with a null Value is not equal even
			// to itself.
			return (other != null) && (other.Value != null) && (Value != null) && (String.Compare(Value, other.Value, StringComparison.Ordinal) == 0);
		}
		#endregion

		public override int GetHashCode()
		{
			// Falls back to the identity hash when Value is null, which agrees with Equals
			// treating null-valued entries as unequal.
			if (Value == null)
				return base.GetHashCode();
			// Entries with equal values have equal hash codes.
			return Value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as CsvEntry);
		}

		public override string ToString()
		{
			if (Value == null)
			{
				return string.Empty;
			}
			return Value;
		}
	}

	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	public abstract class CsvEntryCollection<T> : XmlGenerableCollection, ICsvEntryCollection<T>, IStringValueIdentifiableCollection
		where T : ICsvEntry
	{
		#region ICsvEntryCollection implementation

		#region IEnumerable implementation




		public new IEnumerator<T> GetEnumerator()
		{
			return Generic().GetEnumerator();
		}
		#endregion

		#region IStringValueIdentifiable implementation
		public virtual Object GetByValue(string value)
		{
			foreach (IStringValueIdentifiable csvEntry in List)
			{
				// String.Compare treats two nulls as equal, so GetByValue(null) returns the first
				// entry whose Value is null.
				if (String.Compare(csvEntry.Value, value, StringComparison.Ordinal) == 0)
				{

					return csvEntry;
				}
			}
			return null;
		}
		#endregion

		#region IEnumerable implementation


		public new IEnumerable<T> Generic()
		{
			return base.Generic<T>();
		}
		#endregion
		#endregion

		#region Methods
		#region ICsvEntryCollection implementation
		public virtual void Add(T entry)
		{
			base.Add(entry);
		}
		public virtual void Remove(T entry)
		{
			base.Remove(entry);
		}

		public virtual Int32 AddRange(IEnumerable<T> list)
		{
			if (list == null)
				throw new ArgumentNullException("list");

			// The input is materialized before List changes, so a lazy sequence that reads this
			// collection (as Merge passes) finishes its checks first; the return value is the
			// number of items added.
			var tmp = list.ToArray();
			List.AddRange(tmp);
			return tmp.Length;
		}

		public virtual Int32 AddRange(IEnumerable<T> list, Func<T, T> onAdd)
		{
			if (onAdd != null)
			{
				// A null list with a non-null onAdd throws ArgumentNullException from Select, and
				// a null list without onAdd throws it from the other overload.
				return AddRange(list.Select(entry => onAdd(entry)));
			}
			return AddRange(list);
		}

		public virtual bool Contains(T entry)
		{
			return this.FirstOrDefault(other => other.Equals(entry)) != null;
		}

		public virtual Int32 Merge(ICsvEntryCollection<T> other, bool removeDuplicates)
		{
			return Merge(other, removeDuplicates, null);
		}

		public virtual Int32 Merge(ICsvEntryCollection<T> other, bool removeDuplicates, Func<T, T> OnAdd)
		{
			if (other == null)
				throw new ArgumentNullException("other");
			IEnumerable<T> range = null;

			// Duplicates are checked only against the current contents, not within other: when
			// this holds {a} and other holds {a, b, b}, the range becomes {b, b} and both copies
			// are added.
			if (removeDuplicates && List.Count > 0)
			{
				range = other.Where(entry => !Contains(entry));				
			}
			else
			{
				range = other.Generic();
			}

			return AddRange(range, OnAdd);
		}

		[SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
		public virtual IEnumerable<T> FindAll(Predicate<T> findPredicate)
		{
			// The result is lazy, so the predicate runs only when the sequence is enumerated.
			return this.Where(entry => findPredicate(entry));
		}

		public virtual void Diff(ICsvEntryCollection<T> other, out IEnumerable<T> added, out IEnumerable<T> removed, IEqualityComparer<T> comparer)
		{
			if (other == null)
				throw new ArgumentNullException("other");
			// Both results are deferred, set-based Except sequences: they reflect the collections
			// at the time they are enumerated, repeated items appear at most once, and a null
			// comparer means T's default equality.
			removed = this.Except(other, comparer);
			added = other.Except(this, comparer);
		}
		#endregion

		#region IEquatable implementation
		public bool Equals(ICsvEntryCollection<T> other)
		{
			if (other == null || other.Count != Count)
				return false;
			// Because Except works on sets, {a, a, b} and {a, b, b} count as equal: the counts
			// match and no element of this collection is missing from the other.
			return Count == 0 || this.Except(other).Count() == 0;
		}
		#endregion
		#endregion
	}
}
