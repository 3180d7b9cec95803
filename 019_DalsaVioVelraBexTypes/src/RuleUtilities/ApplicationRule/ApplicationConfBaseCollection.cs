using System;
using System.Collections.Generic;
using System.ComponentModel;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule
{
	/// <summary>
	/// The entries (files, network, registry, users...) of a rule, ranked in the order added.
	/// </summary>
	public abstract class ApplicationConfBaseCollection : XmlGenerableCollection
	{
		[Browsable(false)]
		public Rule ParentRule { get; set; }

		public new ApplicationConfBase this[int index]
		{
			get { return List[index] as ApplicationConfBase; }
			set { List[index] = value; }
		}

		public override Type Type
		{
			get { return typeof(ApplicationConfBase); }
		}

		protected ApplicationConfBaseCollection()
		{
		}

		protected ApplicationConfBaseCollection(Rule parent)
		{
			ParentRule = parent;
		}

		protected ApplicationConfBaseCollection(ApplicationConfBaseCollection from)
		{
			ParentRule = from.ParentRule;
		}

		/// <summary>
		/// The name a new entry gets.
		/// </summary>
		public virtual string NewValidName()
		{
			return string.Empty;
		}

		public override void Add(object value)
		{
			ApplicationConfBase conf = value as ApplicationConfBase;
			if (conf == null)
				throw new DalsaVioException(Messages.GetString("Different types of elements cannot be registered in a list"));
			conf.Rank = List.Count;
			List.Add(conf);
		}

		/// <summary>
		/// Numbers the entries 0, 1, 2... in their order.
		/// </summary>
		public void SortRank()
		{
			int rank = 0;
			foreach (ApplicationConfBase conf in this)
				conf.Rank = rank++;
		}

		/// <summary>
		/// Orders the entries from the greatest to the smallest (ApplicationConfBase.CompareTo).
		/// </summary>
		public virtual void SortInverse()
		{
			List.Sort(Comparer<ApplicationConfBase>.Create((a, b) => b.CompareTo(a)));
		}

		public bool Exists(ApplicationConfBase conf, bool msg)
		{
			foreach (ApplicationConfBase c in List)
			{
				if (c.Equals(conf))
					return Found(msg);
			}
			return false;
		}

		public bool Exists(string name, bool msg)
		{
			foreach (ApplicationConfBase c in List)
			{
				if (c.Equals(name))
					return Found(msg);
			}
			return false;
		}

		private static bool Found(bool msg)
		{
			if (msg)
				MessageBoxes.ShowErrorOK(null, Messages.GetString("An entity with the same name already exists"));
			return true;
		}
	}
}
