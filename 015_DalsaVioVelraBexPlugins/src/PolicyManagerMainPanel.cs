/*
 * Hosts a policy editor made of a category tree on the left and a main content box on the right,
 * with toolbar buttons that import, export, check in or undo the checkout of the current policy.
 * Assigning a policy first saves the selected tree node and that panel's selected rows under the
 * outgoing policy's Guid. It then lets a derived class rebuild the tree through LoadPanels and
 * reselects the node saved for the new policy. Tree selection changes update the main header and
 * swap row selections in and out of the same per-policy tables. Wizard plugins are instantiated by
 * LoadWizards.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Wizards;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;
using Logger= DalsaVio._Utils.Logger;

namespace DalsaVio.VelraBex.Plugins {
	/// <summary>
	/// Implements IWizardParent so that AdvancedPanel plugins loaded by LoadWizards can point back
	/// to this panel through wParent.
	/// </summary>
	public class PolicyManagerMainPanel : System.Windows.Forms.UserControl, IWizardParent {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel topPanel;
		private DalsaVio._Controls.ToolBarEx toolBarEx1;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainerCommand;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainerMain;
		private DalsaVio._Controls.StaticImageList staticImageList1;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonLoad;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonSave;
		public DalsaVio._Controls.ToolBarExButton toolBarExButtonCheck;
		public DalsaVio._Controls.ToolBarExButton toolBarExButtonUndo;
		protected DalsaVio._Controls.GroupBox _MainContainer;
		private DalsaVio._Controls.GroupBox _CommandContainer;
		protected System.Windows.Forms.ImageList imageList1;
		private DalsaVio._Controls.SplitterPanel splitterPanel1;
		protected System.Windows.Forms.TreeView treeView1;
		protected EnvironmentManagerCommandPanel _CommandPanel;

		/// <summary>
		/// Holds a relative path, starting with a backslash, that LoadWizards appends to
		/// Core.Instance.CurrentDirectory each time it reads the wizard assembly.
		/// </summary>
		private struct sWizardAssembly {
		
			public const string velrabex_wzd = @"\DalsaVio.VelraBex.Wizards.dll";
		}

		/// <summary>
		/// Only developer mode makes LoadWizards read top-level wizards from the assembly file; the
		/// mode is also passed to every InstanciatePlugins call.
		/// </summary>
		protected eUserMode _UserMode = eUserMode.client;									// specifies user type
		/// <summary>
		/// LoadWizards fills this collection, and the Wizards property can replace it; each entry
		/// gets its SubCategories set in LoadWizards.
		/// </summary>
		protected IPluginCollection _Wizards = new IPluginCollection();						// available subsystem plug ins
		/// <summary>
		/// Null until the Policy setter runs; its Guid is the key for both per-policy tables.
		/// </summary>
		private skPolicy _Policy;
		
		// Links to wizards			
		private Hashtable _hLink = new Hashtable();	

		// Selection to wizards			
		private Hashtable _hLinkPolicySelection = new Hashtable();
		
		// category node tags
		protected Hashtable _Categories = new Hashtable();

		/// <summary>
		/// DalsavioLoadComponent must run after InitializeComponent so that the localized texts
		/// overwrite the designer texts; the colors, fonts and brushes set next restyle both group
		/// containers.
		/// </summary>
		protected PolicyManagerMainPanel() {
			InitializeComponent();
			
			DalsavioLoadComponent();
			groupBoxContainerCommand._GradientColor1 = DalsaVio._Controls.Drawing.Colors._Control;
			groupBoxContainerCommand._GradientColor2 = DalsaVio._Controls.Drawing.Colors._ControlLightLight;

			groupBoxContainerMain._GradientColor1 = DalsaVio._Controls.Drawing.Colors._ControlDark;
			groupBoxContainerMain._GradientColor2 = DalsaVio._Controls.Drawing.Colors._ControlLight;
			groupBoxContainerMain.Font = DalsaVio._Controls.Drawing.Fonts._TitleBold;
			groupBoxContainerMain._FontBrush = DalsaVio._Controls.Drawing.Brushes._WhiteSmoke;
			groupBoxContainerCommand.Font = DalsaVio._Controls.Drawing.Fonts._TitleMediumBold;
			groupBoxContainerCommand._FontBrush = DalsaVio._Controls.Drawing.Brushes._HighLight;
		}

		/// <summary>
		/// Only the designer container is disposed here; the tree's ImageList was created with that
		/// container.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Builds a top-docked toolbar and a splitter holding the Categories group on the left and
		/// the main group filling the rest, and wires the four button clicks, the tree's MouseDown
		/// and BeforeSelect, and Load.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.topPanel = new System.Windows.Forms.Panel();
			this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
			this.toolBarExButtonCheck = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonLoad = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonSave = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonUndo = new DalsaVio._Controls.ToolBarExButton();
			this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
			this.splitterPanel1 = new DalsaVio._Controls.SplitterPanel();
			this.groupBoxContainerCommand = new DalsaVio._Controls.GroupBoxContainer();
			this._CommandContainer = new DalsaVio._Controls.GroupBox();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.groupBoxContainerMain = new DalsaVio._Controls.GroupBoxContainer();
			this._MainContainer = new DalsaVio._Controls.GroupBox();
			this.topPanel.SuspendLayout();
			this.splitterPanel1.SuspendLayout();
			this.groupBoxContainerCommand.SuspendLayout();
			this._CommandContainer.SuspendLayout();
			this.groupBoxContainerMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// topPanel
			// 
			this.topPanel.Controls.Add(this.toolBarEx1);
			this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.topPanel.DockPadding.Left = 2;
			this.topPanel.DockPadding.Right = 2;
			this.topPanel.DockPadding.Top = 2;
			this.topPanel.Location = new System.Drawing.Point(0, 0);
			this.topPanel.Name = "topPanel";
			this.topPanel.Size = new System.Drawing.Size(600, 23);
			this.topPanel.TabIndex = 2;
			// 
			// toolBarEx1
			// 
			this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
																						this.toolBarExButtonCheck,
																						this.toolBarExButtonLoad,
																						this.toolBarExButtonSave,
																						this.toolBarExButtonUndo});
			this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolBarEx1.DrawBorders = true;
			this.toolBarEx1.ImageList = this.staticImageList1;
			this.toolBarEx1.Location = new System.Drawing.Point(2, 2);
			this.toolBarEx1.Name = "toolBarEx1";
			this.toolBarEx1.Size = new System.Drawing.Size(596, 20);
			this.toolBarEx1.TabIndex = 0;
			// 
			// toolBarExButtonCheck
			// 
			this.toolBarExButtonCheck.Bounds = new System.Drawing.Rectangle(0, 0, 64, 19);
			this.toolBarExButtonCheck.ContextMenu = null;
			this.toolBarExButtonCheck.ContextMenuBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.toolBarExButtonCheck.Enabled = true;
			this.toolBarExButtonCheck.ImageIndex = 23;
			this.toolBarExButtonCheck.Parent = this.toolBarEx1;
			this.toolBarExButtonCheck.Text = "Check in";
			this.toolBarExButtonCheck.ToolTipText = "";
			this.toolBarExButtonCheck.Visible = true;
			this.toolBarExButtonCheck.Click += new System.EventHandler(this.toolBarExButtonCheck_Click);
			// 
			// toolBarExButtonLoad
			// 
			this.toolBarExButtonLoad.Bounds = new System.Drawing.Rectangle(66, 0, 52, 19);
			this.toolBarExButtonLoad.ContextMenu = null;
			this.toolBarExButtonLoad.ContextMenuBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.toolBarExButtonLoad.Enabled = true;
			this.toolBarExButtonLoad.ImageIndex = 186;
			this.toolBarExButtonLoad.Parent = this.toolBarEx1;
			this.toolBarExButtonLoad.Text = "Import";
			this.toolBarExButtonLoad.ToolTipText = "";
			this.toolBarExButtonLoad.Visible = true;
			this.toolBarExButtonLoad.Click += new System.EventHandler(this.toolBarExButtonLoad_Click);
			// 
			// toolBarExButtonSave
			// 
			this.toolBarExButtonSave.Bounds = new System.Drawing.Rectangle(120, 0, 53, 19);
			this.toolBarExButtonSave.ContextMenu = null;
			this.toolBarExButtonSave.ContextMenuBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.toolBarExButtonSave.Enabled = true;
			this.toolBarExButtonSave.ImageIndex = 24;
			this.toolBarExButtonSave.Parent = this.toolBarEx1;
			this.toolBarExButtonSave.Text = "Export";
			this.toolBarExButtonSave.ToolTipText = "";
			this.toolBarExButtonSave.Visible = true;
			this.toolBarExButtonSave.Click += new System.EventHandler(this.toolBarExButtonSave_Click);
			// 
			// toolBarExButtonUndo
			// 
			this.toolBarExButtonUndo.Bounds = new System.Drawing.Rectangle(175, 0, 99, 19);
			this.toolBarExButtonUndo.ContextMenu = null;
			this.toolBarExButtonUndo.ContextMenuBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.toolBarExButtonUndo.Enabled = true;
			this.toolBarExButtonUndo.ImageIndex = 185;
			this.toolBarExButtonUndo.Parent = this.toolBarEx1;
			this.toolBarExButtonUndo.Text = "Undo check out";
			this.toolBarExButtonUndo.ToolTipText = "";
			this.toolBarExButtonUndo.Visible = true;
			this.toolBarExButtonUndo.Click += new System.EventHandler(this.toolBarExButtonUndo_Click);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			// 
			// staticImageList1
			// 
			this.staticImageList1.ImageIndex = -1;
			this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// splitterPanel1
			// 
			this.splitterPanel1.CommandControl = this.groupBoxContainerCommand;
			this.splitterPanel1.Controls.Add(this.groupBoxContainerMain);
			this.splitterPanel1.Controls.Add(this.groupBoxContainerCommand);
			this.splitterPanel1.Data = null;
			this.splitterPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitterPanel1.DockDirection = System.Windows.Forms.DockStyle.Left;
			this.splitterPanel1.Location = new System.Drawing.Point(0, 23);
			this.splitterPanel1.MainControl = this.groupBoxContainerMain;
			this.splitterPanel1.Name = "splitterPanel1";
			this.splitterPanel1.Size = new System.Drawing.Size(600, 377);
			this.splitterPanel1.SplitterSize = 3;
			this.splitterPanel1.TabIndex = 3;
			// 
			// groupBoxContainerCommand
			// 
			this.groupBoxContainerCommand.Controls.Add(this._CommandContainer);
			this.groupBoxContainerCommand.Dock = System.Windows.Forms.DockStyle.Left;
			this.groupBoxContainerCommand.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.groupBoxContainerCommand.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this.groupBoxContainerCommand.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
																									this._CommandContainer});
			this.groupBoxContainerCommand.Location = new System.Drawing.Point(0, 0);
			this.groupBoxContainerCommand.Name = "groupBoxContainerCommand";
			this.groupBoxContainerCommand.Size = new System.Drawing.Size(282, 377);
			this.groupBoxContainerCommand.TabIndex = 0;
			// 
			// _CommandContainer
			// 
			this._CommandContainer.Control = this.treeView1;
			this._CommandContainer.Controls.Add(this.treeView1);
			this._CommandContainer.HeaderHeight = 22;
			this._CommandContainer.ImageIndex = 118;
			this._CommandContainer.Label = "Categories";
			this._CommandContainer.Location = new System.Drawing.Point(0, 0);
			this._CommandContainer.Name = "_CommandContainer";
			this._CommandContainer.Size = new System.Drawing.Size(282, 377);
			this._CommandContainer.TabIndex = 1;
			// 
			// treeView1
			// 
			this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75F);
			this.treeView1.HideSelection = false;
			this.treeView1.HotTracking = true;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Indent = 19;
			this.treeView1.ItemHeight = 16;
			this.treeView1.LabelEdit = true;
			this.treeView1.Location = new System.Drawing.Point(3, 25);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(276, 350);
			this.treeView1.TabIndex = 0;
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			this.treeView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// groupBoxContainerMain
			// 
			this.groupBoxContainerMain.Controls.Add(this._MainContainer);
			this.groupBoxContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxContainerMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.groupBoxContainerMain.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this.groupBoxContainerMain.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
																								 this._MainContainer});
			this.groupBoxContainerMain.Location = new System.Drawing.Point(285, 0);
			this.groupBoxContainerMain.Name = "groupBoxContainerMain";
			this.groupBoxContainerMain.Size = new System.Drawing.Size(315, 377);
			this.groupBoxContainerMain.TabIndex = 2;
			// 
			// _MainContainer
			// 
			this._MainContainer.Control = null;
			this._MainContainer.HeaderHeight = 25;
			this._MainContainer.ImageIndex = -1;
			this._MainContainer.Label = "";
			this._MainContainer.Location = new System.Drawing.Point(0, 0);
			this._MainContainer.Name = "_MainContainer";
			this._MainContainer.Size = new System.Drawing.Size(315, 377);
			this._MainContainer.TabIndex = 1;
			// 
			// PolicyManagerMainPanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.splitterPanel1);
			this.Controls.Add(this.topPanel);
			this.Name = "PolicyManagerMainPanel";
			this.Size = new System.Drawing.Size(600, 400);
			this.Load += new System.EventHandler(this.PolicyManagerMainPanel_Load);
			this.topPanel.ResumeLayout(false);
			this.splitterPanel1.ResumeLayout(false);
			this.groupBoxContainerCommand.ResumeLayout(false);
			this._CommandContainer.ResumeLayout(false);
			this.groupBoxContainerMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		
		// init the form with menus, status bar and all plugins
		private void MyInitComponent() {
			// settings
			splitterPanel1.SplitterPosition = Core.Instance.Settings.PolicyManager.Splitter.Position;
			// Both splitter values come from stored settings, and ConsoleSettings writes the same
			// pair back, so the layout carries across sessions.
			splitterPanel1.LastPosition = Core.Instance.Settings.PolicyManager.Splitter.LastPosition;
			// Registered from the Load handler, so ConsoleSettings runs at console exit for each
			// panel that has been loaded.
			Core.Instance.Settings.OnExitConsole +=new Settings.ExitConsoleSettingsHandler(ConsoleSettings);
		}

		// save console settings when exit
		private void ConsoleSettings() {
			Core.Instance.Settings.PolicyManager.Splitter.Position = splitterPanel1.SplitterPosition;
			Core.Instance.Settings.PolicyManager.Splitter.LastPosition = splitterPanel1.LastPosition;
		}


		/// <summary>
		/// Each label is looked up by key through Messages.
		/// </summary>
		private void DalsavioLoadComponent() {
			toolBarExButtonCheck.Text = Messages.GetString("__g_tbutton_checkin__");
			toolBarExButtonLoad.Text = Messages.GetString("__g_tbutton_load__");
			toolBarExButtonSave.Text = Messages.GetString("__g_tbutton_export__");
			toolBarExButtonUndo.Text = Messages.GetString("__g_tbutton_undo__");
			
			_CommandContainer.Label = Messages.GetString("__g_desc_securepolicy__");
		}


		/// <summary>
		/// Chains to the protected constructor, then keeps the command panel whose tree the check
		/// in, undo and import actions read and rename.
		/// </summary>
		public PolicyManagerMainPanel(EnvironmentManagerCommandPanel command) : this() {
			_CommandPanel = command;
		}

		/// <summary>
		/// A null policy counts as not checked out.
		/// </summary>
		public static bool IsOutted(skPolicy policy) {
			if (policy != null && policy.DBState == skEntity.eDBState.outted)	
				return true;
			else
				return false;
		}

		/// <summary>
		/// Order matters: the current node and row selection are saved under the outgoing policy's
		/// Guid before the field changes. Import, Check in and Undo are then shown only for a
		/// checked-out policy, while Export stays visible. Finally LoadPanels rebuilds the tree and
		/// the node saved for the new policy is reselected.
		/// </summary>
		public virtual skPolicy Policy {
			set {				
				SaveLinkPanel(treeView1.SelectedNode);
				SaveLinkSelection(treeView1.SelectedNode);
				_Policy = value;
				bool val = IsOutted(_Policy);
				
				toolBarExButtonLoad.Visible = val;
				toolBarExButtonCheck.Visible = val;
				toolBarExButtonUndo.Visible = val;
				
				LoadPanels(Policy);
				try {
					// Selected is read after the field changes, so it yields the new policy's
					// saved tag, or null the first time that policy is shown.
					SelectFromTag(this.Selected);
				} catch (Exception exc) {
					Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
				}
			}
			get {
				return _Policy;
			}
		}

		/// <summary>
		/// Returns the tag stored by SaveLinkPanel for the current policy, either a RuleGroup
		/// instance or a System.Type; null with no policy or no saved entry.
		/// </summary>
		public object Selected {
			get {
				return (_Policy != null) ? _hLink[_Policy.Guid] : null;
			}	
		}
			
		
		// select the node given its tag
		public void SelectFromTag(object tag) {
			try {
                // A tag matching no node falls back to the first root node; a null tag selects the
                // first root only when a policy is set, and otherwise clears the selection.
                if (tag != null) {
                    TreeNode node = this.NodeFromTag(treeView1.Nodes, tag);
                    if (node != null) {
                        treeView1.SelectedNode = node;
                    }
                    else
                        if (treeView1.Nodes.Count > 0)      // default value
                            treeView1.SelectedNode = treeView1.Nodes[0];
                }
                else {
                    if (treeView1.Nodes != null && treeView1.Nodes.Count > 0) {
                        treeView1.SelectedNode = (this._Policy == null) ? null : treeView1.Nodes[0];
                    }
                }
            }
			catch(Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
			}
		}


		/// <summary>
		/// Searches depth-first: each node is tested, then its children before its next sibling.
		/// RuleGroup tags match by Guid, and other tags match on type. A node with a null Tag is
		/// skipped together with its whole subtree.
		/// </summary>
		public System.Windows.Forms.TreeNode NodeFromTag(System.Windows.Forms.TreeNodeCollection nodes, object tag) {
			try {
                if (nodes != null && tag != null)
                    // looks at the first level opened nodes
                    foreach (System.Windows.Forms.TreeNode node in nodes)
                        if (node != null && node.Tag != null) {
                            if (tag is RuleGroup && node.Tag is RuleGroup) {
                                RuleGroup r1 = node.Tag as RuleGroup, 
                                        r2 = tag as RuleGroup;
                                if (r1 != null && r2 != null && r1.Guid == r2.Guid)
                                    return node;
                            }
                            // if the tag is type, the panel is generic
                            // otherwise it is duplicated
                            else if (!(tag is RuleGroup)) {
                                // Matches tags that GetTag reduced to a Type, e.g. typeof(X) finds
                                // the first node holding an X instance.
                                if (tag is System.Type && node.Tag.GetType() == (System.Type)tag)
                                    return node;
                                // Matches an object tag against the first node whose tag is
                                // another instance of the same class.
                                if (node.Tag.GetType() == tag.GetType())
                                    return node;
                            }

                            // parse the children nodes only
                            // The children nodes can be RuleGroup or Plugins
                            System.Windows.Forms.TreeNode child = this.NodeFromTag(node.Nodes, tag);
                            if (child != null)
                                return child;
                        }
            } catch (System.Exception exc) {
                Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
            }
			return null;
			
		}


		// Exports the policy base to file
		private void toolBarExButtonSave_Click(object sender, System.EventArgs e) {
			try {
				using (System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog()) {
					// only suppress chars not allowed in windows                    
                    Regex rgx = new Regex("[:/\\;<>]");
	                string s = this.Policy.Name;
                    // Removes ':', '/', ';', '<' and '>' from the policy name to form the
                    // suggested file name, e.g. "A/B:C" becomes "ABC".
                    s = rgx.Replace(s, "");
                    fileDialog.FileName = string.Format("{0}", s);
					// The localized filter format receives the two given extensions as its {0} and
					// {1} arguments; import uses the same call.
					fileDialog.Filter = string.Format(Messages.GetString("__all_files_extended|(*.*)__"), "scep", "srxml");
					// Any dialog result other than Cancel saves the whole _Policy to the chosen
					// path.
					if (fileDialog.ShowDialog(this) != System.Windows.Forms.DialogResult.Cancel) {
						XmlUtils.SaveConfiguration(this._Policy, fileDialog.FileName);
					}
				}
			}
			catch(Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
			}
		}


		// Imports the policy base from a file
		private void toolBarExButtonLoad_Click(object sender, System.EventArgs e) {
			try
			{
				using (System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog()) {
					// save object attributes
					// getter and setter can not apply to ref params
					uint rid = this._Policy.Rid;
					// Rid, Name and Guid are copied before LoadConfiguration fills _Policy and are
					// restored afterwards, so the imported content keeps this policy's identity.
					string name = this._Policy.Name;
					Guid guid = this._Policy.Guid;

					fileDialog.Filter = string.Format(Messages.GetString("__all_files_extended|(*.*)__"), "scep", "srxml");
					if (fileDialog.ShowDialog(this) != DialogResult.Cancel) {
						// A false return becomes a FormatException, so the catch below reports it
						// as a localized user message rather than as an exception form.
						if (!XmlUtils.LoadConfiguration(this._Policy, fileDialog.FileName)) {
							throw new FormatException("invalid file!");

						}
						this._Policy.ResetRid(rid);
						this._Policy.Name = name;
						this._Policy.Guid = guid;

						// Reassigning the same object runs the setter again, which refreshes
						// button visibility, rebuilds the panels and reselects the node.
						this.Policy = this._Policy;
						if (this._CommandPanel != null && this._CommandPanel.treeView1 != null && this._CommandPanel.treeView1.SelectedNode != null) {
							this._CommandPanel.treeView1.SelectedNode.Text = this.Policy.Name;
						}
					}
				}
			}
			catch(FormatException exc) {
				Logger.Instance.LogUserMessage(Messages.GetString(exc.Message), eMessageSeverity.error);
			}
			catch(Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
			}
		}


		// Checks in the selected policy
		private void toolBarExButtonCheck_Click(object sender, System.EventArgs e) {
			try {
				// Does nothing without a command panel or a tagged selected node; it acts only
				// when that node holds an skPolicy and delegates to the command panel's menu
				// handler with null sender and args.
				if(this._CommandPanel == null || this._CommandPanel.treeView1 == null || this._CommandPanel.treeView1.SelectedNode == null || this._CommandPanel.treeView1.SelectedNode.Tag == null)
					return;

				if (this._CommandPanel.treeView1.SelectedNode.Tag is skPolicy) {
					this._CommandPanel.menuItemCheckIn_Click(null, null);
				}
			}
			catch(Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
			}
		}


		// Undoes the check out of the selected policy
		private void toolBarExButtonUndo_Click(object sender, System.EventArgs e) {
			try {
				// Uses the same guards as check in, then delegates to the command panel's
				// undo-checkout menu handler.
				if(this._CommandPanel == null || this._CommandPanel.treeView1 == null || this._CommandPanel.treeView1.SelectedNode == null || this._CommandPanel.treeView1.SelectedNode.Tag == null)
					return;

				if (this._CommandPanel.treeView1.SelectedNode.Tag is skPolicy) {
					this._CommandPanel.menuItemUndoCheckout_Click(null, null);
				}
			}
			catch(Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
			}
		}




		#region Wizard loading

		public IPluginCollection Wizards {
			set {
				this._Wizards = value;
			}

			get {
				return this._Wizards;
			}
		}


		/// <summary>
		/// Empty hook called by the Policy setter after the field changes; derived classes fill
		/// treeView1 here, and policy may be null.
		/// </summary>
		protected virtual void LoadPanels(skPolicy policy) {
		}


		/// <summary>
		/// Runs the static plugin init methods of the given assembly.
		/// </summary>
		/// <param name="assembly"></param>
		[Obsolete("TradeShield", false)]
		protected virtual void LoadPolicyPlugin(System.Reflection.Assembly assembly) {
			try {
				if (assembly == null)
					return;

				// Scans the public methods of every type and invokes, with no arguments, each
				// static one marked PluginInitAttribute; an error from GetTypes or from an init
				// method ends the scan and is shown through the logger.
				System.Type[] types = assembly.GetTypes();
				if (types == null)
					return;

				foreach (System.Type type in types) {
					System.Reflection.MethodInfo[] methods = type.GetMethods();
					foreach (System.Reflection.MethodInfo method in methods) {
						if (method.IsStatic) {
							object[] attributesInit = method.GetCustomAttributes(typeof(PluginInitAttribute), false);
							if (attributesInit.Length > 0)
								method.Invoke(null, new object[0]);
						}
					}
					object[] attributes = type.GetCustomAttributes(typeof(PolicyWizardAttribute), true);
					foreach (object attribute in attributes) {
					}
				}
			}
			catch(Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
			}
		}


		/// <summary>
		/// Instanciates wizard assembly plug ins
		/// </summary>
		/// <param name="permissions"></param>
		protected virtual void LoadWizards(PermissionCollection permissions) {
			// In modes other than developer, the list given to InstanciatePlugins starts empty.
			try {
				ArrayList plugins = new ArrayList();
				// load wizards from configuration
				// case developement only
				if (_UserMode == eUserMode.developer)
					_Controls.PluginLoader.LoadPluginsFromFile(Core.Instance.CurrentDirectory + sWizardAssembly.velrabex_wzd, plugins, typeof(IWizardAdvanced), null, false);
	
				// instanciate plug ins
				_Controls.PluginLoader.InstanciatePlugins(plugins, this._Wizards, permissions, this._UserMode);

				// Wizard Category load now, once the pane has been instanciate
				// otherwise all checks done by policies doesn't make any sense

                foreach (IPlugin plugin in this._Wizards)
                    if (plugin != null) {

                        // define the parent where wizards will be processed
                        if (plugin is AdvancedPanel) {
                            // Gives each AdvancedPanel this panel as its wizard parent before its
                            // subcategories load.
                            AdvancedPanel panel = plugin as AdvancedPanel;
                            if (panel != null)
                                panel.wParent = (IWizardParent)this;
                        }

                        // wizard have to be inited BEFORE the end load
                        ArrayList subcategories = new ArrayList();
                        // Loads subcategory types matching the plugin's IWizardType from the same
                        // assembly, instantiates them into a new collection and finishes them with
                        // EndInit.
                        IPluginCollection wizards = new IPluginCollection();
                        _Controls.PluginLoader.LoadPluginsFromFile(Core.Instance.CurrentDirectory + sWizardAssembly.velrabex_wzd, subcategories, plugin.IWizardType, null, false);
                        _Controls.PluginLoader.InstanciatePlugins(subcategories, wizards, permissions, this._UserMode);

                        // here plug ins are instanciated but not added to tree view
                        // subcategories to end the loading
                        _Controls.PluginLoader.WizardSubCategoryLoader.EndInit(Core.Instance.CurrentDirectory + sWizardAssembly.velrabex_wzd, wizards, plugin, permissions, this._UserMode);
                        // Replaced with a new collection on each call, so calling LoadWizards
                        // again rebuilds every plugin's subcategories.
                        plugin.SubCategories = wizards;
                    }
			}
			catch(Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
			}
		}

		#endregion





		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			try {
				// Hands mouse-down handling for the tree to QuickLaunchCommandPanel's shared
				// routine.
				_Controls.QuickLaunchCommandPanel.TreeViewMouseDown(this.treeView1, e, null);
			}
			catch(Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
			}
		}


		// selected node tag per policy
		public System.Collections.Hashtable hLink {
			set {
				// Replacing the table swaps out every saved selection; SaveLinkPanel writes into
				// whichever table is set.
				_hLink = value;
			}
			get {
				return _hLink;
			}
		}

		public System.Collections.Hashtable hLinkPolicySelection {
			set {
				// Maps a policy Guid to an inner Hashtable that maps a node tag to that rule
				// panel's SelectedIndices.
				_hLinkPolicySelection = value;
			}
			get {
				return _hLinkPolicySelection;
			}
		}

		// manage per policy map
		Hashtable hLinkSelection {
			get {
				// Creates the inner table on first use for the current policy, so reads and writes
				// always get one; _Policy must be non-null, which every caller checks first.
				Hashtable hSelection = _hLinkPolicySelection[_Policy.Guid] as Hashtable;
                if (hSelection == null) {
                    hSelection = new Hashtable();
                    _hLinkPolicySelection[_Policy.Guid] = hSelection;
                }
                return hSelection;
			}
			
		}
		


		// Saves selected category with selected policy
		private void SaveLinkPanel(System.Windows.Forms.TreeNode node) {
			try {
				// Stores the value as a RuleGroup object or as the tag's Type, matching what
				// NodeFromTag accepts.
				if (_Policy == null || node == null || node.Tag == null)
					return;

				// stores per policy the selected node tag
				_hLink[_Policy.Guid] = GetTag(node);
			}
			catch(Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
			}
		}

		// Saves selection links
		// The _hLinkSelection contains all node tags
		private void SaveLinkSelection(System.Windows.Forms.TreeNode node) {
			try {
				if (_Policy == null || node == null || node.Tag == null)
					return;

				// The rows belong to the nearest IRulePanel at or above the node but are keyed by
				// the node's own tag, so one panel keeps a separate selection for each child node.
				System.Windows.Forms.TreeNode curNode = GetParentPanel(node);
                if (curNode != null && curNode.Tag is IRulePanel) {
					IRulePanel panel = curNode.Tag as IRulePanel;
					if (panel == null)
						return;

					hLinkSelection[GetTag(node)] = panel.SelectedIndices;
				}
			}
			catch(Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
			}
		}

		private void SetLinkSelection(System.Windows.Forms.TreeNode node) {
			try {
				if (_Policy == null || node == null || node.Tag == null)
					return;

                System.Windows.Forms.TreeNode curNode = GetParentPanel(node);
				if (curNode != null && curNode.Tag is IRulePanel) {
					IRulePanel panel = curNode.Tag as IRulePanel;
					if (panel == null)
						return;

					// A missing entry yields null, which is assigned to the panel as is.
					panel.SelectedIndices = hLinkSelection[GetTag(node)] as int[];
				}
			}
			catch(Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
			}
		}


        private System.Windows.Forms.TreeNode GetParentPanel(System.Windows.Forms.TreeNode node) {
            try {
                if (node == null)
                    return null;

                // Walks up until a tag is an IRulePanel. It stops early at a node with a null Tag
                // and returns that node, and returns null past the root, so callers test both the
                // node and its tag type.
                while (node != null && node.Tag != null && node.Tag is IRulePanel == false)
                    node = node.Parent;
            }
            catch (Exception exc) {
                Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
            }
            return node;
        }

		// Returns the right tag
		// RuleGroups are saved as plain objects
		// others are classes
		private object GetTag(System.Windows.Forms.TreeNode node) {
			if(node == null || node.Tag == null)
				return null;

			// RuleGroups stay as instances because NodeFromTag matches them by Guid; other tags
			// become their Type, so a new panel instance of the same class is still found after
			// LoadPanels.
			if (node.Tag is RuleGroup)
				return node.Tag;
			else
				return node.Tag.GetType();
		}

		private bool IsSelectableNode(object tag) {
            // Every other tag, including null, counts as selectable.
            if (tag is DalsaVio.VelraBex.Wizards.Devices.RemovableMediaFirewall)
                return false;

			return true;
		}

		TreeNode _LastSelectedNode;
		
		// Adds image, title
		private void treeView1_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e) {
			try {
				// A repeat of the node handled last returns before any header or selection work.
				if (e == null || e.Node == null || e.Node.Equals(_LastSelectedNode))
					return;

				// A node that cannot be selected passes selection to its first child, or cancels
				// the change when it has no children.
				if (IsSelectableNode(e.Node.Tag) == false) {
					// default action
					if (e.Node.Nodes.Count > 0) {
						TreeNode node = e.Node.Nodes[0];
						treeView1.SelectedNode = node;
					} else
						e.Cancel = true;
					return;
				}

				// The header defaults to the node text. A plugin or RuleGroup under a plugin shows
				// the parent's image and "P >> N" for parent description P and name N, and a
				// top-level plugin shows its own image and description.
				_MainContainer.Label = e.Node.Text;
                if (e.Node.Tag is IPlugin && e.Node.Parent != null && e.Node.Parent.Tag is IPlugin) {
                    IPlugin parent = e.Node.Parent.Tag as IPlugin;
                    if (parent != null) {
                        _MainContainer.ImageIndex = parent.ImageIndex;
                        _MainContainer.Label = $"{parent.Description} >> {e.Node.Text}";
                    }
                }
                else if (e.Node.Tag is IPlugin) {
                    IPlugin plugin = e.Node.Tag as IPlugin;
                    if (plugin != null) {
                        _MainContainer.ImageIndex = plugin.ImageIndex;
                        _MainContainer.Label = plugin.Description;
                    }
                }
                else if (e.Node.Tag is RuleGroup && e.Node.Parent != null && e.Node.Parent.Tag is IPlugin) {
                    RuleGroup node = e.Node.Tag as RuleGroup;
                    IPlugin parent = e.Node.Parent.Tag as IPlugin;
                    if (node != null && parent != null) {
                        _MainContainer.ImageIndex = parent.ImageIndex;
                        _MainContainer.Label = $"{parent.Description} >> {node.Name}";
                    }
                }

                // The outgoing node's rows are saved while SelectedNode still points to it, then
                // the derived hook runs, then the incoming node's saved rows are applied.
                SaveLinkSelection(treeView1.SelectedNode);
				BeforeSelect(e);
				SetLinkSelection(e.Node);
				_LastSelectedNode = e.Node;
			}
			catch(Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Form);
			}
		}

		/// <summary>
		/// Empty hook that receives the cancel args before the new node becomes selected.
		/// </summary>
		protected virtual void BeforeSelect(TreeViewCancelEventArgs e) {
		}

		/// <summary>
		/// Splitter settings are applied on Load rather than in the constructor.
		/// </summary>
		private void PolicyManagerMainPanel_Load(object sender, System.EventArgs e) {
			MyInitComponent();
		}
	}

}
