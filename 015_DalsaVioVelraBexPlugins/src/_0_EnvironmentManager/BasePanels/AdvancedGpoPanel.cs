/*
 * A panel built on VelraBexGpoPanel that sets its padding, name and size, then switches its user
 * mode to local when it is constructed.
 */
using System.Drawing;
using System.Windows.Forms;
using System.DirectoryServices;

using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Directory;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels
{
	public class AdvancedGpoPanel : VelraBexGpoPanel
	{
		private void InitializeComponent()
		{
			base.DockPadding.All = 3;
			this.Name = "AdvancedPanel";
			this.Size = new System.Drawing.Size(240, 176);
		}

		public AdvancedGpoPanel()
		{
			this.InitializeComponent();
			this.UserMode = DalsaVio.VelraBex.Interfaces.EUserMode.LOCAL;
		}
	}
}
