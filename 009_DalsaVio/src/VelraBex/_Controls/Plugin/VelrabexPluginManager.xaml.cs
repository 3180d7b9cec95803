using System.Linq;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Interfaces;
using static DalsaVio._Controls.Drawing;
using System.Windows.Forms.Integration;
using System.Windows.Media;

namespace DalsaVio.VelraBex._Controls.Plugin
{
	/// <summary>
	/// Interaction logic for VelrabexPluginManager.xaml
	/// </summary>
	public partial class VelrabexPluginManager : UserControl, INotifyPropertyChanged, IPluginManager
	{
		#region Private member
		PluginCollection _PluginCollection = new PluginCollection();
		#endregion


		#region IViewInteraction Members

		public PluginCollection Plugins
		{
			get { return this._PluginCollection; }
		}

		public void InitPlugins(PluginCollection collection)
		{
			if (collection != null)
			{
				// RequestFocus is hooked only for a non-null collection. A null collection leaves
				// an empty list with no subscriptions.
				this._PluginCollection = new PluginCollection(collection);
				HandleRequestFocusPlugins();
			}
			else
			{
				this._PluginCollection = new PluginCollection();
			}

			// Raised in both branches so the ListView binding rereads Plugins.
			RaisePropertyChanged("Plugins");
		}
		#endregion

		#region CurrentPlugin
		IPlugin _currentPlugin = null;
		public IPlugin CurrentPlugin
		{
			get { return this._currentPlugin; }
			set
			{
				// This reference check makes assigning the current plugin a no-op. Because of it,
				// the echo from the two-way SelectedItem binding does not refresh again.
				if (value != this._currentPlugin)
				{
					this._currentPlugin = value;
					this.RefreshSelection();
				}
			}
		}

		public event EventHandler SelectedPluginChanged;
		void OnSelectedPluginChanged()
		{
			if (this.SelectedPluginChanged != null)
				this.SelectedPluginChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Constructors
		public VelrabexPluginManager()
		{
			InitializeComponent();
			this.DalsaVioLoadComponent();
		}
		#endregion
		
		void DalsaVioLoadComponent()
		{
			this.FontFamily = new FontFamily("Segoe UI");
			// Converts points to device-independent pixels: a 9 pt font becomes 9 × 96 / 72 = 12.
			this.FontSize = DalsaVio._Controls.Drawing.Fonts.Medium.Size * 96d / 72d;

			// The Plugins and CurrentPlugin bindings in the XAML resolve against this control.
			DataContext = this;
		}

		void DisplayDetails()
		{
			// Only a plugin that is a VelraBexPanel gets a detail area. Any other plugin, or null,
			// empties the host and collapses the splitter row.
			VelraBexPanel panel = this._currentPlugin as VelraBexPanel;

			ResetRowDefinition();
			this.host.Child = panel;

			this.splitterPluginDetail.Visibility       = panel == null ? Visibility.Collapsed : Visibility.Visible;
			// Row 1 is as tall as the splitter (5) while details are shown, otherwise 0.
			this.mainPanel.RowDefinitions[1].Height    = new GridLength (panel == null ? 0 : this.splitterPluginDetail.Height);

		}

		void ResetRowDefinition()
		{
			this.mainPanel.RowDefinitions[0].Height    = new GridLength(1, GridUnitType.Star);
			this.mainPanel.RowDefinitions[2].Height    = GridLength.Auto;
		}



		public void RefreshSelection()
		{
			// Invoke is synchronous: a caller on another thread waits until the UI has updated.
			this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
			{
				DisplayDetails();

				// Details are swapped in before listeners are told of the change.
				OnSelectedPluginChanged();
				RaisePropertyChanged("CurrentPlugin");
			});

		}

    /// <summary>
    /// Sélectionne un plugin et fait apparaître le formulaire associé au plugin.
    /// </summary>
    /// <param name="plugin"></param>
    private void SelectPlugin(IPlugin plugin)
    {
      // Sets the field directly, bypassing the setter's equality check, so reselecting the current
      // plugin still refreshes. Plugins that are null or not in the collection are ignored.
      if (plugin != null && this._PluginCollection.Contains(plugin))
      {
        this._currentPlugin = plugin;
        this.RefreshSelection();
      }
    }
    /// <summary>
    /// Sélectionne un plugin et fait apparaître le formulaire associé au plugin.
    /// </summary>
		/// <param name="pluginType">Type du plugin à sélectionner</param>
		public void SelectPlugin(Type pluginType)
		{
			this.SelectPlugin(this.GetPlugin(pluginType));
		}

		/// <summary>
		/// Retourne le plugin qui correspond au type spécifié.
		/// </summary>
		/// <param name="pluginType">Type du plugin à retourner</param>
		/// <returns>Plugin trouvé. Null si rien n'a été trouvé.</returns>
		public IPlugin GetPlugin(Type pluginType)
		{
			// Returns null when no plugin of that type is present.
			return this._PluginCollection.GetByType (pluginType);
		}




  private void HandleRequestFocusPlugins()
  {
    foreach (var plugin in this._PluginCollection.Where(plugin => plugin is IRequestFocus))
      (plugin as IRequestFocus).RequestFocus += plugin_RequestFocus;
  }
  /// <summary>
  /// Une requête est faite pour focus le plugin spécifié.
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e"></param>
  void plugin_RequestFocus(object sender, EventArgs e)
  {
    IPlugin plugin = sender as IPlugin;
    // Ignores senders that are not in the current collection, such as plugins from an earlier
    // InitPlugins call.
    if (plugin == null || !this._PluginCollection.Contains(plugin))
      return;

    this.CurrentPlugin = plugin;
  }


  #region INotifyPropertyChanged Members

  public event PropertyChangedEventHandler PropertyChanged;
  public void RaisePropertyChanged(string propertyName)
  {
    if (PropertyChanged != null)
      PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
  }

  #endregion
  }
}
