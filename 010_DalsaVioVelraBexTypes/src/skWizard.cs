/*
 * Wizard entity that adds nothing to skEntity beyond a parameterless constructor, so all of its
 * state comes from the base type.
 */
using System.DirectoryServices;
using System.Drawing.Design;
using System.Security.Principal;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex.StudioCore;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Wizard.
	/// </summary>
	public sealed class skWizard : skEntity
	{
		public skWizard()
		{
		}
	}
}
