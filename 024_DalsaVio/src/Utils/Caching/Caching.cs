using System;
using System.Collections.Concurrent;

namespace DalsaVio.Utils.Caching
{
	/// <summary>
	/// Wraps a function so that it runs once (once per argument) and later calls return the
	/// stored result.
	/// </summary>
	public static class Caching
	{
		public static Func<TResult> Memoize<TResult>(Func<TResult> function)
		{
			var lazy = new Lazy<TResult>(function);
			return () => lazy.Value;
		}

		public static Func<TArg, TResult> Memoize<TArg, TResult>(Func<TArg, TResult> function)
		{
			var results = new ConcurrentDictionary<TArg, TResult>();
			return arg => results.GetOrAdd(arg, function);
		}
	}
}
