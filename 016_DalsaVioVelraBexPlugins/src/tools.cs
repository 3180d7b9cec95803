using System;

namespace DalsaVio.VelraBex.Plugins
{
    // cannot use cast as operator cast is used only with reference types
    // using this method will allow to cast any types without using IL.Emit Cast operator
    public sealed class Tools
    {
        private Tools()
        {

        }
        /// <summary>
        /// Returns default(T) instead of throwing when obj is null or not a T. A boxed value type
        /// converts only if it is exactly T.
        /// </summary>
        public static T CastTo<T>(Object obj)
        {
            if (obj == null)
                return default(T);
            if (!(obj is T))
                return default(T);
            else
                return (T)obj;
        }
    }
}
