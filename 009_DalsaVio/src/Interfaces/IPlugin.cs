using System;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex.Interfaces
{
    /// <summary>
    /// Console plugin, found by PluginLoader in the *.srp assemblies and shown by the IPluginManager.
    /// </summary>
    public interface IPlugin
    {
        void Create();
        bool CanSend();
        bool CanClose();
        void Destroy();

        int LoadingRank { get; set; }
        string PluginDescription { get; set; }
        string PluginCategory { get; set; }
        Bitmap Image { get; set; }
        EUserMode UserMode { get; set; }
        bool Visible { get; set; }
        bool Lock { get; set; }
        Control MainPanel { get; set; }
        GroupBox ParentContainer { get; set; }

        /// <summary>Every listed permission must be granted (PluginLoader.TypePermitted).</summary>
        EPermission[] PermissionRequired { get; }
    }

    /// <summary>A plugin that asks the plugin manager to select it.</summary>
    public interface IRequestFocus
    {
        event EventHandler RequestFocus;
    }

    /// <summary>
    /// Console user mode: plugins of the admin mode are not loaded in user mode and the reverse;
    /// other values are loaded in both.
    /// </summary>
    public enum EUserMode
    {
        USER_MODE_ADMIN,
        USER_MODE_USER,
        LOCAL,
        Admin = USER_MODE_ADMIN, Administrator = USER_MODE_ADMIN, MODE_ADMIN = USER_MODE_ADMIN, enumPolicyAdmin = USER_MODE_ADMIN,
        Standard = USER_MODE_USER, UserParameter = USER_MODE_USER
    }
}
