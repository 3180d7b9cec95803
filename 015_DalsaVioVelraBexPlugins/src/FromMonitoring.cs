/*
 * Dialog that lists monitored computers and adds the ones the user selects to a caller-supplied
 * network identifier collection. The constructor creates four collections and hands the same
 * instances to an AgentThread and a ServerListThread, so both workers and this form work on shared
 * data. On Load, a low-priority background thread runs the server-list worker. Its callback starts
 * a second background thread for the agent worker, whose callbacks update the progress bar and
 * rebuild the list from the agents table. The Add button turns each selected row into a Host in
 * the mode picked in the combo box.
 */
#region using directives
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Types;
using GroupBox = DalsaVio._Controls.GroupBox;
#endregion


namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// form to add a fenetre
    /// </summary>
    public sealed class FromMonitoring : SkyForm
    {
        private GroupBoxContainer groupBoxContainer2;
        private GroupBox groupBox2;
        private Panel panel2;
        private Panel panel1;
        private ProgressBar progressBar1;
        private Label label1;
        private ComboBox comboBox1;
        private ButtonEx buttonEx1;
        private ButtonEx buttonEx2;
        private ListViewColumnEx listViewColumnHostname;
        private ListViewColumnEx listViewColumnIp;
        private ListViewColumnEx listViewColumnAD;
        private ListViewColumnEx listViewColumnNetMask;
        private System.ComponentModel.Container components;
        /// <summary>
        /// List of server
        /// </summary>
        private ArrayList serversList_;
        /// <summary>
        /// Handed to the AgentThread and read by GetDataCallBack through its _agents values.
        /// </summary>
        private AgentsTable clientCollection_;
        private Hashtable networkCollection_;
        private ListViewEx listViewEx1;
        private ServerListThread serverList_;
        private ArrayList policyList_;
        /// <summary>
        /// Kept as a field because its ThreadProc is started only later, from
        /// GetServerListCallBack.
        /// </summary>
        private AgentThread agentThreadClass_;
        /// <summary>
        /// Owned by the caller; the Add button appends to this same instance, so the caller sees
        /// the added identifiers directly.
        /// </summary>
        private NetworkIdentifierCollection netIdCollection_;
        #region Constructor / Destructor
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="netIdCollection"></param>
        public FromMonitoring(NetworkIdentifierCollection netIdCollection)
        {
            // InitializeComponent must run first: it creates the controls and fills comboBox1 with
            // its design-time items, which DalsavioLoadComponent then replaces with localized text.
            InitializeComponent();
            DalsavioLoadComponent();

            // Created before either worker so that both receive the same collection instances.
            clientCollection_ = new AgentsTable();
            networkCollection_ = new Hashtable();
            policyList_ = new ArrayList();
            serversList_ = new ArrayList();

            agentThreadClass_ = new AgentThread(
                new AgentThreadCallBack(GetDataCallBack),
                new ProgressBarCallBack(ProgressCallback),
                this,
                clientCollection_,
                serversList_,
                policyList_,
                networkCollection_
                );

            // Its callback, GetServerListCallBack, is what starts the agent worker after this one.
            serverList_ = new ServerListThread(new AgentThreadCallBack(GetServerListCallBack),
                networkCollection_,
                policyList_,
                serversList_
                );
            netIdCollection_ = netIdCollection;
            // Index 2 is the host name entry, so computers are added by host name unless the user
            // picks another mode. This needs the combo items added by DalsavioLoadComponent,
            // otherwise the index is out of range.
            comboBox1.SelectedIndex = 2;
        }
        /// <summary>
        /// Default destructor
        /// </summary>
        /// <param name="disposing">True if managed resource has to be freeried</param>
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
        private void InitializeComponent()
        {
            buttonEx2 = new ButtonEx();
            buttonEx1 = new ButtonEx();
            comboBox1 = new ComboBox();
            groupBoxContainer2 = new GroupBoxContainer();
            groupBox2 = new GroupBox();
            panel2 = new Panel();
            listViewEx1 = new ListViewEx();
            listViewColumnHostname = new ListViewColumnEx();
            listViewColumnIp = new ListViewColumnEx();
            listViewColumnNetMask = new ListViewColumnEx();
            listViewColumnAD = new ListViewColumnEx();
            progressBar1 = new ProgressBar();
            panel1 = new Panel();
            label1 = new Label();
            groupBoxContainer2.SuspendLayout();
            groupBox2.SuspendLayout();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(listViewEx1)).BeginInit();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // buttonEx2
            // 
            buttonEx2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            buttonEx2.DialogResult = DialogResult.OK;
            buttonEx2.Font = new Font("Microsoft Sans Serif", 8.25F);
            buttonEx2.ImeMode = ImeMode.NoControl;
            buttonEx2.Location = new Point(372, 343);
            buttonEx2.Name = "buttonEx2";
            buttonEx2.TabIndex = 2;
            buttonEx2.Text = "Add";
            buttonEx2.Click += new EventHandler(buttonEx2_Click);
            // 
            // buttonEx1
            // 
            buttonEx1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            buttonEx1.DialogResult = DialogResult.Cancel;
            buttonEx1.Font = new Font("Microsoft Sans Serif", 8.25F);
            buttonEx1.ImeMode = ImeMode.NoControl;
            buttonEx1.Location = new Point(452, 343);
            buttonEx1.Name = "buttonEx1";
            buttonEx1.TabIndex = 1;
            buttonEx1.Text = "Cancel";
            // 
            // comboBox1
            // 
            comboBox1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.ItemHeight = 13;
            comboBox1.Items.AddRange(new Object[] { "IP", "AD name", "Name", "Subnet" });
            comboBox1.Location = new Point(229, 344);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new Size(136, 21);
            comboBox1.TabIndex = 0;
            // 
            // groupBoxContainer2
            // 
            groupBoxContainer2.Controls.Add(groupBox2);
            groupBoxContainer2.Dock = DockStyle.Fill;
            groupBoxContainer2.Font = new Font("Microsoft Sans Serif", 8.25F);
            groupBoxContainer2.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            groupBoxContainer2.GroupBoxes.AddRange(new GroupBox[] { groupBox2 });
            groupBoxContainer2.Location = new Point(0, 0);
            groupBoxContainer2.Name = "groupBoxContainer2";
            groupBoxContainer2.Size = new Size(530, 341);
            groupBoxContainer2.TabIndex = 2;
            // 
            // groupBox2
            // 
            groupBox2.Control = panel2;
            groupBox2.Controls.Add(panel2);
            groupBox2.HeaderHeight = 22;
            groupBox2.ImageIndex = 192;
            groupBox2.Label = "Please select computers to add";
            groupBox2.Location = new Point(0, 0);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(530, 341);
            groupBox2.TabIndex = 1;
            // 
            // panel2
            // 
            panel2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right)));
            panel2.Controls.Add(listViewEx1);
            panel2.Controls.Add(progressBar1);
            panel2.DockPadding.All = 3;
            panel2.Location = new Point(3, 25);
            panel2.Name = "panel2";
            panel2.Size = new Size(524, 314);
            panel2.TabIndex = 4;
            // 
            // listViewEx1
            // 
            listViewEx1.AutoScroll = true;
            listViewEx1.BackColor = Color.FromArgb(((Byte)(255)), ((Byte)(255)), ((Byte)(255)));
            listViewEx1.ClickableHeader = true;
            listViewEx1.ColumnHeaderHeight = 19;
            listViewEx1.Columns.AddRange(new ListViewColumnEx[] {
                                                                    listViewColumnHostname,
                                                                    listViewColumnIp,
                                                                    listViewColumnNetMask,
                                                                    listViewColumnAD});
            listViewEx1.ContextMenuLine = null;
            listViewEx1.Dock = DockStyle.Fill;
            listViewEx1.ImageList = null;
            listViewEx1.LineColoration = ListViewColoration.TwoLineColoration;
            listViewEx1.Location = new Point(3, 3);
            listViewEx1.MultipleSelection = true;
            listViewEx1.Name = "listViewEx1";
            listViewEx1.Size = new Size(518, 300);
            listViewEx1.TabIndex = 1;
            // 
            // listViewColumnHostname
            // 
            listViewColumnHostname.Bounds = new Rectangle(0, 0, 150, 300);
            listViewColumnHostname.CanMultiline = false;
            listViewColumnHostname.ImageIndex = -1;
            listViewColumnHostname.Splitter = "";
            listViewColumnHostname.Text = "Host name";
            // 
            // listViewColumnIp
            // 
            listViewColumnIp.Bounds = new Rectangle(150, 0, 100, 300);
            listViewColumnIp.CanMultiline = false;
            listViewColumnIp.ImageIndex = -1;
            listViewColumnIp.Splitter = "";
            listViewColumnIp.Text = "IP address";
            // 
            // listViewColumnNetMask
            // 
            listViewColumnNetMask.Bounds = new Rectangle(250, 0, 100, 300);
            listViewColumnNetMask.CanMultiline = false;
            listViewColumnNetMask.ImageIndex = -1;
            listViewColumnNetMask.Splitter = "";
            listViewColumnNetMask.Text = "Net mask";
            // 
            // listViewColumnAD
            // 
            listViewColumnAD.Bounds = new Rectangle(350, 0, 150, 300);
            listViewColumnAD.CanMultiline = false;
            listViewColumnAD.ImageIndex = -1;
            listViewColumnAD.Splitter = "";
            listViewColumnAD.Text = "AD name";
            // 
            // progressBar1
            // 
            progressBar1.Dock = DockStyle.Bottom;
            progressBar1.ImeMode = ImeMode.NoControl;
            progressBar1.Location = new Point(3, 303);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(518, 8);
            progressBar1.TabIndex = 0;
            // 
            // panel1
            // 
            panel1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right)));
            panel1.Controls.Add(groupBoxContainer2);
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(530, 341);
            panel1.TabIndex = 3;
            // 
            // label1
            // 
            label1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            label1.ImeMode = ImeMode.NoControl;
            label1.Location = new Point(115, 346);
            label1.Name = "label1";
            label1.Size = new Size(111, 15);
            label1.TabIndex = 4;
            label1.Text = "Add as :";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // FromMonitoring
            // 
            AcceptButton = buttonEx2;
            AutoScaleBaseSize = new Size(5, 13);
            CancelButton = buttonEx1;
            ClientSize = new Size(529, 371);
            Controls.Add(label1);
            Controls.Add(panel1);
            Controls.Add(comboBox1);
            Controls.Add(buttonEx2);
            Controls.Add(buttonEx1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ImeMode = ImeMode.NoControl;
            MinimizeBox = false;
            Name = "FromMonitoring";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Load += new EventHandler(FromMonitoring_Load);
            groupBoxContainer2.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(listViewEx1)).EndInit();
            panel1.ResumeLayout(false);
            ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Localisation
        /// </summary>
        private void DalsavioLoadComponent()
        {
            buttonEx2.Text = Messages.GetString("__g_button_add__");
            buttonEx1.Text = Messages.GetString("__g_button_cancel__");
            listViewColumnHostname.Text = Messages.GetString("__g_column_hostname__");
            listViewColumnIp.Text = Messages.GetString("__g_column_ip__");
            listViewColumnNetMask.Text = Messages.GetString("__g_column_netmask__");
            listViewColumnAD.Text = Messages.GetString("__g_column_ad__");
            label1.Text = Messages.GetString("__g_label_addas__");
            groupBox2.Label = Messages.GetString("__g_groupbox_frommonitor__");

            // Design-time items are replaced by exactly four localized entries whose order matches
            // the index checks in buttonEx2_Click: 0 IP, 1 AD name, 2 host name, 3 net mask, which
            // maps to Subnet.
            comboBox1.Items.Clear();
            comboBox1.Items.AddRange(new Object[] { Messages.GetString("__g_column_ip__"), Messages.GetString("__g_column_ad__"), Messages.GetString("__g_column_hostname__"), Messages.GetString("__g_column_netmask__") });
        }

        /// <summary>
        /// callback thread ( add data to list)
        /// </summary>
        private void GetDataCallBack()
        {
            // The list is cleared and rebuilt on each call, so rows never pile up across repeated
            // callbacks; null agent rows are skipped.
            listViewEx1.BeginInit();
            listViewEx1.Lines.Clear();

            foreach (MHost agentRow in clientCollection_._agents.Values)
            {
                if (agentRow != null)
                {
                    // buttonEx2_Click expects each line's Tag to be an MHost, and the item names
                    // match the MHost fields it reads.
                    ListViewLineEx line = new ListViewLineEx(15, listViewEx1.Lines, agentRow);
                    line.Items.Add(new ListViewItemEx("hostname", 7, eItemInfo.Image));
                    line.Items.Add(new ListViewItemEx("ip", 19, eItemInfo.Image));
                    line.Items.Add(new ListViewItemEx("net_mask"));
                    line.Items.Add(new ListViewItemEx("adname"));
                }
            }
            listViewEx1.RefreshList();
        }

        private void GetServerListCallBack()
        {
            // IsBackground means this thread does not keep the process alive once the foreground
            // threads end.
            Thread thread2 = new Thread(new ThreadStart(agentThreadClass_.ThreadProc));
            thread2.Priority = ThreadPriority.Lowest;
            thread2.IsBackground = true;
            thread2.Name = "Agent monitoring thread";
            thread2.Start();
        }

        /// <summary>
        /// progress bar callback
        /// </summary>
        /// <param name="val"></param>
        /// <param name="max"></param>
        private void ProgressCallback(int val, int max)
        {
            // Maximum must be set before Value, because ProgressBar throws when Value is outside
            // its range; for example, going from max 10 to val 30 with max 50 works only in this
            // order.
            progressBar1.Maximum = max;
            progressBar1.Value = val;
        }

        private void FromMonitoring_Load(object sender, EventArgs e)
        {
            // Started from Load, not the constructor, so the workers begin only when the form is
            // being shown.
            Thread thread1 = new Thread(new ThreadStart(serverList_.ThreadProc));
            thread1.Name = "Get servers and policy list";
            thread1.Priority = ThreadPriority.Lowest;
            thread1.IsBackground = true;
            thread1.Start();
        }

        private void buttonEx2_Click(object sender, EventArgs e)
        {
            try
            {
                // Each selected row becomes one NetworkIdentifier named after its host name,
                // holding one Host; if no index 0 to 3 is selected, that Host keeps its default
                // Type and strHost.
                foreach (ListViewLineEx line in listViewEx1.SelectedLines)
                {
                    MHost agentRow = line.Tag as MHost;
                    Host test = new Host();
                    NetworkIdentifier id = new NetworkIdentifier();

                    if (comboBox1.SelectedIndex == 0)
                    {
                        test.Type = eHostType.IP;
                        test.strHost = agentRow.ip;
                    }

                    // ad
                    if (comboBox1.SelectedIndex == 1)
                    {
                        test.Type = eHostType.LDAP;
                        test.strHost = agentRow.adname;
                    }

                    // hostname
                    if (comboBox1.SelectedIndex == 2)
                    {
                        test.Type = eHostType.Name;
                        test.strHost = agentRow.hostname;
                    }

                    // network
                    if (comboBox1.SelectedIndex == 3)
                    {
                        test.Type = eHostType.Subnet;
                        int iip = NetworkUtils.IPStringToInt(agentRow.ip);
                        int imask = NetworkUtils.IPStringToInt(agentRow.net_mask);
                        int cidr = iip & imask;
                        test.strHost = string.Format("{0}/{1}", NetworkUtils.IPIntToString(cidr), NetworkUtils.MaskIntFromSubNMaskStr(cidr, imask));
                    }

                    id.Name = agentRow.hostname;
                    id.IPAddress.Add(test);
                    netIdCollection_.Add(id);
                }
                // Reached only if no row threw; after an exception, rows already added stay in
                // netIdCollection_ and the error is shown instead.
                DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.MSG_ONLY);
            }
        }
    }
}
