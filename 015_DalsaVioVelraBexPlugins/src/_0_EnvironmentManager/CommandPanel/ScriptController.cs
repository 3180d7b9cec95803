/*
 * Supplies the single script-resources node in the policy tree and shows the script resources
 * panel for it. Create accepts only a DummyStatement. DisplayDetails refreshes the panel's
 * statement list before placing the panel in the group box. The panel is created once, on first
 * use, and on every access it is pointed again at the environment EnvironmentController currently
 * holds, so it follows environment changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	public class ScriptController : SkyUserControl, IController
	{
		/// <summary>
		/// Per-instance image index; it stays 0 until SetupImages runs.
		/// </summary>
		private int _scriptImageIndex;

		private DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.ScriptResourcesMainPanel _scriptsPanel;

		private object _CurrentObject;

		private IContainer components;

		/// <summary>
		/// Created lazily and reused. Its Environment is reassigned on each get, which can be null
		/// when no environment controller or environment is current.
		/// </summary>
		private DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.ScriptResourcesMainPanel ScriptsPanel
		{
			get
			{
				if (this._scriptsPanel == null)
				{
					this._scriptsPanel = new DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.ScriptResourcesMainPanel();
				}

				this._scriptsPanel.Environment = this.Environment;
				return this._scriptsPanel;
			}
		}

		private SKEnvironment Environment
		{
			get
			{
				return ControllerFactory.GetInstance<EnvironmentController>()?.Current as SKEnvironment;
			}
		}

		public object Current
		{
			get
			{
				return this._CurrentObject;
			}
			set
			{
				this._CurrentObject = value;
			}
		}

		public INodeAccessor NodeAccessor { get; set; }

		public ScriptController()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Throws ArgumentException for anything but a DummyStatement. The node has no context menu
		/// and uses the image index stored by SetupImages.
		/// </summary>
		public TreeNodeBase Create(object obj)
		{
			var statement = obj as DummyStatement;

			if (statement == null)
			{
				throw new ArgumentException("obj");
			}

			return this.NodeAccessor.CreateNode(Messages.GetString("__g_Scripts_resources__", true),
				new Guid().ToString(),
				this._scriptImageIndex, this, statement, null, FilterState.NotFiltered, false);
		}

		public void RequestNodes(TreeNodeBase parentNode)
		{
		}

		public Properties GetProperties()
		{
			return null;
		}

		private void UpdatePanelsGpo(TreeNodeBase currentNode, GroupBox container)
		{
			if (container != null)
			{
				container.Control = this.ScriptsPanel;
				container.Image = Shared.policy_script_script;

				if (currentNode.TreeView != null)
				{
					container.Label = currentNode.FullPathWithUpperCase;
				}
			}
		}

		/// <summary>
		/// Throws when currentNode is null. The panel's statement list is refreshed even when
		/// parentContainer is null and nothing is displayed.
		/// </summary>
		public void DisplayDetails(TreeNodeBase currentNode, GroupBox parentContainer)
		{
			if (currentNode == null)
			{
				throw new ArgumentNullException("currentNode");
			}

			this.ScriptsPanel.UpdateStatementsList();
			this.UpdatePanelsGpo(currentNode, parentContainer);
		}

		public void SetupImages(ImageList imageList)
		{
			this._scriptImageIndex = Utils.AddResourceImage(imageList, "policy_script_script");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.AutoScaleDimensions = new SizeF(7F, 15F);
		}
	}
}
