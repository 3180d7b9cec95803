/*
 * Registry root selector stored as uint; the four roots take values 0 to 3, and All is 4.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums
{
	/// <summary>
	/// Registry Key sets
	/// </summary>
	[SuppressMessage( "Microsoft.Design", "CA1028:EnumStorageShouldBeInt32" )]
	public enum ERegistryKey:uint
	{
		LocalMachine,
		CurrentUser,
		CurrentConfig,		
		ClassesRoot,

		All
	}
}
