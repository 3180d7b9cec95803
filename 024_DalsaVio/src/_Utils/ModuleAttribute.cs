/*
 * Property-only attribute storing a long module value. The -1 initializer is always overwritten
 * because the only constructor assigns it.
 */
using System;


namespace DalsaVio._Utils
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ModuleAttribute : Attribute
    {
        private long _Module = -1;
        
        public ModuleAttribute(long module)
        {
            _Module = module;
        }

        public Int64 Module
        {
            get
            {
                return _Module;
            }
        }

       

    }

}
