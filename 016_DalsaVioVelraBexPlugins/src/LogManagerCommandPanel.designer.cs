using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Plugins
{
    public class LogManagerCommandPanel : VelraBexPlugin
    {
        public LogManagerCommandPanel()
        {
            this.InitializeComponent();
        }

        public override string PluginDescription
        {
            get
            {
                if (Core.Instance.CategoriesLog.DBState == ELegacyDBState.Locked)
                    return Messages.FormatString("__g_currently_edited_by__", 
                                                    base.PluginDescription, 
                                                    Core.Instance.CategoriesLog.LockOwner);
                return base.PluginDescription;
            }
            set
            {
                base.PluginDescription = value;
            }
        }

        private void InitializeComponent()
        {
            new global::System.Resources.ResourceManager(global::System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
            PluginDescription = Messages.GetString( "Log Manager", true);
            Image = _Resources.Shared.environment_log_manager;
            LoadingRank = 3;
            PluginCategory = Messages.GetString("__g_desc_environmentmanager__", true);
        }

        public override void Create()
        {
            try
            {
                MainPanel = new LogManagerMainPanel();
                ((LogManagerMainPanel)MainPanel).OnDbStateChanged += LogManagerCommandPanel_OnDbStateChanged;
                base.Create();
            } catch (Exception e)
            {
                MainPanel = null;
                Logger.Instance.ShowException(e, Logger.eLogMode.BOX, false);
            }
        }

        private void LogManagerCommandPanel_OnDbStateChanged(object sender, EventArgs e)
        {
            if (ParentContainer == null) return;
            ParentContainer.Label = PluginDescription;
        }

        public override bool CanClose()
        {
            return CanSend();
        }

        public override bool CanSend()
        {
            if (!Core.Instance.CategoriesLog.IsCheckedOut)
            {
                ArrayList logTypes = Core.Instance.CategoriesLog.LogType;
                ELegacyDBState dbState = ELegacyDBState.None;
                string lockOwner = string.Empty;
                CtxStoredProcedures.GetLogsCategories(Core.Instance.DatabaseConnection, 
                                                        ref logTypes, 
                                                        ref dbState, 
                                                        ref lockOwner);
                Core.Instance.CategoriesLog.DBState = dbState;
                Core.Instance.CategoriesLog.LockOwner = lockOwner;
            }

            if (Core.Instance.CategoriesLog.IsCheckedOut)
            {
                if (MessageBoxes.ShowQuestionYesNo(MainPanel, "Logs elements are still in checked out. Do you want to check them in and proceed ?", "Environment Manager Notice") !=
                    DialogResult.Yes)
                    return false;
                Core.Instance.CategoriesLog.ComputeRanks();
                if (CtxStoredProcedures.CheckinLogs(Core.Instance.DatabaseConnection,
                                                    Core.Instance.CategoriesLog.LogType, 
                                                    Core.Instance.DeletedLogs) <= DalsaVio.VelraBex.Types.Monitoring.Logs.LogCheckInState.ErrorUnhandledException)
                    return false;
                Core.Instance.CategoriesLog.DBState = ELegacyDBState.None;
                Core.Instance.DeletedLogs.Clear();
            }
            return true;
        }

        public override EPermission[] PermissionRequired
        {
            get
            {
                return new EPermission[] { EPermission.ADVANCED_MODE };
            }
        }
    }
}
