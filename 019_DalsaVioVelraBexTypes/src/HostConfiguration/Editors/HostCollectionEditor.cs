/*
 * A modal form that edits a HostCollection by letting the user pick one kind of host entry: all
 * hosts, IP, MAC, host name, or subnet with mask. The flags in _Type decide which radio buttons
 * are offered, and _CheckedType decides which one starts checked. EnableExisting builds the
 * tab-order tables, and LoadExisting copies the existing hosts into the text boxes. Each
 * TextChanged handler checks its text and reports through AppendValidText or AppendErrorText,
 * which also switch the OK button on or off. Switching radio buttons goes through
 * UpdateInformation, which clears the boxes and restores the saved text. On OK, GetHost rebuilds
 * _Hosts in place, and the previous hosts are put back if it fails.
 */
namespace DalsaVio.VelraBex.Types.HostConfiguration.Editors
{
	#region Using directives

	using System;
	using System.Net;
	using System.Text;
    using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;
	using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Timers;
    using System.Globalization;

	using DalsaVio._Db;
	using DalsaVio._Db.Enums;

    using DalsaVio._Localization;

    using DalsaVio._Utils;
	using DalsaVio.VelraBex.Managers;
	using DalsaVio.VelraBex.Types.HostConfiguration.Enums;
	using DalsaVio.VelraBex.Types.HostConfiguration.Exceptions;

	using DalsaVio._Resources;

	#endregion
	/// <summary>
	/// Summary description for HostCollectionEditor.
	/// </summary>
	public sealed class HostCollectionEditor : DalsaVio._Controls.SkyForm
	{
		#region Displayed Messages
		/// <summary>
		/// Mask text kept while the subnet button is unchecked; UpdateInformation writes it back
		/// when subnet is checked again.
		/// </summary>
		private string _SaveMask = string.Empty;
		/// <summary>
		/// Helper text for the checked kind. AppendText writes it before every status message, and
		/// UpdateInformation resets it on each radio change.
		/// </summary>
		private string _CurrentlyChecked = string.Empty;
		/// <summary>
		/// These info texts are static, so all instances share them. Create assigns them again on
		/// each construction, and UpdateInformation passes them as keys to Messages.GetString.
		/// </summary>
		private static string _MACAddressInfo = string.Empty ;
		private static string _IPAddressInfo = string.Empty;
		private static string _SubnetInfo = string.Empty;
		private static string _MACAddressRangeInfo = string.Empty;
		private static string _IPAddressRangeInfo = string.Empty;
		private static string _HostNameEntryInfo = string.Empty;
		#endregion
		#region Check Buttons
		/// <summary>
		/// Bit flags for the kinds offered and for the options NoRange, NoList, FakeAll and Null.
		/// The Is* properties read this field, and nothing else changes it after Create.
		/// </summary>
		private EHostAddressTypes _Type = EHostAddressTypes.All;
		/// <summary>
		/// Flags naming the kinds whose radio buttons EnableExisting checks at start; only the bits
		/// that match offered kinds are used.
		/// </summary>
		private EHostAddressTypes _CheckedType = EHostAddressTypes.All;
		#endregion

		private System.ComponentModel.IContainer components;

		#region Controls
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label1;
		private DalsaVio._Controls.ButtonEx buttonExCancel;
		private DalsaVio._Controls.ButtonEx buttonExClear;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		private DalsaVio._Controls.GroupBox groupBox1;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer2;
		private DalsaVio._Controls.GroupBox groupBox2;
		private DalsaVio._Controls.TabTextBox textBoxIP;
		private DalsaVio._Controls.TabTextBox textBoxMAC;
		private DalsaVio._Controls.TabTextBox textBoxMask;
		private DalsaVio._Controls.TabTextBox textBoxSubnet;
		private DalsaVio._Controls.TabTextBox textBoxHostName;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.RadioButton radioButtonAll;
		private System.Windows.Forms.RadioButton radioButtonHostName;
		private System.Windows.Forms.RadioButton radioButtonIP;
		private System.Windows.Forms.RadioButton radioButtonMAC;
		private DalsaVio._Controls.ButtonEx buttonExOK;
		private System.Windows.Forms.RadioButton radioButtonSubnet;
		#endregion

		#region Var
		/// <summary>
		/// Prefix length counted by ValidateIPSubnetMask from the last mask it checked. GetHost
		/// appends it as "/n" when it builds a subnet host, so it is only as current as the last
		/// mask validation.
		/// </summary>
		private int _sla = 0;
		/// <summary>
		/// When set, ValidateField asks before it adds the item 127.0.0.1.
		/// </summary>
		private bool _LocalhostWarning;
		#endregion



		#region Icons
		#endregion

		#region S
		/// <summary>
		/// Text typed for each kind, saved when that kind's radio button is unchecked so that
		/// switching back restores it; the Clear button empties all of them.
		/// </summary>
		private string _SaveIP = string.Empty;
		private string _SaveMAC = string.Empty;
		private string _SaveSubnet = string.Empty;
		private string _SaveHostName = string.Empty;
		#endregion

		#region EditReoon
		/// <summary>
		/// The caller's collection, edited in place. GetHost clears and refills it, and the OK
		/// handler restores it when GetHost fails.
		/// </summary>
		private HostCollection _Hosts;
		/// <summary>
		/// _CheckTable maps a tab position to its RadioButton, and _TransTable maps an ECheckTable
		/// value (as int) to that position. For example, offering only IP and Subnet gives IP
		/// position 0 and Subnet position 1.
		/// </summary>
		private Hashtable _CheckTable = new Hashtable();
		private Hashtable _TransTable = new Hashtable();
		#endregion

		public HostCollectionEditor( HostCollection host )
		{
			// With an empty collection, checking All again after Create leaves All checked and OK
			// enabled, even when EnableExisting or LoadExisting chose another button.
			Create( host, EHostAddressTypes.All, EHostAddressTypes.All, false );

			if ( this._Hosts.Count == 0 )
			{
				this.radioButtonAll.Checked = true;
				this.buttonExOK.Enabled = true;
			}
		}

		public HostCollectionEditor( HostCollection host, EHostAddressTypes type, EHostAddressTypes checkedType )
		{
			Create( host, type, checkedType, false );
		}

		public HostCollectionEditor( HostCollection host, EHostAddressTypes type, EHostAddressTypes checkedType, bool localhostWarning )
		{
			Create( host, type, checkedType, localhostWarning );
		}

