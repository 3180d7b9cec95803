/*
 * Ordered list of rules for one policy. It keeps each rule's Rank and ParentCollection in step
 * with the list and raises RuleAdded or RuleRemoved with the rule as sender and null arguments.
 * Rules are ordered by name through Rule.CompareTo or by Rank, and SortRank renumbers them.
 * FillApplicationRuleCollection rebuilds a collection from XML, one rule per child element,
 * through an Add(Rule, bool) overload found by reflection.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Xml;

using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
  public abstract class RuleCollection : XmlGenerableCollection
  {
    /// <summary>
    /// Caches the Add(Rule, bool) MethodInfo per collection type and is shared by all instances. A
    /// type without that overload stores null and is looked up again on each call.
    /// </summary>
    static Hashtable _MethodsCash = new Hashtable();

    #region Properties

    private skPolicy _parent;

    public skPolicy ParentPolicy
    {
      get { return _parent; }
      set { _parent = value; }
    }


    public Rule this[int Index]
    {
      get
      {
        return List[Index] as Rule;
      }
      set
      {
        List[Index] = value;
      }
    }
    #endregion

    #region Events

    public event EventHandler RuleAdded;
    public event EventHandler RuleRemoved;

    #endregion


    #region Functions

    public void AddNoParent(Rule rule)
    {
      // Rank is the new position, so a list of three gives Rank 3; unlike Add, this does not set
      // ParentCollection.
      rule.Rank = List.Count;
      List.Add(rule);
      if (RuleAdded != null)
        RuleAdded(rule, null);
    }

    public override void Add(object obj)
    {
      Rule rule = obj as Rule;
      if (rule == null) return;
      rule.Rank = List.Count;
      List.Add(rule);
      rule.ParentCollection = this;
      if (RuleAdded != null)
        RuleAdded(rule, null);
    }
    public void InsertNoRank(int index, Rule rule)
    {
      List.Insert(index, rule);
      rule.ParentCollection = this;
      if (RuleAdded != null)
        RuleAdded(rule, null);
    }
    /// <summary>
    /// Only the inserted rule gets Rank = index, and later rules keep their ranks until SortRank
    /// runs. Inserting at 1 into ranks 0, 1, 2 therefore leaves two rules ranked 1.
    /// </summary>
    public virtual void Insert(int index, Rule rule)
    {
      rule.Rank = index;
      List.Insert(index, rule);
      rule.ParentCollection = this;
      if (RuleAdded != null)
        RuleAdded(rule, null);
    }

    public void Remove(Rule rule)
    {
      List.Remove(rule);
      rule.ParentCollection = null;
      if (RuleRemoved != null)
        RuleRemoved(rule, null);
    }

    public void Remove(RuleGroup from)
    {
      // Matches are gathered first and removed afterwards, because removing while enumerating the
      // collection would break the enumerator.
      ArrayList list = new ArrayList();
      foreach (Rule r in this)
      {
        if (r.ParentRuleGroup == from)
          list.Add(r);
      }
      foreach (Rule r in list)
      {
        Remove(r);
      }
    }

    public void Sort()
    {
      // Bubble-sort passes repeat until one makes no swap; neighbours swap when the earlier rule's
      // CompareTo returns a positive value.
      bool change = true;
      while (change)
      {
        change = false;
        for (int i = 0; i < Count - 1; i++)
        {
          if (this[i].CompareTo(this[i + 1]) > 0)
          {
            Rule tmp = this[i];
            this[i] = this[i + 1];
            this[i + 1] = tmp;
            change = true;
          }
        }
      }
    }

    public void Sort(RuleGroup group)
    {
      if (group == null)
      {
        Sort();
        return;
      }
      // Sorts from the group's first rule to the end with a null comparer. With that rule at index
      // 3 of 10, items 3 to 9 are sorted, later rules of other groups included. With no match the
      // search stops at Count-1.
      int i = 0;
      for (; i < Count - 1; i++)
      {
        if (this[i].ParentRuleGroup == group)
          break;
      }
      List.Sort(i, Count - i, null);
    }


    public void SortRank()
    {
      // Ranks become list positions 0, 1, 2 and so on.
      int i = 0;
      foreach (Rule r in this)
      {
        r.Rank = i++;
      }
    }

    public void SortByRank()
    {
      bool change = true;
      while (change)
      {
        change = false;
        for (int i = 0; i < Count - 1; i++)
        {
          Rule tmp;
          Rule a = this[i];
          Rule b = this[i + 1];
          // Equal ranks never swap, so such rules keep their relative order.
          if (a.Rank > b.Rank)
          {
            tmp = a;
            this[i] = b;
            this[i + 1] = tmp;
            change = true;
          }
        }
      }
    }



    public virtual bool ItemExist(Rule rule)
    {
      return false;
    }


    public virtual void RuleExist(string name)
    {
      if (getRule(name) != null)
        throw new DalsaVioException(String.Format("{0} {1}", name, Messages.GetString("is already registered in a group")));
    }

    public virtual Rule getRule(string name)
    {
      foreach (Rule rule in this)
      {
        if (rule.rulename.ToLower() == name.ToLower())
          return rule;
      }
      return null;
    }


    public virtual string NewValidName()
    {
      return NewValidName(Messages.GetString("*\\application.exe"));
    }

    public virtual string NewValidName(string name)
    {
      string newPolicyName = string.Empty;
      int cpt = 0;

      // A free name is returned as is; otherwise a counter is added until getRule finds no match.
      // Later checks overwrite earlier ones: app.exe becomes app.exe(1), foo* becomes foo(1)*, and
      // * itself becomes (1)*.
      if (getRule(name) == null)
        return name;

      while (true)
      {
        ++cpt;
        try
        {
          if (name.Equals("*"))
            newPolicyName = name + "(" + cpt.ToString() + ")";
          if (name.StartsWith("*"))
            newPolicyName = name + "(" + cpt.ToString() + ")";
          if (name.EndsWith("*"))
            newPolicyName = name.Substring(0, name.Length - 1) + "(" + cpt.ToString() + ")*";
          if (!name.EndsWith("*") && !name.StartsWith("*"))
            newPolicyName = name + "(" + cpt.ToString() + ")";
          if (getRule(newPolicyName) == null)
            break;
        }
        catch (Exception)
        {
        }
      }
      return newPolicyName;
    }
    #endregion

    #region Constructor

    protected RuleCollection()
    {
    }

    protected RuleCollection(skPolicy parentPolicy)
    {
      ParentPolicy = parentPolicy;
    }

    protected RuleCollection(RuleCollection collection)
    {
      // The same Rule objects are added, not copies, so RuleCollection.Add gives them new ranks
      // and points their ParentCollection at this collection.
      this.List.Clear();
      foreach (Rule r in collection)
      {
        this.Add(r);
      }
    }

    #endregion

    #region Xml

    public override Type Type
    {
      get
      {
        return typeof(Rule);
      }
    }

    public static void FillApplicationRuleCollection(DalsaVioCollectionBase collection, Type type, XmlNode node)
    {
      try
      {
        if (collection == null || type == null || node == null)
          return;
        // Cleared first, so a node with no matching child elements leaves the collection empty.
        collection.Clear();
        XmlUtils.FillObjectFromXml(collection, node);
        XmlNodeList nodeList = node.SelectNodes(type.Name);
        if (nodeList == null || nodeList.Count <= 0)
          return;

        Type t = collection.GetType();
        MethodInfo m = _MethodsCash[t] as MethodInfo;
        if (m == null)
        {
          m = t.GetMethod("Add", new Type[] { typeof(Rule), typeof(bool) });
          _MethodsCash[t] = m;
        }
        if (m == null)
          return;
        foreach (XmlNode n in nodeList)
        {
          try
          {
            IXmlGenerable rule = (IXmlGenerable)Activator.CreateInstance(type);
            if (rule == null)
              continue;
            // Add is invoked before FromXml, so the rule reaches the collection before its
            // properties are filled. A failing node is shown to the user and the loop goes on.
            m.Invoke(collection, new object[] { rule, true });
            rule.FromXml(n, new XmlGenerableEvent());
          }
          catch (Exception err)
          {
            Logger.Instance.ShowException(err, Logger.eLogMode.Graphic);
          }
        }
      }
      catch (Exception err)
      {
        Logger.Instance.ShowException(err, Logger.eLogMode.Graphic);
      }
    }

    public virtual void ToConfXml(XmlTextWriter writer)
    {
      throw new NotImplementedException(Messages.GetString("Not Implemented, call Inherited methods instead"));
    }

    public virtual void ToConfXml(XmlTextWriter writer, SystemConfigurationArgs args)
    {
      foreach (Rule rule in this)
      {
        // Rules with no parent group are skipped, as in the other rule collections.
        if (rule.State != eState.Disabled && rule.ParentRuleGroup != null && rule.ParentRuleGroup.State != eState.Disabled)
          rule.ToConfXml(writer, args);
      }
    }
    #endregion
  }
}
