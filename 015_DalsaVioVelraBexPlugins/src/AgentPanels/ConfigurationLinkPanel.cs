using DalsaVio.VelraBex._Types;
using System;
using System.ComponentModel;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Plugins.AgentPanels
{
    /// <summary>
    /// Summary description for NetworkConfigurationLinkPanel.
    /// </summary>
    public class ConfigurationLinkPanel : LinkPanel
    {
        private ListViewColumnEx listViewColumnExConfig;
        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigurationLinkPanel()
        {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        #region Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any used ressources
        /// </summary>
        /// <param name="disposing">True to delete resource</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.listViewColumnExConfig = new DalsaVio._Controls.ListViewColumnEx();
            this.SuspendLayout();

            this.listViewColumnExConfig.Bounds = new System.Drawing.Rectangle(250, 0, 200, 294);
            this.listViewColumnExConfig.ImageIndex = 211;
            this.listViewColumnExConfig.Text = "Configuration";
            this.Columns.AddRange(
                        new DalsaVio._Controls.ListViewColumnEx[] {
                                                                this.listViewColumnExConfig});
            this.Name = "ConfigurationLinkPanel";
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
        /// <summary>
        /// DalsaVioLocalisation
        /// </summary>
        private void DalsavioLoadComponent()
        {
            listViewColumnExConfig.Text = Messages.GetString("__g_column_configuration__");
        }

        /// <summary>
        /// it's change the type of property grid link displayer
        /// </summary>
        protected override Type type
        { get { return typeof(NetworkConfigurationLink); } }
        /// <summary>
        /// <see cref="LinkPanel.Object"/>
        /// </summary>
        protected override DalsaVioCollectionBase _collection
        { get { skNetwork net = Object as skNetwork; return (net != null) ? net.enforcementCollection : null; } }
        /// <summary>
        /// <see cref="LinkPanel.getlinks"/>
        /// </summary>
        /// <param name="net"></param>
        /// <returns></returns>
        protected override DalsaVioCollectionBase getlinks(skNetwork net)
        {
            try
            {
                // A network with no enforcement collection shows nothing, and the current list is
                // left as it is.
                if (net == null || net.enforcementCollection == null)
                    return null;
                // For a network whose DBState is not Workspace, the enforcement list is loaded through
                // the stored procedure. A failed load returns null, and the list is
                // not redisplayed.
                if (net.DBState != skEntity.eDBState.Workspace &&
                    !DalsaVio.VelraBex._Utils.StoredProcedures.GetDataskEntity(Core.Instance.databaseConnection, null, Object as skNetwork))
                    return null;
                return net.enforcementCollection;
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.MSG_ONLY);
            }
            return null;
        }
    }
}
