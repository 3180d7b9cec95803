/*
 * Groups application-control rules: each group owns one typed rule collection, built in the
 * constructor with its parent link set to the group, and most group members forward to it. An
 * identifier-resolution handler passed to the group reaches every rule through the collection.
 * Writing XML stores the group's state, name and Guid before the rules, and reading XML rebinds
 * every loaded rule to the group. Rank generation defers to the enclosing group collection when
 * there is one, and equality depends only on the Guid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.Extensions.Enumerable;
using DalsaVio.VelraBex.Types.RuleUtilities;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
    /// <summary>
    /// Collection limited to one rule type; Type reports that rule type.
    /// </summary>
    public class AppControlRuleCollection<TRule> : RuleCollection where TRule : ApplicationControlRule
    {
        public void EnableApplicationIdentifierResolution(EventHandler<RequestIdentifierEntriesEventArgs> requestIdentifierEntriesHandler)
        {
            // Every rule in the list gets the same handler; an empty list registers nothing.
            foreach (TRule rule in List)
                rule.EnableApplicationIdentifierResolution(requestIdentifierEntriesHandler);
        }

        [Browsable(false)]
        public override Type Type => typeof(TRule);
    }

    public abstract class AppControlRuleGroup<TRule, TRuleCollection> : XmlGenerable, IApplicationControlRuleGroup, IEquatable<IGroup>
        where TRule : ApplicationControlRule
        where TRuleCollection : AppControlRuleCollection<TRule>, new()
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so RuleCollection, Rules and the
        /// forwarding methods all act on the same instance.
        /// </summary>
        TRuleCollection _ChildRuleCollection;

        public abstract string DefaultRuleName { get; }

        public abstract IGroup DeepCopy();

        public void EnableApplicationIdentifierResolution(EventHandler<RequestIdentifierEntriesEventArgs> requestIdentifierEntriesHandler)
        {
            _ChildRuleCollection.EnableApplicationIdentifierResolution(requestIdentifierEntriesHandler);
        }

        [LocalizableCategory("", 1, "policy_application_app_id")]
        public RuleCollection RuleCollection { get { return _ChildRuleCollection; } }

        #region IGroup Members

        [Browsable(false)]
        public EEnableState State { get; set; }

        public string Name { get; set; } = string.Empty;

        [Browsable(false)]
        public Guid Guid { get; set; } = Guid.NewGuid();

        protected AppControlRuleGroup()
        {
            // Setting ParentRuleGroup here links the collection back to its owner before any rule
            // is added.
            _ChildRuleCollection = new TRuleCollection { ParentRuleGroup = this };
        }

        #region IGroupCollection<IRuleGroup>.ParentRuleGroupCollection Members

        /// <summary>
        /// Parent for group
        /// </summary>
        public IGroupCollection ParentCollection { get; set; }

        #endregion

        #endregion

        #region IXmlGenerable Members

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            XmlUtils.WriteAttribute(this, "State", State, w);
            XmlUtils.WriteAttribute(this, "Name", Name, w);
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
            // Ranks are made valid just before the rules are written, so the saved XML carries the
            // corrected ranks.
            _ChildRuleCollection.EnsureRanksAreValid();
            _ChildRuleCollection.ToXml(w);
        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            base.FromXml(node, ev);
            XmlUtils.CallFromXmlFor(_ChildRuleCollection, node);
            // Loaded rules are attached to this group afterwards; without this step their
            // ParentGroup would not point to the group that holds them.
            RuleCollection.Rules.ForEach(r => r.ParentGroup = this);
        }

        #endregion

        #region IRuleGroup Members

        public IEnumerable<Rule> RulesWithoutId { get { return _ChildRuleCollection.RulesWithoutId; } }

        public void ClearAllRulesRids()
        {
            _ChildRuleCollection.ClearAllRulesRids();
        }

        public IEnumerable<Rule> Rules { get { return _ChildRuleCollection.Rules; } }

        public void EnsureRanksAreValid()
        {
            _ChildRuleCollection.EnsureRanksAreValid();
        }

        #endregion

        #region IRuleObjectCollection Members

        /// <summary>
        /// Generates an free rank if possible
        /// </summary>
        /// <returns></returns>
        public int GenerateRank()
        {
            // Inside a group collection the rank comes from the parent, so it is drawn from the
            // whole collection rather than from this group alone; a standalone group uses its own
            // rules.
            return ParentCollection?.GenerateRank() ?? _ChildRuleCollection.GenerateRank();
        }

        #endregion

        #region ToString()

        public override string ToString()
        {
            // A group named Office gives "[Office]".
            return string.Format(CultureInfo.InvariantCulture, "[{0}]", Name);
        }

        #endregion

        public Collection<object> ContainsId(long rid)
        {
            return _ChildRuleCollection.ContainsId(rid);
        }

        public bool Equals(IGroup other)
        {
            // Only groups of the same closed generic type can compare equal; any other IGroup, or
            // null, gives false.
            AppControlRuleGroup<TRule, TRuleCollection> s = other as AppControlRuleGroup<TRule, TRuleCollection>;
            if (s == null)
                return false;
            return Guid == s.Guid;
        }
    }

}
