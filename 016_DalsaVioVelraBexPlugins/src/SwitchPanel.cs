/*
 * Shows an unassigned and an assigned environment list, with a toolbar holding add and remove
 * buttons between them, all inside a group-box container. Add, or a double-click on the unassigned
 * list, raises Switch with the unassigned list. Remove, or a double-click on the assigned list,
 * raises it with the assigned list, and the subscriber does any moving of items. On load the panel
 * rearranges the three group boxes and forwards toolbar mouse events to the container in
 * groupBox3's name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;

using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Receives the list the action came from: the unassigned list for add, the assigned list for
	/// remove.
	/// </summary>
	public delegate void SwitchEventHandler(ListViewEx listview);
			
	public class SwitchPanel : System.Windows.Forms.UserControl
	{
		private StaticImageList staticImageList1;
		public ToolBarExButton toolBarExButtonAddEnvironment;
		public ToolBarExButton toolBarExButtonRemoveEnvironment;
		/// <summary>
		/// This single column object is added to both list views, so its text and width apply to
		/// each.
		/// </summary>
		private ListViewColumnEx listViewColumnExEnvironmentName;
		protected GroupBoxContainer groupBoxContainer1;
		protected GroupBox groupBox1;
		protected ListViewEx listViewExUnassigned;
		protected GroupBox groupBox2;
		protected ToolBarEx toolBarExEnvironments;
		protected GroupBox groupBox3;
		protected ListViewEx listViewExAssigned;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only reports which list was acted on; the panel itself moves no items between the lists.
		/// </summary>
		public event SwitchEventHandler Switch;

		public SwitchPanel()
		{
			InitializeComponent();
			// Must run after InitializeComponent so the localized texts overwrite the designer's
			// literal column and group labels.
			DalsavioLoadComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.staticImageList1 = new StaticImageList();
			this.listViewColumnExEnvironmentName = new ListViewColumnEx();
			this.toolBarExButtonRemoveEnvironment = new ToolBarExButton();
			this.toolBarExEnvironments = new ToolBarEx();
			this.toolBarExButtonAddEnvironment = new ToolBarExButton();
			this.groupBoxContainer1 = new GroupBoxContainer();
			this.groupBox1 = new GroupBox();
			this.listViewExUnassigned = new ListViewEx();
			this.groupBox2 = new GroupBox();
			this.groupBox3 = new GroupBox();
			this.listViewExAssigned = new ListViewEx();
			this.groupBoxContainer1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.listViewExUnassigned.BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.listViewExAssigned.BeginInit();
			this.SuspendLayout();
			// 
			// staticImageList1
			// 
			this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// listViewColumnExEnvironmentName
			// 
			this.listViewColumnExEnvironmentName.Width = 311;
			this.listViewColumnExEnvironmentName.ImageId = StaticImageList.eImages.ICON_USER_SECONDARY;
			this.listViewColumnExEnvironmentName.Text = "Environment";
			// 
			// toolBarExButtonRemoveEnvironment
			// 
			this.toolBarExButtonRemoveEnvironment.Bounds = new System.Drawing.Rectangle(0, 0, 17, 20);
			this.toolBarExButtonRemoveEnvironment.ImageId = StaticImageList.eImages.ICON_REMOVE;
			this.toolBarExButtonRemoveEnvironment.Parent = this.toolBarExEnvironments;
			this.toolBarExButtonRemoveEnvironment.Click += new System.EventHandler(this.toolBarExButtonRemoveEnvironment_Click);
			// 
			// toolBarExEnvironments
			// 
			this.toolBarExEnvironments.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.toolBarExEnvironments.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
																									  this.toolBarExButtonRemoveEnvironment,
																									  this.toolBarExButtonAddEnvironment});
			this.toolBarExEnvironments.ImageList = this.staticImageList1;
			this.toolBarExEnvironments.Location = new System.Drawing.Point(2, 2);
			this.toolBarExEnvironments.Name = "toolBarExEnvironments";
			this.toolBarExEnvironments.Size = new System.Drawing.Size(331, 21);
			this.toolBarExEnvironments.TabIndex = 3;
			// 
			// toolBarExButtonAddEnvironment
			// 
			this.toolBarExButtonAddEnvironment.Bounds = new System.Drawing.Rectangle(19, 0, 17, 20);
			this.toolBarExButtonAddEnvironment.ImageId = StaticImageList.eImages.ICON_ADD;
			this.toolBarExButtonAddEnvironment.Parent = this.toolBarExEnvironments;
			this.toolBarExButtonAddEnvironment.Click += new System.EventHandler(this.toolBarExButtonAddEnvironment_Click);
			// 
			// groupBoxContainer1
			// 
			this.groupBoxContainer1.Controls.Add(this.groupBox1);
			this.groupBoxContainer1.Controls.Add(this.groupBox2);
			this.groupBoxContainer1.Controls.Add(this.groupBox3);
			this.groupBoxContainer1.Dock = DockStyle.Fill;
			this.groupBoxContainer1.GroupBoxes.AddRange(new GroupBox[] {
																		   this.groupBox1,
																		   this.groupBox2,
																		   this.groupBox3});
			this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
			this.groupBoxContainer1.Name = "groupBoxContainer1";
			this.groupBoxContainer1.Size = new System.Drawing.Size(335, 452);
			this.groupBoxContainer1.TabIndex = 9;
			// 
			// groupBox1
			// 
			this.groupBox1.Control = this.listViewExUnassigned;
			this.groupBox1.Controls.Add(this.listViewExUnassigned);
			this.groupBox1.HeaderHeight = 21;
			this.groupBox1.ImageId = StaticImageList.eImages.ICON_FOLDER;
			this.groupBox1.Label = "Unassigned Environments";
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(335, 149);
			this.groupBox1.TabIndex = 0;
			// 
			// listViewExUnassigned
			// 
			this.listViewExUnassigned.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
				| AnchorStyles.Left) 
				| AnchorStyles.Right)
				);
			this.listViewExUnassigned.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
			this.listViewExUnassigned.ColumnHeaderHeight = 0;
			this.listViewExUnassigned.Columns.AddRange(new ListViewColumnEx[] {
																				  this.listViewColumnExEnvironmentName});
			this.listViewExUnassigned.ImageList = this.staticImageList1;
			this.listViewExUnassigned.Location = new System.Drawing.Point(3, 24);
			this.listViewExUnassigned.Name = "listViewExUnassigned";
			this.listViewExUnassigned.Size = new System.Drawing.Size(329, 123);
			this.listViewExUnassigned.TabIndex = 5;
			this.listViewExUnassigned.DoubleClick += new System.EventHandler(this.listViewExUnassigned_DoubleClick);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.toolBarExEnvironments);
			this.groupBox2.HeaderHeight = 20;
			this.groupBox2.Location = new System.Drawing.Point(0, 149);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(335, 148);
			this.groupBox2.TabIndex = 1;
			// 
			// groupBox3
			// 
			this.groupBox3.Control = this.listViewExAssigned;
			this.groupBox3.Controls.Add(this.listViewExAssigned);
			this.groupBox3.HeaderHeight = 21;
			this.groupBox3.ImageId = StaticImageList.eImages.ICON_FOLDER_OPEN;
			this.groupBox3.Label = "Assigned Environments";
			this.groupBox3.Location = new System.Drawing.Point(0, 297);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(335, 155);
			this.groupBox3.TabIndex = 2;
			// 
			// listViewExAssigned
			// 
			this.listViewExAssigned.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
				| AnchorStyles.Left) 
				| AnchorStyles.Right)
				);
			this.listViewExAssigned.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
			this.listViewExAssigned.ColumnHeaderHeight = 0;
			this.listViewExAssigned.Columns.AddRange(new ListViewColumnEx[] {
																				this.listViewColumnExEnvironmentName});
			this.listViewExAssigned.ImageList = this.staticImageList1;
			this.listViewExAssigned.Location = new System.Drawing.Point(3, 24);
			this.listViewExAssigned.Name = "listViewExAssigned";
			this.listViewExAssigned.Size = new System.Drawing.Size(329, 129);
			this.listViewExAssigned.TabIndex = 2;
			this.listViewExAssigned.DoubleClick += new System.EventHandler(this.listViewExAssigned_DoubleClick);
			// 
			// SwitchPanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.groupBoxContainer1);
			this.Name = "SwitchPanel";
			this.Size = new System.Drawing.Size(335, 452);
			this.Load += new System.EventHandler(this.SwitchPanel_Load);
			this.groupBoxContainer1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.listViewExUnassigned.EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.listViewExAssigned.EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		void DalsavioLoadComponent()
		{
			this.listViewColumnExEnvironmentName.Text = DalsaVio._Localization.Messages.GetString("__g_column_environment__", true);
			this.groupBox1.Label = Messages.GetString("__g_groupbox_unassignedenvironments__", true);
			this.groupBox3.Label = Messages.GetString("__g_groupbox_assignedenvironments__", true);
		}

		/// <summary>
		/// An exception from a subscriber is logged to the console and swallowed here, so it never
		/// reaches the button or double-click that started it.
		/// </summary>
		void SwitchEnvironments(ListViewEx listview)
		{
			try
			{
				if (Switch != null)
					Switch(listview);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
			}
		}

		#region Private methods

		private void toolBarExButtonAddEnvironment_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.SwitchEnvironments(this.listViewExUnassigned);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
			}
		}

		private void toolBarExButtonRemoveEnvironment_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.SwitchEnvironments(this.listViewExAssigned);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
			}
		}

		/// <summary>
		/// These four handlers pass groupBox3 to the container, so pointer actions on the toolbar
		/// are handled as if on that group box. They are attached in SwitchPanel_Load, not in the
		/// designer code.
		/// </summary>
		private void toolBarExEnvironments_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				this.groupBoxContainer1.childMouseDown(this.groupBox3, e.Clicks);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
			}
		}

		private void toolBarExEnvironments_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				this.groupBoxContainer1.childMouseUp(this.groupBox3);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
			}
		}

		private void toolBarExEnvironments_MouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				this.groupBoxContainer1.childMouseMove(this.groupBox3);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
			}
		}

		private void toolBarExEnvironments_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				this.groupBoxContainer1.childMouseLeave(this.groupBox3);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
			}
		}

		/// <summary>
		/// Reuses the add handler with null sender and args, which it ignores, so a double-click
		/// and the button behave the same.
		/// </summary>
		private void listViewExUnassigned_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				this.toolBarExButtonAddEnvironment_Click(null, null);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
			}
		}

		private void listViewExAssigned_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				this.toolBarExButtonRemoveEnvironment_Click(null, null);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
			}
		}
		
		private void SwitchPanel_Load(object sender, System.EventArgs e)
		{
			try
			{
				// At least three group boxes are required because the code moves groups from
				// indices 1 and 2 and sets a flag on GroupBoxes[1].
				if (this.groupBoxContainer1 != null && this.groupBoxContainer1.GroupBoxes != null && this.groupBoxContainer1.GroupBoxes.Count > 2)
				{
					// With the designer sizes the shift is groupBox3's 155 minus its 21 header,
					// which is 134.
					this.groupBoxContainer1.MoveGroups(1, this.groupBox3.Bounds.Height - this.groupBox3.HeaderHeight);
					// Index 1 is groupBox2, the toolbar group box.
					this.groupBoxContainer1.GroupBoxes[1]._Sticked = true;

					// This is read after the first move. If groupBox2 still has its designer
					// height of 148 in a 452-high container, preferred is 226 − 148 = 78.
					int preferred = (this.groupBoxContainer1.Bounds.Height / 2) - this.groupBox2.Bounds.Height;
					this.groupBoxContainer1.MoveGroups(2, -preferred);	
					this.groupBoxContainer1.RecalculatePercentages();
				
					this.groupBoxContainer1._StickButton = false;
				
					this.groupBoxContainer1.ApplyBounds();
				}
				// Subscribed even when the layout branch is skipped; each handler catches and logs
				// its own exceptions.
				this.toolBarExEnvironments.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolBarExEnvironments_MouseDown);
				this.toolBarExEnvironments.MouseUp += new System.Windows.Forms.MouseEventHandler(this.toolBarExEnvironments_MouseUp);
				this.toolBarExEnvironments.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolBarExEnvironments_MouseMove);
				this.toolBarExEnvironments.MouseLeave += new System.EventHandler(this.toolBarExEnvironments_MouseLeave);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
			}
		}

		#endregion

		/// <summary>
		/// These give Switch subscribers direct access to the lists and their group boxes:
		/// gbAssigned is groupBox3 and gbUnassigned is groupBox1.
		/// </summary>
		public ListViewEx		Assigned						{ get { return (this.listViewExAssigned); } }
		public ListViewEx		Unassigned						{ get { return (this.listViewExUnassigned); } }
		public GroupBox			gbAssigned						{ get { return (this.groupBox3); } }
		public GroupBox			gbUnassigned					{ get { return (this.groupBox1); } }
	}
}
