using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex._Controls
{
    /// <summary>
    /// Base for plugin panels found by PluginLoader; subclasses need a public parameterless
    /// constructor to be instantiated.
    /// </summary>
    public class VelraBexPanel : SkyUserControl, Interfaces.IPlugin
    {
        #region Internal fields.
        protected System.Drawing.Bitmap _Image = null;
        protected Boolean _Lock = false;
        protected Control _MainPanel = null;
        protected GroupBox _ParentContainer = null;
        private bool _RequestedVisible = true;
        /// <summary>
        /// Default rank is int.MaxValue, so panels that never set a rank are ordered after all
        /// ranked ones.
        /// </summary>
        protected int _LoadingRank = 0x7FFFFFFF;
        #endregion Internal fields.

        #region Public interface.
        #region Presentation.
        /// <summary>
        /// Plugin description
        /// </summary>
        [Category("VelraBex Panel"), Localizable(true)]
        public virtual string PluginDescription { get; set; } = String.Empty;

        /// <summary>
        /// Plugin Category in plugin manager
        /// </summary>
        [Category("VelraBex Panel"), Localizable(true)]
        public virtual string PluginCategory { get; set; } = "Misc";

        /// <summary>Older names of PluginDescription and of the image (an index in the shared list).</summary>
        [Browsable(false)]
        public string Description
        {
            get { return PluginDescription; }
            set { PluginDescription = value; }
        }

        [Browsable(false)]
        public int ImageIndex { get; set; } = -1;

        /// <summary>
        /// Defaults to admin mode, so a panel that does not override this is left out when the
        /// console runs in user mode.
        /// </summary>
        [CategoryAttribute("VelraBex Panel")]
        public virtual EUserMode UserMode { get; set; } = EUserMode.USER_MODE_ADMIN;
        #endregion Presentation.

        #region LoadingRank.
        /// <summary>Loading rank corresponding to the panel. Used to
        /// tell in which order plugins are loaded.</summary>
        [CategoryAttribute("VelraBex Panel")]
        public virtual int LoadingRank
        {
            get
            {
                return this._LoadingRank;
            }

            set
            {
                this._LoadingRank = value;
            }
        }
        #endregion LoadingRank.
        #region General.
        #region Image.
        /// <summary>
        /// The image used.
        /// </summary>
        [CategoryAttribute("VelraBex Panel")]
        public virtual System.Drawing.Bitmap Image
        {
            get
            {
                return this._Image;
            }

            set
            {
                this._Image = value;
            }
        }
        #endregion

        #region Node description
        /// <summary>
        /// Plugin description in parent tree view node
        /// </summary>
        public string PluginDescriptionNodeName
        {
            // The tree node text is the description itself; an empty description gives an empty
            // node name.
            get { return PluginDescription; }
        }
        #endregion Node descriptionn

        #region Node category
        /// <summary>
        /// Plugin Category in parent tree view node
        /// </summary>
        public string PluginCategoryNodeName
        {
            // Panels left at the default category are grouped under "Misc".
            get { return PluginCategory; }
        }
        #endregion Node category
        #endregion General.
        #endregion Public interface.

        #region Constructor.
        public VelraBexPanel()
            : base()
        {
            InitializeComponent();
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }
        #endregion Constructor.

        #region Helper methods.
        private void InitializeComponent()
        {
            this.Name = "VelraBexPanel";
        }
        #endregion

        #region Interface implementation.

        /// <summary>
        /// Create (initialize) the panel. This is called after the constructor,
        /// a good place to init the panel, but it may be VERY time consuming as
        /// all panels are loaded at the same time, possibly before all constructors
        /// are called.
        /// </summary>
        public virtual void Create()
        {
            //nothing to do here
        }

        /// <summary>
        /// Indicates if a GPO can be sent to potential medias like
        /// smartcards or configuration medias.
        /// </summary>
        /// <returns></returns>
        public virtual bool CanSend()
        {
            return true;
        }

        /// <summary>
        /// Indicate if the panel can be closed. If not true is returned.
        /// This should be implemented by the main panel.
        /// </summary>
        /// <returns></returns>
        public virtual bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// Destroy (cleanup) the panel. This may be called any time,
        /// even from the constructor if the plugin can not be loaded.
        /// Ensure all pointers/handles on other objects are cleaned.
        /// </summary>
        public virtual void Destroy()
        {
            //nothing to do here
        }

        /// <summary>
        /// Indicate if the plugin must be visible or not to the enduser.
        /// This basically shows or not all the controls belonging to it.
        /// This is used to display only one panel at a time.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }

            // The new Visible hides Control.Visible, so the main control is only updated when the
            // property is set through this type, not through a Control reference.
            set
            {
                base.Visible = value;
                this._RequestedVisible = value;
                if (_MainPanel != null)
                {
                    _MainPanel.Visible = value;
                }
            }
        }

        /// <summary>
        /// Indicate if the panel is locked or not. A locked panel can not
        /// display controls, move or resized, it is treated as hidden.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool Lock
        {
            get
            {
                return this._Lock;
            }

            set
            {
                this._Lock = value;
            }
        }
        #endregion Interface implementation.

        #region Tooling (interface utilities).
        /// <summary>
        /// Return the main control that is contained in the container.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control MainPanel
        {
            get
            {
                return this._MainPanel;
            }

            // Setting the main control copies the panel's visibility to it, so a control assigned
            // while the panel is hidden starts hidden.
            set
            {
                this._MainPanel = value;
                // ensure the panel is visible
                if (this._MainPanel != null)
                {
                    this._MainPanel.Visible = this._RequestedVisible;
                }
            }
        }

        /// <summary>
        /// This gives access to the list of panels that can be selected in
        /// the SDSConfigurator. This property will usually be used to create names
        /// in tree views for example.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual GroupBox ParentContainer
        {
            get
            {
                return this._ParentContainer;
            }

            set
            {
                this._ParentContainer = value;
            }
        }
        #endregion

        #region IPlugin Members


        /// <summary>
        /// Virtual so each plugin can state the permissions it needs; a new array is built on each
        /// read.
        /// </summary>
        public virtual EPermission[] PermissionRequired
        {
            // Returns a single default value; the loader accepts the panel without a permission
            // collection check only if that value is NONE.
            get { return new EPermission[1]; }
        }

        #endregion
    }

    /// <summary>
    /// Working panel that is used by the wizard to provide data input, do the work,
    /// and propose continuum (next/back)
    /// </summary>
    public class WizardPanel : VelraBexPanel, _Types.IPlugin
    {
        #region Older plugin interface (_Types.IPlugin), as the policy wizards use it
        protected _Types.skPolicy _Policy = null;
        protected _Types.eUserMode _UserMode = _Types.eUserMode.Standard;

        public virtual _Types.skPolicy Policy
        {
            get { return this._Policy; }
            set { this._Policy = value; }
        }

        public virtual Type IWizardType { get; set; } = null;

        public _Types.IPluginCollection SubCategories { get; set; } = null;

        _Types.eUserMode _Types.IPlugin.UserMode
        {
            get { return this._UserMode; }
            set { this._UserMode = value; }
        }

        /// <summary>A wizard page needs no permission beyond its host's.</summary>
        _Types.ePermissions[] _Types.IPlugin.PermissionRequired
        {
            get { return new _Types.ePermissions[] { _Types.ePermissions.None }; }
        }
        #endregion

        /// <summary>
        /// Size is fixed at 448 by 208 in the designer part, which runs after the base constructor
        /// has set its own name.
        /// </summary>
        public WizardPanel()
            : base()
        {
            InitializeComponent();
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        #region Designer part
        private void InitializeComponent()
        {
            // 
            // WizardPanel
            // 
            this.Name = "WizardPanel";
            this.Size = new System.Drawing.Size(448, 208);
            this.ResumeLayout(false);
        }
        #endregion Designer part

    }
}
