using System;
using System.Collections.Generic;

namespace DalsaVio.Extensions.Enumerable
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs action on each element, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// Runs action on each element with its index, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T, int> action)
        {
            int index = 0;
            foreach (T item in source)
            {
                action(item, index++);
            }
        }
    }
}
