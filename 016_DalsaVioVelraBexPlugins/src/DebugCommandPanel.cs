using System;

using DalsaVio.VelraBex._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// A debugging panel that needs the Monitoring permission.
    /// </summary>
    public sealed class DebugCommandPanel : VelraBexPlugin
    {
        #region Constructor

        public DebugCommandPanel()
        {
            this.InitializeComponent();
        }
        private void InitializeComponent()
        {
            this.Description = "Debug";
            this.ImageIndex = 131;
            this.LoadingRank = Int32.MaxValue;
        }
        #endregion

        #region Member : Inherited VelraBexPlugin

        public override void Create()
        {
            try
            {
                // The panel must be assigned before base.Create runs.
                _MainPanel = new DebugMainPanel();

                base.Create();
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e);
            }
        }

        public override ePermissions[] PermissionRequired
        {
            get
            {
                return new ePermissions[] { ePermissions.AlertMonitor };
            }
        }
        #endregion
    }
}
