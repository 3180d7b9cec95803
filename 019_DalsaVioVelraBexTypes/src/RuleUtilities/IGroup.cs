/*
 * Contract for a rule group with a name and an enable state that can be compared, identified,
 * deep-copied and exposes its rules.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.SecurityPolicy;

namespace DalsaVio.VelraBex.Types.RuleUtilities
{
	/// <summary>
	/// Group of rules.
	/// </summary>
	public interface IGroup : IEquatable<IGroup>, IGuidIdentifiable, IIdBrowsable
	{
		EEnableState State { get; set; }

		string Name { get; set; }

		string DefaultRuleName { get; }

		/// <summary>
		/// Settable back-reference to the collection that holds this group.
		/// </summary>
		[SuppressMessage( "Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly" )]
		IGroupCollection ParentCollection { get; set; }

		IGroup DeepCopy();

		RuleCollection RuleCollection { get; }
	}
}
