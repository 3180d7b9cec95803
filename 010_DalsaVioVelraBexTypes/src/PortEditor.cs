/*
 * Shows a filterable, checkable list of network services read once from an embedded text resource,
 * and copies the ports of the checked services into a caller's port collection. The static
 * constructor fills the shared _NetworkServices list. On Load every service is unchecked and the
 * list is drawn, and each filter keystroke redraws it through DisplayServices, which calls
 * DisplayService for each service. Add appends the ports of checked services and Replace clears
 * the collection first; both then close the dialog. The OverIP collection passed in decides which
 * protocol's services are listed.
 */
#region using
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;
#endregion

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Dialog for selecting network service ports.
	/// </summary>
	public sealed class PortEditor : BaseForm
	{
		public static Hashtable _Services = new Hashtable();
		public static ArrayList _ServicesList = new ArrayList();
		public static NetworkServiceCollection _UserDefinedServices = new NetworkServiceCollection();
		/// <summary>
		/// Filled once per process by the static constructor and shared by every dialog, so checks
		/// set in one dialog stay on these objects until the next Load resets them.
		/// </summary>
		public static NetworkServiceCollection _NetworkServices = new NetworkServiceCollection();

		#region Attributes
		private System.ComponentModel.IContainer components;
		private DalsaVio._Controls.ButtonEx buttonExCancel;
		private ListViewColumnEx listViewColumnExName;
		private ListViewColumnEx listViewColumnExPort;
		private ListViewColumnEx listViewColumnExProtocol;
		private ListViewColumnEx listViewColumnExDescription;
		private StaticImageList staticImageList1;
		private PropertyListView propertyListView1;
		/// <summary>
		/// Caller's collection, changed in place by Add and Replace; when null, both buttons only
		/// close the dialog.
		/// </summary>
		private PortsCollection _PortsToEdit = null;
		/// <summary>
		/// Selects which protocol's services DisplayService lists; null is treated like protocol 1
		/// and lists tcp services.
		/// </summary>
		private OverIPCollection _OverIp = null;
		private ListViewColumnEx listViewColumnEx1;
		private ButtonEx buttonExReplace;
		private ButtonEx buttonExAdd;
		#endregion

		#region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
		#endregion

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonExReplace = new DalsaVio._Controls.ButtonEx();
            this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
            this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
            this.listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExPort = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExProtocol = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
            this.propertyListView1 = new DalsaVio._Controls.PropertyListView();
            this.listViewColumnEx1 = new DalsaVio._Controls.ListViewColumnEx();
            this.buttonExAdd = new DalsaVio._Controls.ButtonEx();
            this.panelButtons.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonExAdd);
            this.panelButtons.Controls.Add(this.buttonExReplace);
            this.panelButtons.Controls.Add(this.buttonExCancel);
            this.panelButtons.Name = "panelButtons";
            // 
            // groupBox1
            // 
            this.groupBox1.ImageIndex = 8;
            this.groupBox1.Label = "Ports";
            this.groupBox1.Name = "groupBox1";
            // 
            // panelGroupBox
            // 
            this.panelGroupBox.Controls.Add(this.propertyListView1);
            this.panelGroupBox.DockPadding.All = 3;
            this.panelGroupBox.Name = "panelGroupBox";
            this.panelGroupBox.Controls.SetChildIndex(this.propertyListView1, 0);
            // 
            // textBox1
            // 
            this.textBox1.Name = "textBox1";
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // buttonExReplace
            // 
            this.buttonExReplace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExReplace.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonExReplace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExReplace.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExReplace.Location = new System.Drawing.Point(349, 3);
            this.buttonExReplace.Name = "buttonExReplace";
            this.buttonExReplace.TabIndex = 1;
            this.buttonExReplace.Text = "&Replace";
            this.buttonExReplace.Click += new System.EventHandler(this.buttonExReplace_Click);
            // 
            // buttonExCancel
            // 
            this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExCancel.Location = new System.Drawing.Point(426, 3);
            this.buttonExCancel.Name = "buttonExCancel";
            this.buttonExCancel.TabIndex = 2;
            this.buttonExCancel.Text = "&Cancel";
            this.buttonExCancel.Click += new System.EventHandler(this.buttonExCancel_Click);
            // 
            // staticImageList1
            // 
            this.staticImageList1.ImageIndex = 1;
            this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // listViewColumnExName
            // 
            this.listViewColumnExName.Bounds = new System.Drawing.Rectangle(22, 0, 80, 250);
            this.listViewColumnExName.CanMultiline = false;
            this.listViewColumnExName.ImageIndex = 204;
            this.listViewColumnExName.Splitter = "";
            this.listViewColumnExName.Text = "Name";
            // 
            // listViewColumnExPort
            // 
            this.listViewColumnExPort.Bounds = new System.Drawing.Rectangle(182, 0, 80, 250);
            this.listViewColumnExPort.CanMultiline = false;
            this.listViewColumnExPort.ImageIndex = 53;
            this.listViewColumnExPort.Splitter = "";
            this.listViewColumnExPort.Text = "Details";
            // 
            // listViewColumnExProtocol
            // 
            this.listViewColumnExProtocol.Bounds = new System.Drawing.Rectangle(102, 0, 80, 250);
            this.listViewColumnExProtocol.CanMultiline = false;
            this.listViewColumnExProtocol.ImageIndex = 53;
            this.listViewColumnExProtocol.Splitter = "";
            this.listViewColumnExProtocol.Text = "Protocol";
            // 
            // listViewColumnExDescription
            // 
            this.listViewColumnExDescription.Bounds = new System.Drawing.Rectangle(262, 0, 207, 250);
            this.listViewColumnExDescription.CanMultiline = false;
            this.listViewColumnExDescription.ImageIndex = 87;
            this.listViewColumnExDescription.Splitter = "";
            this.listViewColumnExDescription.Text = "Description";
            // 
            // propertyListView1
            // 
            this.propertyListView1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.propertyListView1.ClickableHeader = false;
            this.propertyListView1.ColumnHeaderHeight = 19;
            this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
                                                                                                 this.listViewColumnEx1,
                                                                                                 this.listViewColumnExName,
                                                                                                 this.listViewColumnExProtocol,
                                                                                                 this.listViewColumnExPort,
                                                                                                 this.listViewColumnExDescription});
            this.propertyListView1.ContextMenuLine = null;
            this.propertyListView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.propertyListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyListView1.ImageList = this.staticImageList1;
            this.propertyListView1.LineColoration = (DalsaVio._Controls.ListViewColoration) ((DalsaVio._Controls.ListViewColoration.Checked | DalsaVio._Controls.ListViewColoration.Unchecked));
            this.propertyListView1.Location = new System.Drawing.Point(3, 29);
            this.propertyListView1.MultipleSelection = true;
            this.propertyListView1.Name = "propertyListView1";
            this.propertyListView1.Size = new System.Drawing.Size(492, 250);
            this.propertyListView1.TabIndex = 5;
            // 
            // listViewColumnEx1
            // 
            this.listViewColumnEx1.Bounds = new System.Drawing.Rectangle(0, 0, 22, 250);
            this.listViewColumnEx1.CanMultiline = false;
            this.listViewColumnEx1.ImageIndex = 54;
            this.listViewColumnEx1.Splitter = "";
            this.listViewColumnEx1.Text = "";
            // 
            // buttonExAdd
            // 
            this.buttonExAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonExAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExAdd.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExAdd.Location = new System.Drawing.Point(272, 3);
            this.buttonExAdd.Name = "buttonExAdd";
            this.buttonExAdd.TabIndex = 1;
            this.buttonExAdd.Text = "&Add";
            this.buttonExAdd.Click += new System.EventHandler(this.buttonExAdd_Click);
            // 
            // PortEditor
            // 
            this.AcceptButton = this.buttonExAdd;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonExCancel;
            this.ClientSize = new System.Drawing.Size(504, 335);
            this.Name = "PortEditor";
            this.Load += new System.EventHandler(this.NetworkPortsEditor_Load);
            this.Activated += new System.EventHandler(this.PortEditor_Activated);
            this.panelButtons.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panelGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#region Constructors and Destructor

			#region Constructor FormNetworkPortsEditor
			public PortEditor(PortsCollection ports, OverIPCollection overip)
			{
				// Initialisation des donnes membres.
				InitializeComponent();

				_PortsToEdit = ports;
				_OverIp = overip;
				// Hides the leading unlabelled column and the protocol column; each line still
				// fills them, so the item order keeps matching the column order.
				listViewColumnEx1.Invisible = true;
				listViewColumnExProtocol.Invisible = true;
			}
		    #endregion

			#region Constructor FormNetworkPortsEditor
            public PortEditor(PortsCollection ports) : this(ports, null)
			{
			}
			#endregion

        #endregion

		#region Constructors
		/// <summary>
		/// Runs once before the type is first used; a load failure is shown in a message box
		/// instead of escaping as a type initialization error.
		/// </summary>
		static PortEditor()
		{
			try
			{
				BuildServicesHashTable();
			}
			catch(Exception e)	
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.MessageBox);
			}
		}
		#endregion

		#region Events

			//
			// Strings
			//
			#region Event DalsavioLoadComponent
			protected override void DalsavioLoadComponent (object sender, EventArgs e)
			{
				// The base runs first, then the designer texts are replaced by localized strings
				// looked up by key.
				base.DalsavioLoadComponent (sender, e);

				buttonExAdd.Text = Messages.GetString ("__g_button_add__");
				buttonExReplace.Text = Messages.GetString ("__g_button_replace__");
				buttonExCancel.Text = Messages.GetString ("__g_button_cancel__");

				listViewColumnExName.Text = Messages.GetString ("__g_column_name__");
				listViewColumnExPort.Text = Messages.GetString ("__g_column_port__");
				listViewColumnExProtocol.Text = Messages.GetString ("__g_column_protocol__");
				listViewColumnExDescription.Text = Messages.GetString ("__g_column_description__");

				groupBox1.Label = Messages.GetString ("__g_groupbox_porteditor__");
			}
			#endregion

			#region static construction part
			private static void BuildServicesHashTable()
			{
				try
				{
					LoadServicesFile();
				}
				catch(Exception e)
				{
					Logger.Instance.ShowException(e, Logger.eLogMode.MessageBox);
				}
			}

			/// <summary>
			/// Reads the embedded resource line by line and parses each line into a NetworkService
			/// appended to the shared list, without clearing it first. Reading stops at end of
			/// stream or at the first empty line, so lines after a blank one are ignored. A missing
			/// resource gives a null stream, which makes the StreamReader constructor throw; the
			/// error is shown, not thrown, and entries parsed before a failure stay in the list.
			/// </summary>
			public static void LoadServicesFile()
			{
				try
				{
					Assembly assembly =
						System.Reflection.Assembly.GetExecutingAssembly();
					Stream ressource = assembly.GetManifestResourceStream
						("DalsaVio.VelraBex._Types.Network.services.txt");

					StreamReader reader = new StreamReader(ressource);

					while (true)	
					{
						string line = reader.ReadLine();
						if ((line == null) || (line != null && line.Length == 0))
							break;

						_NetworkServices.Add(NetworkService.FromString(line));
					}
				}
				catch(Exception e)	
				{
					Logger.Instance.ShowException(e, Logger.eLogMode.MessageBox);
				}
			}
			#endregion 

			//
			// Services
			//
			#region Method DisplayServices
			private void DisplayServices()
			{
				try
				{
					// DisplayService is passed as a callback together with the list view and the
					// shared services; the per-service filtering lives in DisplayService.
					FirewallPanelUtils.DisplayServices
						(new DisplayServiceEventHandler(DisplayService), 
						 this.propertyListView1, _NetworkServices);
				}
				catch(Exception e)	
				{
					Logger.Instance.ShowException(e, Logger.eLogMode.MessageBox);
				}
			}
			#endregion
			#region Method DisplayService
			private void DisplayService(NetworkService service)
			{
				if (service == null)
					return;

				// A service is listed when the set contains protocol 6 and it is tcp, contains 17
				// and it is udp, or contains 1 or is null and it is tcp. Example: with only 17
				// set, a tcp service fails all three tests and is skipped, while a udp service
				// passes the second.
				if ((( OverXXProtocol.IsOverXX(_OverIp, 6) && 
					 (string.Compare(service.Protocol, "tcp", true) == 0))) ||
					(( OverXXProtocol.IsOverXX(_OverIp, 17) && 
					(string.Compare(service.Protocol, "udp", true) == 0))) ||
					((OverXXProtocol.IsOverXX(_OverIp, 1) || _OverIp == null) &&
					(string.Compare(service.Protocol, "tcp", true) == 0)))
				{
					string name = service.Name.ToLower();
					string desc = service.Description.ToLower();
					string filter = textBox1.Text.ToLower();

					// Case-insensitive substring match on name or description; an empty filter
					// matches every service because IndexOf of an empty string returns 0.
					if (name.IndexOf(filter) != -1 || desc.IndexOf(filter) != -1)
					{
						// The five items follow the column order set in InitializeComponent: check
						// box, Name, Protocol, port, Description.
						ListViewLineEx line = new ListViewLineEx(7, propertyListView1.Lines, service);
						line.Items.Add(new ListViewItemEx("Checked"));
						line.Items.Add(new ListViewItemEx("Name", eItemInfo.Text));
						line.Items.Add(new ListViewItemEx("Protocol", eItemInfo.Text));
						line.Items.Add(new ListViewItemEx("PortSRC", eItemInfo.Text));
						line.Items.Add(new ListViewItemEx("Description", eItemInfo.Text));
					}
				}
			}
			#endregion

			#region Event buttonExAdd_Click
			private void buttonExAdd_Click(object sender, EventArgs e)
			{
				try
				{
					if (_PortsToEdit != null)
					{
						AddCheckedPorts(_NetworkServices);
					}
				}
				catch(Exception ex)	
				{
					Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox);
				}
				// Closes even after an error, so a failed add still dismisses the dialog.
				Close();
			}
			#endregion
			#region Event buttonExReplace_Click
			private void buttonExReplace_Click(object sender, EventArgs e)
			{
				try
				{
					if (_PortsToEdit != null)
					{
						// Clearing first leaves only the ports of services checked now; Add keeps
						// the existing ports.
						_PortsToEdit.Clear();
						AddCheckedPorts(_NetworkServices);
					}
				}
				catch(Exception ex)	
				{
					Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox);
				}
				Close();
			}
			#endregion
			#region Event AddCheckedPorts
			/// <summary>
			/// For each checked service, every source port is copied into a new Port stamped with
			/// the service's name and description and then appended, so a service with three source
			/// ports adds three entries. Setting sName and sDescription on the new object leaves
			/// the shared service's own ports unchanged.
			/// </summary>
			private void AddCheckedPorts(NetworkServiceCollection services)
			{
				foreach (NetworkService service in services)
				{
					if (service.Checked == eCheckedUnchecked.Checked)
					{
						foreach (Port port in service.PortSRC)
						{
							Port p = new Port(port);
							p.sName = service.Name;
							p.sDescription = service.Description;

							_PortsToEdit.Add(p);
						}
					}
				}
			}
			#endregion
			#region Event buttonExCancel_Click
			private void buttonExCancel_Click(object sender, EventArgs e)
			{
                Close();
			}
			#endregion
			#region Event textBox1_TextChanged
			private void textBox1_TextChanged(object sender, System.EventArgs e)
			{
				try
				{
					DisplayServices();
				}
				catch(Exception ex)	
				{
					Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox);
				}
			}
			#endregion
			#region Event NetworkPortsEditor_Load
			private void NetworkPortsEditor_Load(object sender, System.EventArgs e)
			{
				try
				{					
					foreach (NetworkService service in _NetworkServices)
					{
						// Clears checks left on the shared services by an earlier dialog, so each
						// opening starts with nothing selected.
						service.Checked = eCheckedUnchecked.Unchecked;
					}

					listViewColumnExProtocol.Visible = false;

					DisplayServices();
				}
				catch(Exception ex)	
				{
					Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox);
				}
			}
			#endregion
			#region Event PortEditor_Activated
			private void PortEditor_Activated(object sender, EventArgs e)
			{
				try
				{
					// Puts the caret in the filter box whenever the dialog is activated, so typing
					// filters the list at once.
					textBox1.Focus();
				}
				catch(Exception ex)	
				{
					Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox);
				}
			}
			#endregion
		#endregion
	}
}
