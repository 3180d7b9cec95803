/*
 * Attribute that stores a Type given at construction and exposes it read-only through DisplayType.
 */
using System;

namespace DalsaVio._Utils
{
    public sealed class CustomItemDisplayAttribute: Attribute
    {
        private System.Type _DisplayType;

        public System.Type DisplayType { get { return _DisplayType; } }

        public CustomItemDisplayAttribute(System.Type displayType)
        {
           _DisplayType = displayType;
        }
    }
}
