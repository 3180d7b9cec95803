/*
 * Abstract base for policy rules, adding a rank, a log id, a parent group and a parent collection
 * to skEntity. GroupName reads the parent group's name. On assignment it searches the group
 * collection that a subclass exposes through ParentpolicyGroupCollection. Configuration output is
 * left to subclasses, because the base ToConfXml overloads either throw or forward to one that
 * throws.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Xml;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
  public abstract class Rule : skEntity
  {
    /// <summary>
    /// Holds the last name assigned through GroupName; the getter never reads it.
    /// </summary>
    public string _GroupName = string.Empty;
    protected RuleLID _Lid = new RuleLID();
    int _Rank = 0;
    protected RuleCollection _ParentCollection = null;

    public virtual string rulename
    {
      get
      {
        return Name;
      }
      set
      {
        Name = value;
      }
    }

    #region Xml

    [RankAttribute(1),
    EnumDisplayControlAttribute(new object[] { StaticImageList.eImages.image_active, StaticImageList.eImages.image_inactive }, typeof(eState), typeof(EnumDisplayControl), false, true, true, false),
    LocalizableNameAttribute("__g_column_state__")]
    public override eState State
    {
      get { return _State; }
      set { _State = value; }
    }

    [LocalizableNameAttribute("__g_column_rank__"), RankAttribute(0)]
    public virtual int Rank
    {
      get { return _Rank; }
      set { _Rank = value; }
    }

    #endregion

    #region Properties

    [Browsable(false)]
    public RuleGroup ParentRuleGroup
    {
      get { return Parent as RuleGroup; }
      set { Parent = value; }
    }

    [Browsable(false)]
    public RuleCollection ParentCollection
    {
      get { return _ParentCollection; }
      set { _ParentCollection = value; }
    }


    protected virtual RuleGroupCollection ParentpolicyGroupCollection
    {
      get { return null; }
    }

    [RankAttribute(50), LocalizableNameAttribute("__g_column_group__")]
    public string GroupName
    {
      get
      {
        return ParentRuleGroup != null ? ParentRuleGroup.Name : string.Empty;
      }
      set
      {
        _GroupName = value;
        // Null or empty names change nothing. The lookup needs a parent collection with a policy
        // and a non-null subclass collection; otherwise the name is stored but no group is linked.
        // If two groups share the name, the last one in the collection wins.
        if (_GroupName != null && _GroupName.Length > 0)
        {
          if (_ParentCollection != null && _ParentCollection.ParentPolicy != null)
          {
            RuleGroupCollection col = ParentpolicyGroupCollection;
            if (col != null)
            {
              foreach (RuleGroup group in col)
              {
                if (group != null && group.Name == _GroupName)
                  ParentRuleGroup = group;
              }
            }
          }
        }
      }
    }

    #endregion
    #region Constructor

    protected Rule()
    {
    }

    protected Rule(Rule rule)
    : base(rule)
    {
      State = rule.State;
      Rank = rule.Rank;
      // Copies the LID value into this rule's own RuleLID rather than sharing the source object.
      _Lid.Lid = rule._Lid.Lid;
    }

    protected Rule(RuleGroup parent, string description)
    {
      ParentRuleGroup = parent;
      Description = description;
    }

    #endregion

    #region Functions


    public virtual void DisplayRule(ListViewEx list, TextBoxSearchArgs filter)
    {
    }

    public virtual int CompareTo(Rule r)
    {
      try
      {
        // The other rule's name is passed first. Any exception is shown to the user, and the rules
        // then count as equal.
        return DalsavioComparer.SkPathCompareTo(r.rulename, rulename);
      }
      catch (Exception err)
      {
        Logger.Instance.ShowException(err, Logger.eLogMode.Graphic);
      }
      return 0;
    }

    #endregion

    #region Xml

    public virtual void ToConfXml( XmlTextWriter writer)
    {
      throw new NotImplementedException(Messages.GetString("Not Implemented, call Inherited methods instead"));
    }

    public virtual void ToConfXml(XmlTextWriter writer, eInstallsoft installAllowed, ArrayList BlockedRules, uint policyRid)
    {
      // policyRid becomes firstRID of the arguments, so subclasses that override only the args
      // overload still receive it.
      SystemConfigurationArgs a = new SystemConfigurationArgs(installAllowed, policyRid, BlockedRules);
      this.ToConfXml(writer, a);
    }

    public virtual void ToConfXml(XmlTextWriter writer, SystemConfigurationArgs args)
    {
      throw new NotImplementedException(Messages.GetString("Not Implemented, call Inherited methods instead"));
    }


    #endregion
  }
}
