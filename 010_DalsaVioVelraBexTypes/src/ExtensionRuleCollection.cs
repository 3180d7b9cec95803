/*
 * Holds extension rules for a policy. Added rules pass a name check on RuleExist unless the insert
 * is forced, and lookups go by the rule's Name. GetActiveRules collects the enabled rules from
 * enabled groups into a new collection. XML loading uses the shared filler with ExtensionRule as
 * the item type, and conf output from the collection itself writes nothing.
 */
using System;
using System.Text;
using System.Xml;
using System.Windows.Forms;

using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
    public sealed class ExtensionRuleCollection : RuleCollection
    {
        #region Methods

        /// <summary>
        /// The "as" cast turns anything that is not a Rule into null before it reaches the
        /// two-argument Add.
        /// </summary>
        public override void Add(object rule)
        {
            Add(rule as Rule, false);
        }

        /// <summary>
        /// RuleExist is called with the name only for an ExtensionRule when forceInsert is false,
        /// and its return value is not used here.
        /// </summary>
        public void Add(Rule rule, bool forceInsert)
        {
            if (!forceInsert)
            {
                if (rule is ExtensionRule)
                {
                    RuleExist(rule.Name);
                }
            }

            base.Add(rule);
        }

        /// <summary>
        /// Returns null for anything that is not an ExtensionRule. Otherwise the rule is looked up
        /// by its Name.
        /// </summary>
        public Rule getRule(Rule rule)
        {
            Rule obj = null;

            if (rule is ExtensionRule)
            {
                obj = base.getRule(rule.Name);
            }

            return obj;
        }

        public ExtensionRuleCollection GetActiveRules()
        {
            ExtensionRuleCollection froul = new ExtensionRuleCollection();

            foreach (Rule item in this)
            {
                // ParentRuleGroup is read before the other checks, so every rule here must have a
                // group.
                if (item.ParentRuleGroup.State != eState.Disabled && item.State != eState.Disabled && item is ExtensionRule)
                {
                    // Each match is inserted at index 0, so the result is in reverse order: A, B,
                    // C gives C, B, A.
                    froul.InsertNoRank(0, item);
                }
            } 
            
            return froul;
        }

        public override string NewValidName()
        {
            return NewValidName(Messages.GetString("ext"));
        }

        #endregion

        #region Constructors

        public ExtensionRuleCollection() : base() { }
        public ExtensionRuleCollection(skPolicy parent) : base(parent) { }

        #endregion

        #region Properties Override

        [System.ComponentModel.Browsable(false)]
        public override Type Type
        {
            get
            {
                return typeof(ExtensionRule);
            }
        }

        #endregion

        #region Xml

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            FillApplicationRuleCollection(this, Type, node);
        }

        /// <summary>
        /// Writes no output of its own.
        /// </summary>
        public override void ToConfXml(XmlTextWriter writer)
        {
            return;
        }

        #endregion
    }
}
