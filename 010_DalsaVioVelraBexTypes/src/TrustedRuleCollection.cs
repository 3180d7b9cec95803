#region using
using System;
using Microsoft.Win32;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Utils;
using System.Security.Cryptography;
#endregion using

namespace DalsaVio.VelraBex._Types
{
  /// <summary>
  /// This class represents a collection of Rules.
  /// </summary>
  public sealed class TrustedRuleCollection : RuleCollection
  {

    /// <summary>
    /// Add a rule after controling the rule name.
    /// </summary>
    /// <param name="rule">A rule</param>
    public override void Add(object rule)
    {
      // The plain Add always checks the name; a value that is not a Rule reaches the overload as
      // null.
      this.Add(rule as Rule, false);
    }

    /// <summary>
    /// Add a rule, controling the rule name unless forceInsert is set.
    /// </summary>
    /// <remarks>
    /// Set forceInsert only if you are sure to not insert
    /// 2 rules with the same name.
    /// </remarks>
    /// <param name="rule">A rule</param>
    /// <param name="forceInsert">If true, the rule name is not controlled</param>
    public void Add(Rule rule, bool forceInsert)
    {
      // Controle que la regle n'existe pas déjà dans la collection
      if (!forceInsert && rule is TrustedApplication)
      {
        // Only trusted applications are checked for a duplicate name; forceInsert skips this check
        // entirely.
        RuleExist(rule.rulename);
      }
      // Ajout de la regle
      base.Add(rule);
    }

    public Rule getRule(Rule rule)
    {
      Rule res = null;
      // Returns null for any rule that is not a TrustedApplication, without searching.
      if ((rule is TrustedApplication))
      {
        res = ((RuleCollection)this).getRule(rule.rulename);
      }
      return res;
    }

    /// <summary>
    /// Get all activated rules of the Collection
    /// </summary>
    /// <returns>Collection of all activated rules</returns>
    public TrustedRuleCollection GetActiveRules()
    {
      TrustedRuleCollection ruleCollectionActive = new TrustedRuleCollection();

      foreach (Rule rule in this)
      {
        // A rule counts as active only when both it and its parent group are enabled; a rule with
        // no parent group is skipped.
        if (rule.ParentRuleGroup != null && rule.ParentRuleGroup.State != eState.Disabled
            && rule.State != eState.Disabled
            && rule is TrustedApplication)
        {
          // Each match is inserted at position 0, so the result lists the active rules in reverse
          // of their order here.
          ruleCollectionActive.InsertNoRank(0, rule);
        }
      }
      return ruleCollectionActive;
    }

    #region Contructeur

    public TrustedRuleCollection()
    {
    }

    public TrustedRuleCollection(skPolicy parent) : base(parent)
    {
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// Obtain the type of rules in the collection.
    /// </summary>
    [Browsable(false)]
    public override System.Type Type
    {
      get { return typeof(TrustedApplication); }
    }
    #endregion Properties

    /// <summary>
    /// Initializes the collection with parameters of
    /// the xml nodes.
    /// </summary>
    /// <param name="node">Xml node from wich we recuperate infos</param>
    /// <param name="ev">occurs to construct the behavor class.</param>
    public override void FromXml(XmlNode node, XmlGenerableEvent ev)
    {
      // Rules are built from the node's children as instances of the Type property, so every
      // loaded rule is a TrustedApplication.
      FillApplicationRuleCollection(this, this.Type, node);
    }

    #region Conf_Xml

    /// <summary>
    /// Output the conf xml (policy rule).
    /// </summary>
    /// <remarks>
    /// Cette fonction ne donne pas de méthode ToXml(XmlTextWriter w) car elle ne donne pas de représentation
    /// xml propre au fichier.
    /// </remarks>
    /// <param name="writer">targeted output</param>
    public override void ToConfXml(XmlTextWriter writer)
    {
    }
    #endregion Conf_Xml
  }

}
