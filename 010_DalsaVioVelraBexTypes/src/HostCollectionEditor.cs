/*
 * Runs a modal Windows Forms dialog that edits the HostCollection passed in. The eAddressType
 * flags in _Type choose which entry kinds are offered (All, IP, MAC, host name, Active Directory
 * path, subnet) and set options read by the Is* properties; _CheckedType chooses which kinds start
 * checked. Create builds the controls, ties each text box to its radio button, numbers the allowed
 * kinds for Tab cycling (EnableExisting) and loads the stored hosts into the fields
 * (LoadExisting). While the user types, each TextChanged handler checks the text, writes a green
 * or red status into the helper box and turns OK on or off. On OK, GetHost clears the passed
 * collection and refills it from the checked field; the _Save fields carry typed text across radio
 * changes.
 */
#region Using directives
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
#endregion

namespace DalsaVio.VelraBex._Types
{
    //*************************************************************************
    // Summary description for HostCollectionEditor.
    //*************************************************************************
    public sealed class HostCollectionEditor : SkyForm
    {
        #region Public Properties
        /// <summary>
        /// Reads and writes the header of the upper group box; DalsavioLoadComponent also assigns
        /// this label, so whichever of the two runs last decides the shown text.
        /// </summary>
        public string Title
        {
            get { return this.groupBox1.Label; }
            set { this.groupBox1.Label = value; }
        }

        /// <summary>
        /// Reads and writes the caption of the IP radio button, not an address typed by the user;
        /// DalsavioLoadComponent also assigns this caption.
        /// </summary>
        public string strIPAddress
        {
            get { return this.radioButtonIP.Text; }
            set { this.radioButtonIP.Text = value; }
        }

        /// <summary>
        /// Lets the base form run its load step, then replaces the designer captions of the
        /// buttons, radio buttons and group boxes with strings looked up through
        /// Messages.GetString.
        /// </summary>
        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
	        base.DalsavioLoadComponent (sender, e);
            this.buttonExOK.Text = Messages.GetString("__g_button_ok__");
            this.buttonExCancel.Text = Messages.GetString("__g_button_cancel__");
            this.buttonExClear.Text = Messages.GetString("__g_button_clear__");
            
            this.radioButtonAll.Text = Messages.GetString("__g_rbutton_all__");
            this.radioButtonHostName.Text = Messages.GetString("__g_rbutton_hostname__");
            this.radioButtonIP.Text = Messages.GetString("__g_rbutton_ip__");
            this.radioButtonLDAP.Text = Messages.GetString("__g_rbutton_ad__");
            this.radioButtonMAC.Text = Messages.GetString("__g_rbutton_mac__");
            this.radioButtonSubnet.Text = Messages.GetString("__g_rbutton_subnet__");
            this.groupBox1.Label = Messages.GetString("__g_groupbox_hosteditor1__");
            this.groupBox2.Label = Messages.GetString("__g_groupbox_hosteditor2__");
        }
        #endregion

        #region Privates constants variables
        /// <summary>
        /// Help texts shown in the helper box for each kind; they are static, so every instance
        /// shares them, and Create assigns them again each time a dialog is built.
        /// </summary>
        private static string _MACAddressInfo = string.Empty;
        private static string _IPAddressInfo = string.Empty;
        private static string _SubnetInfo = string.Empty;
        private static string _MACAddressRangeInfo = string.Empty;
        private static string _IPAddressRangeInfo = string.Empty;
        private static string _LDAPEntryInfo = string.Empty;
        private static string _HostNameEntryInfo = string.Empty;
        #endregion

        #region Privates members variables
        /// <summary>
        /// Designer container; Dispose releases it when it exists.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label1;
        private DalsaVio._Controls.ButtonEx buttonExCancel;
        private DalsaVio._Controls.ButtonEx buttonExClear;
        private DalsaVio._Controls.ButtonEx buttonExLDAPMore;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBox1;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer2;
        private DalsaVio._Controls.GroupBox groupBox2;
        private TabTextBox textBoxIP;
        private TabTextBox textBoxMAC;
        private TabTextBox textBoxMask;
        private TabTextBox textBoxSubnet;
        private TabTextBox textBoxHostName;
        private TabTextBox textBoxLDAP;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.RadioButton radioButtonAll;
        private System.Windows.Forms.RadioButton radioButtonHostName;
        private System.Windows.Forms.RadioButton radioButtonIP;
        private System.Windows.Forms.RadioButton radioButtonLDAP;
        private System.Windows.Forms.RadioButton radioButtonMAC;
        private DalsaVio._Controls.ButtonEx buttonExOK;
        private System.Windows.Forms.RadioButton radioButtonSubnet;

        /// <summary>
        /// Prefix length (count of leading one bits of the mask) set by ValidateIPSubnetMask and
        /// appended after "/" by GetHost, so it only matches the screen after the mask was last
        /// validated.
        /// </summary>
        private int _sla = 0;
        /// <summary>
        /// The collection passed by the caller; GetHost and ValidateField clear it and add the new
        /// hosts to it.
        /// </summary>
        private HostCollection _Hosts;
        private string _SaveMask = String.Empty;
        /// <summary>
        /// Help text of the checked kind; AppendText writes it ahead of every status message.
        /// </summary>
        private string _CurrenttlyChecked = String.Empty;
        /// <summary>
        /// Allowed kinds plus option flags (NoRange, NoList, FakeAll, Null) tested by the Is*
        /// properties.
        /// </summary>
        private eAddressType _Type = eAddressType.All;
        /// <summary>
        /// Kinds whose radio buttons EnableExisting checks at start.
        /// </summary>
        private eAddressType _CheckedType = eAddressType.All;
        /// <summary>
        /// When true, ValidateField asks before accepting the entry 127.0.0.1.
        /// </summary>
        private bool _LocalHostWarning = false;
        /// <summary>
        /// Maps a Tab position (int) to its radio button; filled by the Enable* methods and read by
        /// CheckNext.
        /// </summary>
        private Hashtable _CheckTable = new Hashtable();
        /// <summary>
        /// Maps an eCheckTable kind to its Tab position; EnableExisting assigns the positions.
        /// </summary>
        private Hashtable _TransTable = new Hashtable();
        /// <summary>
        /// The _Save fields keep a field's text while its radio button is unchecked, because
        /// UpdateInformations blanks every text box on each radio change.
        /// </summary>
        private string _SaveIP = String.Empty;
        private string _SaveMAC = String.Empty;
        private string _SaveSubnet = String.Empty;
        private string _SaveLDAP = String.Empty;
        private string _SaveHostName = String.Empty;
        #endregion

        #region HostCollectionEditor
        /// <summary>
        /// Passes eAddressType.All as both the allowed and the checked kinds.
        /// </summary>
        public HostCollectionEditor(HostCollection host)
        {
            this.Create(host, eAddressType.All, eAddressType.All, false);


            // With an empty collection the All radio is checked and OK is enabled so the dialog
            // can be confirmed at once.
            if (this._Hosts.Count == 0)
            {
                radioButtonAll.Checked = true;
                buttonExOK.Enabled = true;
            }
        }

        /// <summary>
        /// Lets the caller restrict the allowed kinds and choose the preselected ones, with no
        /// localhost warning.
        /// </summary>
        public HostCollectionEditor(HostCollection host, eAddressType type, eAddressType checkedtype)
        {
            this.Create(host, type, checkedtype, false);
        }

        public HostCollectionEditor(HostCollection host, eAddressType type, eAddressType checkedtype, bool localHostWarning)
        {
            this.Create(host, type, checkedtype, localHostWarning);
        }

