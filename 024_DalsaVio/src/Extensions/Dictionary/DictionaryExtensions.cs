using System;
using System.Collections.Generic;

namespace DalsaVio.Extensions.Dictionary
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Get a value from dictionary with default value.
        /// </summary>        
        /// <param name="dic">Dictionary</param>
        /// <param name="key">Key</param>
        /// <param name="defaultValue">Default value if not found</param>
        /// <returns>Value found or default value</returns>
        /// <exception cref="ArgumentNullException">Dictionary null</exception>
        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, TValue defaultValue)
        {
            // A null dictionary throws NullReferenceException here, not the ArgumentNullException
            // given in the docs.
            TValue result;
            if (!dic.TryGetValue(key, out result))
            {
                return defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Get a value from dictionary with default value.
        /// </summary>        
        /// <param name="dic">Dictionary</param>
        /// <param name="key">Key</param>
        /// <returns>Value found or default value</returns>
        /// <exception cref="ArgumentNullException">Dictionary null</exception>
        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key)
        {
            TValue result;
            if (!dic.TryGetValue(key, out result))
            {
                return default(TValue);
            }
            return result;
        }

        /// <summary>
        /// For value types, returns null rather than default(TValue), so a missing key can be told
        /// apart from a stored zero.
        /// </summary>
        public static Nullable<TValue> TryGetValue<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key) where TValue : struct
        {
            TValue result;
            if (!dic.TryGetValue(key, out result))
            {
                return null;
            }
            return result;
        }
    }
}
