/*
 * Shows and edits the identifier list held by an skNetwork's WanWiviserConfiguration, one list
 * line per identifier. Assigning Object rebuilds the list through ShowNetwork and enables or locks
 * editing by database state. The toolbar, the context menu and the Delete key then change the
 * identifier collection directly. Adding appends a single line, while remove, import and the
 * monitoring dialog change the collection and rebuild the whole list. Import reads a text file
 * whose first line picks the host type and adds each new, distinct host as its own identifier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Net;

using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins.AgentPanels
{
    public sealed class IdentifierPanel : skEntityPanel
    {
        /// <summary>
        /// First-line headers an import file may start with, matched case-insensitively after
        /// trimming; in order they select the Name, IP and LDAP host types.
        /// </summary>
        private const string HEAD_HOST = "#hostname";
        private const string HEAD_IPV4 = "#ipv4";
        private const string HEAD_AD = "#adname";

        public override object Object
        {
            get
            {
                return base._Object;
            }
            set
            {
				// Stored first, because ShowNetwork and the click handlers read the value back
				// through Object or _Object.
				base._Object = value;

				// A value that is not a network with a configuration and an identifier collection
				// makes ShowNetwork return early, so the list keeps its previous lines.
				ShowNetwork(value as skNetwork);
				if (value is DalsavioObject)
				{

					skEntity entity = value as skEntity;
					// Only entities outside the Workspace state are locked. A DalsavioObject that
					// is not an skEntity leaves editing enabled, and a value that is not a
					// DalsavioObject leaves the current state as it was. A locked list also makes
					// the Delete key handler do nothing.
					if (entity != null && entity.DBState != skEntity.eDBState.Workspace)
					{
						this.toolBarEx1.Enabled = false;
						this.propertyListView1.Locked = true;
					}
					else
					{
						this.toolBarEx1.Enabled = true;
						this.propertyListView1.Locked = false;
					}
				}
			}
        }

        public IdentifierPanel()
        {
            InitializeComponent();

			// Runs after InitializeComponent so the localized texts replace the designer's
			// placeholder texts instead of being overwritten by them.
			DalsavioLoadComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
			this.listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExID = new DalsaVio._Controls.ListViewColumnEx();
			this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
			this.contextMenuImport = new System.Windows.Forms.ContextMenu();
			this.menuItemAdd = new System.Windows.Forms.MenuItem();
			this.menuItemImportFromServer = new System.Windows.Forms.MenuItem();
			this.menuItemImport = new System.Windows.Forms.MenuItem();
			this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
			this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonFillUp = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonUP = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonDown = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonFillDown = new DalsaVio._Controls.ToolBarExButton();
			this.splitterPanel1 = new DalsaVio._Controls.SplitterPanel();
			this.propertyListView1 = new DalsaVio._Controls.PropertyListView();
			this.panel1 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewColumnExName
			// 
			this.listViewColumnExName.Bounds = new System.Drawing.Rectangle(0, 0, 200, 559);
			this.listViewColumnExName.ImageIndex = 204;
			this.listViewColumnExName.Text = "Name";
			// 
			// listViewColumnExID
			// 
			this.listViewColumnExID.Bounds = new System.Drawing.Rectangle(200, 0, 200, 559);
			this.listViewColumnExID.ImageIndex = 195;
			this.listViewColumnExID.Text = "Identifier";
			// 
			// toolBarExButtonAdd
			// 
			this.toolBarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 0, 17, 19);
			this.toolBarExButtonAdd.ContextMenu = this.contextMenuImport;
			this.toolBarExButtonAdd.ImageIndex = 21;
			this.toolBarExButtonAdd.Parent = this.toolBarEx1;
			this.toolBarExButtonAdd.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
			// 
			// contextMenuImport
			// 
			this.contextMenuImport.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAdd,
            this.menuItemImportFromServer,
            this.menuItemImport});
			// 
			// menuItemAdd
			// 
			this.menuItemAdd.Index = 0;
			this.menuItemAdd.Text = "__add__";
			this.menuItemAdd.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
			// 
			// menuItemImportFromServer
			// 
			this.menuItemImportFromServer.Index = 1;
			this.menuItemImportFromServer.Text = "__import__";
			this.menuItemImportFromServer.Click += new System.EventHandler(this.toolBarExButtonAddMonitoring_Click);
			// 
			// menuItemImport
			// 
			this.menuItemImport.Index = 2;
			this.menuItemImport.Text = "__import__";
			this.menuItemImport.Click += new System.EventHandler(this.menuItemImport_Click);
			// 
			// toolBarEx1
			// 
			this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonAdd,
            this.toolBarExButtonRemove,
            this.toolBarExButtonFillUp,
            this.toolBarExButtonUP,
            this.toolBarExButtonDown,
            this.toolBarExButtonFillDown});
			this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolBarEx1.ImageList = staticImageList1;
			this.toolBarEx1.Location = new System.Drawing.Point(0, 3);
			this.toolBarEx1.Name = "toolBarEx1";
			this.toolBarEx1.Size = new System.Drawing.Size(773, 20);
			this.toolBarEx1.TabIndex = 5;
			// 
			// toolBarExButtonRemove
			// 
			this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(28, 0, 17, 19);
			this.toolBarExButtonRemove.ImageIndex = 22;
			this.toolBarExButtonRemove.Parent = this.toolBarEx1;
			this.toolBarExButtonRemove.Click += new System.EventHandler(this.toolBarExButtonRemove_Click);
			// 
			// toolBarExButtonFillUp
			// 
			this.toolBarExButtonFillUp.Bounds = new System.Drawing.Rectangle(47, 0, 17, 19);
			this.toolBarExButtonFillUp.ImageIndex = 220;
			this.toolBarExButtonFillUp.Parent = this.toolBarEx1;
			this.toolBarExButtonFillUp.Click += new System.EventHandler(this.toolBarExButtonFillUp_Click);
			// 
			// toolBarExButtonUP
			// 
			this.toolBarExButtonUP.Bounds = new System.Drawing.Rectangle(66, 0, 17, 19);
			this.toolBarExButtonUP.ImageIndex = 25;
			this.toolBarExButtonUP.Parent = this.toolBarEx1;
			this.toolBarExButtonUP.Click += new System.EventHandler(this.toolBarExButtonUP_Click);
			// 
			// toolBarExButtonDown
			// 
			this.toolBarExButtonDown.Bounds = new System.Drawing.Rectangle(85, 0, 17, 19);
			this.toolBarExButtonDown.ImageIndex = 26;
			this.toolBarExButtonDown.Parent = this.toolBarEx1;
			this.toolBarExButtonDown.Click += new System.EventHandler(this.toolBarExButtonDown_Click);
			// 
			// toolBarExButtonFillDown
			// 
			this.toolBarExButtonFillDown.Bounds = new System.Drawing.Rectangle(104, 0, 17, 19);
			this.toolBarExButtonFillDown.ImageIndex = 221;
			this.toolBarExButtonFillDown.Parent = this.toolBarEx1;
			this.toolBarExButtonFillDown.Click += new System.EventHandler(this.toolBarExButtonFillDown_Click);
			// 
			// splitterPanel1
			// 
			this.splitterPanel1.CommandControl = null;
			this.splitterPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitterPanel1.Location = new System.Drawing.Point(0, 0);
			this.splitterPanel1.Name = "splitterPanel1";
			this.splitterPanel1.Size = new System.Drawing.Size(773, 585);
			this.splitterPanel1.SplitterSize = 3;
			this.splitterPanel1.TabIndex = 3;
			// 
			// propertyListView1
			// 
			this.propertyListView1.AutoScroll = true;
			this.propertyListView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExName,
            this.listViewColumnExID});
			this.propertyListView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyListView1.ImageList = staticImageList1;
			this.propertyListView1.Location = new System.Drawing.Point(0, 26);
			this.propertyListView1.Name = "propertyListView1";
			this.propertyListView1.Size = new System.Drawing.Size(773, 559);
			this.propertyListView1.TabIndex = 4;
			this.propertyListView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.propertyListView1_KeyDown);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.toolBarEx1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.panel1.Size = new System.Drawing.Size(773, 26);
			this.panel1.TabIndex = 6;
			// 
			// IdentifierPanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.propertyListView1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.splitterPanel1);
			this.Name = "IdentifierPanel";
			this.Size = new System.Drawing.Size(773, 585);
			((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

        }
		#endregion

		private ListViewColumnEx listViewColumnExName;
		private ListViewColumnEx listViewColumnExID;
		private ToolBarExButton toolBarExButtonAdd;
		private ToolBarExButton toolBarExButtonRemove;
		private ToolBarExButton toolBarExButtonUP;
		private ToolBarExButton toolBarExButtonDown;
        private ToolBarExButton toolBarExButtonFillUp;
        private ToolBarExButton toolBarExButtonFillDown;
		private ContextMenu contextMenuImport;
		private MenuItem menuItemAdd;
		private MenuItem menuItemImportFromServer;
		private MenuItem menuItemImport;
		private ToolBarEx toolBarEx1;
		private DalsaVio._Controls.SplitterPanel splitterPanel1;
		private Panel panel1;
        private PropertyListView propertyListView1;
        /// <summary>
        /// Created by a field initializer, which runs before the constructor body, so it already
        /// exists when InitializeComponent gives it to the toolbar and the list view.
        /// </summary>
        private StaticImageList staticImageList1 = new StaticImageList();
		

		private void DalsavioLoadComponent()
		{
			this.listViewColumnExName.Text = Messages.GetString("__g_column_name__");
			this.listViewColumnExID.Text = Messages.GetString("__g_column_identifiant__");

			this.menuItemAdd.Text = Messages.GetString("__g_m_add__");
			this.menuItemImport.Text = Messages.GetString("__g_m_import__");
			this.menuItemImportFromServer.Text = Messages.GetString("__g_m_addfromserver__");
		}

		/// <summary>
		/// Adds one two-column line for the identifier to the list. Exceptions are shown through
		/// the logger rather than thrown, so one failing identifier does not stop the loop in
		/// ShowNetwork.
		/// </summary>
		void AddLine(NetworkIdentifier id)
		{
			try
			{
				ListViewLineEx line = new ListViewLineEx(2, this.propertyListView1.Lines,id);
				line.Items.Add(new ListViewItemEx("Name", DalsaVio._Controls.eItemInfo.None));
				line.Items.Add(new ListViewItemEx("IPAddress", DalsaVio._Controls.eItemInfo.None));
			}
			catch (System.Exception e)
			{
				Logger.Instance.ShowException(e);
			}
		}

		private void ShowNetwork(skNetwork network)
		{
			try
			{
				// Leaves the list untouched when there is nothing to show, so callers can pass the
				// result of an "as" cast without checking it.
				if (network == null || network.WanWiviserConfiguration == null || network.WanWiviserConfiguration.Identifier == null)
					return;
				// The selection is cleared together with the lines, so the rebuild starts with no
				// selected lines; remove, import and the monitoring dialog all rely on this full
				// rebuild.
				this.propertyListView1.Lines.Clear();
				this.propertyListView1.SelectedLines.Clear();
				this.propertyListView1.BeginInit();

				foreach (NetworkIdentifier id in network.WanWiviserConfiguration.Identifier)
				{
					this.AddLine(id);
				}

				this.propertyListView1.EndRefresh();
			}
			catch (System.Exception e)
			{
				Logger.Instance.ShowException(e);
			}
		}

		private void toolBarExButtonAdd_Click(object sender, EventArgs e)
		{
			try
			{
				// Adding needs a network. The new identifier is appended only after the editor
				// returns OK, so a cancelled dialog leaves the collection unchanged.
				skNetwork network = this.Object as skNetwork;
				if (network == null)
					return;

				NetworkIdentifier id = new NetworkIdentifier();
				
				// The editor is given the new identifier's address list to fill in, with the IP
				// and LDAP address types as the second argument and LDAP alone as the third.
				using (HostCollectionEditor collectionEdit = new HostCollectionEditor(
					id.IPAddress,
					eAddressType.IP | eAddressType.LDAP,
					eAddressType.LDAP))
				{
					collectionEdit.strIPAddress = Messages.GetString("IP Address:");
					if (collectionEdit.ShowDialog(this) != DialogResult.OK)
					{
						return;
					}
				}
				// The identifier goes into both the collection and the list without a rebuild, so
				// existing lines and the selection stay as they are.
				network.WanWiviserConfiguration.Identifier.Add(id);
				this.propertyListView1.BeginInit();
				this.AddLine(id);
				this.propertyListView1.EndRefresh();
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void toolBarExButtonRemove_Click(object sender, EventArgs e)
		{
			try
			{
				skNetwork network = this.Object as skNetwork;
				if (network == null)
					return;

				// Nothing happens when no line is selected or when the user answers No.
				ListViewLineCollectionEx lst = this.propertyListView1.SelectedLines;
				if (lst.Count <= 0)
					return;
				if (MessageBoxes.ShowQuestionYesNo(this, "Remove selected item(s) ?") == DialogResult.No)
					return;
				// Each selected line's Tag is read as the identifier to remove from the
				// collection. The list is then rebuilt from the collection instead of deleting
				// lines one by one.
				foreach (ListViewLineEx line in lst)
				{
					NetworkIdentifier id = line.Tag as NetworkIdentifier;
					network.WanWiviserConfiguration.Identifier.Remove(id);
				}
				this.ShowNetwork(network);
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void propertyListView1_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Delete is ignored while the list is locked, as the toolbar is then disabled too.
				// Otherwise it reuses the remove handler, which does not read its sender or event
				// arguments.
				if (this.propertyListView1.Locked)
					return;
				if (e.KeyData == Keys.Delete)
				{
					this.toolBarExButtonRemove_Click(null, null);
				}
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void toolBarExButtonAddMonitoring_Click(object sender, EventArgs e)
		{
			try
			{
                skNetwork network = this.Object as skNetwork;
                if (network == null)
                    return;
                // The dialog receives the network's identifier collection itself. Any result other
                // than Cancel rebuilds the list, so it shows whatever the collection now holds.
                using (FromMonitoring dlg = new FromMonitoring(network.WanWiviserConfiguration.Identifier))
                {
                    if (dlg.ShowDialog(this) == DialogResult.Cancel)
                        return;
                }
				this.ShowNetwork(network);
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

        private void toolBarExButtonUP_Click(object sender, EventArgs e)
		{
			try
			{
				skNetwork network = this._Object as DalsaVio.VelraBex._Types.skNetwork;
				// Returns quietly unless the network, its configuration and its identifier
				// collection all exist; the move itself is done by the list view's MoveUp on that
				// collection.
				if (network == null || network.WanWiviserConfiguration == null || network.WanWiviserConfiguration.Identifier == null)
					return;
				DalsaVioCollectionBase skl = network.WanWiviserConfiguration.Identifier;
				this.propertyListView1.MoveUp(skl);
				
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void toolBarExButtonDown_Click(object sender, EventArgs e)
		{
			try
			{
				skNetwork network = this._Object as skNetwork;
				// The same guard as for moving up; the list view's MoveDown works on the
				// identifier collection.
				if (network == null || network.WanWiviserConfiguration == null || network.WanWiviserConfiguration.Identifier == null)
					return;
				DalsaVioCollectionBase skl = network.WanWiviserConfiguration.Identifier;
				this.propertyListView1.MoveDown(skl);

			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

        private void toolBarExButtonFillUp_Click(object sender, EventArgs e)
        {
            try
            {
                skNetwork network = this._Object as skNetwork;
                // The same guard; the list view's FillUp is given the identifier collection.
                if (network == null || network.WanWiviserConfiguration == null || network.WanWiviserConfiguration.Identifier == null)
                    return;
                DalsaVioCollectionBase skl = network.WanWiviserConfiguration.Identifier;
                this.propertyListView1.FillUp(skl);

            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        private void toolBarExButtonFillDown_Click(object sender, EventArgs e)
        {
            try
            {
                skNetwork network = this._Object as skNetwork;
                // The same guard; the list view's FillDown is given the identifier collection.
                if (network == null || network.WanWiviserConfiguration == null || network.WanWiviserConfiguration.Identifier == null)
                    return;
                DalsaVioCollectionBase skl = network.WanWiviserConfiguration.Identifier;
                this.propertyListView1.FillDown(skl);

            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
		/// <summary>
		/// Expects the reader to sit just after the header line, and reports at the end how many
		/// hosts were added.
		/// </summary>
		private void ImportList(StreamReader reader, eHostType ht)
		{
			// lst starts with every existing host string of type ht, compared case-insensitively,
			// so file lines that repeat a current entry or an earlier file line are both skipped.
			List<string> lst = new List<string>();
			skNetwork network = this.Object as skNetwork;
			if (network == null)
				return;

			// store items
			foreach (NetworkIdentifier id in network.WanWiviserConfiguration.Identifier)
			{
				if (id == null)
					continue;
				foreach (Host h in id.IPAddress)
				{
					if (h == null || h.Type != ht)
						continue;
					string txt = h.strHost;
					if (!lst.Exists(it2 => it2.Equals(txt, StringComparison.InvariantCultureIgnoreCase)))
						lst.Add(txt);
				}
			}

			// Remembers how many hosts existed before reading, so the final message counts only
			// the added ones.
			int count = lst.Count;

			string line = string.Empty;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				if (string.IsNullOrEmpty(line))
					continue;
				if (line.StartsWith("#"))	// commentaire
					continue;
				// The line is already trimmed, so a space found past index 0 is an inner space,
				// and the line is skipped as not a single host.
				if (line.IndexOf(" ", StringComparison.InvariantCultureIgnoreCase) > 0)
					continue;
				// IP imports keep only lines that IPAddress.TryParse accepts; Name and LDAP
				// imports take any single token.
				if (ht == eHostType.IP)
				{
					IPAddress ip;
					try
					{
						if (!IPAddress.TryParse(line, out ip))
							continue;
					}
					catch (System.Exception)
					{
						continue;
					}
				}
				if (lst.Exists(it2 => it2.Equals(line, StringComparison.InvariantCultureIgnoreCase)))
					continue;
				lst.Add(line);

				// Each accepted host becomes its own identifier holding only that host; Clear
				// empties whatever address list a new identifier starts with.
				NetworkIdentifier id = new NetworkIdentifier();
				Host host = new Host(line); ;
				host.Type = ht;
				id.IPAddress.Clear();
				id.IPAddress.Add(host);
				network.WanWiviserConfiguration.Identifier.Add(id);
			}
			this.ShowNetwork(network);
			// Example: with existing hosts "a" and "b", the file lines "A", "c", "c d", "# x" and
			// "c" add only "c", and the message reports 1.
			Logger.Instance.LogUserMessage(string.Format("{0}: {1}", Messages.GetString("data import completed"), lst.Count - count), eMessageSeverity.information);
		}

		private void menuItemImport_Click(object sender, EventArgs e)
		{
			try
			{
				using (OpenFileDialog ofdlg = new OpenFileDialog())
				{
					// Offers .sg files or all files.
					ofdlg.Filter = "sg files (*.sg)|*.sg|*.*|*.*";
					if (ofdlg.ShowDialog(this) == DialogResult.OK)
					{
						using (StreamReader reader = new StreamReader(ofdlg.FileName, Encoding.UTF8))
						{
							// Only the first line decides the host type. An empty first line, or
							// one that matches none of the three headers, imports nothing and
							// shows no message.
							string line = reader.ReadLine();
							if (string.IsNullOrEmpty(line))
								return;
							line = line.Trim();
							if (HEAD_HOST.Equals(line, StringComparison.InvariantCultureIgnoreCase))
								this.ImportList(reader, eHostType.Name);
							else if (HEAD_IPV4.Equals(line, StringComparison.InvariantCultureIgnoreCase))
								this.ImportList(reader, eHostType.IP);
							else if (HEAD_AD.Equals(line, StringComparison.InvariantCultureIgnoreCase))
								this.ImportList(reader, eHostType.LDAP);
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
	}
}
