/*
 * Builds a tree view with a context menu for each node kind, above a details panel of labels,
 * inside a splitter panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Localization;
namespace DalsaVio.VelraBex.Plugins
{
	public sealed partial
	class			EnvironmentManagerCommandPanel
	:				DalsaVio.VelraBex._Controls.VelraBexPanel
	{
		#region InitializeComponent

		/// <summary>
		/// Layout is suspended while controls are configured and resumed at the end, so the panel
		/// is laid out only once.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnvironmentManagerCommandPanel));
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuMaster = new System.Windows.Forms.ContextMenu();
			this.menuItemMasterCheckOut = new System.Windows.Forms.MenuItem();
			this.menuItemMasterCheckIn = new System.Windows.Forms.MenuItem();
			this.menuItemMasterSave = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItemSendConf = new System.Windows.Forms.MenuItem();
			this.menuItemSendFiles = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItemNewSlaveInMaster = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveMaster = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveAllNetworksInMaster = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveAllSlavesInMaster = new System.Windows.Forms.MenuItem();
			this.menuItemRenameMaster = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemMasterUndoCheckout = new System.Windows.Forms.MenuItem();
			this.menuItemNewNetworkInEnvironment = new System.Windows.Forms.MenuItem();
			this.contextMenuPolicies = new System.Windows.Forms.ContextMenu();
			this.menuItemNewPolicy = new System.Windows.Forms.MenuItem();
			this.menuItemPaste = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveAllPolicies = new System.Windows.Forms.MenuItem();
			this.contextMenuPolicy = new System.Windows.Forms.ContextMenu();
			this.menuItemPolicyCheckOut = new System.Windows.Forms.MenuItem();
			this.menuItemPolicyCheckIn = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItemPublic = new System.Windows.Forms.MenuItem();
			this.menuItemCopy = new System.Windows.Forms.MenuItem();
			this.menuItemRemovePolicy = new System.Windows.Forms.MenuItem();
			this.menuItemRenamePolicy = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemPolicyUndoCheckout = new System.Windows.Forms.MenuItem();
			this.contextMenuNetworks = new System.Windows.Forms.ContextMenu();
			this.menuItemNewNetwork = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveAllNetwork = new System.Windows.Forms.MenuItem();
			this.contextMenuSlaves = new System.Windows.Forms.ContextMenu();
			this.menuItemNewSlave = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveAllSlaves = new System.Windows.Forms.MenuItem();
			this.contextMenuNetwork = new System.Windows.Forms.ContextMenu();
			this.menuItemNetworkCheckOut = new System.Windows.Forms.MenuItem();
			this.menuItemNetworkCheckIn = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveNetwork = new System.Windows.Forms.MenuItem();
			this.menuItemRenameNetwork = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItemNetworkUndoCheckout = new System.Windows.Forms.MenuItem();
			this.contextMenuSlave = new System.Windows.Forms.ContextMenu();
			this.menuItemSlaveCheckOut = new System.Windows.Forms.MenuItem();
			this.menuItemSlaveCheckIn = new System.Windows.Forms.MenuItem();
			this.menuItemSlaveSave = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveSlave = new System.Windows.Forms.MenuItem();
			this.menuItemRenameSlave = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItemSlaveUndoCheckout = new System.Windows.Forms.MenuItem();
			this.contextMenuEnvironment = new System.Windows.Forms.ContextMenu();
			this.menuItemEnvironmentCheckOut = new System.Windows.Forms.MenuItem();
			this.menuItemEnvironmentCheckIn = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemSendAllConfs = new System.Windows.Forms.MenuItem();
			this.menuItemUpdateLicense = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemAdvancedAgentsMode = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItemNewPolicyInEnvironment = new System.Windows.Forms.MenuItem();
			this.menuItemNewMaster = new System.Windows.Forms.MenuItem();
			this.menuItemSep = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveEnvironment = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveAllPoliciesInEnvironment = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveAllMasters = new System.Windows.Forms.MenuItem();
			this.menuItemRenameEnvironment = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItemEnvironmentUndoCheckout = new System.Windows.Forms.MenuItem();
			this.contextMenuPool = new System.Windows.Forms.ContextMenu();
			this.menuItemNewPolicyInPool = new System.Windows.Forms.MenuItem();
			this.menuItemNewEnvironment = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveAllPoliciesInPool = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveAllEnvironments = new System.Windows.Forms.MenuItem();
			this.panel1 = new DalsaVio._Controls.GradientPanel();
			this.textBoxNbSent = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxVersion = new System.Windows.Forms.Label();
			this.textBoxOwner = new System.Windows.Forms.Label();
			this.textBoxCreated = new System.Windows.Forms.Label();
			this.textBoxUpdated = new System.Windows.Forms.Label();
			this.textBoxSent = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.splitterPanel1 = new DalsaVio._Controls.SplitterPanel();
			this.panel1.SuspendLayout();
			this.splitterPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.AllowDrop = true;
			this.treeView1.BorderStyle = BorderStyle.None;
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75f);
			this.treeView1.FullRowSelect = true;
			this.treeView1.HideSelection = false;
			this.treeView1.HotTracking = true;
			this.treeView1.ImageIndex = 0;
			this.treeView1.ImageList = this.imageList2;
			this.treeView1.Indent = 19;
			this.treeView1.ItemHeight = 16;
			this.treeView1.LabelEdit = true;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = 0;
			this.treeView1.ShowRootLines = false;
			this.treeView1.Size = new System.Drawing.Size(272, 136);
			this.treeView1.TabIndex = 0;
			this.treeView1.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_BeforeLabelEdit);
			this.treeView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
			this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
			this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
			this.treeView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
			this.treeView1.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView1_DragOver);
			this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
			this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			// 
			// imageList2
			// 
			// the lists' art (designer resources) isn't in the tree: blank images keep their indices
			for (int i = 0; i < 36; i++) this.imageList2.Images.Add(new System.Drawing.Bitmap(16, 16));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList2.Images.SetKeyName(0, "");
			this.imageList2.Images.SetKeyName(1, "");
			this.imageList2.Images.SetKeyName(2, "");
			this.imageList2.Images.SetKeyName(3, "");
			this.imageList2.Images.SetKeyName(4, "");
			this.imageList2.Images.SetKeyName(5, "");
			this.imageList2.Images.SetKeyName(6, "");
			this.imageList2.Images.SetKeyName(7, "");
			this.imageList2.Images.SetKeyName(8, "");
			this.imageList2.Images.SetKeyName(9, "");
			this.imageList2.Images.SetKeyName(10, "");
			this.imageList2.Images.SetKeyName(11, "");
			this.imageList2.Images.SetKeyName(12, "");
			this.imageList2.Images.SetKeyName(13, "");
			this.imageList2.Images.SetKeyName(14, "");
			this.imageList2.Images.SetKeyName(15, "");
			this.imageList2.Images.SetKeyName(16, "");
			this.imageList2.Images.SetKeyName(17, "");
			this.imageList2.Images.SetKeyName(18, "");
			this.imageList2.Images.SetKeyName(19, "");
			this.imageList2.Images.SetKeyName(20, "");
			this.imageList2.Images.SetKeyName(21, "");
			this.imageList2.Images.SetKeyName(22, "");
			this.imageList2.Images.SetKeyName(23, "");
			this.imageList2.Images.SetKeyName(24, "");
			this.imageList2.Images.SetKeyName(25, "");
			this.imageList2.Images.SetKeyName(26, "");
			this.imageList2.Images.SetKeyName(27, "");
			this.imageList2.Images.SetKeyName(28, "");
			this.imageList2.Images.SetKeyName(29, "");
			this.imageList2.Images.SetKeyName(30, "");
			this.imageList2.Images.SetKeyName(31, "");
			this.imageList2.Images.SetKeyName(32, "");
			this.imageList2.Images.SetKeyName(33, "");
			this.imageList2.Images.SetKeyName(34, "");
			this.imageList2.Images.SetKeyName(35, "");
			// 
			// imageList1
			// 
			for (int i = 0; i < 10; i++) this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "");
			this.imageList1.Images.SetKeyName(6, "");
			this.imageList1.Images.SetKeyName(7, "");
			this.imageList1.Images.SetKeyName(8, "");
			this.imageList1.Images.SetKeyName(9, "");
			// 
			// contextMenuMaster
			// 
			this.contextMenuMaster.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.menuItemMasterCheckOut,
																							   this.menuItemMasterCheckIn,
																							   this.menuItemMasterSave,
																							   this.menuItem12,
																							   this.menuItemSendConf,
																							   this.menuItemSendFiles,
																							   this.menuItem15,
																							   this.menuItemNewSlaveInMaster,
																							   this.menuItem2,
																							   this.menuItemRemoveMaster,
																							   this.menuItemRemoveAllNetworksInMaster,
																							   this.menuItemRemoveAllSlavesInMaster,
																							   this.menuItemRenameMaster,
																							   this.menuItem1,
																							   this.menuItemMasterUndoCheckout});
			this.contextMenuMaster.Popup += new System.EventHandler(this.contextMenuMaster_Popup);
			// 
			// menuItemMasterCheckOut
			// 
			this.menuItemMasterCheckOut.DefaultItem = true;
			this.menuItemMasterCheckOut.Index = 0;
			this.menuItemMasterCheckOut.Text = "Check Out";
			this.menuItemMasterCheckOut.Click += new System.EventHandler(this.menuItemCheckOut_Click);
			// 
			// menuItemMasterCheckIn
			// 
			this.menuItemMasterCheckIn.Index = 1;
			this.menuItemMasterCheckIn.Text = "Check In";
			this.menuItemMasterCheckIn.Click += new System.EventHandler(this.menuItemCheckIn_Click);
			// 
			// menuItemMasterSave
			// 
			this.menuItemMasterSave.Index = 2;
			this.menuItemMasterSave.Text = "Export";
			this.menuItemMasterSave.Click += new System.EventHandler(this.menuItemServerSave_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 3;
			this.menuItem12.Text = "-";
			// 
			// menuItemSendConf
			// 
			this.menuItemSendConf.Index = 4;
			this.menuItemSendConf.Text = "&Send configurations";
			this.menuItemSendConf.Click += new System.EventHandler(this.menuItemSendConf_Click);
			// 
			// menuItemSendFiles
			// 
			this.menuItemSendFiles.Index = 5;
			this.menuItemSendFiles.Text = "S&end file...";
			this.menuItemSendFiles.Click += new System.EventHandler(this.menuItemSendFiles_Click);
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 6;
			this.menuItem15.Text = "-";
			// 
			// menuItemNewSlaveInMaster
			// 
			this.menuItemNewSlaveInMaster.Index = 7;
			this.menuItemNewSlaveInMaster.Text = "New Slave";
			this.menuItemNewSlaveInMaster.Click += new System.EventHandler(this.menuItemNewSlaveInMaster_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 8;
			this.menuItem2.Text = "-";
			// 
			// menuItemRemoveMaster
			// 
			this.menuItemRemoveMaster.Index = 9;
			this.menuItemRemoveMaster.Text = "Remove";
			this.menuItemRemoveMaster.Click += new System.EventHandler(this.menuItemRemoveMaster_Click);
			// 
			// menuItemRemoveAllNetworksInMaster
			// 
			this.menuItemRemoveAllNetworksInMaster.Index = 10;
			this.menuItemRemoveAllNetworksInMaster.Text = "Remove All Networks";
			this.menuItemRemoveAllNetworksInMaster.Click += new System.EventHandler(this.menuItemRemoveAllNetworksInMaster_Click);
			// 
			// menuItemRemoveAllSlavesInMaster
			// 
			this.menuItemRemoveAllSlavesInMaster.Index = 11;
			this.menuItemRemoveAllSlavesInMaster.Text = "Remove All Slaves";
			this.menuItemRemoveAllSlavesInMaster.Click += new System.EventHandler(this.menuItemRemoveAllSlavesInMaster_Click);
			// 
			// menuItemRenameMaster
			// 
			this.menuItemRenameMaster.Index = 12;
			this.menuItemRenameMaster.Text = "Rename";
			this.menuItemRenameMaster.Click += new System.EventHandler(this.menuItemRenameNode_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 13;
			this.menuItem1.Text = "-";
			// 
			// menuItemMasterUndoCheckout
			// 
			this.menuItemMasterUndoCheckout.Index = 14;
			this.menuItemMasterUndoCheckout.Text = "Undo Check Out";
			this.menuItemMasterUndoCheckout.Click += new System.EventHandler(this.menuItemUndoCheckout_Click);
			// 
			// menuItemNewNetworkInEnvironment
			// 
			this.menuItemNewNetworkInEnvironment.Index = 10;
			this.menuItemNewNetworkInEnvironment.Text = "New Network";
			this.menuItemNewNetworkInEnvironment.Click += new System.EventHandler(this.menuItemNewNetworkInEnvironment_Click);
			// 
			// contextMenuPolicies
			// 
			this.contextMenuPolicies.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemNewPolicy,
																								 this.menuItemPaste,
																								 this.menuItemRemoveAllPolicies});
			this.contextMenuPolicies.Popup += new System.EventHandler(this.contextMenuPolicies_Popup);
			// 
			// menuItemNewPolicy
			// 
			this.menuItemNewPolicy.Index = 0;
			this.menuItemNewPolicy.Text = "New";
			this.menuItemNewPolicy.Click += new System.EventHandler(this.menuItemNewPolicy_Click);
			// 
			// menuItemPaste
			// 
			this.menuItemPaste.Index = 1;
			this.menuItemPaste.Text = "&Paste";
			this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
			// 
			// menuItemRemoveAllPolicies
			// 
			this.menuItemRemoveAllPolicies.Index = 2;
			this.menuItemRemoveAllPolicies.Text = "Remove All";
			this.menuItemRemoveAllPolicies.Click += new System.EventHandler(this.menuItemRemoveAllPolicies_Click);
			// 
			// contextMenuPolicy
			// 
			this.contextMenuPolicy.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.menuItemPolicyCheckOut,
																							   this.menuItemPolicyCheckIn,
																							   this.menuItem8,
																							   this.menuItemPublic,
																							   this.menuItemCopy,
																							   this.menuItemRemovePolicy,
																							   this.menuItemRenamePolicy,
																							   this.menuItem7,
																							   this.menuItemPolicyUndoCheckout});
			this.contextMenuPolicy.Popup += new System.EventHandler(this.contextMenuPolicy_Popup);
			// 
			// menuItemPolicyCheckOut
			// 
			this.menuItemPolicyCheckOut.DefaultItem = true;
			this.menuItemPolicyCheckOut.Index = 0;
			this.menuItemPolicyCheckOut.Text = "Check &Out";
			this.menuItemPolicyCheckOut.Click += new System.EventHandler(this.menuItemCheckOut_Click);
			// 
			// menuItemPolicyCheckIn
			// 
			this.menuItemPolicyCheckIn.Index = 1;
			this.menuItemPolicyCheckIn.Text = "Check &In";
			this.menuItemPolicyCheckIn.Click += new System.EventHandler(this.menuItemCheckIn_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 2;
			this.menuItem8.Text = "-";
			// 
			// menuItemPublic
			// 
			this.menuItemPublic.Index = 3;
			this.menuItemPublic.Text = "&Draft version";
			this.menuItemPublic.Click += new System.EventHandler(this.menuItemPublic_Click);
			// 
			// menuItemCopy
			// 
			this.menuItemCopy.Index = 4;
			this.menuItemCopy.Text = "&Copy";
			this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
			// 
			// menuItemRemovePolicy
			// 
			this.menuItemRemovePolicy.Index = 5;
			this.menuItemRemovePolicy.Text = "&Remove";
			this.menuItemRemovePolicy.Click += new System.EventHandler(this.menuItemRemovePolicy_Click);
			// 
			// menuItemRenamePolicy
			// 
			this.menuItemRenamePolicy.Index = 6;
			this.menuItemRenamePolicy.Text = "Rename";
			this.menuItemRenamePolicy.Click += new System.EventHandler(this.menuItemRenameNode_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 7;
			this.menuItem7.Text = "-";
			// 
			// menuItemPolicyUndoCheckout
			// 
			this.menuItemPolicyUndoCheckout.Index = 8;
			this.menuItemPolicyUndoCheckout.Text = "&Undo Check Out";
			this.menuItemPolicyUndoCheckout.Click += new System.EventHandler(this.menuItemUndoCheckout_Click);
			// 
			// contextMenuNetworks
			// 
			this.contextMenuNetworks.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemNewNetwork,
																								 this.menuItemRemoveAllNetwork});
			this.contextMenuNetworks.Popup += new System.EventHandler(this.contextMenuNetworks_Popup);
			// 
			// menuItemNewNetwork
			// 
			this.menuItemNewNetwork.Index = 0;
			this.menuItemNewNetwork.Text = "New";
			this.menuItemNewNetwork.Click += new System.EventHandler(this.menuItemNewNetwork_Click);
			// 
			// menuItemRemoveAllNetwork
			// 
			this.menuItemRemoveAllNetwork.Index = 1;
			this.menuItemRemoveAllNetwork.Text = "Remove All";
			this.menuItemRemoveAllNetwork.Click += new System.EventHandler(this.menuItemRemoveAllNetwork_Click);
			// 
			// contextMenuSlaves
			// 
			this.contextMenuSlaves.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.menuItemNewSlave,
																							   this.menuItemRemoveAllSlaves});
			this.contextMenuSlaves.Popup += new System.EventHandler(this.contextMenuSlaves_Popup);
			// 
			// menuItemNewSlave
			// 
			this.menuItemNewSlave.Index = 0;
			this.menuItemNewSlave.Text = "New";
			this.menuItemNewSlave.Click += new System.EventHandler(this.menuItemSlave_Click);
			// 
			// menuItemRemoveAllSlaves
			// 
			this.menuItemRemoveAllSlaves.Index = 1;
			this.menuItemRemoveAllSlaves.Text = "Remove All";
			this.menuItemRemoveAllSlaves.Click += new System.EventHandler(this.menuItemRemoveAllSlaves_Click);
			// 
			// contextMenuNetwork
			// 
			this.contextMenuNetwork.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.menuItemNetworkCheckOut,
																								this.menuItemNetworkCheckIn,
																								this.menuItem3,
																								this.menuItemRemoveNetwork,
																								this.menuItemRenameNetwork,
																								this.menuItem10,
																								this.menuItemNetworkUndoCheckout});
			this.contextMenuNetwork.Popup += new System.EventHandler(this.contextMenuNetwork_Popup);
			// 
			// menuItemNetworkCheckOut
			// 
			this.menuItemNetworkCheckOut.DefaultItem = true;
			this.menuItemNetworkCheckOut.Index = 0;
			this.menuItemNetworkCheckOut.Text = "Check Out";
			this.menuItemNetworkCheckOut.Click += new System.EventHandler(this.menuItemCheckOut_Click);
			// 
			// menuItemNetworkCheckIn
			// 
			this.menuItemNetworkCheckIn.Index = 1;
			this.menuItemNetworkCheckIn.Text = "Check In";
			this.menuItemNetworkCheckIn.Click += new System.EventHandler(this.menuItemCheckIn_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// menuItemRemoveNetwork
			// 
			this.menuItemRemoveNetwork.Index = 3;
			this.menuItemRemoveNetwork.Text = "Remove";
			this.menuItemRemoveNetwork.Click += new System.EventHandler(this.menuItemRemoveNetwork_Click);
			// 
			// menuItemRenameNetwork
			// 
			this.menuItemRenameNetwork.Index = 4;
			this.menuItemRenameNetwork.Text = "Rename";
			this.menuItemRenameNetwork.Click += new System.EventHandler(this.menuItemRenameNode_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 5;
			this.menuItem10.Text = "-";
			// 
			// menuItemNetworkUndoCheckout
			// 
			this.menuItemNetworkUndoCheckout.Index = 6;
			this.menuItemNetworkUndoCheckout.Text = "Undo Check Out";
			this.menuItemNetworkUndoCheckout.Click += new System.EventHandler(this.menuItemUndoCheckout_Click);
			// 
			// contextMenuSlave
			// 
			this.contextMenuSlave.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuItemSlaveCheckOut,
																							  this.menuItemSlaveCheckIn,
																							  this.menuItemSlaveSave,
																							  this.menuItem6,
																							  this.menuItemRemoveSlave,
																							  this.menuItemRenameSlave,
																							  this.menuItem9,
																							  this.menuItemSlaveUndoCheckout});
			this.contextMenuSlave.Popup += new System.EventHandler(this.contextMenuSlave_Popup);
			// 
			// menuItemSlaveCheckOut
			// 
			this.menuItemSlaveCheckOut.DefaultItem = true;
			this.menuItemSlaveCheckOut.Index = 0;
			this.menuItemSlaveCheckOut.Text = "Check Out";
			this.menuItemSlaveCheckOut.Click += new System.EventHandler(this.menuItemCheckOut_Click);
			// 
			// menuItemSlaveCheckIn
			// 
			this.menuItemSlaveCheckIn.Index = 1;
			this.menuItemSlaveCheckIn.Text = "Check In";
			this.menuItemSlaveCheckIn.Click += new System.EventHandler(this.menuItemCheckIn_Click);
			// 
			// menuItemSlaveSave
			// 
			this.menuItemSlaveSave.Index = 2;
			this.menuItemSlaveSave.Text = "Export";
			this.menuItemSlaveSave.Click += new System.EventHandler(this.menuItemServerSave_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 3;
			this.menuItem6.Text = "-";
			// 
			// menuItemRemoveSlave
			// 
			this.menuItemRemoveSlave.Index = 4;
			this.menuItemRemoveSlave.Text = "Remove";
			this.menuItemRemoveSlave.Click += new System.EventHandler(this.menuItemRemoveSlave_Click);
			// 
			// menuItemRenameSlave
			// 
			this.menuItemRenameSlave.Index = 5;
			this.menuItemRenameSlave.Text = "Rename";
			this.menuItemRenameSlave.Click += new System.EventHandler(this.menuItemRenameNode_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 6;
			this.menuItem9.Text = "-";
			// 
			// menuItemSlaveUndoCheckout
			// 
			this.menuItemSlaveUndoCheckout.Index = 7;
			this.menuItemSlaveUndoCheckout.Text = "Undo Check Out";
			this.menuItemSlaveUndoCheckout.Click += new System.EventHandler(this.menuItemUndoCheckout_Click);
			// 
			// contextMenuEnvironment
			// 
			this.contextMenuEnvironment.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									this.menuItemEnvironmentCheckOut,
																									this.menuItemEnvironmentCheckIn,
																									this.menuItem4,
																									this.menuItemSendAllConfs,
																									this.menuItemUpdateLicense,
																									this.menuItem5,
																									this.menuItemAdvancedAgentsMode,
																									this.menuItem13,
																									this.menuItemNewPolicyInEnvironment,
																									this.menuItemNewMaster,
																									this.menuItemNewNetworkInEnvironment,
																									this.menuItemSep,
																									this.menuItemRemoveEnvironment,
																									this.menuItemRemoveAllPoliciesInEnvironment,
																									this.menuItemRemoveAllMasters,
																									this.menuItemRenameEnvironment,
																									this.menuItem11,
																									this.menuItemEnvironmentUndoCheckout});
			this.contextMenuEnvironment.Popup += new System.EventHandler(this.contextMenuEnvironment_Popup);
			// 
			// menuItemEnvironmentCheckOut
			// 
			this.menuItemEnvironmentCheckOut.DefaultItem = true;
			this.menuItemEnvironmentCheckOut.Index = 0;
			this.menuItemEnvironmentCheckOut.Text = "Check Out";
			this.menuItemEnvironmentCheckOut.Click += new System.EventHandler(this.menuItemCheckOut_Click);
			// 
			// menuItemEnvironmentCheckIn
			// 
			this.menuItemEnvironmentCheckIn.Index = 1;
			this.menuItemEnvironmentCheckIn.Text = "Check In";
			this.menuItemEnvironmentCheckIn.Click += new System.EventHandler(this.menuItemCheckIn_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "-";
			// 
			// menuItemSendAllConfs
			// 
			this.menuItemSendAllConfs.Index = 3;
			this.menuItemSendAllConfs.Text = "Send Configuration";
			this.menuItemSendAllConfs.Click += new System.EventHandler(this.menuItemSendConf_Click);
			// 
			// menuItemUpdateLicense
			// 
			this.menuItemUpdateLicense.Index = 4;
			this.menuItemUpdateLicense.Text = "Update - License...";
			this.menuItemUpdateLicense.Click += new System.EventHandler(this.menuItemUpdateLicense_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 5;
			this.menuItem5.Text = "-";
			// 
			// menuItemAdvancedAgentsMode
			// 
			this.menuItemAdvancedAgentsMode.Index = 6;
			this.menuItemAdvancedAgentsMode.Text = "Advanced Agents Mode";
			this.menuItemAdvancedAgentsMode.Click += new System.EventHandler(this.menuItemAdvancedAgentsMode_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 7;
			this.menuItem13.Text = "-";
			// 
			// menuItemNewPolicyInEnvironment
			// 
			this.menuItemNewPolicyInEnvironment.Index = 8;
			this.menuItemNewPolicyInEnvironment.Text = "New Policy";
			this.menuItemNewPolicyInEnvironment.Click += new System.EventHandler(this.menuItemNewPolicyInEnvironment_Click);
			// 
			// menuItemNewMaster
			// 
			this.menuItemNewMaster.Index = 9;
			this.menuItemNewMaster.Text = "New Master";
			this.menuItemNewMaster.Click += new System.EventHandler(this.menuItemNewMaster_Click);
			// 
			// menuItemSep
			// 
			this.menuItemSep.Index = 11;
			this.menuItemSep.Text = "-";
			// 
			// menuItemRemoveEnvironment
			// 
			this.menuItemRemoveEnvironment.Index = 12;
			this.menuItemRemoveEnvironment.Text = "Remove";
			this.menuItemRemoveEnvironment.Click += new System.EventHandler(this.menuItemRemoveEnvironment_Click);
			// 
			// menuItemRemoveAllPoliciesInEnvironment
			// 
			this.menuItemRemoveAllPoliciesInEnvironment.Index = 13;
			this.menuItemRemoveAllPoliciesInEnvironment.Text = "Remove All Policies";
			this.menuItemRemoveAllPoliciesInEnvironment.Click += new System.EventHandler(this.menuItemRemoveAllPoliciesInEnvironment_Click);
			// 
			// menuItemRemoveAllMasters
			// 
			this.menuItemRemoveAllMasters.Index = 14;
			this.menuItemRemoveAllMasters.Text = "Remove All Masters";
			this.menuItemRemoveAllMasters.Click += new System.EventHandler(this.menuItemRemoveAllMasters_Click);
			// 
			// menuItemRenameEnvironment
			// 
			this.menuItemRenameEnvironment.Index = 15;
			this.menuItemRenameEnvironment.Text = "Rename";
			this.menuItemRenameEnvironment.Click += new System.EventHandler(this.menuItemRenameNode_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 16;
			this.menuItem11.Text = "-";
			// 
			// menuItemEnvironmentUndoCheckout
			// 
			this.menuItemEnvironmentUndoCheckout.Index = 17;
			this.menuItemEnvironmentUndoCheckout.Text = "Undo Check Out";
			this.menuItemEnvironmentUndoCheckout.Click += new System.EventHandler(this.menuItemUndoCheckout_Click);
			// 
			// contextMenuPool
			// 
			this.contextMenuPool.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.menuItemNewPolicyInPool,
																							 this.menuItemNewEnvironment,
																							 this.menuItem21,
																							 this.menuItemRemoveAllPoliciesInPool,
																							 this.menuItemRemoveAllEnvironments});
			this.contextMenuPool.Popup += new System.EventHandler(this.contextMenuPool_Popup);
			// 
			// menuItemNewPolicyInPool
			// 
			this.menuItemNewPolicyInPool.Index = 0;
			this.menuItemNewPolicyInPool.Text = "New Policy";
			this.menuItemNewPolicyInPool.Click += new System.EventHandler(this.menuItemNewPolicyInPool_Click);
			// 
			// menuItemNewEnvironment
			// 
			this.menuItemNewEnvironment.Index = 1;
			this.menuItemNewEnvironment.Text = "New Environment";
			this.menuItemNewEnvironment.Click += new System.EventHandler(this.menuItemEnvironment_Click);
			// 
			// menuItem21
			// 
			this.menuItem21.Index = 2;
			this.menuItem21.Text = "-";
			// 
			// menuItemRemoveAllPoliciesInPool
			// 
			this.menuItemRemoveAllPoliciesInPool.Index = 3;
			this.menuItemRemoveAllPoliciesInPool.Text = "Remove All Policies";
			this.menuItemRemoveAllPoliciesInPool.Click += new System.EventHandler(this.menuItemRemoveAllPoliciesInPool_Click);
			// 
			// menuItemRemoveAllEnvironments
			// 
			this.menuItemRemoveAllEnvironments.Index = 4;
			this.menuItemRemoveAllEnvironments.Text = "Remove All Environments";
			this.menuItemRemoveAllEnvironments.Click += new System.EventHandler(this.menuItemRemoveAllEnvironments_Click);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Moccasin;
			this.panel1.BackgroundGradientColor1 = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(255)), ((System.Byte)(250)));
			this.panel1.BackgroundGradientColor2 = System.Drawing.Color.Bisque;
			this.panel1.BackgroundGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.panel1.Border = false;
			this.panel1.Controls.Add(this.textBoxNbSent);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.textBoxVersion);
			this.panel1.Controls.Add(this.textBoxOwner);
			this.panel1.Controls.Add(this.textBoxCreated);
			this.panel1.Controls.Add(this.textBoxUpdated);
			this.panel1.Controls.Add(this.textBoxSent);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.label6);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 142);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(272, 122);
			this.panel1.TabIndex = 1;
			// 
			// textBoxNbSent
			// 
			this.textBoxNbSent.AutoSize = true;
			this.textBoxNbSent.BackColor = System.Drawing.Color.Transparent;
			this.textBoxNbSent.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75f);
			this.textBoxNbSent.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.textBoxNbSent.Location = new System.Drawing.Point(125, 102);
			this.textBoxNbSent.Name = "textBoxNbSent";
			this.textBoxNbSent.Size = new System.Drawing.Size(43, 13);
			this.textBoxNbSent.TabIndex = 6;
			this.textBoxNbSent.Text = "NbSent";
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75f);
			this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label4.Location = new System.Drawing.Point(5, 59);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(114, 18);
			this.label4.TabIndex = 3;
			this.label4.Text = "Owner:";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75f);
			this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label3.Location = new System.Drawing.Point(5, 40);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(114, 18);
			this.label3.TabIndex = 2;
			this.label3.Text = "Version:";
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75f);
			this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label2.Location = new System.Drawing.Point(5, 21);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(114, 18);
			this.label2.TabIndex = 1;
			this.label2.Text = "Updated On:";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75f);
			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(5, 2);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(114, 18);
			this.label1.TabIndex = 0;
			this.label1.Text = "Created On:";
			// 
			// textBoxVersion
			// 
			this.textBoxVersion.AutoSize = true;
			this.textBoxVersion.BackColor = System.Drawing.Color.Transparent;
			this.textBoxVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75f);
			this.textBoxVersion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.textBoxVersion.Location = new System.Drawing.Point(125, 40);
			this.textBoxVersion.Name = "textBoxVersion";
			this.textBoxVersion.Size = new System.Drawing.Size(42, 13);
			this.textBoxVersion.TabIndex = 6;
			this.textBoxVersion.Text = "Version";
			// 
			// textBoxOwner
			// 
			this.textBoxOwner.AutoSize = true;
			this.textBoxOwner.BackColor = System.Drawing.Color.Transparent;
			this.textBoxOwner.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75f);
			this.textBoxOwner.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.textBoxOwner.Location = new System.Drawing.Point(125, 59);
			this.textBoxOwner.Name = "textBoxOwner";
			this.textBoxOwner.Size = new System.Drawing.Size(38, 13);
			this.textBoxOwner.TabIndex = 6;
			this.textBoxOwner.Text = "Owner";
			// 
			// textBoxCreated
			// 
			this.textBoxCreated.AutoSize = true;
			this.textBoxCreated.BackColor = System.Drawing.Color.Transparent;
			this.textBoxCreated.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75f);
			this.textBoxCreated.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.textBoxCreated.Location = new System.Drawing.Point(125, 2);
			this.textBoxCreated.Name = "textBoxCreated";
			this.textBoxCreated.Size = new System.Drawing.Size(44, 13);
			this.textBoxCreated.TabIndex = 5;
			this.textBoxCreated.Text = "Created";
			// 
			// textBoxUpdated
			// 
			this.textBoxUpdated.AutoSize = true;
			this.textBoxUpdated.BackColor = System.Drawing.Color.Transparent;
			this.textBoxUpdated.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75f);
			this.textBoxUpdated.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.textBoxUpdated.Location = new System.Drawing.Point(125, 21);
			this.textBoxUpdated.Name = "textBoxUpdated";
			this.textBoxUpdated.Size = new System.Drawing.Size(48, 13);
			this.textBoxUpdated.TabIndex = 6;
			this.textBoxUpdated.Text = "Updated";
			// 
			// textBoxSent
			// 
			this.textBoxSent.AutoSize = true;
			this.textBoxSent.BackColor = System.Drawing.Color.Transparent;
			this.textBoxSent.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75f);
			this.textBoxSent.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.textBoxSent.Location = new System.Drawing.Point(125, 84);
			this.textBoxSent.Name = "textBoxSent";
			this.textBoxSent.Size = new System.Drawing.Size(29, 13);
			this.textBoxSent.TabIndex = 6;
			this.textBoxSent.Text = "Sent";
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75f);
			this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label5.Location = new System.Drawing.Point(5, 102);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(114, 18);
			this.label5.TabIndex = 3;
			this.label5.Text = "NbConfs Sent:";
			// 
			// label6
			// 
			this.label6.BackColor = System.Drawing.Color.Transparent;
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75f);
			this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label6.Location = new System.Drawing.Point(5, 84);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(114, 18);
			this.label6.TabIndex = 2;
			this.label6.Text = "Conf Sent On:";
			// 
			// splitterPanel1
			// 
			this.splitterPanel1.CommandControl = this.treeView1;
			this.splitterPanel1.Controls.Add(this.treeView1);
			this.splitterPanel1.Controls.Add(this.panel1);
			this.splitterPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitterPanel1.DockDirection = System.Windows.Forms.DockStyle.Bottom;
			this.splitterPanel1.Location = new System.Drawing.Point(0, 0);
			this.splitterPanel1.MainControl = this.panel1;
			this.splitterPanel1.Name = "splitterPanel1";
			this.splitterPanel1.Size = new System.Drawing.Size(272, 264);
			this.splitterPanel1.SplitterSize = 6;
			this.splitterPanel1.TabIndex = 3;
			// 
			// EnvironmentManagerCommandPanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.splitterPanel1);
			this.Description = "Environment Manager";
			this.ImageIndex = 8;
			this.LoadingRank = 0;
			this.Name = "EnvironmentManagerCommandPanel";
			this.Size = new System.Drawing.Size(272, 264);
			this.Load += new System.EventHandler(this.EnvironmentManagerCommandPanel_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.splitterPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	
	}
}
