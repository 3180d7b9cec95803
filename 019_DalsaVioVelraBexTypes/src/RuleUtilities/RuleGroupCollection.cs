using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.SecurityPolicy;

namespace DalsaVio.VelraBex.Types.RuleUtilities
{
	/// <summary>
	/// The rule groups of a policy section. Ranks are given across all the groups.
	/// </summary>
	public abstract class RuleGroupCollection : XmlGenerableCollection, IGroupCollection
	{
		public virtual string DefaultGroupName
		{
			get { return "Default Group"; }
		}

		public virtual Type CollectionType
		{
			get { return Type; }
		}

		public IEnumerable<Rule> Rules
		{
			get { return Groups.SelectMany(g => g.RuleCollection.Rules); }
		}

		public IEnumerable<Rule> RulesWithoutId
		{
			get { return Rules.Where(r => r.Rid <= 0); }
		}

		private IEnumerable<IGroup> Groups
		{
			get { return Generic<IGroup>(); }
		}

		IEnumerator<IGroup> IEnumerable<IGroup>.GetEnumerator()
		{
			return Groups.GetEnumerator();
		}

		public override void Add(object value)
		{
			base.Add(value);
			IGroup group = value as IGroup;
			if (group != null)
				group.ParentCollection = this;
		}

		/// <summary>
		/// All the rules of all the groups in one new collection of type T; the rules keep their
		/// own groups and parents.
		/// </summary>
		public T GetAllRules<T>() where T : RuleCollection, new()
		{
			T all = new T();
			foreach (Rule rule in Rules)
				all.AddNoParent(rule);
			return all;
		}

		public virtual void EnsureRanksAreValid()
		{
			int rank = 0;
			foreach (Rule rule in Rules.OrderBy(r => r.Rank).ToList())
				rule.Rank = rank++;
		}

		public int GenerateRank()
		{
			return Rules.Any() ? Rules.Max(r => r.Rank) + 1 : 0;
		}

		public void ClearAllRulesRids()
		{
			foreach (Rule rule in Rules)
				rule.Rid = -1;
		}

		public Collection<object> ContainsId(long rid)
		{
			foreach (IGroup group in Groups)
			{
				Collection<object> found = group.ContainsId(rid);
				if (found != null && found.Count > 0)
				{
					found.Add(this);
					return found;
				}
			}
			return null;
		}

		public string GetNewGroupName()
		{
			return GetNewGroupName(Messages.GetString("__g_new_group__", true));
		}

		/// <summary>
		/// sourceName when no group has it, else the first of "sourceName (1)", "sourceName (2)"...
		/// that none has.
		/// </summary>
		public string GetNewGroupName(string sourceName)
		{
			string name = sourceName;
			for (int i = 1; FindGroupByName(name) != null; i++)
				name = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", sourceName, i);
			return name;
		}

		public IGroup FindGroupByName(string name)
		{
			return Groups.FirstOrDefault(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		public IGroup FindGroupByGuid(Guid value)
		{
			return Groups.FirstOrDefault(g => g.Guid == value);
		}

		/// <summary>
		/// Removes every group but the default one.
		/// </summary>
		public void DeleteAllGroups()
		{
			foreach (IGroup group in Groups.Where(g => g.Name != DefaultGroupName).ToList())
				Remove(group);
		}
	}
}
