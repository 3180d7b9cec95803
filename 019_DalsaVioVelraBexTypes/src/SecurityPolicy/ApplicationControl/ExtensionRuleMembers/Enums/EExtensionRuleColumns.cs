using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ExtensionRuleMembers.Enums
{
	/// <summary>
	/// Bitmask of extension rules columns
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue" )]
	[Flags]
	public enum EExtensionRuleColumns
	{
		/// <summary>
		/// All is 0, so it cannot be tested as a bit and means no column filter.
		/// </summary>
		All = 0,

		/// <summary>
		/// The <c>Extension</c> column
		/// </summary>
		Extension   = (1 << 0),
		/// <summary>
		/// The <c>Application</c> column
		/// </summary>
		Application = (1 << 1),
		/// <summary>
		/// The <c>Description</c> column stores rules of type <see cref="ExtensionRule.Description"/>
		/// </summary>
		Description = (1 << 2),
	}
}
