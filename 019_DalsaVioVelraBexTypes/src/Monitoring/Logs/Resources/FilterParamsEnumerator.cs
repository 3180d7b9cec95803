using System;
using System.Collections;
using System.Collections.Generic;

namespace DalsaVio.VelraBex.Types.Monitoring.Logs.Resources
{
	/// <summary>
	/// FilterParamsEnumerator
	/// </summary>
	public sealed class FilterParamsEnumerator : IEnumerator<FilterParams>
	{
		#region private member

		//the enumerated collection
		FilterParamsCollection _collection;

		//internal var
		int curIndex;
		/// <summary>
		/// Holds the item from the last successful MoveNext; it stays null until the first call and
		/// is not cleared by Reset.
		/// </summary>
		FilterParams curFilterParams;

		#endregion

		public FilterParamsEnumerator (FilterParamsCollection collection)
		{
			_collection	= collection;
			curIndex	= -1;
			curFilterParams	= null;
		}

		/// <summary>
		/// current objetc
		/// </summary>
		public FilterParams Current
		{
			get
			{
				return curFilterParams;
			}
		}

		#region IDisposable
		public void Dispose()
		{
			GC.SuppressFinalize(this);
		}

		#endregion

		#region IEnumerator
		object System.Collections.IEnumerator.Current
		{
			get
			{
				return (Current);
			}
		}

		/// <summary>
		/// Determines if a next object exists in the collection
		/// </summary>
		public bool MoveNext()
		{
			// The index is advanced before the bounds test, so the first call reads index 0 and an
			// empty collection returns false at once.
			if ( ++curIndex >= _collection.Count )
				return false;

			// An entry that is not a FilterParams becomes null here instead of throwing, so
			// Current can be null while MoveNext still returns true.
			curFilterParams = _collection[curIndex] as FilterParams;

			return true;
		}

		/// <summary>
		/// Resets the iterator to the default index of -1
		/// </summary>
		public void Reset()
		{
			// Only the index is rewound; Current keeps returning the previous item until MoveNext
			// is called again.
			curIndex = -1;
		}
		#endregion
	}
}
