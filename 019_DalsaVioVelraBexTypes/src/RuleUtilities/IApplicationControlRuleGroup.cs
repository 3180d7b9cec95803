/*
 * Extends a rule group with a single hook that receives an event handler used to request
 * application identifier entries.
 */
using System;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;

namespace DalsaVio.VelraBex.Types.RuleUtilities
{
	/// <summary>
	/// Group of application control rules.
	/// </summary>
	public interface IApplicationControlRuleGroup : IGroup
	{
		void EnableApplicationIdentifierResolution( EventHandler<RequestIdentifierEntriesEventArgs> requestIdentifierEntriesHandler );
	}
}
