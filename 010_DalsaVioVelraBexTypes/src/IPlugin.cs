/*
 * Declares the lifecycle, display settings and policy binding that a console plug-in exposes, with
 * nested plug-ins reached through SubCategories.
 */
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio.VelraBex.StudioCore;

namespace DalsaVio.VelraBex._Types
{
	public interface IPlugin
	{
		void Create();
		bool CanSend();
		bool CanClose();
		void Destroy();

		int LoadingRank { get; set; }
		int ImageIndex { get; set; }
		string Description { get; set; }
		eUserMode UserMode { get; set; }
		bool Visible { get; set; }
		bool Lock { get; set; }
		Control MainPanel { get; set; }
		DalsaVio._Controls.GroupBox ParentContainer { get; set; }
		skPolicy Policy { get; set; }
		System.Type IWizardType { get; set; }

		/// <summary>
		/// An array of this type fits PermissionCollection.IsPermitted(ePermissions[]), which
		/// throws on null and passes only when every entry is permitted.
		/// </summary>
		ePermissions[] PermissionRequired { get; }

		IPluginCollection SubCategories { get; set; }
	}
}
