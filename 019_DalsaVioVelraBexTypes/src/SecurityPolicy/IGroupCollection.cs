/*
 * Contract for an enumerable set of rule groups that also acts as a rule container, with lookup by
 * name or GUID, naming of new groups, bulk deletion and untyped add and insert.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.RuleUtilities;

namespace DalsaVio.VelraBex.Types.SecurityPolicy
{
	/// <summary>
	/// Collection of groups.
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix" )]
	public interface IGroupCollection : IEnumerable<IGroup>, IRuleContainer
	{
		string DefaultGroupName { get; }

		string GetNewGroupName( string sourceName );

		IGroup FindGroupByName( string name );

		IGroup FindGroupByGuid( Guid value );

		void DeleteAllGroups();

		void Add( object value );

		void Insert( int index, object value );

		Type CollectionType { get; }
	}
}
