/*
 * Plugin for the debug panel. The constructor sets its description, image and loading rank, and
 * Create builds a DebugMainPanel before handing over to the base class, logging rather than
 * throwing on failure.
 */
using System;

using DalsaVio.VelraBex.Interfaces;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Plugins
{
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
            this.ImageId = DalsaVio._Controls.StaticImageList.eImages.debug;
            this.LoadingRank = Int32.MaxValue;
        }
        #endregion

        #region Member : Inherited VelraBexPlugin

        public override void Create()
        {
            try
            {
                // The panel is assigned before base.Create() is called, so it already exists when
                // the base creation runs.
                _MainPanel = new DebugMainPanel();

                base.Create();
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e);
            }
        }

        public override EPermission[] PermissionRequired
        {
            // A new array is built on each read, and it requires only the AlertMonitor permission.
            get
            {
                return new EPermission[] { EPermission.AlertMonitor };
            }
        }
        #endregion
    }
}
