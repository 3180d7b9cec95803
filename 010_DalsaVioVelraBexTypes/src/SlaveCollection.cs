/*
 * XML-generable collection that declares skSlave as its item type.
 */
namespace DalsaVio.VelraBex._Types
{
    using DalsaVio._Utils;
    using System;
    using System.ComponentModel;

    public sealed class SlaveCollection : XmlGenerableCollection
    {
        [Browsable(false)]
        public override Type Type
        {
            get { return typeof(skSlave); }
        }
    }
}