        /// <summary>
        /// Controls must exist before the bindings and handlers are attached, and _Type must be set
        /// before DisableAll, EnableExisting and LoadExisting, since all three read the Is*
        /// properties.
        /// </summary>
        public void Create(HostCollection host, eAddressType type, eAddressType checkedtype, bool localHostWarning)
        {
            InitializeComponent();
            this._LocalHostWarning = localHostWarning;
            this._Hosts = host;
            this._Type = type;
            this._CheckedType = checkedtype;

            // Each text box's Enabled follows its radio button's Checked; the mask box has no
            // binding and is switched by the subnet handlers. Every box forwards Tab to
            // _TabPressed.
            this.textBoxMAC.DataBindings.Add("Enabled", this.radioButtonMAC, "Checked");
            this.textBoxMAC.TabPressed += new EventHandler(this._TabPressed);
            this.textBoxIP.DataBindings.Add("Enabled", this.radioButtonIP, "Checked");
            this.textBoxIP.TabPressed += new EventHandler(this._TabPressed);
            this.textBoxSubnet.DataBindings.Add("Enabled", this.radioButtonSubnet, "Checked");
            this.textBoxSubnet.TabPressed += new EventHandler(this._TabPressed);
            this.textBoxMask.TabPressed += new EventHandler(this._TabPressed);
            this.textBoxLDAP.DataBindings.Add("Enabled", this.radioButtonLDAP, "Checked");
            this.textBoxLDAP.TabPressed += new EventHandler(this._TabPressed);
            this.textBoxHostName.DataBindings.Add("Enabled", this.radioButtonHostName, "Checked");
            this.textBoxHostName.TabPressed += new EventHandler(this._TabPressed);

            _MACAddressInfo =
                    "MAC Address Example :\\r\\n" + 
                    "\\t11:22:33:44:55:66\\r\\n";
            _IPAddressInfo =
                    "IP Address Example :\\r\\n" +
                    "\\t192.168.0.38\\r\\n";
            _SubnetInfo =
                    "Subnet Address Example :\\r\\n" +
                    "\\t192.168.0.38\\r\\n" +
                    "Subnet Mask Example :\\r\\n" +
                    "\\t255.255.255.254 or /31 or 31\\r\\n";
            _MACAddressRangeInfo =
                    "MAC Address Range Example :\\r\\n" +
                    "\\t11:11:11:11:11:11-22:22:22:22:22:22\\r\\n";
            _IPAddressRangeInfo =
                    "IP Address Range Example :\\r\\n" +
                    "\\t192.168.0.38-192.168.0.138\\r\\n";
            _LDAPEntryInfo =
				    "Active Directory\\r\\n";

            _HostNameEntryInfo =
                    "Hostname\\r\\n";

            // DisableAll unchecks and disables every control; EnableExisting then enables the
            // allowed kinds and checks the preselected ones; LoadExisting checks the radio of each
            // stored host, so loaded hosts override the preselection.
            this.DisableAll();
            if (this._Hosts.Count == 0)
            {
                radioButtonAll.Checked = true;
            }
            this.EnableExisting();
            this.LoadExisting();

            // The Clear button stays visible only when _Type carries the Null flag.
            if (!this.IsNull)
                this.buttonExClear.Visible = false;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Releases the designer container when disposing, then lets the base form clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        //*********************************************************************
        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        //*********************************************************************
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
            this.buttonExClear = new DalsaVio._Controls.ButtonEx();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.textBoxLDAP = new DalsaVio.VelraBex._Types.TabTextBox();
            this.textBoxHostName = new DalsaVio.VelraBex._Types.TabTextBox();
            this.radioButtonSubnet = new System.Windows.Forms.RadioButton();
            this.radioButtonMAC = new System.Windows.Forms.RadioButton();
            this.radioButtonLDAP = new System.Windows.Forms.RadioButton();
            this.radioButtonIP = new System.Windows.Forms.RadioButton();
            this.radioButtonHostName = new System.Windows.Forms.RadioButton();
            this.radioButtonAll = new System.Windows.Forms.RadioButton();
            this.buttonExLDAPMore = new DalsaVio._Controls.ButtonEx();
            this.textBoxSubnet = new DalsaVio.VelraBex._Types.TabTextBox();
            this.textBoxMask = new DalsaVio.VelraBex._Types.TabTextBox();
            this.textBoxMAC = new DalsaVio.VelraBex._Types.TabTextBox();
            this.textBoxIP = new DalsaVio.VelraBex._Types.TabTextBox();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.groupBoxContainer2 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox2 = new DalsaVio._Controls.GroupBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.buttonExOK = new DalsaVio._Controls.ButtonEx();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBoxContainer2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(135, 101);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 15);
            this.label1.TabIndex = 9;
            this.label1.Text = "Subnet Mask :";
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label12.Location = new System.Drawing.Point(123, 78);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(93, 14);
            this.label12.TabIndex = 8;
            this.label12.Text = "Subnet Address :";
            // 
            // buttonExCancel
            // 
            this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExCancel.Location = new System.Drawing.Point(310, 297);
            this.buttonExCancel.Name = "buttonExCancel";
            this.buttonExCancel.TabIndex = 2;
            this.buttonExCancel.Text = "Cancel";
            this.buttonExCancel.Click += new System.EventHandler(this.buttonExCancel_Click);
            // 
            // buttonExClear
            // 
            this.buttonExClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExClear.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExClear.Location = new System.Drawing.Point(158, 297);
            this.buttonExClear.Name = "buttonExClear";
            this.buttonExClear.TabIndex = 0;
            this.buttonExClear.Text = "Clear";
            this.buttonExClear.Click += new System.EventHandler(this.buttonEx1_Click);
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.textBoxLDAP);
            this.groupBoxContainer1.Controls.Add(this.textBoxHostName);
            this.groupBoxContainer1.Controls.Add(this.radioButtonSubnet);
            this.groupBoxContainer1.Controls.Add(this.radioButtonMAC);
            this.groupBoxContainer1.Controls.Add(this.radioButtonLDAP);
            this.groupBoxContainer1.Controls.Add(this.radioButtonIP);
            this.groupBoxContainer1.Controls.Add(this.radioButtonHostName);
            this.groupBoxContainer1.Controls.Add(this.radioButtonAll);
            this.groupBoxContainer1.Controls.Add(this.buttonExLDAPMore);
            this.groupBoxContainer1.Controls.Add(this.textBoxSubnet);
            this.groupBoxContainer1.Controls.Add(this.textBoxMask);
            this.groupBoxContainer1.Controls.Add(this.textBoxMAC);
            this.groupBoxContainer1.Controls.Add(this.textBoxIP);
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
                                                                                               this.groupBox1});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(386, 196);
            this.groupBoxContainer1.TabIndex = 10;
            // 
            // textBoxLDAP
            // 
            this.textBoxLDAP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.textBoxLDAP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxLDAP.Location = new System.Drawing.Point(134, 121);
            this.textBoxLDAP.Name = "textBoxLDAP";
            this.textBoxLDAP.Size = new System.Drawing.Size(212, 20);
            this.textBoxLDAP.TabIndex = 3;
            this.textBoxLDAP.Text = "";
            this.textBoxLDAP.TextChanged += new System.EventHandler(this.textBoxLDAP_TextChanged);
            // 
            // textBoxHostName
            // 
            this.textBoxHostName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.textBoxHostName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxHostName.Location = new System.Drawing.Point(134, 97);
            this.textBoxHostName.Name = "textBoxHostName";
            this.textBoxHostName.Size = new System.Drawing.Size(241, 20);
            this.textBoxHostName.TabIndex = 2;
            this.textBoxHostName.Text = "";
            this.textBoxHostName.TextChanged += new System.EventHandler(this.textBoxHostName_TextChanged);
            // 
            // radioButtonSubnet
            // 
            this.radioButtonSubnet.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonSubnet.Location = new System.Drawing.Point(10, 147);
            this.radioButtonSubnet.Name = "radioButtonSubnet";
            this.radioButtonSubnet.Size = new System.Drawing.Size(117, 24);
            this.radioButtonSubnet.TabIndex = 8;
            this.radioButtonSubnet.Text = "Subnet Address";
            this.radioButtonSubnet.CheckedChanged += new System.EventHandler(this.radioButtonSubnet_CheckedChanged);
            // 
            // radioButtonMAC
            // 
            this.radioButtonMAC.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonMAC.Location = new System.Drawing.Point(10, 73);
            this.radioButtonMAC.Name = "radioButtonMAC";
            this.radioButtonMAC.Size = new System.Drawing.Size(117, 24);
            this.radioButtonMAC.TabIndex = 8;
            this.radioButtonMAC.Text = "MAC Address";
            this.radioButtonMAC.CheckedChanged += new System.EventHandler(this.radioButtonMAC_CheckedChanged);
            // 
            // radioButtonLDAP
            // 
            this.radioButtonLDAP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonLDAP.Location = new System.Drawing.Point(10, 121);
            this.radioButtonLDAP.Name = "radioButtonLDAP";
            this.radioButtonLDAP.Size = new System.Drawing.Size(117, 24);
            this.radioButtonLDAP.TabIndex = 8;
            this.radioButtonLDAP.Text = "Active Directory";
            this.radioButtonLDAP.CheckedChanged += new System.EventHandler(this.radioButtonLDAP_CheckedChanged);
            // 
            // radioButtonIP
            // 
            this.radioButtonIP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonIP.Location = new System.Drawing.Point(10, 49);
            this.radioButtonIP.Name = "radioButtonIP";
            this.radioButtonIP.Size = new System.Drawing.Size(117, 24);
            this.radioButtonIP.TabIndex = 8;
            this.radioButtonIP.Text = "IP Address";
            this.radioButtonIP.CheckedChanged += new System.EventHandler(this.radioButtonIP_CheckedChanged);
            // 
            // radioButtonHostName
            // 
            this.radioButtonHostName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonHostName.Location = new System.Drawing.Point(10, 97);
            this.radioButtonHostName.Name = "radioButtonHostName";
            this.radioButtonHostName.Size = new System.Drawing.Size(117, 24);
            this.radioButtonHostName.TabIndex = 8;
            this.radioButtonHostName.Text = "Host Name";
            this.radioButtonHostName.CheckedChanged += new System.EventHandler(this.radioButtonHostName_CheckedChanged);
            // 
            // radioButtonAll
            // 
            this.radioButtonAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonAll.Location = new System.Drawing.Point(10, 25);
            this.radioButtonAll.Name = "radioButtonAll";
            this.radioButtonAll.Size = new System.Drawing.Size(117, 24);
            this.radioButtonAll.TabIndex = 8;
            this.radioButtonAll.Text = "All";
            this.radioButtonAll.CheckedChanged += new System.EventHandler(this.radioButtonAll_CheckedChanged);
            // 
            // buttonExLDAPMore
            // 
            this.buttonExLDAPMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExLDAPMore.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExLDAPMore.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExLDAPMore.Location = new System.Drawing.Point(349, 121);
            this.buttonExLDAPMore.Name = "buttonExLDAPMore";
            this.buttonExLDAPMore.Size = new System.Drawing.Size(26, 20);
            this.buttonExLDAPMore.TabIndex = 3;
            this.buttonExLDAPMore.Text = "...";
            this.buttonExLDAPMore.Click += new System.EventHandler(this.buttonExLDAPMore_Click);
            // 
            // textBoxSubnet
            // 
            this.textBoxSubnet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.textBoxSubnet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSubnet.Location = new System.Drawing.Point(134, 147);
            this.textBoxSubnet.Name = "textBoxSubnet";
            this.textBoxSubnet.Size = new System.Drawing.Size(241, 20);
            this.textBoxSubnet.TabIndex = 4;
            this.textBoxSubnet.Text = "";
            this.textBoxSubnet.TextChanged += new System.EventHandler(this.textBoxSubnet_TextChanged);
            // 
            // textBoxMask
            // 
            this.textBoxMask.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.textBoxMask.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxMask.Location = new System.Drawing.Point(134, 171);
            this.textBoxMask.Name = "textBoxMask";
            this.textBoxMask.Size = new System.Drawing.Size(241, 20);
            this.textBoxMask.TabIndex = 5;
            this.textBoxMask.Text = "";
            this.textBoxMask.TextChanged += new System.EventHandler(this.textBoxMask_TextChanged);
            // 
            // textBoxMAC
            // 
            this.textBoxMAC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.textBoxMAC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxMAC.Location = new System.Drawing.Point(134, 73);
            this.textBoxMAC.Name = "textBoxMAC";
            this.textBoxMAC.Size = new System.Drawing.Size(241, 20);
            this.textBoxMAC.TabIndex = 1;
            this.textBoxMAC.Text = "";
            this.textBoxMAC.TextChanged += new System.EventHandler(this.textBoxMAC_TextChanged);
            // 
            // textBoxIP
            // 
            this.textBoxIP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.textBoxIP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxIP.Location = new System.Drawing.Point(134, 49);
            this.textBoxIP.Name = "textBoxIP";
            this.textBoxIP.Size = new System.Drawing.Size(241, 20);
            this.textBoxIP.TabIndex = 0;
            this.textBoxIP.Text = "";
            this.textBoxIP.TextChanged += new System.EventHandler(this.textBoxIP_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Control = null;
            this.groupBox1.HeaderHeight = 20;
            this.groupBox1.ImageIndex = 19;
            this.groupBox1.Label = "Edit Host";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(386, 196);
            this.groupBox1.TabIndex = 0;
            // 
            // groupBoxContainer2
            // 
            this.groupBoxContainer2.Controls.Add(this.groupBox2);
            this.groupBoxContainer2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxContainer2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBoxContainer2.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer2.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
                                                                                               this.groupBox2});
            this.groupBoxContainer2.Location = new System.Drawing.Point(0, 196);
            this.groupBoxContainer2.Name = "groupBoxContainer2";
            this.groupBoxContainer2.Size = new System.Drawing.Size(386, 99);
            this.groupBoxContainer2.TabIndex = 11;
            // 
            // groupBox2
            // 
            this.groupBox2.Control = this.richTextBox1;
            this.groupBox2.Controls.Add(this.richTextBox1);
            this.groupBox2.HeaderHeight = 20;
            this.groupBox2.ImageIndex = 3;
            this.groupBox2.Label = "Helper";
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(386, 99);
            this.groupBox2.TabIndex = 0;
            // 
            // richTextBox1
            // 
            this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox1.Location = new System.Drawing.Point(3, 23);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(380, 74);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "";
            // 
            // buttonExOK
            // 
            this.buttonExOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExOK.Location = new System.Drawing.Point(234, 297);
            this.buttonExOK.Name = "buttonExOK";
            this.buttonExOK.TabIndex = 1;
            this.buttonExOK.Text = "OK";
            this.buttonExOK.Click += new System.EventHandler(this.buttonExOK_Click);
            // 
            // HostCollectionEditor
            // 
            this.AcceptButton = this.buttonExOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonExCancel;
            this.ClientSize = new System.Drawing.Size(386, 322);
            this.Controls.Add(this.groupBoxContainer2);
            this.Controls.Add(this.groupBoxContainer1);
            this.Controls.Add(this.buttonExCancel);
            this.Controls.Add(this.buttonExClear);
            this.Controls.Add(this.buttonExOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HostCollectionEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Activated += new System.EventHandler(this.HostCollectionEditor_Activated);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBoxContainer2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Privates Properties
        /// <summary>
        /// Each Is* property is true only when every bit of its flag is set in _Type; for a flag
        /// made of several bits, a partial match gives false.
        /// </summary>
        public bool IsIP
        {
            get
            {
                if ((_Type & eAddressType.IP) == eAddressType.IP)
                    return true;
                else
                    return false;
            }
        }
        public bool IsMAC
        {
            get
            {
                if ((_Type & eAddressType.MAC) == eAddressType.MAC)
                    return true;
                else
                    return false;
            }
        }
        public bool IsSubnet
        {
            get
            {
                if ((_Type & eAddressType.Subnet) == eAddressType.Subnet)
                    return true;
                else
                    return false;
            }
        }
        public bool IsAll
        {
            get
            {
                if ((_Type & eAddressType.All) == eAddressType.All)
                    return true;
                else
                    return false;
            }
        }
        public bool IsLDAP
        {
            get
            {
                if ((_Type & eAddressType.LDAP) == eAddressType.LDAP)
                    return true;
                else
                    return false;
            }
        }
        public bool IsName
        {
            get
            {
                if ((_Type & eAddressType.Name) == eAddressType.Name)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// NoRange makes the IP and MAC handlers and LoadExisting refuse range forms.
        /// </summary>
        public bool IsNoRange
        {
            get
            {
                if ((_Type & eAddressType.NoRange) == eAddressType.NoRange)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// NoList limits every field to a single entry; a second entry is reported as invalid.
        /// </summary>
        public bool IsNoList
        {
            get
            {
                if ((_Type & eAddressType.NoList) == eAddressType.NoList)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// FakeAll is what offers the All radio button and gives it the first Tab position.
        /// </summary>
        public bool IsFakeAll
        {
            get
            {
                if ((_Type & eAddressType.FakeAll) == eAddressType.FakeAll)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Null is what keeps the Clear button visible.
        /// </summary>
        public bool IsNull
        {
            get
            {
                if ((_Type & eAddressType.Null) == eAddressType.Null)
                    return true;
                else
                    return false;
            }
        }
        #endregion

        #region Privates Methods
        /// <summary>
        /// Splits the text with HostCollection.GetAddresses and checks each entry; every entry must
        /// be a valid MAC or, unless NoRange is set, a MAC range, and the first failure stops the
        /// scan.
        /// </summary>
        private void textBoxMAC_TextChanged(object sender, EventArgs e)
        {
            if (this.textBoxMAC.Text.Length == 0)
            {
                this.AppendErrorText(Messages.GetString("Enter a Valid MAC Address"));
                return;
            }
            // Status 1 means a valid address, 2 a valid range, 3 invalid. It reflects the last
            // entry checked, so "single; range" reports a range, and a list with no entries stays
            // 3.
            int status = 3;
            int count = 0;
            ArrayList strs = HostCollection.GetAddresses(this.textBoxMAC.Text);
            foreach (string value in strs)
            {
                if (this.IsMAC && NetworkUtils.IsValidMac(value))
                    status = 1;
                else if (this.IsMAC && !this.IsNoRange && NetworkUtils.IsValidMacRange(value))
                    status = 2;
                else
                {
                    status = 3;
                    break;
                }
                // Checked after validity: with NoList, the entry at count 1 fails even when valid.
                // Example: two valid MACs give count 0 for the first, then the second sets status
                // 3.
                if (count > 0 && this.IsNoList)
                {
                    status = 3;
                    break;
                }
                count++;
            }
            if (status == 1)
                this.AppendValidText(Messages.GetString("Valid MAC Address"));
            else if (status == 2)
                this.AppendValidText(Messages.GetString("Valid MAC Address Range"));
            else if (status == 3)
                this.AppendErrorText(Messages.GetString("Invalid MAC Address"));
        }

        /// <summary>
        /// Same scheme as the MAC handler, for IP addresses and IP ranges; if IsIP is false, every
        /// entry counts as invalid.
        /// </summary>
        private void textBoxIP_TextChanged(object sender, EventArgs e)
        {
            if (this.textBoxIP.Text.Length == 0)
            {
                this.AppendErrorText(Messages.GetString("Enter a Valid IP Address"));
                return;
            }
            ArrayList strs = HostCollection.GetAddresses(this.textBoxIP.Text);
            int status = 3;
            int count = 0;
            foreach (string value in strs)
            {
                if (this.IsIP && NetworkUtils.IsValidIp(value))
                    status = 1;
                else if (this.IsIP && !this.IsNoRange && NetworkUtils.IsValidIpRange(value))
                    status = 2;
                else
                {
                    status = 3;
                    break;
                }
                if (count > 0 && this.IsNoList)
                {
                    status = 3;
                    break;
                }
                count++;
            }
            if (status == 1)
                this.AppendValidText(Messages.GetString("Valid IP Address"));
            else if (status == 2)
                this.AppendValidText(Messages.GetString("Valid IP Address Range"));
            else if (status == 3)
                this.AppendErrorText(Messages.GetString("Invalid IP Address"));
        }
        /// <summary>
        /// Empty text writes a prompt without returning; if GetAddresses then yields no entries,
        /// the else branch writes the same prompt again.
        /// </summary>
        private void textBoxLDAP_TextChanged(object sender, EventArgs e)
        {
            if (this.textBoxLDAP.Text.Length == 0)
                this.AppendErrorText("Enter a Valid Active Directory Path");
            ArrayList strs = HostCollection.GetAddresses(this.textBoxLDAP.Text);
            if (strs != null && strs.Count > 0)
            {
                // Status 1 means valid, 2 invalid; each entry must be non-empty, allowed by IsLDAP
                // and accepted by NetworkUtils.IsValidLDAP.
                int status = 2;
                int count = 0;
                foreach (string value in strs)
                {
                    if (value != null && value.Length > 0 && this.IsLDAP && NetworkUtils.IsValidLDAP(value))
                        status = 1;
                    else
                    {
                        status = 2;
                        break;
                    }
                    if (count > 0 && this.IsNoList)
                    {
                        status = 2;
                        break;
                    }
                    count++;
                }
                if (status == 1)
                    this.AppendValidText(Messages.GetString("Valid Active Directory Path"));
                else if (status == 2)
                    this.AppendErrorText(Messages.GetString("Invalid Active Directory Path"));
            }
            else
            {
                this.AppendErrorText(Messages.GetString("Enter a Valid Active Directory Path"));

            }
        }
        /// <summary>
        /// The subnet field must hold exactly one entry that NetworkUtils.IsValidIpSubnetAddress
        /// accepts.
        /// </summary>
        private void textBoxSubnet_TextChanged(object sender, EventArgs e)
        {
            if (this.textBoxSubnet.Text.Length == 0)
            {
                this.AppendErrorText(Messages.GetString("Enter a Valid Subnet Address"));
                return;
            }
            int status = 2;
            ArrayList strs = HostCollection.GetAddresses(this.textBoxSubnet.Text);
            if (strs != null && strs.Count == 1 && NetworkUtils.IsValidIpSubnetAddress(strs[0] as string))
                status = 1;
            if (status == 1)
            {
                // The mask check reads the subnet box too, so it is rerun here; if it left OK
                // disabled, the user is asked for a mask. The mask box is enabled only after a
                // valid address.
                textBoxMask_TextChanged(null, null);
                if (!buttonExOK.Enabled)
                    this.AppendErrorText(Messages.GetString("Enter a Valid Subnet Mask"));
                textBoxMask.Enabled = true;
            }
            else
                this.AppendErrorText(Messages.GetString("Invalid Subnet Mask"));
        }
        /// <summary>
        /// Takes the first entry of each box through GetAddress. A dotted mask is tried first;
        /// otherwise the text is read as a prefix length, with or without a leading "/".
        /// </summary>
        private void textBoxMask_TextChanged(object sender, EventArgs e)
        {
            if (this.textBoxMask.Text.Length == 0)
            {
                this.AppendErrorText("Enter a Valid Subnet Mask");
                return;
            }
            string address = HostCollection.GetAddress(this.textBoxSubnet.Text);
            string mask = HostCollection.GetAddress(this.textBoxMask.Text);
            if (NetworkUtils.IsValidIpSubNetMask(mask) && NetworkUtils.IsValidIp(address))
            {
                // Both values are turned into integers so ValidateIPSubnetMask can test them bit
                // by bit.
                int subn = NetworkUtils.IPStringToInt(address);
                int m = NetworkUtils.IPStringToInt(mask);
                this.ValidateIPSubnetMask(subn, m);
            }
            else
            {
                string m = mask;
                // Adds the "/" when missing, so "24" and "/24" are both accepted.
                if (m[0] != '/')
                    m = "/" + m;
                if (NetworkUtils.IsValidSlash(m) && NetworkUtils.IsValidIp(address))
                {
                    // Strips the "/", then turns the prefix into a dotted mask with SlashToIP and
                    // then into an integer, so both formats reach the same check.
                    m = m.Substring(1);
                    int subn = NetworkUtils.IPStringToInt(address);
                    int net = NetworkUtils.IPStringToInt(NetworkUtils.SlashToIP(int.Parse(m)));
                    this.ValidateIPSubnetMask(subn, net);
                }
                else
                    this.AppendErrorText(Messages.GetString("Invalid Subnet Mask Format"));
            }
        }
        private void textBoxHostName_TextChanged(object sender, EventArgs e)
        {
            if (this.textBoxHostName.Text.Length == 0)
            {
                this.AppendErrorText(Messages.GetString("Enter a Valid Hostname"));
                return;
            }
            ArrayList strs = HostCollection.GetAddresses(this.textBoxHostName.Text);
            // Any non-empty entry counts as a valid host name. When IsNoList rejects a list,
            // status becomes 2, so the list is reported as invalid and OK is turned off.
            int status = 2;
            int count = 0;
            foreach (string value in strs)
            {
                if (value != null && value.Length > 0)
                    status = 1;
                else
                {
                    status = 2;
                    break;
                }
                if (count > 0 && this.IsNoList)
                {
                    status = 2;
                    break;
                }
                count++;
            }
            if (status == 1)
                this.AppendValidText(Messages.GetString("Valid Hostname"));
            else if (status == 2)
                this.AppendErrorText(Messages.GetString("Invalid Hostname"));
        }
        /// <summary>
        /// Accepts the mask only when its one bits are contiguous from the top and the address has
        /// no bits outside the mask, and records the prefix length in _sla.
        /// </summary>
        private void ValidateIPSubnetMask(int subn, int mask)
        {
            int range = 31;
            int compare = 0;
            bool First = true;
            bool Last = true;

            //Check real coherency of mask : "11110000" is right, "11001100" is not
            while (range >= 0)
            {
                // First turns false at the first zero bit; any one bit after that clears Last.
                // Example: 0xFFFFFF00 keeps Last true, 0xFF00FF00 clears it at bit 15.
                compare = 1 << range;
                if (!First && (mask & compare) == compare)
                    Last = false;
                else if ((mask & compare) != compare)
                    First = false;
                --range;
            }
            //get mask length
            _sla = 0;
            // Int32.MinValue has only bit 31 set; right shift of a negative int copies the sign
            // bit, so each step adds one leading one. For 0xFFFFFF00 the loop counts 24.
            compare = Int32.MinValue;
            while ((mask & compare) == compare)
            {
                _sla++;
                // For an all-ones mask compare reaches -1, which shifting no longer changes; the
                // break stops the loop at 32.
                if (compare == -1 && (compare >> 1) == -1)
                    break;
                compare >>= 1;
            }
            // Example: address integer 0xC0A80026 with mask 0xFFFFFF00 gives 0xC0A80000, which
            // differs, so it is an error. _sla is set even when this test fails.
            if (Last && (subn & mask) == subn)
                this.AppendValidText(Messages.GetString("Valid Subnet Address and Mask"));
            else
                this.AppendErrorText(Messages.GetString("Invalid Subnet Mask"));
        }
        /// <summary>
        /// Writes the message in green, enables OK and sets the helper header image; the last
        /// status written decides whether OK can be pressed.
        /// </summary>
        private void AppendValidText(string Text)
        {
            this.AppendText(Text, Color.Green);
            this.buttonExOK.Enabled = true;
            this.groupBox2.ImageIndex = 12;
        }
        /// <summary>
        /// Writes the message in red, disables OK and restores the helper header image.
        /// </summary>
        private void AppendErrorText(string Text)
        {
            this.AppendText(Text, Color.Red);
            this.buttonExOK.Enabled = false;
            this.groupBox2.ImageIndex = 3;
        }
        /// <summary>
        /// Rebuilds the helper box: help text of the checked kind first, then the message;
        /// SelectionColor is set before the append so only the message takes the color, then
        /// restored.
        /// </summary>
        private void AppendText(string Text, Color color)
        {
            this.richTextBox1.Clear();
            this.richTextBox1.AppendText(Messages.GetString(this._CurrenttlyChecked));
            Color saveColor = this.richTextBox1.SelectionColor;
            this.richTextBox1.SelectionColor = color;
            this.richTextBox1.AppendText(Messages.GetString(Text));
            this.richTextBox1.SelectionColor = saveColor;
        }
        /// <summary>
        /// Fills _Hosts from one field and returns false to keep the dialog open. The entries are
        /// not validated again here.
        /// </summary>
        private bool ValidateField(System.Windows.Forms.TextBox textbox, string addin, eHostType type)
        {
            ArrayList strs = null;
            // An Active Directory path becomes a single host made of the trimmed text with
            // trailing semicolons removed; empty text returns false.
            if (type == eHostType.LDAP)
            {
                if (textbox.Text.Length > 0)
                {
                    this._Hosts.Clear();
                    Host host = new Host(textbox.Text.Trim().TrimEnd(';'));
                    host.Type = type;
                    this._Hosts.Add(host);

                    return true;
                }
                return false;
            }
            if (textbox != null)
            {
                strs = HostCollection.GetAddresses(textbox.Text);
            }
            else
            {
                this._Hosts.Clear();
                this._Hosts.Add(new Host("0.0.0.0/0"));
                return true;
            }
            foreach (string value in strs)
            {
                DialogResult dr = DialogResult.Yes;
                // Answering No returns false at once, and hosts added before this entry remain in
                // the collection.
                if (this._LocalHostWarning && value == "127.0.0.1")
                    dr = MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Warning! Agents installed on different hosts will not be able to communicate with the server. Do you want to continue?"));
                if (dr == DialogResult.Yes)
                {
                    // addin is appended to each entry when given; GetHost always passes null.
                    Host host = new Host(value + (addin != null ? addin : string.Empty));
                    host.Type = type;
                    this._Hosts.Add(host);
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clears the collection first so it holds only the checked kind. When no radio button is
        /// checked, it returns true with the collection empty.
        /// </summary>
        private bool GetHost()
        {
            this._Hosts.Clear();
            if (this.radioButtonLDAP.Checked)
                return this.ValidateField(this.textBoxLDAP, null, eHostType.LDAP);
            if (this.radioButtonSubnet.Checked)
            {
                string address = HostCollection.GetAddress(this.textBoxSubnet.Text);
                // A subnet host is the first subnet entry plus "/" and the prefix length from the
                // last mask validation.
                Host host = new Host(address + "/" + this._sla);
                host.Type = eHostType.Subnet;
                this._Hosts.Clear();
                this._Hosts.Add(host);
            }
            else
                if (this.radioButtonIP.Checked)
                return this.ValidateField(this.textBoxIP, null, eHostType.IP);
            else
                    if (this.radioButtonMAC.Checked)
                return this.ValidateField(this.textBoxMAC, null, eHostType.MAC);
            else
                        if (this.radioButtonAll.Checked)
                return this.ValidateField(null, null, eHostType.All);
            else
                            if (this.radioButtonHostName.Checked)
                return this.ValidateField(this.textBoxHostName, null, eHostType.Name);
            return true;
        }
        /// <summary>
        /// Closes with DialogResult.OK only when GetHost succeeds; any exception is shown in a
        /// message box and the dialog stays open.
        /// </summary>
        private void buttonExOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.GetHost())
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception err)
            {
                MessageBoxes.ShowErrorOK(this, err.Message);
            }
        }
        /// <summary>
        /// Leaves the collection untouched and closes with Cancel.
        /// </summary>
        private void buttonExCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// Runs on both check and uncheck; OK is enabled after UpdateInformations either way.
        /// </summary>
        private void radioButtonAll_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateInformations();
            this.buttonExOK.Enabled = true;
        }
        /// <summary>
        /// When this button loses its check, its text is saved before UpdateInformations blanks the
        /// boxes. The other radio handlers follow the same pattern, and the subnet one saves both
        /// boxes.
        /// </summary>
        private void radioButtonLDAP_CheckedChanged(object sender, EventArgs e)
        {
            if (!radioButtonLDAP.Checked)
                _SaveLDAP = this.textBoxLDAP.Text;
            UpdateInformations();
        }

        private void radioButtonMAC_CheckedChanged(object sender, EventArgs e)
        {
            if (!radioButtonMAC.Checked)
                _SaveMAC = this.textBoxMAC.Text;
            UpdateInformations();
        }

        private void radioButtonIP_CheckedChanged(object sender, EventArgs e)
        {
            if (!radioButtonIP.Checked)
                _SaveIP = this.textBoxIP.Text;
            UpdateInformations();
        }

        private void radioButtonSubnet_CheckedChanged(object sender, EventArgs e)
        {
            if (!radioButtonSubnet.Checked)
            {
                _SaveSubnet = this.textBoxSubnet.Text;
                _SaveMask = this.textBoxMask.Text;
            }
            UpdateInformations();
        }

        private void radioButtonHostName_CheckedChanged(object sender, EventArgs e)
        {
            if (!radioButtonHostName.Checked)
                _SaveHostName = this.textBoxHostName.Text;
            UpdateInformations();
        }



        /// <summary>
        /// Called on every radio change. Blanking the boxes raises their TextChanged handlers; then
        /// the checked kind gets its help text, white background and saved text, which is validated
        /// again through TextChanged.
        /// </summary>
        private void UpdateInformations()
        {
            this.textBoxIP.Text = String.Empty;
            this.textBoxMAC.Text = String.Empty;
            this.textBoxSubnet.Text = String.Empty;
            this.textBoxMask.Text = String.Empty;
            this.textBoxHostName.Text = String.Empty;
            this.textBoxLDAP.Text = String.Empty;

            this.buttonExLDAPMore.Enabled = false;

            // The mask box starts disabled; only a valid subnet address enables it again.
            this.textBoxMask.Enabled = false;
            this.richTextBox1.Clear();
            this._CurrenttlyChecked = String.Empty;
            this.textBoxIP.BackColor = Colors._Control;
            this.textBoxSubnet.BackColor = Colors._Control;
            this.textBoxMask.BackColor = Colors._Control;
            this.textBoxMAC.BackColor = Colors._Control;
            this.textBoxLDAP.BackColor = Colors._Control;
            this.textBoxHostName.BackColor = Colors._Control;
            if (radioButtonLDAP.Checked)
            {
                this._CurrenttlyChecked = Messages.GetString(_LDAPEntryInfo);
                this.richTextBox1.AppendText(this._CurrenttlyChecked);
                this.buttonExLDAPMore.Enabled = true;
                this.textBoxLDAP.BackColor = Colors._Window;
                this.textBoxLDAP.Text = _SaveLDAP;

                // Assigning an empty string to a box that is already empty raises no TextChanged,
                // so the prompt is written here explicitly.
                if (this.textBoxLDAP.Text.Trim().Length == 0)
                    this.AppendErrorText(Messages.GetString("Enter a Valid Active Directory Path"));

            }
            else if (radioButtonHostName.Checked)
            {
                this._CurrenttlyChecked = Messages.GetString(_HostNameEntryInfo);
                this.richTextBox1.AppendText(this._CurrenttlyChecked);
                this.textBoxHostName.BackColor = Colors._Window;
                this.textBoxHostName.Text = _SaveHostName;
                if (this.textBoxHostName.Text.Trim().Length == 0)
                    this.AppendErrorText(Messages.GetString("Enter a Valid Hostname"));

            }
            else if (radioButtonSubnet.Checked)
            {
                this._CurrenttlyChecked = Messages.GetString(_SubnetInfo);
                this.richTextBox1.AppendText(this._CurrenttlyChecked);
                this.textBoxSubnet.BackColor = Colors._Window;
                this.textBoxMask.BackColor = Colors._Window;
                this.textBoxSubnet.Text = _SaveSubnet;
                this.textBoxMask.Text = _SaveMask;

                // The prompt appears only when both the address and the mask are empty; otherwise
                // the restored text is validated through the handlers.
                if (this.textBoxSubnet.Text.Trim().Length == 0 && this.textBoxMask.Text.Trim().Length == 0)
                    this.AppendErrorText(Messages.GetString("Enter a Valid Subnet Address"));

            }
            else if (radioButtonIP.Checked)
            {
                // Range examples are added only when NoRange is absent.
                this._CurrenttlyChecked = Messages.GetString(_IPAddressInfo) + (this.IsNoRange ? string.Empty : Messages.GetString(_IPAddressRangeInfo));
                this.richTextBox1.AppendText(this._CurrenttlyChecked);
                this.textBoxIP.BackColor = Colors._Window;
                this.textBoxIP.Text = _SaveIP;

                if (this.textBoxIP.Text.Trim().Length == 0)
                    this.AppendErrorText(Messages.GetString("Enter a Valid IP Address"));

            }
            else if (radioButtonMAC.Checked)
            {
                this._CurrenttlyChecked = Messages.GetString(_MACAddressInfo) + (this.IsNoRange ? string.Empty : Messages.GetString(_MACAddressRangeInfo));
                this.richTextBox1.AppendText(this._CurrenttlyChecked);
                this.textBoxMAC.BackColor = Colors._Window;
                this.textBoxMAC.Text = _SaveMAC;

                if (this.textBoxMAC.Text.Trim().Length == 0)
                    this.AppendErrorText(Messages.GetString("Enter a Valid MAC Address"));

            }
            else if (radioButtonAll.Checked)
            {
                this.buttonExOK.Enabled = true;
                // All needs no input, so an empty valid message enables OK and sets the helper
                // image.
                this.AppendValidText("");
            }
        }

        /// <summary>
        /// The chained assignments run right to left, so each radio button is disabled and
        /// unchecked, and its text box disabled, all set to false.
        /// </summary>
        private void DisableAll()
        {
            //disable controls
            this.textBoxIP.Enabled = this.radioButtonIP.Checked =
                this.radioButtonIP.Enabled = false;
            this.textBoxSubnet.Enabled = this.textBoxMask.Enabled = this.radioButtonSubnet.Checked =
                this.radioButtonSubnet.Enabled = false;
            this.textBoxMAC.Enabled = this.radioButtonMAC.Checked =
                this.radioButtonMAC.Enabled = false;
            this.textBoxLDAP.Enabled = this.radioButtonLDAP.Checked =
                this.radioButtonLDAP.Enabled = false;
            this.textBoxHostName.Enabled = this.radioButtonHostName.Checked =
                this.radioButtonHostName.Enabled = false;
            this.radioButtonAll.Checked = this.radioButtonAll.Enabled = false;

            this.textBoxIP.BackColor = Colors._Control;
            this.textBoxSubnet.BackColor = Colors._Control;
            this.textBoxMask.BackColor = Colors._Control;
            this.textBoxMAC.BackColor = Colors._Control;
            this.textBoxLDAP.BackColor = Colors._Control;
            this.textBoxHostName.BackColor = Colors._Control;
        }
        /// <summary>
        /// Registers the radio button under the Tab position EnableExisting gave this kind and
        /// enables it; when preselected, it also enables the box, focuses and checks it. A kind
        /// with no position yields a null key, which Hashtable rejects.
        /// </summary>
        private void EnableHostName(bool b)
        {
            this._CheckTable[this._TransTable[eCheckTable.Name]] = this.radioButtonHostName;
            this.radioButtonHostName.Enabled = true;
            if (b)
            {
                this.textBoxHostName.Enabled = true;
                this.textBoxHostName.BackColor = Colors._Window;
                this.radioButtonHostName.Focus();
                this.radioButtonHostName.Checked = true;
            }
        }
        private void EnableLDAP(bool b)
        {
            this._CheckTable[this._TransTable[eCheckTable.LDAP]] = this.radioButtonLDAP;
            this.radioButtonLDAP.Enabled = true;
            if (b)
            {
                this.textBoxLDAP.Enabled = true;
                this.textBoxLDAP.BackColor = Colors._Window;
                this.radioButtonLDAP.Focus();
                this.radioButtonLDAP.Checked = true;
            }
        }

        private void EnableIP(bool b)
        {
            this._CheckTable[this._TransTable[eCheckTable.IP]] = this.radioButtonIP;
            this.radioButtonIP.Enabled = true;
            if (b)
            {
                this.textBoxIP.Enabled = true;
                this.textBoxIP.BackColor = Colors._Window;
                this.radioButtonIP.Focus();
                this.radioButtonIP.Checked = true;
            }
        }

        private void EnableMAC(bool b)
        {
            this._CheckTable[this._TransTable[eCheckTable.MAC]] = this.radioButtonMAC;
            this.radioButtonMAC.Enabled = true;
            if (b)
            {
                this.textBoxMAC.Enabled = true;
                this.textBoxMAC.BackColor = Colors._Window;
                this.radioButtonMAC.Focus();
                this.radioButtonMAC.Checked = true;
            }
        }

        /// <summary>
        /// Same as the other Enable methods, but a preselected subnet also enables the mask box.
        /// </summary>
        private void EnableSubnet(bool b)
        {
            this._CheckTable[this._TransTable[eCheckTable.Subnet]] = this.radioButtonSubnet;
            this.radioButtonSubnet.Enabled = true;
            if (b)
            {
                this.textBoxSubnet.Enabled = this.textBoxMask.Enabled = true;
                this.textBoxSubnet.BackColor = Colors._Window;
                this.textBoxMask.BackColor = Colors._Window;
                this.radioButtonSubnet.Focus();
                this.radioButtonSubnet.Checked = true;
            }
        }
        /// <summary>
        /// All has no text box; a preselected All only gets focus and the check.
        /// </summary>
        private void EnableAll(bool b)
        {
            this._CheckTable[this._TransTable[eCheckTable.FakeAll]] = this.radioButtonAll;
            this.radioButtonAll.Enabled = true;
            if (b)
            {
                this.radioButtonAll.Focus();
                this.radioButtonAll.Checked = true;
            }
        }
        /// <summary>
        /// Disables the subnet, mask, IP, MAC and Active Directory boxes; the radio buttons keep
        /// their state.
        /// </summary>
        private void DisableTextBoxes()
        {
            //disable controls
            this.textBoxSubnet.Enabled = this.textBoxMask.Enabled = this.textBoxIP.Enabled
               = this.textBoxMAC.Enabled = this.textBoxLDAP.Enabled = false;
        }
        /// <summary>
        /// Empties every box and every saved text, then runs the OK path directly, whatever the OK
        /// button's Enabled state, so the collection is rebuilt from the checked kind's now empty
        /// field.
        /// </summary>
        private void buttonEx1_Click(object sender, EventArgs e)
        {
            this.textBoxMAC.Text = string.Empty;
            this.textBoxIP.Text = string.Empty;
            this.textBoxSubnet.Text = string.Empty;
            this.textBoxMask.Text = string.Empty;
            this.textBoxHostName.Text = string.Empty;
            this.textBoxLDAP.Text = string.Empty;
            _SaveMAC = string.Empty;
            _SaveIP = string.Empty;
            _SaveSubnet = string.Empty;
            _SaveMask = string.Empty;
            _SaveHostName = string.Empty;
            _SaveLDAP = string.Empty;
            buttonExOK_Click(sender, e);
        }
        /// <summary>
        /// Gives each allowed kind the next Tab position in a fixed order (FakeAll, IP, MAC, Name,
        /// LDAP, Subnet), the same order _TabPressed tests. Example: FakeAll, MAC and Subnet get 0,
        /// 1 and 2. When several kinds are preselected, the last one checked stays checked, because
        /// radio buttons in one container uncheck each other.
        /// </summary>
        private void EnableExisting()
        {
            int count = 0;
            if (this.IsFakeAll)
            {
                this._TransTable[eCheckTable.FakeAll] = count++;
                this.EnableAll((this._CheckedType & eAddressType.FakeAll) == eAddressType.FakeAll);
            }
            if (this.IsIP)
            {
                this._TransTable[eCheckTable.IP] = count++;
                this.EnableIP((this._CheckedType & eAddressType.IP) == eAddressType.IP);
            }
            if (this.IsMAC)
            {
                this._TransTable[eCheckTable.MAC] = count++;
                this.EnableMAC((this._CheckedType & eAddressType.MAC) == eAddressType.MAC);
            }
            if (this.IsName)
            {
                this._TransTable[eCheckTable.Name] = count++;
                this.EnableHostName((this._CheckedType & eAddressType.Name) == eAddressType.Name);
            }
            if (this.IsLDAP)
            {
                this._TransTable[eCheckTable.LDAP] = count++;
                this.EnableLDAP((this._CheckedType & eAddressType.LDAP) == eAddressType.LDAP);
            }
            if (this.IsSubnet)
            {
                this._TransTable[eCheckTable.Subnet] = count++;
                this.EnableSubnet((this._CheckedType & eAddressType.Subnet) == eAddressType.Subnet);
            }
        }

        /// <summary>
        /// Checks the radio button and appends the host plus "; ", so several hosts form a list;
        /// each append runs the field's validation, and SelectAll lets typing replace the list.
        /// </summary>
        private void LoadField(System.Windows.Forms.TextBox textbox, System.Windows.Forms.RadioButton button, Host host)
        {
            button.Checked = true;
            textbox.Text += host.strHost + "; ";
            textbox.SelectAll();
        }
        /// <summary>
        /// Each host goes to the first kind that is allowed, matches its Type and passes the format
        /// check; IP and MAC ranges are accepted only without NoRange.
        /// </summary>
        private void LoadExisting()
        {
            foreach (Host host in this._Hosts)
            {
                if (IsIP && (host.Type == eHostType.IP || host.Type == eHostType.IP)
                        && (NetworkUtils.IsValidIp(host.strHost) || (!IsNoRange && NetworkUtils.IsValidIpRange(host.strHost))))
                    this.LoadField(this.textBoxIP, this.radioButtonIP, host);
                else if (IsMAC && (host.Type == eHostType.MAC || host.Type == eHostType.MAC)
                        && (NetworkUtils.IsValidMac(host.strHost) || (!IsNoRange && NetworkUtils.IsValidMacRange(host.strHost))))
                    this.LoadField(this.textBoxMAC, this.radioButtonMAC, host);
                else if (IsName && host.Type == eHostType.Name)
                    this.LoadField(this.textBoxHostName, this.radioButtonHostName, host);
                else if (IsLDAP && !string.IsNullOrEmpty(host.strHost) && host.Type == eHostType.LDAP
                        && NetworkUtils.IsValidLDAP(host.strHost))
                    this.LoadField(this.textBoxLDAP, this.radioButtonLDAP, host);
                else if (IsSubnet && host.Type == eHostType.Subnet && NetworkUtils.IsValidIpMask(host.strHost))
                {
                    this.radioButtonSubnet.Checked = true;
                    // A subnet host is split at "/": the address is appended to the subnet box,
                    // and the prefix after IsValidIpMask accepted the string becomes a dotted mask
                    // that replaces the mask box text.
                    string[] addr = host.strHost.Split('/');
                    this.textBoxSubnet.Text += addr[0] + "; ";
                    this.textBoxMask.Text = NetworkUtils.SlashToIP(int.Parse(addr[1]));
                }
                else if (IsFakeAll)
                    this.radioButtonAll.Checked = true;
                // With NoList only the first host is looked at, whether or not it matched a kind.
                if (this.IsNoList)
                    break;
            }
        }
        /// <summary>
        /// Counts the allowed kinds, which equals the number of Tab positions EnableExisting
        /// assigns; CheckNext wraps with it.
        /// </summary>
        private int CheckCount
        {
            get
            {
                int CheckCount = 0;
                if (this.IsFakeAll)
                    CheckCount++;
                if (this.IsIP)
                    CheckCount++;
                if (this.IsMAC)
                    CheckCount++;
                if (this.IsName)
                    CheckCount++;
                if (this.IsLDAP)
                    CheckCount++;
                if (this.IsSubnet)
                    CheckCount++;
                return CheckCount;
            }
        }
        /// <summary>
        /// Tests the kinds in the order Subnet, LDAP, Name, MAC, IP, FakeAll and returns the
        /// constant of the first one present, or 0.
        /// </summary>
        private int MaxCount
        {
            get
            {
                if (this.IsSubnet)
                    return 6;
                if (this.IsLDAP)
                    return 5;
                if (this.IsName)
                    return 4;
                if (this.IsMAC)
                    return 3;
                if (this.IsIP)
                    return 2;
                if (this.IsFakeAll)
                    return 7;
                return 0;

            }
        }


        #endregion
        #region Overrides
        /// <summary>
        /// Only a plain Tab matches Keys.Tab; Shift+Tab carries the Shift flag and goes to the base
        /// handling. Returning true stops the normal focus move.
        /// </summary>
        protected override bool ProcessDialogKey(Keys key)
        {
            switch (key)
            {
                case Keys.Tab:
                    this._TabPressed(null, null);
                    return true;
            }
            return base.ProcessDialogKey(key);
        }
        #endregion
        #region Events
        /// <summary>
        /// Also wired to each text box's TabPressed event. Finds the checked kind in Tab order and
        /// moves on; in a subnet entry, Tab first goes from the address box to the mask box when
        /// that is enabled.
        /// </summary>
        void _TabPressed(object sender, EventArgs e)
        {
            try
            {
                if (this.IsFakeAll && this.radioButtonAll.Checked)
                    this.CheckNext(eCheckTable.FakeAll);
                else if (this.IsIP && this.radioButtonIP.Checked)
                    this.CheckNext(eCheckTable.IP);
                else if (this.IsMAC && this.radioButtonMAC.Checked)
                    this.CheckNext(eCheckTable.MAC);
                else if (this.IsName && this.radioButtonHostName.Checked)
                    this.CheckNext(eCheckTable.Name);
                else if (this.IsLDAP && this.radioButtonLDAP.Checked)
                    this.CheckNext(eCheckTable.LDAP);
                else if (this.IsSubnet && this.radioButtonSubnet.Checked)
                    if (textBoxSubnet.Focused)
                    {
                        if (textBoxMask.Enabled)
                        {
                            textBoxMask.Focus();
                            textBoxMask.SelectAll();
                        }
                        else
                            CheckNext(eCheckTable.Subnet);
                    }
                    else
                        CheckNext(eCheckTable.Subnet);
            }
            catch (Exception tab)
            {
                // Errors while moving focus are logged and the dialog stays usable.
                Logger.Instance.ShowException(tab, Logger.eLogMode.Network);
            }
        }

        /// <summary>
        /// From the last position, Tab focuses OK (or Cancel if OK is disabled), then moves from OK
        /// to Cancel, and from Cancel wraps to position 0. Example with IP 0 and MAC 1: MAC, then
        /// OK, then Cancel, then IP.
        /// </summary>
        private void CheckNext(eCheckTable type)
        {
            int n = (int)this._TransTable[type];
            int next = n + 1;
            if (next == CheckCount)
            {
                if (this.buttonExOK.Focused)
                {
                    this.buttonExCancel.Focus();
                    return;
                }
                if (!this.buttonExCancel.Focused)
                {
                    if (this.buttonExOK.Enabled)
                    {
                        this.buttonExOK.Focus();
                        this.buttonExOK.Invalidate();
                    }
                    else
                        this.buttonExCancel.Focus();
                    return;
                }
            }
            // Checking the radio button raises its CheckedChanged, which reloads the fields
            // through UpdateInformations before its box gets focus; All has no box to focus.
            int offset = (next) % CheckCount;
            RadioButton rb = this._CheckTable[offset] as RadioButton;
            if (rb != null)
            {
                rb.Checked = true;
                if (rb.Equals(radioButtonIP))
                {
                    textBoxIP.Focus();
                    textBoxIP.SelectAll();
                }
                else
                    if (rb.Equals(radioButtonMAC))
                {
                    textBoxMAC.Focus();
                    textBoxMAC.SelectAll();
                }
                else
                        if (rb.Equals(radioButtonHostName))
                {
                    textBoxHostName.Focus();
                    textBoxHostName.SelectAll();
                }
                else
                            if (rb.Equals(radioButtonLDAP))
                {
                    textBoxLDAP.Focus();
                    textBoxLDAP.SelectAll();
                }
                else
                                if (rb.Equals(radioButtonSubnet))
                {
                    textBoxSubnet.Focus();
                    textBoxSubnet.SelectAll();
                }
            }
        }
        #endregion
        #region LDAP Events
        /// <summary>
        /// Opens the Active Directory picker limited to computers and, on OK, puts the chosen path
        /// into the Active Directory box, which runs its validation.
        /// </summary>
        private void buttonExLDAPMore_Click(object sender, EventArgs e)
        {
            //show AD dialog
            try
            {
                using (ADEditor _LDAPEditor = new ADEditor())
                {
                    _LDAPEditor.Filter = eAdType.computer;
                    _LDAPEditor.ShowDialog(this);
                    if (_LDAPEditor.DialogResult == DialogResult.OK)
                    {
                        string name = _LDAPEditor.PathResult != null ? _LDAPEditor.PathResult : string.Empty;
                        // Drops everything up to the first "=", then turns ",CN=", ",DC=" and
                        // ",OU=" into dots. Example: "CN=host1,OU=ou1,DC=dom,DC=tld" becomes
                        // "host1.ou1.dom.tld"; a null result gives an empty string.
                        this.textBoxLDAP.Text = name.Substring(name.IndexOf("=") + 1).Replace(",CN=", ".").Replace(",DC=", ".").Replace(",OU=", ".");

                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Network);
            }
        }
        #endregion

        /// <summary>
        /// Each time the form is activated, focus goes to the checked kind's box with its text
        /// selected; All has no box, so focus is left as it is.
        /// </summary>
        private void HostCollectionEditor_Activated(object sender, EventArgs e)
        {
            try
            {
                if (this.radioButtonIP.Checked)
                {
                    this.textBoxIP.Focus();
                    this.textBoxIP.SelectAll();
                }
                else if (this.radioButtonMAC.Checked)
                {
                    this.textBoxMAC.Focus();
                    this.textBoxMAC.SelectAll();
                }
                else if (this.radioButtonHostName.Checked)
                {
                    this.textBoxHostName.Focus();
                    this.textBoxHostName.SelectAll();
                }
                else if (this.radioButtonLDAP.Checked)
                {
                    this.textBoxLDAP.Focus();
                    this.textBoxLDAP.SelectAll();
                }

                else if (this.radioButtonSubnet.Checked)
                {
                    this.textBoxSubnet.Focus();
                    this.textBoxSubnet.SelectAll();
                }
            }
            catch (Exception acti)
            {
                Logger.Instance.ShowException(acti, Logger.eLogMode.Network);
            }
        }
    }
}
