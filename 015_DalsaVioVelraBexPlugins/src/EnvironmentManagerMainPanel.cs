/*
 * Shows an editor for the object selected in a command panel's tree, together with a check-in,
 * undo and export toolbar. Setting Object picks the network or server sub-panel by the value's
 * runtime type and shows it through currentControl, which detaches the previous sub-panel and
 * docks the new one to fill. Each toolbar button forwards to the command panel's matching menu
 * handler, but only while the tree's selected node Tag is the same reference as Object.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DalsaVio._Localization;
using DalsaVio._Utils;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Plugins;



namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Description résumée de MainPanel.
	/// </summary>
	public class EnvironmentManagerMainPanel : System.Windows.Forms.UserControl
	{
		protected DalsaVio._Controls.StaticImageList staticImageList1;
		protected System.Windows.Forms.Panel paneltop;
		protected DalsaVio._Controls.ToolBarEx toolBarEx2;
		protected DalsaVio._Controls.ToolBarExButton toolBarExButtonCheck;
		protected DalsaVio._Controls.ToolBarExButton toolBarExButtonUndo;
		protected DalsaVio._Controls.ToolBarExButton toolBarExButtonSave;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		protected System.ComponentModel.Container components;
		protected EnvironmentManagerCommandPanel _CommandPanel;
		private skEntityPanel _currentControl;
		protected object _Object;
		/// <summary>
		/// Each sub-panel is created once per instance and reused, so switching only detaches and
		/// reattaches it.
		/// </summary>
		private ServerMainPanel _serverPanel = new ServerMainPanel();
		private NetworkMainPanel _networkPanel = new NetworkMainPanel();

		private skEntityPanel currentControl
		{
			get
			{
				return _currentControl;
			}

			set
			{
				// Assigning the panel already shown does nothing, so it is not removed and added
				// again.
				if (_currentControl != value)
				{
					if (_currentControl != null)
					{
						_currentControl.Hide();
						Controls.Remove(_currentControl);
					}

					_currentControl = value;
					if (_currentControl != null)
					{
						_currentControl.Dock = DockStyle.Fill;
						Controls.Add(_currentControl);
						// BringToFront makes the fill panel the last one docked, so paneltop keeps
						// its top strip and the sub-panel takes the remaining space.
						_currentControl.BringToFront();
						_currentControl.Show();
					}
				}
			}
		}


		[System.ComponentModel.Browsable(false)]
		public object Object
		{
			get
			{
				return _Object;
			}

			set
			{
				_Object = value;

				{	
					// A value of neither type leaves the previously shown sub-panel in place.
					if (value is skNetwork)
					{
						currentControl = _networkPanel;	
						_networkPanel.Object = value;						
					}
					
					if (value is skServer)
					{
						currentControl = _serverPanel;
						_serverPanel.Object = value;
					}
				}

				// Toolbar visibility is only recomputed for DalsavioObject values; for other values
				// it keeps its last state.
				if(value is DalsavioObject)
				{
					skEntity entity = value as skEntity;
					// The toolbar is hidden for an entity whose DBState is not Saved, and shown
					// for a saved entity or for a DalsavioObject that is not an skEntity.
					if(entity != null && entity.DBState != skEntity.eDBState.Saved)
					{
						paneltop.Visible = false;
					}
					else
					{
						paneltop.Visible = true;
					}
				}
			}
		}

		public EnvironmentManagerMainPanel(EnvironmentManagerCommandPanel command)
		{
			_CommandPanel  = command;
			//
			// requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
			// Must follow InitializeComponent, because it sets the text of buttons created there.
			DalsavioLoadComponent();
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
			this.paneltop = new System.Windows.Forms.Panel();
			this.toolBarEx2 = new DalsaVio._Controls.ToolBarEx();
			this.toolBarExButtonCheck = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonUndo = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonSave = new DalsaVio._Controls.ToolBarExButton();
			this.paneltop.SuspendLayout();
			this.SuspendLayout();
			// 
			// staticImageList1
			// 
			this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// paneltop
			// 
			this.paneltop.Controls.Add(this.toolBarEx2);
			this.paneltop.Dock = System.Windows.Forms.DockStyle.Top;
			this.paneltop.Location = new System.Drawing.Point(3, 3);
			this.paneltop.Name = "paneltop";
			this.paneltop.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.paneltop.Size = new System.Drawing.Size(767, 23);
			this.paneltop.TabIndex = 3;
			// 
			// toolBarEx2
			// 
			this.toolBarEx2.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
																						   this.toolBarExButtonCheck,
																						   this.toolBarExButtonUndo,
																						   this.toolBarExButtonSave});
			this.toolBarEx2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolBarEx2.ImageList = this.staticImageList1;
			this.toolBarEx2.Location = new System.Drawing.Point(0, 0);
			this.toolBarEx2.Name = "toolBarEx2";
			this.toolBarEx2.Size = new System.Drawing.Size(767, 20);
			this.toolBarEx2.TabIndex = 0;
			// 
			// toolBarExButtonCheck
			// 
			this.toolBarExButtonCheck.Bounds = new System.Drawing.Rectangle(0, 0, 65, 19);
			this.toolBarExButtonCheck.ImageIndex = 23;
			this.toolBarExButtonCheck.Parent = this.toolBarEx2;
			this.toolBarExButtonCheck.Text = "Check In";
			this.toolBarExButtonCheck.Click += new System.EventHandler(this.toolBarExButtonCheck_Click);
			// 
			// toolBarExButtonUndo
			// 
			this.toolBarExButtonUndo.Bounds = new System.Drawing.Rectangle(67, 0, 104, 19);
			this.toolBarExButtonUndo.ImageIndex = 185;
			this.toolBarExButtonUndo.Parent = this.toolBarEx2;
			this.toolBarExButtonUndo.Text = "Undo Check Out";
			this.toolBarExButtonUndo.Click += new System.EventHandler(this.toolBarExButtonUndo_Click);
			// 
			// toolBarExButtonSave
			// 
			this.toolBarExButtonSave.Bounds = new System.Drawing.Rectangle(173, 0, 46, 19);
			this.toolBarExButtonSave.ImageIndex = 24;
			this.toolBarExButtonSave.Parent = this.toolBarEx2;
			this.toolBarExButtonSave.Text = "Export";
			this.toolBarExButtonSave.Click += new System.EventHandler(this.toolBarExButtonSave_Click);
			// 
			// EnvironmentManagerMainPanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.paneltop);
			this.Name = "EnvironmentManagerMainPanel";
			this.Padding = new System.Windows.Forms.Padding(3);
			this.Size = new System.Drawing.Size(773, 585);
			this.paneltop.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region EDITION PRESENTATION

		private void DalsavioLoadComponent()
		{
			// Localized texts replace the English defaults set by the designer.
			toolBarExButtonCheck.Text = Messages.GetString("__g_tbutton_checkin__");
			toolBarExButtonSave.Text = Messages.GetString("__g_tbutton_export__");
			toolBarExButtonUndo.Text = Messages.GetString("__g_tbutton_undo__");
		}

		#endregion

		private void toolBarExButtonCheck_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(_CommandPanel != null && _CommandPanel.treeView1 != null && _CommandPanel.treeView1.SelectedNode != null && _CommandPanel.treeView1.SelectedNode.Tag != null)
				{
					// The tag is compared by reference, so the button acts only when the tree
					// still has this panel's object selected. The handler is called with null
					// sender and event arguments.
					if(_CommandPanel.treeView1.SelectedNode.Tag == this.Object)
						_CommandPanel.menuItemCheckIn_Click(null,null);
				}
			}
			catch(Exception exc)
			{
				// The exception is logged to a file and not rethrown, so a failed command stays
				// inside this click handler.
				Logger.Instance.ShowException(exc, Logger.eLogMode.File);
			}
		}

		private void toolBarExButtonUndo_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(_CommandPanel != null && _CommandPanel.treeView1 != null && _CommandPanel.treeView1.SelectedNode != null && _CommandPanel.treeView1.SelectedNode.Tag != null)
				{
					// Same selection check as Check In, here before undoing the check-out.
					if (_CommandPanel.treeView1.SelectedNode.Tag == this.Object)
						_CommandPanel.menuItemUndoCheckout_Click(null, null);
				}
			}
			catch(Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.File);
			}
		}

		private void toolBarExButtonSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(_CommandPanel != null && _CommandPanel.treeView1 != null && _CommandPanel.treeView1.SelectedNode != null && _CommandPanel.treeView1.SelectedNode.Tag != null)
				{
					// Export forwards to the server save handler under the same selection check.
					if(_CommandPanel.treeView1.SelectedNode.Tag == this.Object)
						_CommandPanel.menuItemServerSave_Click(null,null);
				}
			}
			catch(Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.File);
			}
		}
	}
}
