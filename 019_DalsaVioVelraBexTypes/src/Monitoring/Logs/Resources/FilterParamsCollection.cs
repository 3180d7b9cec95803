/*
 * A list of FilterParams that offers the generic collection contract over the untyped base list.
 * Typed enumeration uses FilterParamsEnumerator, which walks the list by index, while the
 * non-generic path returns the base list's enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.Monitoring.Logs.Resources
{
	/// <summary>
	/// FilterParamsCollection
	/// </summary>
	public class FilterParamsCollection : DalsaVioCollectionBase, ICollection<FilterParams>
	{
		#region IEnumerable<FilterParams> Membres

		/// <summary>
		/// Despite its name, it returns a lazy iterator over the live list, not a copy.
		/// </summary>
		public IEnumerable<FilterParams> ToList()
		{
			foreach (FilterParams param in List )
				yield return param;
		}

		#endregion

		public FilterParamsCollection()
		{

		}


		#region ICollection<FilterParams> Members

		public bool IsReadOnly
		{
			get
			{
				return List.IsReadOnly;
			}
		}

		public void CopyTo(FilterParams[] array, int arrayIndex)
		{
			List.CopyTo(array, arrayIndex);
		}

		public void Add(FilterParams item)
		{
			List.Add(item);
		}

		public bool Contains(FilterParams item)
		{
			return List.Contains(item);
		}

		/// <summary>
		/// Returns false when the item is absent. When it is present, only its first occurrence is
		/// removed.
		/// </summary>
		public bool Remove(FilterParams item)
		{
			if (List.Contains(item) == false)
				return false;

			List.Remove(item);
			return true;
		}

		#endregion

		#region IEnumerable<FilterParams> Members

		/// <summary>
		/// The typed path goes through FilterParamsEnumerator, which casts each item with as.
		/// </summary>
		IEnumerator<FilterParams> IEnumerable<FilterParams>.GetEnumerator()
		{
			return new FilterParamsEnumerator(this);
		}
		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return List.GetEnumerator();
		}

		#endregion
	}
}