		/// <summary>
		/// InitializeComponent must run first because every later step touches the controls. The
		/// flags must also be stored before EnableExisting and LoadExisting, which read them
		/// through the Is* properties.
		/// </summary>
		public void Create( HostCollection host, EHostAddressTypes type, EHostAddressTypes checkedType, bool localhostWarning )
		{
			InitializeComponent();

            _LocalhostWarning = localhostWarning;

 			this._Hosts         = host;
			this._Type			= type;
			this._CheckedType	= checkedType;

			// Each text box's Enabled follows its radio button's Checked. The mask box has no
			// binding; its Enabled is set in code by subnet validation, UpdateInformation and
			// EnableSubnet.
			this.textBoxMAC.DataBindings.Add( "Enabled", this.radioButtonMAC, "Checked" );
			this.textBoxMAC.TabPressed              += new EventHandler( _TabPressed );

			this.textBoxIP.DataBindings.Add( "Enabled", this.radioButtonIP, "Checked" );
			this.textBoxIP.TabPressed               += new EventHandler( _TabPressed );

			this.textBoxSubnet.DataBindings.Add( "Enabled", this.radioButtonSubnet, "Checked" );
			this.textBoxSubnet.TabPressed           += new EventHandler( _TabPressed );
			this.textBoxMask.TabPressed             += new EventHandler( _TabPressed );

			this.textBoxHostName.DataBindings.Add( "Enabled", this.radioButtonHostName, "Checked" );
			this.textBoxHostName.TabPressed         += new EventHandler( _TabPressed );

            _MACAddressInfo = "MAC Address Example :\\r\\n\\t11:22:33:44:55:66\\r\\n";
            _IPAddressInfo  = "IP Address Example :\\r\\n\\t192.168.0.38\\r\\n";
            _SubnetInfo     = "Subnet Address Example :\\r\\n\\t192.168.0.38\\r\\nSubnet Mask Example :\\r\\n\\t255.255.255.254 or /31 or 31\\r\\n";
            _MACAddressRangeInfo = "MAC Address Range Example :\\r\\n\\t11:11:11:11:11:11-22:22:22:22:22:22\\r\\n";
            _IPAddressRangeInfo = "IP Address Range Example :\\r\\n\\t192.168.0.38-192.168.0.138\\r\\n";
            _HostNameEntryInfo = "Hostname\\r\\n";

		 	// DisableAll unchecks and disables everything, and EnableExisting then re-enables only
		 	// the offered kinds. LoadExisting runs last, so a loaded host can check a different
		 	// button than the preselected one.
		 	DisableAll();
			if ( this._Hosts.Count == 0 )
			{
				this.radioButtonAll.Checked = true;
			}

			EnableExisting();
			LoadExisting();
            // The Clear button stays visible only when _Type carries the Null flag.
            if (!IsNull)
            {
                this.buttonExClear.Visible = false;
            }
		}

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


