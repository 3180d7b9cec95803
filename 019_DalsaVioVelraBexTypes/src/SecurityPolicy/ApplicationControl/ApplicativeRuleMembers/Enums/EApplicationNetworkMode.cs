using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums
{
	/// <summary>
	/// Details the forbidden access types for server and client applications
	/// </summary>
	[SuppressMessage( "Microsoft.Design", "CA1028:EnumStorageShouldBeInt32" )]
	[SuppressMessage( "Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames" )]
	[Flags]
	public enum EApplicationNetworkMode:uint
	{
		/// This application cannot connect to other human nodes
		Client          = (1<<0),
		/// This application cannot be connected by other human nodes
		Server          = (1<<1),
		/// This application cannot be connected by other human nodes and cannot connect to human nodes
		ClientAndServer = (Client | Server)
	}

}
