using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex._Controls
{
    /// <summary>
    /// Panel base that does not implement IPlugin itself, so the loader only picks up subclasses
    /// that declare the interface.
    /// </summary>
    public class VelraBexGpoPanel : SkyUserControl
    {
        #region Internal fields.
        protected Control _MainPanel = null;
        private bool _RequestedVisible = true;
        #endregion Internal fields.

        #region Public interface.
        #region LoadingRank.
        /// <summary>Loading rank corresponding to the panel. Used to
        /// tell in which order plugins are loaded.</summary>
        [CategoryAttribute("VelraBex Panel")]
        public virtual int LoadingRank { get; set; } = 0x7FFFFFFF;
        #endregion LoadingRank.

        #region Image.
        [CategoryAttribute("VelraBex Panel")]
        public virtual string ImageName { get; set; } = "";
        #endregion

        #region Plugin description
        /// <summary>
        /// Plugin description
        /// </summary>
        [Category("VelraBex Panel"), Localizable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Description { get; set; } = String.Empty;
        #endregion Plugin description

        #region UserMode
        [CategoryAttribute("VelraBex Panel")]
        public virtual EUserMode UserMode { get; set; } = EUserMode.USER_MODE_ADMIN;
        #endregion
        #endregion Public interface.

        #region Constructor.
        public VelraBexGpoPanel()
                : base()
        {
            InitializeComponent();
            // Double buffering with all painting in WM_PAINT avoids flicker; ResizeRedraw repaints
            // the whole panel on every resize.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }
        #endregion Constructor.

        #region Helper methods.
        private void InitializeComponent()
        {
            this.Name = "VelraBexGpoPanel";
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

            // Hiding or showing the panel also forwards the resulting state to the main control,
            // so both stay in step.
            set
            {
                base.Visible = value;
                _RequestedVisible = value;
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
        public virtual bool Locked { get; set; }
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
                return _MainPanel;
            }

            // A newly assigned main control takes the panel's current visibility at once.
            set
            {
                _MainPanel = value;
                // ensure the panel is visible
                if (_MainPanel != null)
                {
                    _MainPanel.Visible = _RequestedVisible;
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
        public GroupBox ParentContainer { get; set; } = null;

        /// <summary>
        /// The wizard to be executed when a plugin is displayed. Leave null if this plugin
        /// don't need a wizard.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Type IWizardType { get; set; } = null;

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Types.SKGpo Gpo { get; set; } = null;

        public Types.CommonConfiguration.Enums.EPermission[] PermissionRequired
        {
            get
            {
                // A one-element array holds the enum default, so this base answer depends on what
                // value of EPermission is zero.
                return new Types.CommonConfiguration.Enums.EPermission[1];
            }
        }
        #endregion
    }

    /// <summary>
    /// Static helpers only; the private constructor keeps instances from being made.
    /// </summary>
    sealed public class PluginLoader
    {
        #region constructor/destructor
        private PluginLoader()
        {

        }
        #endregion

        #region Helper methods
        public static void LoadPluginsFromDirectory(String directory, ArrayList pluginlist, Type tinterface)
        {
            try
            {
                // Invalid arguments or a non-interface type make this a silent no-op.
                if (directory == null || directory.Length == 0 ||
                    pluginlist == null ||
                    tinterface == null ||
                    tinterface.IsInterface == false)
                    return;

                // check if directory exists
                if (!System.IO.Directory.Exists(directory))
                    return;

                // get all files contained in the directories
                String[] filenames = System.IO.Directory.GetFiles(directory, "*.srp");
                if (filenames == null)
                    return;

                // load everything
                foreach (String filename in filenames)
                {
                    // Each file is handled on its own, and LoadPluginsFromFile reports its own
                    // errors, so one bad library does not stop the rest.
                    if (filename != null && filename.Length > 0)
                        LoadPluginsFromFile(filename, pluginlist, tinterface);
                }
            }
            catch (DirectoryNotFoundException)
            {
                // catch exception subclass first then base class if needed
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.ALL_VISUAL);
            }
        }

        public static void LoadPluginsFromAssembly(Assembly assembly, ArrayList plugins, Type tinterface)
        {
            try
            {
                // Types are added to the list, not instances; instantiation happens later in
                // InstantiatePlugins.
                if (assembly == null || plugins == null || tinterface == null || tinterface.IsInterface == false)
                    return;

                // get all exported types in the assembly
                Type[] typelist = assembly.GetExportedTypes();
                if (typelist == null)
                    return;

                // filter all instantiable types.
                foreach (Type type in typelist)
                {
                    if (TypeImplementInterface(type, tinterface))
                        plugins.Add(type);
                }
            }
            catch
            {
            }
        }

        public static void LoadPluginsFromFile(String name, ArrayList plugins, Type tinterface)
        {
            try
            {
                if (name == null || name.Length == 0 || plugins == null || tinterface == null || tinterface.IsInterface == false)
                    return;

                // LoadFrom loads the library into the current domain, and it stays loaded even if
                // none of its types qualify.
                Assembly assembly = Assembly.LoadFrom(name);
                if (assembly == null)
                    return;

                LoadPluginsFromAssembly(assembly, plugins, tinterface);
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.ALL_VISUAL);
            }
        }

        /// <summary>
        /// Same as above; tbase, when given, keeps only the types derived from it, and showErrors
        /// false only logs a load failure (e.g. a missing wizard assembly).
        /// </summary>
        public static void LoadPluginsFromFile(String name, ArrayList plugins, Type tinterface, Type tbase, bool showErrors)
        {
            try
            {
                if (name == null || name.Length == 0 || plugins == null || tinterface == null || tinterface.IsInterface == false)
                    return;

                ArrayList found = new ArrayList();
                LoadPluginsFromAssembly(Assembly.LoadFrom(name), found, tinterface);
                foreach (Type type in found)
                {
                    if (tbase == null || type.IsSubclassOf(tbase))
                        plugins.Add(type);
                }
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e, showErrors ? Logger.eLogMode.ALL_VISUAL : Logger.eLogMode.LogFile);
            }
        }

        public static bool TypePermitted(IPlugin plugin, Types.UserManagement.Permissions.PermissionCollection permission)
        {
            // An empty or null array denies the plugin; only an explicit first entry of NONE
            // grants it without a permission collection.
            Types.CommonConfiguration.Enums.EPermission[] permissions = plugin.PermissionRequired;

            // Check if permissions are given or not
            if (permissions == null || permissions.Length == 0)
            {
                // No permissions are given by the developper...
                return false;
            }

            // Check if the permission required are all denied per group (NONE)
            if (permissions[0] == Types.CommonConfiguration.Enums.EPermission.NONE)
            {
                // All permissions are accepted
                return true;
            }

            // check if permission collection is null or not
            if (permission == null)
                return false;

            if (permission.IsPermitted(permissions) == false)
                return false;

            return true;
        }

        /// <summary>
        /// Older generation (_Types.IPlugin), as above; a plugin whose developer gave no
        /// permission is shown in debug only.
        /// </summary>
        public static bool TypePermitted(_Types.IPlugin plugin, _Types.PermissionCollection permission, bool debug)
        {
            _Types.ePermissions[] permissions = plugin.PermissionRequired;
            if (permissions == null || permissions.Length == 0)
                return debug;

            if (permissions[0] == _Types.ePermissions.None)
                return true;

            if (permission == null)
                return false;

            return permission.IsPermitted(permissions);
        }
        #endregion Helper methods

        #region Helper internal methods
        /// <summary>
        /// Returns false on null arguments, when the type implements nothing, or on any exception
        /// while reading the interfaces.
        /// </summary>
        private static bool TypeImplementInterface(Type type, Type tinterface)
        {
            try
            {
                if (type == null || tinterface == null || tinterface.IsInterface == false)
                    return false;

                // get all interfaces that the type implements
                Type[] types = type.GetInterfaces();
                if (types == null)
                    return false;

                // check if one of the known interfaces is in the list
                foreach (Type itype in types)
                {
                    try
                    {
                        // Interfaces are matched by full name, not by type identity, so a type
                        // built against the same interface from another load of its assembly still
                        // matches.
                        if (itype != null && String.Compare(itype.FullName, tinterface.FullName) == 0)
                            // found it
                            return true;
                    }
                    catch (System.Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.ALL_VISUAL);
                    }
                }
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.ALL_VISUAL);
            }

            return false;
        }
        #endregion Helper internal methods

        #region Plugin Manager
        /// <summary>
        /// This method instantiates a list of types passed as parameters.
        /// Instantiated objects are automatically inserted in a provided list
        /// passed as parameter.
        /// </summary>
        /// <param name="plugins"></param>
        /// <param name="list"></param>
        public static void InstantiatePlugins( ArrayList plugins,
                                                        Interfaces.PluginCollection list,
                                                        GroupBox parentContainer,
                                                        Types.UserManagement.Permissions.PermissionCollection permissions,
                                                        EUserMode usermode)
        {
            try
            {
                if (plugins == null || list == null)
                    return;

                foreach (Type type in plugins)
                {
                    if (type != null)
                        InstantiatePlugin(type, list, parentContainer, permissions, usermode);
                }
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.ALL_VISUAL);
            }
        }

        /// <summary>
        /// This method creates a plugin and inserts it in the list given as a parameter.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="list"></param>
        private static void InstantiatePlugin(Type type, Interfaces.PluginCollection list,
                                                                        GroupBox parentContainer,
                                                                        Types.UserManagement.Permissions.PermissionCollection permissions,
                                                                        EUserMode usermode)
        {
            try
            {
                // A null permission collection skips every plugin here, even those whose first
                // required permission is NONE.
                if (type == null || list == null || permissions == null)
                    return;

                // check if constructor is present
                if (type.GetConstructor(Type.EmptyTypes) == null)
                    return;

                // instantiate the object
                Interfaces.IPlugin instance = Activator.CreateInstance(type) as Interfaces.IPlugin;
                if (instance == null)
                    return;

                // check if the object is permitted for the current user
                if (TypePermitted(instance, permissions) == false)
                    return;

                // Admin-only plugins are dropped in user mode and user-only plugins in admin mode;
                // any other mode on either side lets the plugin through.
                if (instance.UserMode == EUserMode.USER_MODE_ADMIN && usermode == EUserMode.USER_MODE_USER)
                    return;

                if (instance.UserMode == EUserMode.USER_MODE_USER && usermode == EUserMode.USER_MODE_ADMIN)
                    return;

                // call the instance creation
                instance.Create();

                // set the parent container
                instance.ParentContainer = parentContainer;

                // insert the instance in the ordered list
                for (int ii = 0; ii < list.Count; ii++)
                {
                    // Insertion keeps the list sorted by ascending LoadingRank; a plugin with a
                    // lower rank goes before the first entry it beats.
                    if (instance.LoadingRank < list[ii].LoadingRank)
                    {
                        // lower priority than current, so insert object and return
                        list.Insert(ii, instance);
                        return;
                    }
                    else
                    {
                        // Equal ranks land after the existing entries of that rank, so plugins of
                        // the same rank keep the order they were instantiated in, e.g. ranks
                        // 1,5,5,9 plus a new 5 gives 1,5,5,5,9.
                        if (ii < (list.Count - 1))
                        {
                            if ((instance.LoadingRank >= list[ii].LoadingRank) &&
                                (instance.LoadingRank < list[ii + 1].LoadingRank))
                            {
                                list.Insert(ii + 1, instance);
                                return;
                            }
                        }
                    }
                }

                // add it to the list
                list.Add(instance);
            }
            catch (System.Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.ALL_VISUAL);
            }
        }

        /// <summary>
        /// Older generation (_Types.IPlugin, e.g. the policy wizards): creates the permitted types
        /// and inserts them by LoadingRank, after those of equal rank. Advanced plugins are left
        /// out in standard mode.
        /// </summary>
        public static void InstanciatePlugins(ArrayList plugins, _Types.IPluginCollection list,
                                                _Types.PermissionCollection permissions, _Types.eUserMode usermode)
        {
            if (plugins == null || list == null)
                return;

            foreach (Type type in plugins)
            {
                try
                {
                    if (type == null || type.GetConstructor(Type.EmptyTypes) == null)
                        continue;

                    _Types.IPlugin instance = Activator.CreateInstance(type) as _Types.IPlugin;
                    if (instance == null || TypePermitted(instance, permissions, false) == false)
                        continue;

                    if (instance.UserMode == _Types.eUserMode.Advanced && usermode == _Types.eUserMode.Standard)
                        continue;

                    instance.Create();

                    int ii = 0;
                    while (ii < list.Count && list[ii].LoadingRank <= instance.LoadingRank)
                        ii++;
                    list.Insert(ii, instance);
                }
                catch (System.Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.ALL_VISUAL);
                }
            }
        }

        /// <summary>
        /// Loads the sub categories of the wizards already instantiated: for each one that names
        /// an IWizardType, the types of the wizard assembly implementing it, down every level.
        /// </summary>
        public static class WizardSubCategoryLoader
        {
            public static void EndInit(String file, _Types.IPluginCollection wizards, _Types.IPlugin parent,
                                        _Types.PermissionCollection permissions, _Types.eUserMode usermode)
            {
                if (wizards == null)
                    return;

                foreach (_Types.IPlugin wizard in wizards)
                {
                    // a wizard naming its parent's type would load itself again
                    if (wizard == null || wizard.IWizardType == null || (parent != null && wizard.IWizardType == parent.IWizardType))
                        continue;

                    ArrayList types = new ArrayList();
                    _Types.IPluginCollection subcategories = new _Types.IPluginCollection();
                    LoadPluginsFromFile(file, types, wizard.IWizardType, null, false);
                    InstanciatePlugins(types, subcategories, permissions, usermode);
                    EndInit(file, subcategories, wizard, permissions, usermode);
                    wizard.SubCategories = subcategories;
                }
            }
        }
        #endregion

    }
}