		#region Web Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        [SuppressMessage( "Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.GroupBox.set_Label(System.String)" )]
        [SuppressMessage( "Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)" )]
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
			this.buttonExClear = new DalsaVio._Controls.ButtonEx();
			this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
			this.groupBox1 = new DalsaVio._Controls.GroupBox();
			this.textBoxHostName = new DalsaVio._Controls.TabTextBox();
			this.textBoxMAC = new DalsaVio._Controls.TabTextBox();
			this.textBoxIP = new DalsaVio._Controls.TabTextBox();
			this.textBoxSubnet = new DalsaVio._Controls.TabTextBox();
			this.textBoxMask = new DalsaVio._Controls.TabTextBox();
			this.radioButtonHostName = new System.Windows.Forms.RadioButton();
			this.radioButtonMAC = new System.Windows.Forms.RadioButton();
			this.radioButtonSubnet = new System.Windows.Forms.RadioButton();
			this.radioButtonIP = new System.Windows.Forms.RadioButton();
			this.radioButtonAll = new System.Windows.Forms.RadioButton();
			this.groupBoxContainer2 = new DalsaVio._Controls.GroupBoxContainer();
			this.groupBox2 = new DalsaVio._Controls.GroupBox();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.buttonExOK = new DalsaVio._Controls.ButtonEx();
			this.groupBoxContainer1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBoxContainer2.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point( 135, 101 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 76, 15 );
			this.label1.TabIndex = 9;
			this.label1.Text = "Subnet Mask :";
			// 
			// label12
			// 
			this.label12.BackColor = System.Drawing.Color.Transparent;
			this.label12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label12.Location = new System.Drawing.Point( 123, 78 );
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size( 93, 14 );
			this.label12.TabIndex = 8;
			this.label12.Text = "Subnet Address :";
			// 
			// buttonExCancel
			// 
			this.buttonExCancel.Anchor = ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) );
			this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonExCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonExCancel.Location = new System.Drawing.Point( 365, 346 );
			this.buttonExCancel.Name = "buttonExCancel";
			this.buttonExCancel.Size = new System.Drawing.Size( 90, 28 );
			this.buttonExCancel.TabIndex = 2;
			this.buttonExCancel.Text = "Cancel";
			this.buttonExCancel.Click += new System.EventHandler( this.buttonExCancel_Click );
			// 
			// buttonExClear
			// 
			this.buttonExClear.Anchor = ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) );
			this.buttonExClear.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonExClear.Location = new System.Drawing.Point( 170, 346 );
			this.buttonExClear.Name = "buttonExClear";
			this.buttonExClear.Size = new System.Drawing.Size( 90, 28 );
			this.buttonExClear.TabIndex = 0;
			this.buttonExClear.Text = "Clear";
			this.buttonExClear.Click += new System.EventHandler( this.buttonEx1_Click );
			// 
			// groupBoxContainer1
			// 
			this.groupBoxContainer1.Controls.Add( this.groupBox1 );
			this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.groupBoxContainer1.GroupBoxes.AddRange( new DalsaVio._Controls.GroupBox[] {
																							   this.groupBox1} );
			this.groupBoxContainer1.Location = new System.Drawing.Point( 0, 0 );
			this.groupBoxContainer1.Name = "groupBoxContainer1";
			this.groupBoxContainer1.Size = new System.Drawing.Size( 469, 217 );
			this.groupBoxContainer1.TabIndex = 10;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add( this.textBoxHostName );
			this.groupBox1.Controls.Add( this.textBoxMAC );
			this.groupBox1.Controls.Add( this.textBoxIP );
			this.groupBox1.Controls.Add( this.textBoxSubnet );
			this.groupBox1.Controls.Add( this.textBoxMask );
			this.groupBox1.Controls.Add( this.radioButtonHostName );
			this.groupBox1.Controls.Add( this.radioButtonMAC );
			this.groupBox1.Controls.Add( this.radioButtonSubnet );
			this.groupBox1.Controls.Add( this.radioButtonIP );
			this.groupBox1.Controls.Add( this.radioButtonAll );
			this.groupBox1.Image = global::DalsaVio._Resources.Shared.generic_network_network_large;
			this.groupBox1.Label = "Edit Host";
			this.groupBox1.Location = new System.Drawing.Point( 0, 0 );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size( 469, 214 );
			this.groupBox1.TabIndex = 0;
			// 
			// textBoxHostName
			// 
			this.textBoxHostName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxHostName.Location = new System.Drawing.Point( 160, 123 );
			this.textBoxHostName.Name = "textBoxHostName";
			this.textBoxHostName.Size = new System.Drawing.Size( 289, 23 );
			this.textBoxHostName.TabIndex = 2;
			this.textBoxHostName.TextChanged += new System.EventHandler( this.textBoxHostName_TextChanged );
			// 
			// textBoxMAC
			// 
			this.textBoxMAC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxMAC.Location = new System.Drawing.Point( 160, 94 );
			this.textBoxMAC.Name = "textBoxMAC";
			this.textBoxMAC.Size = new System.Drawing.Size( 289, 23 );
			this.textBoxMAC.TabIndex = 1;
			this.textBoxMAC.TextChanged += new System.EventHandler( this.textBoxMAC_TextChanged );
			// 
			// textBoxIP
			// 
			this.textBoxIP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxIP.Location = new System.Drawing.Point( 160, 65 );
			this.textBoxIP.Name = "textBoxIP";
			this.textBoxIP.Size = new System.Drawing.Size( 289, 23 );
			this.textBoxIP.TabIndex = 0;
			this.textBoxIP.TextChanged += new System.EventHandler( this.textBoxIP_TextChanged );
			// 
			// textBoxSubnet
			// 
			this.textBoxSubnet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxSubnet.Location = new System.Drawing.Point( 160, 151 );
			this.textBoxSubnet.Name = "textBoxSubnet";
			this.textBoxSubnet.Size = new System.Drawing.Size( 289, 23 );
			this.textBoxSubnet.TabIndex = 4;
			this.textBoxSubnet.TextChanged += new System.EventHandler( this.textBoxSubnet_TextChanged );
			// 
			// textBoxMask
			// 
			this.textBoxMask.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxMask.Location = new System.Drawing.Point( 160, 180 );
			this.textBoxMask.Name = "textBoxMask";
			this.textBoxMask.Size = new System.Drawing.Size( 289, 23 );
			this.textBoxMask.TabIndex = 5;
			this.textBoxMask.TextChanged += new System.EventHandler( this.textBoxMask_TextChanged );
			// 
			// radioButtonHostName
			// 
			this.radioButtonHostName.AutoSize = true;
			this.radioButtonHostName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonHostName.Location = new System.Drawing.Point( 16, 123 );
			this.radioButtonHostName.Name = "radioButtonHostName";
			this.radioButtonHostName.Size = new System.Drawing.Size( 85, 19 );
			this.radioButtonHostName.TabIndex = 8;
			this.radioButtonHostName.Text = "Host Name";
			this.radioButtonHostName.CheckedChanged += new System.EventHandler( this.radioButtonHostName_CheckedChanged );
			// 
			// radioButtonMAC
			// 
			this.radioButtonMAC.AutoSize = true;
			this.radioButtonMAC.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonMAC.Location = new System.Drawing.Point( 16, 94 );
			this.radioButtonMAC.Name = "radioButtonMAC";
			this.radioButtonMAC.Size = new System.Drawing.Size( 97, 19 );
			this.radioButtonMAC.TabIndex = 8;
			this.radioButtonMAC.Text = "MAC Address";
			this.radioButtonMAC.CheckedChanged += new System.EventHandler( this.radioButtonMAC_CheckedChanged );
			// 
			// radioButtonSubnet
			// 
			this.radioButtonSubnet.AutoSize = true;
			this.radioButtonSubnet.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonSubnet.Location = new System.Drawing.Point( 16, 151 );
			this.radioButtonSubnet.Name = "radioButtonSubnet";
			this.radioButtonSubnet.Size = new System.Drawing.Size( 107, 19 );
			this.radioButtonSubnet.TabIndex = 8;
			this.radioButtonSubnet.Text = "Subnet Address";
			this.radioButtonSubnet.CheckedChanged += new System.EventHandler( this.radioButtonSubnet_CheckedChanged );
			// 
			// radioButtonIP
			// 
			this.radioButtonIP.AutoSize = true;
			this.radioButtonIP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonIP.Location = new System.Drawing.Point( 16, 65 );
			this.radioButtonIP.Name = "radioButtonIP";
			this.radioButtonIP.Size = new System.Drawing.Size( 80, 19 );
			this.radioButtonIP.TabIndex = 8;
			this.radioButtonIP.Text = "IP Address";
			this.radioButtonIP.CheckedChanged += new System.EventHandler( this.radioButtonIP_CheckedChanged );
			// 
			// radioButtonAll
			// 
			this.radioButtonAll.AutoSize = true;
			this.radioButtonAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonAll.Location = new System.Drawing.Point( 16, 35 );
			this.radioButtonAll.Name = "radioButtonAll";
			this.radioButtonAll.Size = new System.Drawing.Size( 39, 19 );
			this.radioButtonAll.TabIndex = 8;
			this.radioButtonAll.Text = "All";
			this.radioButtonAll.CheckedChanged += new System.EventHandler( this.radioButtonAll_CheckedChanged );
			// 
			// groupBoxContainer2
			// 
			this.groupBoxContainer2.Controls.Add( this.groupBox2 );
			this.groupBoxContainer2.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBoxContainer2.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.groupBoxContainer2.GroupBoxes.AddRange( new DalsaVio._Controls.GroupBox[] {
																							   this.groupBox2} );
			this.groupBoxContainer2.Location = new System.Drawing.Point( 0, 217 );
			this.groupBoxContainer2.Name = "groupBoxContainer2";
			this.groupBoxContainer2.Size = new System.Drawing.Size( 469, 124 );
			this.groupBoxContainer2.TabIndex = 11;
			// 
			// groupBox2
			// 
			this.groupBox2.Control = this.richTextBox1;
			this.groupBox2.Controls.Add( this.richTextBox1 );
			this.groupBox2.Image = global::DalsaVio._Resources.Shared.generic_notification_warning;
			this.groupBox2.Label = "Helper";
			this.groupBox2.Location = new System.Drawing.Point( 0, 0 );
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size( 469, 124 );
			this.groupBox2.TabIndex = 0;
			// 
			// richTextBox1
			// 
			this.richTextBox1.Anchor = ( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
				| System.Windows.Forms.AnchorStyles.Left )
				| System.Windows.Forms.AnchorStyles.Right ) );
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBox1.Location = new System.Drawing.Point( 4, 31 );
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new System.Drawing.Size( 461, 99 );
			this.richTextBox1.TabIndex = 0;
			this.richTextBox1.Text = "";
			// 
			// buttonExOK
			// 
			this.buttonExOK.Anchor = ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) );
			this.buttonExOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonExOK.Location = new System.Drawing.Point( 268, 346 );
			this.buttonExOK.Name = "buttonExOK";
			this.buttonExOK.Size = new System.Drawing.Size( 90, 28 );
			this.buttonExOK.TabIndex = 1;
			this.buttonExOK.Text = "OK";
			this.buttonExOK.Click += new System.EventHandler( this.buttonExOK_Click );
			// 
			// HostCollectionEditor
			// 
			this.AcceptButton = this.buttonExOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF( 7F, 15F );
			this.CancelButton = this.buttonExCancel;
			this.ClientSize = new System.Drawing.Size( 469, 385 );
			this.Controls.Add( this.groupBoxContainer2 );
			this.Controls.Add( this.groupBoxContainer1 );
			this.Controls.Add( this.buttonExCancel );
			this.Controls.Add( this.buttonExClear );
			this.Controls.Add( this.buttonExOK );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HostCollectionEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Activated += new System.EventHandler( this.HostCollectionEditor_Activated );
			this.groupBoxContainer1.ResumeLayout( false );
			this.groupBox1.ResumeLayout( false );
			this.groupBox1.PerformLayout();
			this.groupBoxContainer2.ResumeLayout( false );
			this.groupBox2.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion Web Designer generated code

		/// <summary>
		/// Replaces the designer captions with strings from Messages.GetString. The subnet, MAC and
		/// All radio buttons are assigned twice, and the later assignment is the one shown.
		/// </summary>
		protected override void DalsavioLoadComponent(object sender, EventArgs e)
		{
			base.DalsavioLoadComponent(sender, e);
			this.buttonExOK.Text = Messages.GetString("__g_button_ok__", true);
			this.buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);
			this.buttonExClear.Text = Messages.GetString("__g_button_clear__", true);

			radioButtonAll.Text = Messages.GetString("__g_rbutton_all__", true);
			radioButtonHostName.Text = Messages.GetString("__g_rbutton_hostname__", true);
			radioButtonIP.Text = Messages.GetString("__g_rbutton_ip__", true);
			radioButtonMAC.Text = Messages.GetString("__g_rbutton_mac__", true);
			radioButtonSubnet.Text = Messages.GetString("__g_rbutton_subnet__", true);

			this.groupBox1.Label = Messages.GetString("__g_groupbox_hosteditor1__", true); 
			this.groupBox2.Label = Messages.GetString("__g_groupbox_hosteditor2__", true);
			this.label1.Text = Messages.GetString("__g_host_editor_subnet_mask__", true);
			this.label12.Text = Messages.GetString("__g_host_editor_subnet_address__", true);
			this.radioButtonSubnet.Text = Messages.GetString("__g_host_editor_subnet_address__", true);
			this.radioButtonMAC.Text = Messages.GetString("__g_column_macaddress__", true);
			this.radioButtonAll.Text = Messages.GetString("all", true);
		}


		/// <summary>
		/// Reads and writes the caption of the top group box. DalsavioLoadComponent also sets that
		/// caption.
		/// </summary>
		public string Title
		{
			get
			{
				return this.groupBox1.Label;
			}
			set
			{
				this.groupBox1.Label = value;
			}
		}

		/// <summary>
		/// Gets and sets the IP radio button's caption, not an address value.
		/// </summary>
		public string IPAddress
		{
			get
			{
				return this.radioButtonIP.Text;
			}
			set
			{
				this.radioButtonIP.Text = value;
			}
		}

		#region Request Type Analyzers
		/// <summary>
		/// Each Is* property is true only when every bit of the named flag is set in _Type.
		/// </summary>
		public bool IsIP
		{
			get
			{
				if ( ( this._Type & EHostAddressTypes.IP ) == EHostAddressTypes.IP )
				{
					return true;
				}
				return false;
			}
		}
		public bool IsMAC
		{
			get
			{
				if ( ( this._Type & EHostAddressTypes.MAC ) == EHostAddressTypes.MAC )
				{
					return true;
				}
				return false;
			}
		}
		public bool IsSubnet
		{
			get
			{
				if ( ( this._Type & EHostAddressTypes.Subnet ) == EHostAddressTypes.Subnet )
				{
					return true;
				}
				return false;
			}
		}
		public bool IsAll
		{
			get
			{
				if ( ( this._Type & EHostAddressTypes.All ) == EHostAddressTypes.All )
				{
					return true;
				}
				return false;
			}
		}
		public bool IsName
		{
			get
			{
				if ( ( this._Type & EHostAddressTypes.Name ) == EHostAddressTypes.Name )
				{
					return true;
				}
				return false;
			}
		}
		public bool IsNoRange
		{
			get
			{
				if ( ( this._Type & EHostAddressTypes.NoRange ) == EHostAddressTypes.NoRange )
				{
					return true;
				}
				return false;
			}
		}
		public bool IsNoList
		{
			get
			{
				if ( ( this._Type & EHostAddressTypes.NoList ) == EHostAddressTypes.NoList )
				{
					return true;
				}
				return false;
			}
		}
		public bool IsFakeAll
		{
			get
			{
				if ( ( this._Type & EHostAddressTypes.FakeAll ) == EHostAddressTypes.FakeAll )
				{
					return true;
				}
				return false;
			}
		}
        public bool IsNull
        {
            get
            {
                if ((this._Type & EHostAddressTypes.Null) == EHostAddressTypes.Null)
                {
                    return true;
                }
                return false;
            }
        }

		#endregion

		#region Dynamic Text Controls
		/// <summary>
		/// Splits the text with HostCollection.GetAddresses and classes each item as 1 (single
		/// MAC), 2 (range, allowed unless NoRange) or 3 (invalid). Any invalid item stops the loop
		/// with 3. Otherwise the last item decides, so "range; single" reports a single address.
		/// With NoList, a second item gives 3, and an empty item list also leaves 3.
		/// </summary>
		private void textBoxMAC_TextChanged( object sender, System.EventArgs e )
		{
			if ( this.textBoxMAC.Text.Length == 0 )
			{
                AppendErrorText( Messages.GetString( "Enter a Valid MAC Address", true ));
				return;
			}
            IList items = HostCollection.GetAddresses(this.textBoxMAC.Text);
            int type = 3;
            int i = 0;
            foreach (string item in items)
            {
                if (this.IsMAC && NetworkUtils.IsValidMac(item))
                {
                    type = 1;
                }
                else if (this.IsMAC && !this.IsNoRange && NetworkUtils.IsValidMacRange(item))
                {
                    type = 2;
                }
                else
                {
                    type = 3;
                    break;
                }
                if (i > 0 && this.IsNoList)
                {
                    type = 3;
                    break;
                }
                ++i;
            }

			if ( type == 1 )
			{
                AppendValidText(Messages.GetString("Valid MAC Address", true));
			}
			else if ( type == 2 )
			{
                AppendValidText(Messages.GetString("Valid MAC Address Range", true));
			}
			else if ( type == 3 )
			{
                AppendErrorText(Messages.GetString("Invalid MAC Address", true));
			}
		}
		private void textBoxIP_TextChanged( object sender, System.EventArgs e )
		{
			if ( this.textBoxIP.Text.Length == 0 )
			{
                AppendErrorText(Messages.GetString("Enter a Valid IP Address", true));
				return;
			}

			IList items = HostCollection.GetAddresses( this.textBoxIP.Text );
			int type = 3;
            int i = 0;
			foreach ( string item in items )
			{
				if ( this.IsIP && NetworkUtils.IsValidIp( item ) )
				{
					type = 1;
				}
				else if ( this.IsIP && !this.IsNoRange && NetworkUtils.IsValidIpRange( item ) )
				{
					type = 2;
				}
				else
				{
					type = 3;
					break;
				}
                if (i > 0 && this.IsNoList)
                {
                    type = 3;
                    break;
                }
                ++i;
			}

			if ( type == 1 )
			{
                AppendValidText(Messages.GetString("Valid IP Address", true));
			}
			else if ( type == 2 )
			{
                AppendValidText(Messages.GetString("Valid IP Address Range", true));
			}
			else if ( type == 3 )
			{
                AppendErrorText(Messages.GetString("Invalid IP Address", true));
			}
		}

        /// <summary>
        /// The subnet text must give exactly one valid subnet address. The mask handler then runs
        /// to check the pair against the current mask. If that left OK disabled, the message is
        /// replaced by a prompt for a mask, and the mask box is enabled for input.
        /// </summary>
        private void textBoxSubnet_TextChanged(object sender, System.EventArgs e)
        {
            if ( this.textBoxSubnet.Text.Length == 0 )
			{
                AppendErrorText(Messages.GetString("Enter a Valid Subnet Address", true));
				return;
			}
            IList items = HostCollection.GetAddresses(this.textBoxSubnet.Text);
            int type = 2;
            if (items != null && items.Count == 1 && NetworkUtils.IsValidIpSubnetAddress(items[0] as string))
            {
                type = 1;
            }

            if (type == 1)
            {
                textBoxMask_TextChanged(null, null);

                if (!this.buttonExOK.Enabled)
                {
                    AppendErrorText(Messages.GetString("Enter a Valid Subnet Mask", true));
                }
                this.textBoxMask.Enabled = true;
            }
            else
            {
                AppendErrorText(Messages.GetString("Invalid Subnet Mask", true));
            }
        }
        /// <summary>
        /// Both boxes are reduced to their first address with GetAddress, and the subnet part must
        /// be a valid IP. The mask is accepted as a dotted mask, or as a prefix with or without a
        /// leading slash. For example, "24" becomes "/24", passes IsValidSlash, and is parsed back
        /// to 24 and turned into a dotted mask by SlashToIP.
        /// </summary>
        private void textBoxMask_TextChanged(object sender, System.EventArgs e)
        {
            if ( this.textBoxMask.Text.Length == 0 )
            {
                AppendErrorText(Messages.GetString("Enter a Valid Subnet Mask", true));
                return;
            }

            string sub  = HostCollection.GetAddress(this.textBoxSubnet.Text);
            string mask = HostCollection.GetAddress(this.textBoxMask.Text);
            Int32  intsub;
            Int32  intmask;

            if ( NetworkUtils.IsValidIpSubNetMask(mask) && NetworkUtils.IsValidIp(sub) )
            {
                intsub  = NetworkUtils.IPStringToInt(sub);
                intmask = NetworkUtils.IPStringToInt(mask);

                ValidateIPSubnetMask(intsub, intmask);
                return;
            }
            string slashmask = mask;
            if (slashmask[0] != '/')
            {
                slashmask = "/" + slashmask;
            }
            if ( NetworkUtils.IsValidSlash(slashmask) && NetworkUtils.IsValidIp(sub) )
            {
                slashmask = slashmask.Substring(1);

                intsub    = NetworkUtils.IPStringToInt(sub);
                intmask   = NetworkUtils.IPStringToInt(NetworkUtils.SlashToIP(Int32.Parse(slashmask, CultureInfo.CurrentCulture)));

                ValidateIPSubnetMask(intsub, intmask);
                return;
            }

            // Reached when neither mask form is valid or when the subnet part is not a valid IP.
            AppendErrorText(Messages.GetString("Invalid Subnet Mask Format", true));
        }
  		private void textBoxHostName_TextChanged( object sender, System.EventArgs e )
		{
			if ( this.textBoxHostName.Text.Length == 0 )
			{
                AppendErrorText(Messages.GetString("Enter a Valid Hostname", true));
				return;
			}

			IList items = HostCollection.GetAddresses( this.textBoxHostName.Text );
			int type = 2;
            int i = 0;
			foreach ( string item in items )
			{
				if ( item != null && item.Length > 0 )
				{
					type = 1;
				}
				else
				{
					type = 2;
					break;
				}
                if (i > 0 && this.IsNoList)
                {
                    type = 3;
                    break;
                }
                ++i;
			}

			if ( type == 1 )
			{
                AppendValidText(Messages.GetString("Valid Hostname", true));
			}
			else
			{
                AppendErrorText(Messages.GetString("Invalid Hostname", true));
			}
		}
		/// <summary>
		/// The first loop scans bits 31 down to 0, and after the first zero bit any set bit clears
		/// bypassmask, so only a run of ones followed by zeros passes. The second loop counts the
		/// leading ones into _sla using a sign-extending probe: 0x80000000, 0xC0000000 and so on.
		/// For example, 0xFFFFFF00 gives 24. The subnet must have no bits outside the mask, so
		/// 0xC0A80026 with that mask fails.
		/// </summary>
		private void ValidateIPSubnetMask( Int32 subn, Int32 mask )
		{
			_sla = 0;
			Int32	bypassv    = 31;
			Int32	bypass     = 0;
			bool	start      = true;
			bool	bypassmask = true;

			while ( bypassv >= 0 )
			{
				bypass = 1 << bypassv;
				if ( !start && ( mask & bypass ) == bypass )
				{
					bypassmask = false;
				}
				else
				{
					if ( ( mask & bypass ) != bypass )
					{
						start = false;
					}
				}
				bypassv--;
			}
			
			bypass = Int32.MinValue;
			while ( (mask & bypass ) == bypass )
			{
				_sla++;
				// After 31 shifts the probe is -1, and shifting -1 right leaves -1. This break
				// ends the loop for an all-ones mask, which gives _sla 32.
				if ( bypass == -1 && (bypass >> 1) == -1 )
				{
					break;
				}
                bypass >>= 1;
			}

			if ( bypassmask && ( (subn & mask) == subn ) )
			{
                AppendValidText(Messages.GetString("Valid Subnet Address and Mask", true));
			}
			else
			{
                AppendErrorText(Messages.GetString("Invalid Subnet Mask", true));
			}
		}
		/// <summary>
		/// Writes the message in the OK colour, enables OK, and hides the helper panel, so a valid
		/// state shows no text.
		/// </summary>
		private void AppendValidText( string Text )
		{
			AppendText( Text, DalsaVio._Controls.Drawing.Colors.OK );
			this.buttonExOK.Enabled = true;
			this.groupBox2.Hide();
		}
		/// <summary>
		/// Writes the message in the failure colour, disables OK, and shows the helper panel. OK's
		/// Enabled state therefore follows the latest check.
		/// </summary>
		private void AppendErrorText( string Text )
		{
			AppendText( Text, DalsaVio._Controls.Drawing.Colors.Failure );
			this.buttonExOK.Enabled = false;
			this.groupBox2.Show();
		}
		/// <summary>
		/// Clears the box, writes the helper text, and then writes the message in the given colour.
		/// The previous selection colour is restored so that later appends do not inherit it.
		/// </summary>
		private void AppendText( string Text, System.Drawing.Color color )
		{
			this.richTextBox1.Clear();
            this.richTextBox1.AppendText(Messages.GetString(this._CurrentlyChecked, true));
			Color current = this.richTextBox1.SelectionColor;
			this.richTextBox1.SelectionColor = color;
            this.richTextBox1.AppendText(Messages.GetString(Text, true));
			this.richTextBox1.SelectionColor = current;
		}

		#endregion

		#region Resolver Focuses
		private bool ValidateField( TextBox textbox, string addin, EHostType type )
		{
			IList items = null;

			if ( type == EHostType.LDAP )
			{
				if ( textbox.Text.Length > 0 )
				{
					this._Hosts.Clear();
					Host  host = new Host(textbox.Text.Trim().TrimEnd(new char[] { ';' }));
					host.Type = type;
					this._Hosts.Add(host);

					return true;
				}
				return false;
			}


			// Create Hosts
			if ( textbox != null )
			{
				items = HostCollection.GetAddresses( textbox.Text );
			}
			else
			{
				this._Hosts.Clear();
				this._Hosts.Add(new Host("0.0.0.0/0")); 
				return true;
			}

			foreach ( string item in items )
			{
				DialogResult response       = DialogResult.Yes;
                // Asks before adding the loopback address when the caller requested the localhost
                // warning. Declining returns false, which keeps the dialog open; the OK handler
                // then puts back the hosts _Hosts held before.
                if (_LocalhostWarning && item == "127.0.0.1")
				{
					response = MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Warning! Agents installed on different hosts will not be able to communicate with the server. Do you want to continue?", true));
				}

				if ( response == DialogResult.Yes )
				{
					Host host = new Host( item + (addin != null ? addin : string.Empty));
					host.Type = type;
					this._Hosts.Add( host );
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Clears _Hosts and rebuilds it from the checked kind. A subnet host is the first subnet
		/// address plus "/" and _sla. Blank subnet text, or no checked button, returns true with an
		/// empty collection. Subnet input is not checked again here.
		/// </summary>
		private bool GetHost()
		{
			this._Hosts.Clear();
			if ( this.radioButtonSubnet.Checked )
			{
				if ( this.textBoxSubnet.Text.Trim().Length > 0 )
				{
					Host host = new Host( HostCollection.GetAddress(this.textBoxSubnet.Text ) + "/" + this._sla );
					host.Type = EHostType.Subnet;
					this._Hosts.Clear();
					this._Hosts.Add( host );
				}
			}
			else if ( this.radioButtonIP.Checked )
			{
				return ValidateField( this.textBoxIP, null, EHostType.IP );
			}
			else if ( this.radioButtonMAC.Checked )
			{
				return ValidateField( this.textBoxMAC, null, EHostType.MAC );
			}
			else if ( this.radioButtonAll.Checked )
			{
				return ValidateField( null, null, EHostType.All );
			}
			else if ( this.radioButtonHostName.Checked )
			{
				return ValidateField( this.textBoxHostName, null, EHostType.Name );
			}

			return true;
		}
		#endregion

		private void buttonExOK_Click( object sender, System.EventArgs e )
		{
			// GetHost clears _Hosts before filling it, so the old entries are copied out first and
			// put back when it returns false; the dialog then stays open.
			ArrayList saved = new ArrayList();
			foreach ( Host h in this._Hosts )
			{
				saved.Add( h );
			}
			if ( GetHost() )
			{
				DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				this._Hosts.Clear();
				foreach ( Host h in saved )
				{
					this._Hosts.Add( h );
				}
			}
		}

        private void buttonExCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

		/// <summary>
		/// All has no text to check, so OK is enabled directly after the fields are reset.
		/// </summary>
		private void radioButtonAll_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateInformation();
			this.buttonExOK.Enabled = true;
		}

		private void radioButtonMAC_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged also fires on uncheck. The text is saved at that moment, before
			// UpdateInformation empties the box, so switching back restores it.
			if ( this.radioButtonMAC.Checked == false )
			{
				this._SaveMAC = this.textBoxMAC.Text;
			}
			UpdateInformation();
		}

		private void radioButtonIP_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( this.radioButtonIP.Checked == false )
			{
				this._SaveIP = this.textBoxIP.Text;
			}
			UpdateInformation();

		}

		private void radioButtonSubnet_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( this.radioButtonSubnet.Checked == false )
			{
				this._SaveSubnet  = this.textBoxSubnet.Text;
				this._SaveMask    = this.textBoxMask.Text;
			}
			UpdateInformation();
		}

		private void radioButtonHostName_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( this.radioButtonHostName.Checked == false )
			{
				this._SaveHostName = this.textBoxHostName.Text;
			}

			UpdateInformation();
		}

		/// <summary>
		/// Every box is emptied, and assigning a changed text raises TextChanged handlers whose
		/// messages are overwritten later. Then, for the checked kind, the helper text is set and
		/// the saved text restored. Restoring raises TextChanged again, which validates it, and
		/// empty input shows an entry prompt. The subnet prompt appears only when both subnet and
		/// mask are blank.
		/// </summary>
		private void UpdateInformation()
		{
			this.textBoxIP.Text       = string.Empty;
			this.textBoxMAC.Text      = string.Empty;
			this.textBoxSubnet.Text   = string.Empty;
			this.textBoxMask.Text     = string.Empty;
			this.textBoxHostName.Text = string.Empty;

			this.textBoxMask.Enabled  = false;

			this.richTextBox1.Clear();

			this._CurrentlyChecked    = string.Empty;
			this.textBoxIP.BackColor        = DalsaVio._Controls.Drawing.Colors.Control;
			this.textBoxSubnet.BackColor    = DalsaVio._Controls.Drawing.Colors.Control;
			this.textBoxMask.BackColor      = DalsaVio._Controls.Drawing.Colors.Control;
			this.textBoxMAC.BackColor       = DalsaVio._Controls.Drawing.Colors. Control;
			this.textBoxHostName.BackColor  = DalsaVio._Controls.Drawing.Colors.Control;


			if ( this.radioButtonHostName.Checked == true )
			{
                this._CurrentlyChecked = Messages.GetString(_HostNameEntryInfo, true);
				this.richTextBox1.AppendText( this._CurrentlyChecked );
				this.textBoxHostName.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
				this.textBoxHostName.Text	   = this._SaveHostName;

				if ( this.textBoxHostName.Text.Trim().Length == 0 )
				{
                    AppendErrorText(Messages.GetString("Enter a Valid Hostname", true));
					return;
				}
			}
			else if ( this.radioButtonSubnet.Checked == true )
			{
                this._CurrentlyChecked = Messages.GetString(_SubnetInfo, true);
				this.richTextBox1.AppendText( this._CurrentlyChecked );
				this.textBoxSubnet.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
				this.textBoxMask.BackColor   = DalsaVio._Controls.Drawing.Colors.Window;
				this.textBoxSubnet.Text      = this._SaveSubnet;
				this.textBoxMask.Text        = this._SaveMask;

				if ( this.textBoxSubnet.Text.Trim().Length == 0 &&
					this.textBoxMask.Text.Trim().Length == 0  )
				{
                    AppendErrorText(Messages.GetString("Enter a Valid Subnet Address", true));
					return;
				}
			}
			else if ( this.radioButtonIP.Checked == true )
			{
                // The range example is added unless NoRange is set, matching the range check in
                // the IP handler.
                this._CurrentlyChecked = Messages.GetString(_IPAddressInfo, true) + (this.IsNoRange ? string.Empty : Messages.GetString(_IPAddressRangeInfo, true));
				this.richTextBox1.AppendText( this._CurrentlyChecked );
				this.textBoxIP.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
				this.textBoxIP.Text      = this._SaveIP;

				if ( this.textBoxIP.Text.Trim().Length == 0 )
				{
                    AppendErrorText(Messages.GetString("Enter a Valid IP Address", true));
					return;
				}
			}
			else if ( this.radioButtonMAC.Checked == true )
			{
                this._CurrentlyChecked = Messages.GetString(_MACAddressInfo, true) + (this.IsNoRange ? string.Empty : Messages.GetString(_MACAddressRangeInfo, true));
				this.richTextBox1.AppendText( this._CurrentlyChecked );
				this.textBoxMAC.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
				this.textBoxMAC.Text      = this._SaveMAC;

				if ( this.textBoxMAC.Text.Trim().Length == 0 )
				{
                    AppendErrorText(Messages.GetString("Enter a Valid MAC Address", true));
					return;
				}
			}
			else if ( this.radioButtonAll.Checked == true )
			{
				this.buttonExOK.Enabled = true;
				// The empty message hides the helper panel and leaves OK enabled.
				AppendValidText("");
				return;
			}
		}

		/// <summary>
		/// Each chained assignment sets every listed property to false, so all kinds start
		/// unchecked and disabled.
		/// </summary>
		private void DisableAll()
		{
			this.textBoxIP.Enabled = this.radioButtonIP.Checked = this.radioButtonIP.Enabled = false;
			this.textBoxSubnet.Enabled = this.textBoxMask.Enabled = this.radioButtonSubnet.Checked = this.radioButtonSubnet.Enabled = false;
			this.textBoxMAC.Enabled = this.radioButtonMAC.Checked = this.radioButtonMAC.Enabled = false;
			this.textBoxHostName.Enabled = this.radioButtonHostName.Checked = this.radioButtonHostName.Enabled = false;
			this.radioButtonAll.Checked = this.radioButtonAll.Enabled = false;

			this.textBoxIP.BackColor      = DalsaVio._Controls.Drawing.Colors.Control;
			this.textBoxSubnet.BackColor  = DalsaVio._Controls.Drawing.Colors.Control;
			this.textBoxMask.BackColor    = DalsaVio._Controls.Drawing.Colors.Control;
			this.textBoxMAC.BackColor     = DalsaVio._Controls.Drawing.Colors.Control;
			this.textBoxHostName.BackColor= DalsaVio._Controls.Drawing.Colors.Control;
		}

		private void EnableHostName( bool b )
		{
			// Stores the radio button at the tab position EnableExisting put in _TransTable, so
			// that entry must exist before this runs. When b is true, the button is also checked
			// and its text box enabled.
			this._CheckTable[ this._TransTable[(int)DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.Name] ] = this.radioButtonHostName;
			this.radioButtonHostName.Enabled = true;
			if ( b == true )
			{
				this.textBoxHostName.Enabled = true;
				this.textBoxHostName.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
				this.radioButtonHostName.Focus();
				this.radioButtonHostName.Checked = true;
			}
		}

		private void EnableIP( bool b )
		{
			this._CheckTable[ this._TransTable[(int)DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.IP] ] = this.radioButtonIP;
			this.radioButtonIP.Enabled = true;
			if ( b == true )
			{
				this.textBoxIP.Enabled = true;
				this.textBoxIP.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
				this.radioButtonIP.Focus();
				this.radioButtonIP.Checked = true;
			}
		}

		private void EnableMAC( bool b )
		{
			this._CheckTable[ this._TransTable[(int)DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.MAC] ] = this.radioButtonMAC;
			this.radioButtonMAC.Enabled = true;
			if ( b == true )
			{
				this.textBoxMAC.Enabled = true;
				this.textBoxMAC.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
				this.radioButtonMAC.Focus();
				this.radioButtonMAC.Checked = true;
			}
		}
		private void EnableSubnet( bool b )
		{
			this._CheckTable[ this._TransTable[(int)DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.Subnet] ] = this.radioButtonSubnet;
			this.radioButtonSubnet.Enabled = true;
			if ( b == true )
			{
				this.textBoxSubnet.Enabled = this.textBoxMask.Enabled = true;
				this.textBoxSubnet.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
				this.textBoxMask.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
				this.radioButtonSubnet.Focus();
				this.radioButtonSubnet.Checked = true;
			}
		}
		private void EnableAll( bool b )
		{
			// Puts the All button into the FakeAll slot; All has no text box, so only the button
			// is enabled and possibly checked.
			this._CheckTable[ this._TransTable[(int)DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.FakeAll] ] = this.radioButtonAll;
			this.radioButtonAll.Enabled = true;
			if ( b == true )
			{
				this.radioButtonAll.Focus();
				this.radioButtonAll.Checked = true;
			}
		}

		private void buttonEx1_Click(object sender, System.EventArgs e)
		{
			this.textBoxMAC.Text = string.Empty;
			this.textBoxIP.Text = string.Empty;
			this.textBoxSubnet.Text = string.Empty;
			this.textBoxMask.Text = string.Empty;
			this.textBoxHostName.Text = string.Empty;
			
			this._SaveMAC = string.Empty;
			this._SaveIP = string.Empty;
			this._SaveSubnet = string.Empty;
			this._SaveMask = string.Empty;
			this._SaveHostName = string.Empty;

			buttonExOK_Click( sender, e );
		}

		private void EnableExisting()
		{
			// Positions are given in the order FakeAll, IP, MAC, Name, Subnet, and only to offered
			// kinds, so they run 0 to CheckCount-1. If several kinds are preselected, each Enable*
			// checks its button in turn, and the last one stays checked because the buttons share
			// a group box.
			int Index = 0;

			if ( IsFakeAll == true )
			{
				this._TransTable[(int)DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.FakeAll] = Index++;
				EnableAll( (this._CheckedType & EHostAddressTypes.FakeAll) == EHostAddressTypes.FakeAll ? true : false );
			}
			if ( IsIP == true )
			{
				this._TransTable[(int)DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.IP] =	Index++;
				EnableIP( (this._CheckedType & EHostAddressTypes.IP) == EHostAddressTypes.IP ? true : false );
			}
			if ( IsMAC == true )
			{
				this._TransTable[(int)DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.MAC] = Index++;
				EnableMAC( (this._CheckedType & EHostAddressTypes.MAC) == EHostAddressTypes.MAC ? true : false );
			}
			if ( IsName == true )
			{
				this._TransTable[(int)DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.Name] = Index++;
				EnableHostName( (this._CheckedType & EHostAddressTypes.Name) == EHostAddressTypes.Name ? true : false );
			}
			if ( IsSubnet == true )
			{
				this._TransTable[(int)DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.Subnet] = Index++;
				EnableSubnet( (this._CheckedType & EHostAddressTypes.Subnet) == EHostAddressTypes.Subnet ? true : false );
			}
		}

		/// <summary>
		/// The button is checked first because its CheckedChanged handler empties the text boxes.
		/// Appending afterwards keeps the host, and each host adds "host; ", building a semicolon
		/// list.
		/// </summary>
		private static void LoadField( TextBox textbox, RadioButton button, Host host )
		{
			button.Checked = true;
			textbox.Text  += host.strHost + "; ";
			textbox.SelectAll();
		}
		private void LoadExisting()
		{
			foreach ( Host host in this._Hosts )
			{
				if ( IsIP == true && host.Type == EHostType.IP &&
					( NetworkUtils.IsValidIp( host.strHost ) ||
					 ( !IsNoRange && NetworkUtils.IsValidIpRange( host.strHost ) ) ) )
				{
					LoadField( this.textBoxIP, this.radioButtonIP, host );
				} 
				else if ( IsMAC == true && ( host.Type == EHostType.MAC || host.Type == EHostType.MAC ) &&
					( NetworkUtils.IsValidMac( host.strHost )  ||
					 ( !IsNoRange && NetworkUtils.IsValidMacRange( host.strHost ) ) ) )
				{
					LoadField( this.textBoxMAC, this.radioButtonMAC, host );
				}
				else if ( IsName == true && host.Type == EHostType.Name )
				{
					LoadField( this.textBoxHostName, this.radioButtonHostName, host );
				}
				else if ( IsSubnet == true && host.Type == EHostType.Subnet &&
					NetworkUtils.IsValidIpMask( host.strHost ) )
				{
                    this.radioButtonSubnet.Checked = true;
                    string[] Tokens = host.strHost.Split(new char[] { '/' });
					this.textBoxSubnet.Text += Tokens[0] + "; ";
					this.textBoxMask.Text    = NetworkUtils.SlashToIP( Int32.Parse( Tokens[1], CultureInfo.CurrentCulture ) );
				}
				else if ( IsFakeAll == true )
				{
					this.radioButtonAll.Checked = true;
				}

				if ( IsNoList == true )
				{
					break;
				}
			}
		}

		/// <summary>
		/// Counts the offered kinds, which equals the number of tab positions EnableExisting
		/// assigned.
		/// </summary>
		private int CheckCount
		{
			get
			{
                int Count = 0;

				if ( IsFakeAll == true )
				{
					Count++;
				}
				if ( IsIP == true )
				{
					Count++;
				}
				if ( IsMAC == true )
				{
					Count++;
				}
				if ( IsName == true )
				{
					Count++;
				}
				if ( IsSubnet == true )
				{
					Count++;
				}
				return	Count;
			}
		}

		#region Check Tabulator
		/// <summary>
		/// Plain Tab is handled here and returns true, so the form does not move focus itself.
		/// Shift+Tab is a different key value and goes to the base handler.
		/// </summary>
		protected override bool ProcessDialogKey( Keys key )
		{
			if ( key == Keys.Tab )
			{
				_TabPressed( null, null );
				return true;
			}
			return base.ProcessDialogKey( key );
		}
		/// <summary>
		/// Advances from the checked kind. In the subnet box, Tab first moves to the mask box when
		/// it is enabled, and only then to the next kind.
		/// </summary>
		private void _TabPressed( object sender, System.EventArgs e )
		{
			if ( IsFakeAll == true && this.radioButtonAll.Checked ) 
			{ 
				CheckNext( DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.FakeAll);
			}
			else if ( IsIP == true && this.radioButtonIP.Checked ) 
			{ 
				CheckNext( DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.IP ); 
			}
			else if ( IsMAC == true && this.radioButtonMAC.Checked ) 
			{ 
				CheckNext( DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.MAC ); 
			}
			else if ( IsName == true && this.radioButtonHostName.Checked ) 
			{ 
				CheckNext( DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.Name ); 
			}
			else if ( IsSubnet == true && this.radioButtonSubnet.Checked)
			{ 
				if ( this.textBoxSubnet.Focused == true )
				{
					if ( this.textBoxMask.Enabled == true )
					{
						this.textBoxMask.Focus();
						this.textBoxMask.SelectAll();
					}
					else
					{
						CheckNext( DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.Subnet );
					}
				}
				else
				{
					CheckNext( DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable.Subnet );
				}
			}
		}


		/// <summary>
		/// From the last kind, Tab moves focus to OK when it is enabled, else to Cancel, and from
		/// OK to Cancel. From Cancel it falls through and wraps to position 0 by modulo. For
		/// example, with three kinds and Cancel focused, 3 % 3 gives 0. The chosen button is
		/// checked, and its text box gets focus with its text selected.
		/// </summary>
		private void CheckNext( DalsaVio.VelraBex.Types.HostConfiguration.Enums.ECheckTable type )
		{
			int    nextPressed = (int)this._TransTable[(int)type] + 1;

			if ( nextPressed == this.CheckCount )
			{
				if ( this.buttonExOK.Focused == true )
				{
					this.buttonExCancel.Focus();
					return;
				}
				else if ( this.buttonExCancel.Focused == false )
				{
					if ( this.buttonExOK.Enabled )
					{
						this.buttonExOK.Focus();
						this.buttonExOK.Invalidate();
					}
					else
					{
						this.buttonExCancel.Focus();
					}
					return;
				}
			}
			
			int	 actual = nextPressed % this.CheckCount;

			if ( this._CheckTable[actual] as RadioButton != null )
			{
				((RadioButton)this._CheckTable[actual]).Checked = true;
				if ( ((RadioButton)this._CheckTable[actual]).Equals( this.radioButtonIP ) )
				{
					this.textBoxIP.Focus();
					this.textBoxIP.SelectAll();
				}
				else if ( ((RadioButton)this._CheckTable[actual]).Equals( this.radioButtonMAC ) )
				{
					this.textBoxMAC.Focus();
					this.textBoxMAC.SelectAll();	
				}
				else if ( ((RadioButton)this._CheckTable[actual]).Equals( this.radioButtonHostName ) )
				{
					this.textBoxHostName.Focus();
					this.textBoxHostName.SelectAll();	
				}
				else if ( ((RadioButton)this._CheckTable[actual]).Equals( this.radioButtonSubnet ) )
				{
					this.textBoxSubnet.Focus();
					this.textBoxSubnet.SelectAll();	
				}
			}
		}
		#endregion

		/// <summary>
		/// Focuses the checked kind's text box and selects its text, so typing replaces the loaded
		/// value. With All checked, nothing is focused.
		/// </summary>
		private void HostCollectionEditor_Activated(object sender, System.EventArgs e)
		{
			
			if ( this.radioButtonIP.Checked == true )
			{
				this.textBoxIP.Focus();
				this.textBoxIP.SelectAll();	
			}
			else if ( this.radioButtonMAC.Checked == true )
			{
				this.textBoxMAC.Focus();
				this.textBoxMAC.SelectAll();	
			}
			else if ( this.radioButtonHostName.Checked == true )
			{
				this.textBoxHostName.Focus();
				this.textBoxHostName.SelectAll();	
			}
			else if ( this.radioButtonSubnet.Checked == true )
			{
				this.textBoxSubnet.Focus();
				this.textBoxSubnet.SelectAll();	

			}
		}
	}
}
