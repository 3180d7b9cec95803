/*
 * Holds a policy's access-point rules and writes the active ones to the configuration.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace DalsaVio.VelraBex._Types
{
  public sealed class ApRuleCollection : RuleCollection
  {

    /// <summary>
    /// AP rules take no generated name, so both suggestions return an empty string instead of the
    /// base numbering.
    /// </summary>
    public override string NewValidName()
    {
      return string.Empty;
    }

    public override string NewValidName(string name)
    {
      return string.Empty;
    }

    public ApRuleCollection()
    {
    }

    public ApRuleCollection(skPolicy parent)
      : base(parent)
    {

    }

    #region Xml

    [Browsable(false)]
    public override Type Type
    {
      get
      {
        return typeof(ApRule);
      }
    }


    public override void ToConfXml(XmlTextWriter writer)
    {
      foreach (ApRule rule in this)
      {
        // Only enabled rules inside an enabled group are written, and rules with no group are
        // skipped.
        if (rule != null && rule.ParentRuleGroup != null && rule.ParentRuleGroup.State == eState.Enabled && rule.State == eState.Enabled)
        {
          rule.ToConfXml(writer);
        }
      }
    }
    #endregion
  }
}
