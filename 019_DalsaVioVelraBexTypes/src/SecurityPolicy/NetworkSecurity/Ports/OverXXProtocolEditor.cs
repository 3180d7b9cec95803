/*
 * Lists the protocols known for either Ethernet or IP, lets the user narrow the list with a search
 * box, and writes the chosen protocol back into the caller's PortsCollection. The constructor
 * stores the target collection and the protocol kind. The form's Load event then fills the list
 * through LoadProtocols, and each change to the search text rebuilds the list using that text as a
 * filter. OK, Enter or a double-click empties the collection, adds one Port copied from the
 * selected line and closes with DialogResult.OK. Cancel or Escape closes without touching the
 * collection.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports {
	using System;
	using DalsaVio._Controls;
	using DalsaVio._Localization;
	using DalsaVio._Resources;
	using System.Windows.Forms;
	using DalsaVio._Utils;
	using System.Collections;
	using System.Collections.Generic;
	using System.Text;
    using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents;
	using NetworkFirewallRuleMembers = DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.NetworkFirewallRuleMembers;

	/// <summary>
	/// Port Editor Form
	/// </summary>
	public class OverXXProtocolEditor : SkyForm {
		/// <summary>
		/// Caller's collection, changed in place when OK is chosen; it is the editor's only output.
		/// </summary>
		private PortsCollection _protocol;
        /// <summary>
        /// Chooses which protocol table LoadProtocols reads and which kind each listed
        /// OverXXProtocol is built with.
        /// </summary>
        private EFirewallProtocol _firewallProtocol;

		#region constructeur

		public OverXXProtocolEditor(PortsCollection protocol, EFirewallProtocol firewallProtocol) {
			InitializeComponent();
			_protocol = protocol;
            _firewallProtocol = firewallProtocol;
			// The protocol column stays hidden, so only name and description are shown.
			listViewColumnExProtocol.Invisible = true;
		}
        
		/// <summary>
		/// Runs after InitializeComponent and replaces the designer's literal captions with
		/// localized strings; the OK button keeps its designer text.
		/// </summary>
		protected override void DalsavioLoadComponent(object sender, EventArgs e) {
			base.DalsavioLoadComponent(sender, e);
			this.listViewColumnExName.Text = Messages.GetString("__g_column_name__");
			this.listViewColumnExProtocol.Text = Messages.GetString("__g_column_protocol__");
            this.listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");
			this.groupBox1.Label = Messages.GetString("__g_groupbox_protocoleditor__");

			this.buttonExCancel.Text = Messages.GetString("__g_button_cancel__");
		}
        #endregion

        #region "Load"
        private void LoadProtocols() {
			LoadProtocols("");
		}
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LoadProtocols(string filter) {

		    Hashtable protocols = null;
            try {
                // Any protocol kind other than these two leaves the table null, so the method
                // returns below before the existing lines are cleared.
                if (_firewallProtocol == EFirewallProtocol.OverEthernet) {
                    protocols = NetworkFirewallRuleMembers.NetworkService.OverEthernetList;
                    listViewColumnExDescription.Visible = false;
                    // Invisible is kept as the opposite of Visible so the two column flags agree:
                    // the description column is hidden for Ethernet and shown for IP.
                    listViewColumnExDescription.Invisible = !listViewColumnExDescription.Visible;
                }
                else if (_firewallProtocol == EFirewallProtocol.OverIP) {
                    protocols = NetworkFirewallRuleMembers.NetworkService.OverIPList;
                    listViewColumnExDescription.Visible = true;
                    listViewColumnExDescription.Invisible = !listViewColumnExDescription.Visible;
                }
			    listViewEx1.RefreshList();

			    if (protocols == null) return;

			    ArrayList keys = new ArrayList();
			    foreach (DictionaryEntry en in protocols) {
				    // Keys must be boxed ushort; any other key type throws InvalidCastException,
				    // which the catch below reports through Logger.
				    keys.Add((ushort)en.Key);
			    }

			    // Sorts in numeric order, for example keys 2048, 6, 17 are listed as 6, 17, 2048.
			    keys.Sort();

			    // Lines and selection are cleared before refilling, so each filter change rebuilds
			    // the list from scratch instead of appending to it.
			    listViewEx1.Lines.Clear();
			    listViewEx1.SelectedLines.Clear();
			    listViewEx1.BeginInit();

			    foreach (ushort key in keys) {
                    DisplayProtocol(new OverXXProtocol(key, _firewallProtocol), filter);
			    }

			    listViewEx1.RefreshList();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }

        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        private void DisplayProtocol(OverXXProtocol protocol, string filter) {
			// A protocol is skipped only when the filter appears in neither its name nor its
			// description, compared in lower case. An empty filter matches at index 0, so every
			// protocol is shown; filter "TC" matches a name "tcp".
			if ((protocol.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture).IndexOf(filter.ToLower(System.Globalization.CultureInfo.InvariantCulture), StringComparison.Ordinal) < 0) &&
				(protocol.Description.ToLower(System.Globalization.CultureInfo.InvariantCulture).IndexOf(filter.ToLower(System.Globalization.CultureInfo.InvariantCulture), StringComparison.Ordinal) < 0)) return;

		    // The protocol passed here is what AddProtocol later reads back from the selected
		    // line's Tag.
		    ListViewLineEx ligneEx = new ListViewLineEx(11, listViewEx1.Lines, protocol);

            // One item per column, in the column order Protocol, Name, Description.
            ligneEx.Items.Add(new ListViewItemEx("Svalue"));
            ligneEx.Items.Add(new ListViewItemEx("Name"));
            ligneEx.Items.Add(new ListViewItemEx("Description"));
        }
        #endregion

        #region Actions

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AddProtocol() {
            try {
                // With nothing selected nothing is added, but the replace handler has already
                // cleared the collection, so it ends up empty.
                if (listViewEx1.SelectedLines == null) return;
                if (listViewEx1.SelectedLines.Count <= 0) return;

                // A Tag that is not an OverXXProtocol gives null here, and the next line then
                // throws; the catch reports it.
                OverXXProtocol protocol = listViewEx1.SelectedLines[0].Tag as OverXXProtocol;

                // When Lvalue equals Hvalue the Port constructor stores a single port instead of a
                // range.
                Port port = new Port(protocol.Lvalue, protocol.Hvalue);
                port.SName = protocol.Name;
                port.SDescription = protocol.Description;
                _protocol.Add(port);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }

        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ButtonExReplace_Click(object sender, EventArgs e) {
			// The result is set to OK before any work, so the form closes with OK even if clearing
			// or adding fails and is logged.
			DialogResult=DialogResult.OK;
            try
            {
                // Clearing first means the collection holds at most one port afterwards, replacing
                // whatever it held before.
                _protocol.Clear();
                AddProtocol();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            Close();
		}


		private void ButtonExCancel_Click(object sender, EventArgs e) {
			DialogResult=DialogResult.Cancel;

			Close();
		}

		private void ListViewEx1_DoubleClick(object sender, EventArgs e) {
			// Double-clicking a line acts exactly like pressing OK; the handler ignores both
			// arguments, so null is passed.
			ButtonExReplace_Click(null, null);
		}

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ListViewEx1_Load(object sender, EventArgs e) {
            try
            {
                LoadProtocols();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void TextBox1_TextChanged(object sender, EventArgs e) {
            try
            {
                // Every keystroke reloads and filters the whole table again.
                LoadProtocols(this.textBox1.Text);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OverXXProtocolEditor_Activated(object sender, EventArgs e) {
            try
            {
                // Putting focus in the search box on activation lets typing start filtering at
                // once.
                Focus();
                textBox1.Focus();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        #endregion

        #region "Windows Form Code"

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.GroupBox.set_Label(System.String)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.ListViewColumnEx.set_Text(System.String)")]
        private void InitializeComponent() 
        {
			this.panelButtons = new System.Windows.Forms.Panel();
			this.buttonExOK = new DalsaVio._Controls.ButtonEx();
			this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
			this.panelMain = new System.Windows.Forms.Panel();
			this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
			this.groupBox1 = new DalsaVio._Controls.GroupBox();
			this.panelGroupBox = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.listViewEx1 = new DalsaVio._Controls.ListViewEx();
			this.listViewColumnExProtocol = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
			this.panelButtons.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.groupBoxContainer1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panelGroupBox.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listViewEx1)).BeginInit();
			this.SuspendLayout();
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonExOK);
			this.panelButtons.Controls.Add(this.buttonExCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Location = new System.Drawing.Point(0, 348);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(586, 39);
			this.panelButtons.TabIndex = 0;
			// 
			// buttonExOK
			// 
			this.buttonExOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExOK.Location = new System.Drawing.Point(393, 0);
			this.buttonExOK.Name = "buttonExOK";
			this.buttonExOK.Size = new System.Drawing.Size(87, 27);
			this.buttonExOK.TabIndex = 1;
			this.buttonExOK.Text = "&OK";
			this.buttonExOK.UseVisualStyleBackColor = true;
			this.buttonExOK.Click += new System.EventHandler(this.ButtonExReplace_Click);
			// 
			// buttonExCancel
			// 
			this.buttonExCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonExCancel.Location = new System.Drawing.Point(486, 0);
			this.buttonExCancel.Name = "buttonExCancel";
			this.buttonExCancel.Size = new System.Drawing.Size(85, 27);
			this.buttonExCancel.TabIndex = 0;
			this.buttonExCancel.Text = "&Cancel";
			this.buttonExCancel.UseVisualStyleBackColor = true;
			this.buttonExCancel.Click += new System.EventHandler(this.ButtonExCancel_Click);
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.groupBoxContainer1);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(586, 348);
			this.panelMain.TabIndex = 1;
			// 
			// groupBoxContainer1
			// 
			this.groupBoxContainer1.Controls.Add(this.groupBox1);
			this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1});
			this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
			this.groupBoxContainer1.Name = "groupBoxContainer1";
			this.groupBoxContainer1.Size = new System.Drawing.Size(586, 348);
			this.groupBoxContainer1.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Control = this.panelGroupBox;
			this.groupBox1.Controls.Add(this.panelGroupBox);
			this.groupBox1.Image = global::DalsaVio._Resources.Shared.generic_network_network_small;
			this.groupBox1.Label = "Protocols";
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(586, 348);
			this.groupBox1.TabIndex = 1;
			// 
			// panelGroupBox
			// 
			this.panelGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelGroupBox.Controls.Add(this.listViewEx1);
			this.panelGroupBox.Controls.Add(this.panel1);
			this.panelGroupBox.Location = new System.Drawing.Point(12, 32);
			this.panelGroupBox.Name = "panelGroupBox";
			this.panelGroupBox.Padding = new System.Windows.Forms.Padding(3);
			this.panelGroupBox.Size = new System.Drawing.Size(562, 310);
			this.panelGroupBox.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.textBox1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(3, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(556, 32);
			this.panel1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(5, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(93, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "Search :";
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBox1.Location = new System.Drawing.Point(120, 5);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(436, 23);
			this.textBox1.TabIndex = 0;
			this.textBox1.TextChanged += new System.EventHandler(this.TextBox1_TextChanged);
			// 
			// listViewEx1
			// 
			this.listViewEx1.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
			this.listViewEx1.CanBrowseItem = null;
			this.listViewEx1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExProtocol,
            this.listViewColumnExName,
            this.listViewColumnExDescription});
			this.listViewEx1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewEx1.LineColoration = DalsaVio._Controls.ListViewColoration.Row;
			this.listViewEx1.Location = new System.Drawing.Point(3, 35);
			this.listViewEx1.Module = ((long)(0));
			this.listViewEx1.MultipleSelection = false;
			this.listViewEx1.Name = "listViewEx1";
			this.listViewEx1.Object = null;
			this.listViewEx1.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
			this.listViewEx1.Size = new System.Drawing.Size(556, 272);
			this.listViewEx1.TabIndex = 1;
			this.listViewEx1.DoubleClick += new System.EventHandler(this.ListViewEx1_DoubleClick);
			// 
			// listViewColumnExProtocol
			// 
			this.listViewColumnExProtocol.ImageName = "policy_control_rank";
			this.listViewColumnExProtocol.VisibleIndex = 0;
			this.listViewColumnExProtocol.Width = 100;
			// 
			// listViewColumnExName
			// 
			this.listViewColumnExName.ImageName = "policy_application_path";
			this.listViewColumnExName.Text = "Name";
			this.listViewColumnExName.VisibleIndex = 1;
			this.listViewColumnExName.Width = 100;
			// 
			// listViewColumnExDescription
			// 
			this.listViewColumnExDescription.ImageName = "generic_notification_comment";
			this.listViewColumnExDescription.Text = "Description";
			this.listViewColumnExDescription.VisibleIndex = 2;
			this.listViewColumnExDescription.Width = 337;
			// 
			// OverXXProtocolEditor
			// 
			this.AcceptButton = this.buttonExOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.CancelButton = this.buttonExCancel;
			this.ClientSize = new System.Drawing.Size(586, 387);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.panelButtons);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OverXXProtocolEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Activated += new System.EventHandler(this.OverXXProtocolEditor_Activated);
			this.Load += new System.EventHandler(this.ListViewEx1_Load);
			this.panelButtons.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			this.groupBoxContainer1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panelGroupBox.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.listViewEx1)).EndInit();
			this.ResumeLayout(false);

        }

	    #endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Panel panelMain;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		private DalsaVio._Controls.GroupBox groupBox1;
		private System.Windows.Forms.Panel panelGroupBox;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;
		private DalsaVio._Controls.ListViewEx listViewEx1;
        private DalsaVio._Controls.ButtonEx buttonExOK;
        private DalsaVio._Controls.ButtonEx buttonExCancel;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExProtocol;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExName;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;

	    #endregion
    }
}
