namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks
{
	using System;
	using System.Collections;
	using System.Windows.Forms;

	/// <summary>
	/// SKGpoLinkRowComparer
	/// </summary>
	internal class SKGpoLinkRowComparer : IComparer, System.Collections.Generic.IComparer<DataGridViewRow>
	{
		#region Fields
		/// <summary>Order each item with it's LinkOrder Value</summary>
		private static int _sortOrderModifier = 1;
		#endregion

		#region Constructors
		/// <summary>Constructor</summary>
		public SKGpoLinkRowComparer(SortOrder sortOrder)
		{
			// The modifier is static, so constructing a comparer changes the direction of every
			// other instance too; a SortOrder of None keeps whatever value was set last.
			if (sortOrder == SortOrder.Descending)
			{
				_sortOrderModifier = -1;
			}
			else if (sortOrder == SortOrder.Ascending)
			{
				_sortOrderModifier = 1;
			}
		}
		#endregion

		#region Methods
		/// <summary>Compares 2 DataGridViewRow with their GpoLinkInfo.GpoLink.LinkOrder</summary>
		/// <returns>
		///  Value Condition Less than zero x is less than y. Zero x equals y. Greater than zero x is greater than y.
		/// </returns>
		/// <remarks>
		///  This method's name is Compare(Object, Object) but we use only DataGridViewRows so we directly
		///  call Compare(DataGridViewRow, DataGridViewRow).
		/// </remarks>
		public int Compare(object x, object y)
		{
			// Arguments that are not rows become null and are ordered as null rows, not rejected.
			return Compare(x as DataGridViewRow, y as DataGridViewRow);
		}
		/// <summary>Compare(DataGridViewRow x, DataGridViewRow y)</summary>
		/// <returns>Returns 0 if couldn't compare.</returns>
		public int Compare(DataGridViewRow x, DataGridViewRow y)
		{
			// We first try to if they are completely equal and return 0 in that case

			if (x == null && y == null)
			{
				return 0;
			}
			if (x == null)
			{
				// A null row sorts first in ascending order and last in descending order.
				return -_sortOrderModifier;
			}
			if (y == null)
			{
				return _sortOrderModifier;
			}
			GpoLinkInfo xGpoLinkInfo = (x.Tag as GpoLinkInfo);
			GpoLinkInfo yGpoLinkInfo = (y.Tag as GpoLinkInfo);
			if (xGpoLinkInfo == null && yGpoLinkInfo == null)
			{
				return 0;
			}
			else if (xGpoLinkInfo == null)
			{
				return _sortOrderModifier;
			}
			else if (yGpoLinkInfo == null)
			{
				return -_sortOrderModifier;
			}
			// here we have GpoLinkInfo objects so we compare their Link_Order
			return (xGpoLinkInfo.GpoLink.LinkOrder.CompareTo(yGpoLinkInfo.GpoLink.LinkOrder) * _sortOrderModifier);
		}
		#endregion
	}
}
