using System;
using System.Linq;
using System.Text;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.LicenseReporting
{
    /// <summary>
    /// This class is used to create a generic command panel from which plugins will be executed by user actions like 
    /// double click the module button, right click -> run plugins
    /// </summary>
    public class LicenseCommandPanel : Interfaces.VelraBexPlugin
    {
        /// <summary>
        /// The default constructor.
        /// </summary>
        public LicenseCommandPanel()
        {
            Description = Messages.GetString("__rep_licence_reporting__", true);
            ImageId = StaticImageList.eImages.g_shared_copy;
            // Sets this plugin's place in the load order.
            LoadingRank = 11;
            PluginCategory = Messages.GetString("__g_desc_monitoring__", true);
        }

        /// <summary>
        /// This method creates the action panel object.
        /// </summary>
        public override void Create()
        {
            // The main panel is assigned before base.Create runs, since the base call comes after
            // it and may rely on it being set.
            try
            {
                //instantiate main panel object
                _MainPanel = new Reporting.LicenseMainPanel();

                //call the instance's method.
                base.Create();
            }
            catch (Exception e)
            {
                // Clear the panel so a half-built instance is not kept when construction or
                // base.Create fails.
                _MainPanel = null;

                //log the exceptions
                Logger.Instance.ShowException(e, Logger.eLogMode.Visible, false);
            }
        }

        /// <summary>
        /// This property specifies the lists of permissions that is required to activate this plugin.
        /// </summary>
        public override EPermission[] PermissionRequired
        {
            get
            {
                // A new array is zero-filled, so the single entry is the enum's default (zero)
                // value; the array is rebuilt on every get, so callers never share it.
                EPermission[] required = new EPermission[1];
                return required;
            }
        }
    }
}
