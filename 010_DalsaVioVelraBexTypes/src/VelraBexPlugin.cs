using System;
using System.Windows.Forms;

using DalsaVio._Utils;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Types {
  /// <summary>Describes a management plugin (i.e Hosts, Policies, ...).</summary>
  public abstract class VelraBexPlugin : IPlugin {

    #region Attributes
    /// <summary>Specifies which permission is required for this intergrated plugin.</summary>
    public abstract ePermissions[] PermissionRequired { get; }

    /// <summary>Indicates the ImageIndex of the tree.</summary>
    protected int _ImageIndex = -1;
    /// <summary>Indicates plugin loading rank.</summary>
    protected int _LoadingRank;
    /// <summary>Indicates Plugin's description in tree or breadcrumbs.</summary>
    protected string _Description = "NoDescription";
    /// <summary>Indicates in which user mode this plugin should be visible.</summary>
    protected eUserMode _UserMode = eUserMode.Standard;
    /// <summary>Indicates if the module is visible.</summary>
    protected bool _Visible;
    /// <summary>Indicates if the module cannot be removed from plugin loader and is only updated. </summary>
    protected bool _Lock;
    /// <summary>Main panel. This panel is shown in DetailsDialog everytime this plugin is loaded or changes selected index.</summary>
    protected Control _MainPanel;
    /// <summary>Specify wich wizard should be used with this plugin.</summary>
    protected Type _IWizardType = null;
    /// <summary>Plugin container.</summary>
    protected DalsaVio._Controls.GroupBox _ParentContainer = null;

    /// <summary>The policy handled by this plugin.</summary>
    protected skPolicy _Policy = null;
    /// <summary>Plugin subcategories.</summary>
    protected IPluginCollection _SubCategories = null;

    #endregion Attributes

    #region Overridable Functions
    /// <summary>Called right after the control was created.</summary>
    public virtual void Create() { }

    /// <summary>Call to be sure if plugin can validate data.</summary>
    /// <returns>Returns true if everything is OK else returns false.</returns>
    public virtual bool CanSend() { return true; }

    /// <summary>Called when the dialog is closed. Specifies if the control can be closed or not.</summary>
    /// <returns>True if it can be closed.</returns>
    public virtual bool CanClose() { return true; }

    /// <summary>Called right before control is destroyed.</summary>
    public virtual void Destroy() { }
    #endregion Overridable Functions

    #region Getters/Setters

    /// <summary>Gets/Sets the client mode.</summary>
    /// <value>New client mode.</value> 
    /// <returns>Client mode.</returns>
    public eUserMode UserMode {
      // Defaults to Standard when a subclass does not set it.
      get { return _UserMode; }
      set { this._UserMode = value; }
    }

    /// <summary>Gets/Sets the image index used by tree.</summary>
    /// <value>New image index.</value>
    /// <returns>The actual image index.</returns>
    public int ImageIndex {
      // The default of -1 means no image has been set.
      get { return _ImageIndex; }
      set { _ImageIndex = value; }
    }

    /// <summary>Gets/Sets a description for this management plugin.</summary>
    /// <value>New description string.</value>
    /// <returns>Description string.</returns>
    public string Description {
      get { return _Description; }
      set { _Description = value; }
    }

    /// <summary>Gets/Sets the loading rank. Can be used to order plugin loading.</summary>
    /// <value>New plugin loading rank.</value>
    /// <returns>Plugin loading rank.</returns>
    public int LoadingRank {
      // The field is never initialised, so unset plugins all share rank 0.
      get { return (_LoadingRank); }
      set { _LoadingRank = value; }
    }

    /// <summary> Gets/Sets which control should be shown in DetailsDialog.</summary>
    /// <value>Main panel.</value>
    /// <returns>Actual Main panel.</returns>
    public Control MainPanel {
      // This may be null, and Visible copes with that.
      get { return _MainPanel; }
      set { _MainPanel = value; }
    }

    /// <summary>Indicate if the control is visible on the plugin client.</summary>
    /// <value>Visibility on plugin client.</value>
    /// <returns>Visibility on plugin client.</returns>
    public bool Visible {
      get { return _Visible; }
      set {
        // The flag is stored even when there is no panel, and it is pushed to the panel only when
        // one exists. A panel assigned later does not pick up the flag until Visible is set again.
        _Visible = value;
        if (_MainPanel != null) _MainPanel.Visible = _Visible;
      }
    }

    /// <summary>Indicate if the control can be updated. If yes, it cannot be removed from plugin loader and only updated.</summary>
    /// <value>Lock on plugin content.</value>
    /// <returns>Lock on plugin content.</returns>
    public bool Lock {
      get { return _Lock; }
      set { _Lock = value; }
    }

    /// <summary>Gets/Sets the type of the wizard to build.</summary>
    /// <value>Type of wizard.</value>
    /// <returns>Type of wizard.</returns>
    public virtual Type IWizardType {
      get { return _IWizardType; }
      set { _IWizardType = value; }
    }

    /// <summary>Gets/Sets the policy.</summary>
    public skPolicy Policy {
      get { return _Policy; }
      set { _Policy = value; }
    }


    /// <summary>Gets/Sets the plugin container.</summary>
    public DalsaVio._Controls.GroupBox ParentContainer {
      get { return _ParentContainer; }
      set { _ParentContainer = value; }
    }


    /// <summary>Gets/Sets plugin subcategories.</summary>
    public IPluginCollection SubCategories { get { return _SubCategories; } set { _SubCategories = value; } }

    #endregion Getters/Setters

  }

}
