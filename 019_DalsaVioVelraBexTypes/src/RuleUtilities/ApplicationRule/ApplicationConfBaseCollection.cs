using System;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule
{
	/// <summary>
	/// The entries (files, network, registry, users...) of a rule.
	/// </summary>
	public abstract class ApplicationConfBaseCollection : XmlGenerableCollection
	{
		public override Type Type
		{
			get { return typeof(ApplicationConfBase); }
		}

		/// <summary>
		/// The name a new entry gets.
		/// </summary>
		public virtual string NewValidName()
		{
			return string.Empty;
		}
	}
}
