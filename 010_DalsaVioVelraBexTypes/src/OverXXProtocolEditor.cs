/*
 * Dialog that lets the user pick one protocol from NetworkService.OverEthernetList or OverIpList
 * and writes it into a PortsCollection supplied by the caller. On load, and again on every change
 * of the inherited filter text box, LoadProtocols rebuilds the list. It reads the table chosen by
 * the protocol kind, sorts it by key, and keeps only entries whose name or description contain the
 * filter text. OK, or a double click on a row, clears the caller's collection and adds the first
 * selected entry as a Port; Cancel leaves the collection untouched.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for OverXXProtocolEditor.
	/// </summary>
	public sealed class OverXXProtocolEditor : BaseForm
	{
		private ListViewEx listViewEx1;
		private System.ComponentModel.IContainer components = null;
		private StaticImageList staticImageList1;
		private ListViewColumnEx listViewColumnExProtocol;
		private ListViewColumnEx listViewColumnExName;
		private ListViewColumnEx listViewColumnExDescription;
		/// <summary>
		/// The caller's collection; it is changed in place when OK is pressed, never replaced.
		/// </summary>
		private PortsCollection _protocol;
		private DalsaVio._Controls.ButtonEx buttonExOK;
		private DalsaVio._Controls.ButtonEx buttonExCancel;
		private eFirewallProtocol _eprotocol;

		public OverXXProtocolEditor(PortsCollection protocol, eFirewallProtocol eprotocol)
		{
			InitializeComponent();
			this._protocol = protocol;
			this._eprotocol = eprotocol;
			listViewColumnExProtocol.Invisible = true;
		}

		/// <summary>
		/// Called when the component's load
		/// </summary>
		protected override void DalsavioLoadComponent(object sender, System.EventArgs e)
		{
			base.DalsavioLoadComponent(sender, e);
			
			this.listViewColumnExName.Text=Messages.GetString("__g_column_name__");
			this.listViewColumnExProtocol.Text=Messages.GetString("__g_column_protocol__");
			this.listViewColumnExDescription.Text=Messages.GetString("__g_column_description__");
			this.groupBox1.Label=Messages.GetString("__g_groupbox_protocoleditor__");
			this.buttonExCancel.Text=Messages.GetString("__g_button_cancel__");
		
		}

		private void LoadProtocols()
		{
			// An empty filter keeps every entry, since IndexOf with an empty string returns 0.
			LoadProtocols("");
		}

		private void LoadProtocols(string filter)
		{
			try
			{
				Hashtable HashTable = null;
				if(this._eprotocol ==  eFirewallProtocol.OverEthernet)
				{
					HashTable = NetworkService.OverEthernetList;
					// OverEthernet entries carry no description, so that column is hidden for them
					// and shown for OverIP.
					this.listViewColumnExDescription.Visible = false;
					this.listViewColumnExDescription.Invisible = !this.listViewColumnExDescription.Visible;
				}
				else if(this._eprotocol ==  eFirewallProtocol.OverIP)
				{
					HashTable = NetworkService.OverIpList;
					this.listViewColumnExDescription.Visible = true;
					this.listViewColumnExDescription.Invisible = !this.listViewColumnExDescription.Visible;
				}

				this.listViewEx1.RefreshList();

				// For any other protocol kind no table is chosen, and the existing lines are left
				// as they were.
				if(HashTable == null)
					return;

				// trie pour avoir les protocoles dans l'ordre
				ArrayList arraylist = new ArrayList();
	            // Hashtable order is not defined, so the keys are collected and sorted
	            // numerically. A key that is not a UInt16 makes the cast throw, and the catch
	            // below reports it.
	            foreach(System.Collections.DictionaryEntry entry in HashTable)
					arraylist.Add((UInt16)entry.Key);
				
				arraylist.Sort(0, arraylist.Count, null);

				// Lines are cleared before each rebuild so that repeated filtering does not pile
				// up rows.
				listViewEx1.Lines.Clear();
				listViewEx1.SelectedLines.Clear();
				this.listViewEx1.BeginInit();
				
				foreach(UInt16 protocol in arraylist)
					DisplayProtocol(new OverXXProtocol(protocol,this._eprotocol), filter);
				
				this.listViewEx1.RefreshList();
			}
			catch (Exception exception)
			{
	            Logger.Instance.ShowException(exception);
	        }
		}
        
		private void DisplayProtocol(OverXXProtocol protocol, string filter)
		{
			// si on nous donne un filtre on fait la comparaison et on enlve toutes les chanes qui ne correspondent pas
			if(protocol.Name.ToLower().IndexOf(filter.ToLower()) < 0 && protocol.Description.ToLower().IndexOf(filter.ToLower()) < 0)
				return;
			
			// on rajoute la ligne dans la liste
			ListViewLineEx ListViewLineEx = new ListViewLineEx(11, this.listViewEx1.Lines, protocol, new Rectangle(0, 0, 0, 20));
			// The item strings are the names of the Svalue, Name and Description properties of the
			// protocol given to the line, which AddProtocol later reads back as the line's Tag.
			ListViewLineEx.Items.Add(new ListViewItemEx("Svalue", eItemInfo.Unmodifiable));
			ListViewLineEx.Items.Add(new ListViewItemEx("Name", eItemInfo.Unmodifiable));
			ListViewLineEx.Items.Add(new ListViewItemEx("Description", eItemInfo.Unmodifiable));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code Gnre par le Concepteur C#

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listViewEx1 = new DalsaVio._Controls.ListViewEx();
			this.listViewColumnExProtocol = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
			this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
			this.buttonExOK = new DalsaVio._Controls.ButtonEx();
			this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
			this.panelButtons.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panelGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listViewEx1)).BeginInit();
			this.SuspendLayout();
			this.panelButtons.Controls.Add(this.buttonExCancel);
			this.panelButtons.Controls.Add(this.buttonExOK);
            this.panelButtons.Name = "panelButtons";

			this.groupBox1.ImageIndex = 53;
			this.groupBox1.Label = "Protocols";
            this.groupBox1.Name = "groupBox1";

			this.panelGroupBox.Controls.Add(this.listViewEx1);
			this.panelGroupBox.DockPadding.All = 3;
            this.panelGroupBox.Name = "panelGroupBox";
			this.panelGroupBox.Controls.SetChildIndex(this.listViewEx1, 0);

            this.textBox1.Name = "textBox1";
			this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);

			this.listViewEx1.AutoScroll = true;
			this.listViewEx1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.listViewEx1.ClickableHeader = false;
			this.listViewEx1.ColumnHeaderHeight = 19;
			this.listViewEx1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
																							this.listViewColumnExProtocol,
																							this.listViewColumnExName,
																							this.listViewColumnExDescription});
			this.listViewEx1.ContextMenuLine = null;
			this.listViewEx1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewEx1.ImageList = this.staticImageList1;
			this.listViewEx1.LineColoration = DalsaVio._Controls.ListViewColoration.Alternate;
			this.listViewEx1.Location = new System.Drawing.Point(3, 29);
			this.listViewEx1.MultipleSelection = false;
			this.listViewEx1.Name = "listViewEx1";
			this.listViewEx1.Size = new System.Drawing.Size(492, 250);
			this.listViewEx1.TabIndex = 0;
			this.listViewEx1.DoubleClick += new System.EventHandler(this.listViewEx1_DoubleClick);
			this.listViewColumnExProtocol.Bounds = new System.Drawing.Rectangle(0, 0, 100, 250);
			this.listViewColumnExProtocol.CanMultiline = false;
			this.listViewColumnExProtocol.ImageIndex = 20;
			this.listViewColumnExProtocol.Splitter = "";
			this.listViewColumnExProtocol.Text = "";
			this.listViewColumnExName.Bounds = new System.Drawing.Rectangle(100, 0, 100, 250);
			this.listViewColumnExName.CanMultiline = false;
			this.listViewColumnExName.ImageIndex = 204;
			this.listViewColumnExName.Splitter = "";
			this.listViewColumnExName.Text = "Name";
			this.listViewColumnExDescription.Bounds = new System.Drawing.Rectangle(200, 0, 300, 250);
			this.listViewColumnExDescription.CanMultiline = false;
			this.listViewColumnExDescription.ImageIndex = 87;
			this.listViewColumnExDescription.Splitter = "";
			this.listViewColumnExDescription.Text = "Description";
			this.staticImageList1.ImageIndex = -1;
			this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.buttonExOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonExOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.buttonExOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonExOK.Location = new System.Drawing.Point(349, 3);
			this.buttonExOK.Name = "buttonExOK";
			this.buttonExOK.TabIndex = 0;
			this.buttonExOK.Text = "&OK";
			this.buttonExOK.Click += new System.EventHandler(this.buttonExReplace_Click);
			this.buttonExCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonExCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.buttonExCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonExCancel.Location = new System.Drawing.Point(426, 3);
			this.buttonExCancel.Name = "buttonExCancel";
			this.buttonExCancel.TabIndex = 1;
			this.buttonExCancel.Text = "&Cancel";
			this.buttonExCancel.Click += new System.EventHandler(this.buttonExCancel_Click);
			this.AcceptButton = this.buttonExOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonExCancel;
			this.ClientSize = new System.Drawing.Size(504, 335);
			this.Name = "OverXXProtocolEditor";
			this.Load += new System.EventHandler(this.listViewEx1_Load);
			this.Activated += new System.EventHandler(this.OverXXProtocolEditor_Activated);
			this.panelButtons.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panelGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.listViewEx1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void AddProtocol()
		{
			try
			{
				if(this.listViewEx1.SelectedLines == null || this.listViewEx1.SelectedLines.Count <= 0)
					return;
				// on rajoute a la liste uniquement la premiere ligne selectionnee
				{
					// Only the first selected line is used. Ethernet ranges keep both bounds,
					// while OverIP entries give equal low and high values.
					OverXXProtocol protocol = this.listViewEx1.SelectedLines[0].Tag as OverXXProtocol;

					Port port = new Port((int)protocol.Lvalue, (int)protocol.Hvalue);
					port.sName = protocol.Name;
					port.sDescription = protocol.Description;
					this._protocol.Add(port);
				}
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception);
			}
		}
		private void buttonExReplace_Click(object sender, System.EventArgs e)
		{
			// on passe le bouton sur ok pour refermer la fenetre avec ok, et appeler la methode de l'appellant 
			this.DialogResult = System.Windows.Forms.DialogResult.OK;

			// If nothing is selected, the collection ends up empty while the dialog still closes
			// with OK.
			try
			{
				// on vide la liste actuelle
				this._protocol.Clear();
				this.AddProtocol();
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception);
			}
			
			// on ferme la fentre en cours
			this.Close();
		}

		private void buttonExCancel_Click(object sender, System.EventArgs e)
		{
			// avec le cancel on ne fait rien et on passe le bouton sur cancel pour refermer la fenetre
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		private void listViewEx1_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking a row takes the same path as OK; the handler ignores its arguments,
			// so nulls are passed.
			this.buttonExReplace_Click(null, null);
		}

		private void listViewEx1_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.LoadProtocols();
			}
			catch (Exception exception)
			{
				Logger.Instance.ShowException(exception);
			}
		}

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
            try
            {
                // Every keystroke rebuilds the whole list from the source table with the new
                // filter.
                this.LoadProtocols(this.textBox1.Text);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception);
            }
		}

		private void OverXXProtocolEditor_Activated(object sender, System.EventArgs e)
		{
			try
			{
				this.Focus();
				// The filter box gets focus whenever the dialog is activated, so typing filters
				// right away.
				this.textBox1.Focus();
			}
			catch (Exception exception)
			{
                Logger.Instance.ShowException(exception);
            }
		}

    }
}
