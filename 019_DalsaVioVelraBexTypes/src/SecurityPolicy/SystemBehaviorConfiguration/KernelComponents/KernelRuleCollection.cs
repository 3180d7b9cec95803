using System;
using System.Xml;
using System.Collections.Generic;
using DalsaVio._Utils;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.RuleUtilities;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.KernelComponents
{
    /// <summary>
    /// <para>Collection of <see cref="KernelRule"/></para>
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public sealed class KernelRuleCollection : RuleCollection
    {
        public KernelRuleCollection()
            :base()
        {
        }
        /// <summary>
        /// Makes a deep copy. Each rule is duplicated, so editing the new collection leaves the
        /// source rules unchanged. State is not copied and stays at its default value.
        /// </summary>
        public KernelRuleCollection(KernelRuleCollection from)
        {
            if (from == null)
                throw new ArgumentNullException("from");
            foreach (KernelRule rk in from)
                Add(new KernelRule(rk));
        }
        /// <summary>
        /// <para>Gets the type of rule that this collection must handle</para>
        /// </summary>
        public override Type Type
        {
            get { return typeof (KernelRule); }
        }
        /// <summary>
        /// <para>Gets/sets the availability rights</para>
        /// </summary>
        public EEnableState State
        {
            get;
            set;
        }
        /// <summary>
        /// <para>Check if the rule is already exist on the collection</para>
        /// </summary>
        /// <param name="rule">Rule to check</param>
        /// <returns>True if rule is already exist otherwise False</returns>
        public override bool ItemExist(Rule rule)
        {
            // A rule counts as a duplicate when another entry has the same checksum. The rule's
            // own instance is skipped, so checking an item already in the collection against
            // itself does not report it as a duplicate.
            foreach (KernelRule rk in this)
                if (rk.CompareTo(rule) == 0 && rk != rule)
                    return true;
            return (false);
        }
        public void CopyTo(KernelRule[] array, int index)
        {
            ((System.Collections.ICollection)(this)).CopyTo(array, index);
        }
        /// <summary>
        /// Called when framework generate an xml file 
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // The base class writes the collection's contents first. State is then added as an
            // attribute next to them.
            base.ToXmlCallBack(sender, w);
            XmlUtils.WriteAttribute(this, "State", State, w);
        }
    }
}
