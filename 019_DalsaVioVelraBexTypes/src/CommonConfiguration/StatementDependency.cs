using System;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
	/// <summary>
	/// Statement Dependency
	/// </summary>
	public class StatementDependency : IEquatable<StatementDependency>
	{
		///<summary>
		/// Dependency
		///</summary>
		public Guid Dependency { get; set; }
		/// <summary>
		/// Could be circular
		/// </summary>
		public bool CanBeCircular { get; set; }
		/// <summary>
		/// The type of the dependency.
		/// </summary>
		public GpoType DependencyType { get; set; }
		///<summary>
		/// Constructor
		///</summary>
		public StatementDependency() { }

		///<summary>
		/// Constructor
		///</summary>
		public StatementDependency(Guid value, GpoType gpoType)
		{
			Dependency = value;
			DependencyType = gpoType;
			// Only Script dependencies are marked as possibly circular.
			CanBeCircular = gpoType == GpoType.Script;
		}
		/// <summary>
		/// Compare 2 dependencies.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(StatementDependency other)
		{
			// Equality uses the Dependency Guid only. The same Guid with another type or
			// CanBeCircular flag counts as equal, and null is never equal.
			if (other != null && other.Dependency == Dependency)
			{
				return true;
			}
			return false;
		}
	}
}
