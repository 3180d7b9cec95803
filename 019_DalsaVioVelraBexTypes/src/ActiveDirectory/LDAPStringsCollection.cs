/*
 * An XML-generable collection whose Type property reports LDAPString as its element type.
 */
using System;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.ActiveDirectory
{
    public sealed class LDAPStringsCollection : XmlGenerableCollection
    {
        public LDAPStringsCollection()
        {
          
        }

        public override Type Type
        {
            get { return typeof(LDAPString); }
        }
    }
}
