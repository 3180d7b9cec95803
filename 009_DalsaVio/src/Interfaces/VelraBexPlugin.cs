using System;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex.Interfaces
{
    /// <summary>Describes a management plugin that is not a control itself (its MainPanel is shown).</summary>
    public abstract class VelraBexPlugin : IPlugin
    {
        #region Attributes
        protected Control _MainPanel;
        /// <summary>
        /// This is int.MaxValue, the highest possible rank for a plugin that never sets
        /// LoadingRank.
        /// </summary>
        protected int _LoadingRank = 0x7FFFFFFF;
        protected bool _Lock;
        protected bool _Visible;
        protected GroupBox _ParentContainer;
        #endregion Attributes

        /// <summary>Specifies which permissions are required for this plugin.</summary>
        public abstract EPermission[] PermissionRequired { get; }

        #region Overridable Functions
        /// <summary>
        /// The default hooks do nothing, and CanSend and CanClose always return true until a
        /// subclass overrides them.
        /// </summary>
        public virtual void Create() { }
        public virtual bool CanSend() { return true; }
        public virtual bool CanClose() { return true; }
        public virtual void Destroy() { }
        #endregion Overridable Functions

        #region Getters/Setters
        public virtual string PluginDescription { get; set; } = String.Empty;

        /// <summary>Older name of PluginDescription.</summary>
        public string Description
        {
            // Both names read and write the same value, so an override of PluginDescription also
            // applies here.
            get { return PluginDescription; }
            set { PluginDescription = value; }
        }

        public virtual string PluginCategory { get; set; } = "Misc";

        public Bitmap Image { get; set; }

        /// <summary>Sets Image from the shared image list.</summary>
        public StaticImageList.eImages ImageId
        {
            set
            {
                // The enum value is used directly as the index into the shared list. A null entry
                // clears Image.
                BitmapEx bitmap = StaticImageList._Images[(int)value];
                Image = bitmap == null ? null : bitmap.Bitmap;
            }
        }

        public EUserMode UserMode { get; set; } = EUserMode.USER_MODE_ADMIN;

        public int LoadingRank
        {
            get { return _LoadingRank; }
            set { _LoadingRank = value; }
        }

        public Control MainPanel
        {
            get { return _MainPanel; }
            set { _MainPanel = value; }
        }

        /// <summary>Stored even without a panel; pushed to the panel when there is one.</summary>
        public bool Visible
        {
            get { return _Visible; }
            set
            {
                _Visible = value;
                // Setting MainPanel later does not copy the stored Visible onto the new panel.
                if (_MainPanel != null) _MainPanel.Visible = _Visible;
            }
        }

        public bool Lock
        {
            get { return _Lock; }
            set { _Lock = value; }
        }

        public GroupBox ParentContainer
        {
            get { return _ParentContainer; }
            set { _ParentContainer = value; }
        }
        #endregion Getters/Setters
    }
}
