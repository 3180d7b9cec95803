/*
 * Extends the GPO main panel with a property tab whose batch editor shows the current GPO, plus a
 * links tab that is moved to the last position. The environment controller passed to the
 * constructor supplies the editor's environment, but only when its current environment is an
 * SKEnvironment. Each time the base class asks for a property-panel update, the environment is
 * refreshed and a member-change handler is attached that reassigns the current GPO to the editor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio.ComponentModel;
using static DalsaVio._Controls.Drawing;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.PluginsArea.Resources;
using DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.PluginsArea.Dialogs;
using DalsaVio.VelraBex.Services.Exceptions;
using DalsaVio.VelraBex.Services.Environment;
using DalsaVio._Controls.Panels;
using DalsaVio.VelraBex.Plugins.Properties;
using DalsaVio._Localization;
using static DalsaVio.VelraBex.Core;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager
{
    public partial class ScriptGpoMainPanel : GpoMainPanel
    {
        private EnvironmentController _environmentController;

        /// <summary>
        /// If there is no controller, or the current environment is not an SKEnvironment, the
        /// editor keeps whatever environment it already had; it is not cleared.
        /// </summary>
        private void RefreshPropertyPanelEnvironment()
        {
            if (_environmentController != null)
            {
                SKEnvironment SKEnvironmentAux= _environmentController.Current as SKEnvironment;
                if (SKEnvironmentAux != null)
                {
                    _GpoPropertyPanel.Environment = SKEnvironmentAux;
                }
            }
        }
        protected override void UpdatePropertyPanel()
        {
            RefreshPropertyPanelEnvironment();
            SetHandlersForBrowsableListView(_GpoPropertyPanel,
                new MemberChangedEventHandler(OnMemberChanged));
        }

        /// <summary>
        /// Reassigning Object makes the editor take up the GPO held by CurrentGpo after a member
        /// change.
        /// </summary>
        private void OnMemberChanged(object sender, MemberChangedEventArgs e)
        {
            _GpoPropertyPanel.Object = CurrentGpo;
        }

        [Obsolete("Default Constructor only for designer : Use ScriptGpoMainPanel(GPOController parentController, EnvironmentController environmentController) instead")]
        public ScriptGpoMainPanel()
        {
            // InitializeComponent must run first because DalsavioLoadComponent uses the controls
            // it creates; _environmentController stays null here, so no environment is ever set.
            InitializeComponent();
            DalsavioLoadComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentController">A gpo controller for All the fields</param>
        /// <param name="environmentController">An environment controller</param> 
        public ScriptGpoMainPanel(GPOController parentController, EnvironmentController environmentController)
            : base(parentController)
        {
            InitializeComponent();
            DalsavioLoadComponent();
            _GpoPropertyPanel.BackColor = Colors.Window;

            // The controller is stored before the refresh; otherwise the null check in
            // RefreshPropertyPanelEnvironment would skip it.
            _environmentController = environmentController;
            RefreshPropertyPanelEnvironment();

            _gpoLinksPanel.GpoController = parentController;
        }

        private void DalsavioLoadComponent()
        {
            _GpoPropertyTab.Text = Messages.GetString("__g_column_policy__", true);

            // Tab in the wrong order
            TabControl.TabPages.Remove(_GpoLinkTab);
            // Removing and re-adding puts the links tab at the end of TabPages, so it follows the
            // property tab.
            TabControl.TabPages.Add(_GpoLinkTab);
        }
    }

}
