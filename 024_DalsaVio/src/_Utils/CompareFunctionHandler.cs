/*
 * Adapts a typed comparison delegate to the non-generic IComparer; an argument not of type T
 * reaches the delegate as null.
 */
using System.Collections;

namespace DalsaVio._Utils
{
	public class CompareFunctionHandler<T> : IComparer where T : class
	{
		private CompareTemplateHandler<T> _compareDelegate;

		public CompareFunctionHandler( CompareTemplateHandler<T> compareDelegate)
		{
			_compareDelegate = compareDelegate;
		}

		public int Compare(object x, object y)
		{
			return _compareDelegate( x as T, y as T);
		}
	}
}
