/*
 * Carries a list of application identifiers with an event. The constructor stores whichever list
 * the caller's variable holds at that moment; if the caller reassigns the variable later, the
 * stored list does not change.
 */
using System;
using System.Collections.Generic;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel.IdentifierLinks
{
	public class IdentifierListUpdateEventArgs : EventArgs
	{
		public List<SKApplicationIdentifier> IdentifiersList { get; private set; }

		public IdentifierListUpdateEventArgs( ref List<SKApplicationIdentifier> identifiersList)
		{
			IdentifiersList = identifiersList;
		}
	}
}
