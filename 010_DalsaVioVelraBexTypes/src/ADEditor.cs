namespace DalsaVio.VelraBex._Types
{
    #region Usings

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.DirectoryServices;
    using System.Threading;
    using System.Windows.Forms;

    using DalsaVio._Controls;
    using DalsaVio._Localization;
    using DalsaVio._Utils;

    #endregion Usings

    /// <summary>
    /// Active Directory editor.
    /// </summary>
    public sealed class ADEditor : SkyForm
    {
        #region Delegates

        /// <summary>
        /// Worker-thread calls reach UpdateFormInformation through this delegate, via BeginInvoke
        /// or Invoke.
        /// </summary>
        private delegate void UpdateInformationDelegate(string message, bool enable);
        /// <summary>
        /// AddingNode queues UpdateNode through this delegate, so nodes are inserted into the tree
        /// only on the UI thread.
        /// </summary>
        private delegate void UpdateNodeDelegate(TreeNodeCollection nodes, TreeNode node);

        #endregion Delegates

        #region Fields

        private const string PREFIX = "LDAP://";
        /// <summary>
        /// The field is static, so the path and login entered in one dialog are already filled in
        /// the next time any editor opens.
        /// </summary>
        private static AdConnexion _connexion = new AdConnexion();

        private IContainer components;
        private GroupBoxContainer groupBoxContainer1;
        private ButtonEx buttonExCancel;
        private ButtonEx buttonExConnect;
        private ButtonEx buttonExOK;
        private ImageList imageList1;
        private Panel panel1;
        /// <summary>
        /// The worker writes this flag and the UI thread reads it in UpdateFormInformation, hence
        /// volatile.
        /// </summary>
        private volatile bool _isconnected;
        private System.Windows.Forms.TreeView treeView1;
        private DalsaVio._Controls.GroupBox groupBox1;
        private string _pathResult = string.Empty;
        /// <summary>
        /// While this thread is alive, Connect clicks are ignored; Dispose aborts it if it is still
        /// running.
        /// </summary>
        private Thread _thd;
        /// <summary>
        /// Passed to each organizational-unit node as its Selectable value.
        /// </summary>
        private bool _enabledOU = true;
        /// <summary>
        /// Only user, group and computer entries are checked against these flags in AddingNode;
        /// containers, OUs, builtin domains and domain roots are always added.
        /// </summary>
        private eAdType _filter = eAdType.computer | eAdType.user | eAdType.group;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Construct an AD editor.
        /// </summary>
        public ADEditor()
        {
            // InitializeComponent must run first, because DalsavioLoadComponent overwrites the
            // button texts it creates.
            this.InitializeComponent();
            this.DalsavioLoadComponent();
        }

        #endregion Constructor

        #region Component

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The worker is ended only on a managed dispose, so a running connection stops
                // calling back into a form that is going away.
                if (this._thd != null && this._thd.IsAlive)
                {
                    this._thd.Abort(); // STOP !
                }
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ADEditor));
            this.groupBoxContainer1 = new GroupBoxContainer();
            this.panel1 = new Panel();
            this.buttonExOK = new ButtonEx();
            this.buttonExCancel = new ButtonEx();
            this.buttonExConnect = new ButtonEx();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new ImageList(this.components);
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBoxContainer1
            //
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Dock = DockStyle.Fill;
            this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1});
            this.groupBoxContainer1.Location = new Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new Size(420, 322);
            this.groupBoxContainer1.TabIndex = 0;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            //
            // groupBox1
            //
            this.groupBox1.Control = this.treeView1;
            this.groupBox1.Controls.Add(this.treeView1);
            this.groupBox1.ImageIndex = 108;
            this.groupBox1.Label = "Active Directory";
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(420, 322);
            this.groupBox1.TabIndex = 1;
            //
            // panel1
            //
            this.panel1.Controls.Add(this.buttonExOK);
            this.panel1.Controls.Add(this.buttonExCancel);
            this.panel1.Controls.Add(this.buttonExConnect);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 322);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(420, 27);
            this.panel1.TabIndex = 1;
            //
            // buttonExOK
            //
            this.buttonExOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExOK.DialogResult = DialogResult.OK;
            this.buttonExOK.Enabled = false;
            this.buttonExOK.Location = new Point(260, 3);
            this.buttonExOK.Name = "buttonExOK";
            this.buttonExOK.Size = new Size(75, 23);
            this.buttonExOK.TabIndex = 0;
            this.buttonExOK.Text = "&OK";
            this.buttonExOK.Click += new EventHandler(this.buttonExOK_Click);
            //
            // buttonExCancel
            //
            this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExCancel.DialogResult = DialogResult.Cancel;
            this.buttonExCancel.Location = new Point(340, 3);
            this.buttonExCancel.Name = "buttonExCancel";
            this.buttonExCancel.Size = new Size(75, 23);
            this.buttonExCancel.TabIndex = 0;
            this.buttonExCancel.Text = "&Cancel";
            //
            // buttonExConnect
            //
            this.buttonExConnect.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExConnect.Location = new Point(180, 3);
            this.buttonExConnect.Name = "buttonExConnect";
            this.buttonExConnect.Size = new Size(75, 23);
            this.buttonExConnect.TabIndex = 0;
            this.buttonExConnect.Text = "&Connect";
            this.buttonExConnect.Click += new EventHandler(this.buttonExConnect_Click);
            //
            // treeView1
            //
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Location = new Point(3, 25);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new Size(414, 295);
            this.treeView1.TabIndex = 0;
            this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
            this.treeView1.DoubleClick += new EventHandler(this.treeView1_DoubleClick);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
            //
            // imageList1
            //
            for (int i = 0; i < 7; i++) this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "");
            this.AcceptButton = this.buttonExConnect;
            this.AutoScaleBaseSize = new Size(5, 13);
            this.CancelButton = this.buttonExCancel;
            this.ClientSize = new Size(420, 349);
            this.Controls.Add(this.groupBoxContainer1);
            this.Controls.Add(this.panel1);
            this.MinimizeBox = false;
            this.Name = "ADEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region DalsavioLoadComponent

        /// <summary>
        /// Replaces the designer's fixed button captions with localized strings.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            //
            // Localization
            //
            this.buttonExOK.Text = DalsaVio._Localization.Messages.GetString("__g_button_ok__");
            this.buttonExCancel.Text = DalsaVio._Localization.Messages.GetString("__g_button_cancel__");
            this.buttonExConnect.Text = DalsaVio._Localization.Messages.GetString("__g_button_connect__");
            object o = TypeCore.Instance.LDAPStrings;
        }

        #endregion DalsavioLoadComponent

        #region events

        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Layout is suspended while SearchSubNodes queues the grandchildren, so that the newly
            // shown children can display their own expand markers.
            treeView1.SuspendLayout();
            SearchSubNodes(e.Node);
            treeView1.ResumeLayout(false);
        }

        private void treeView1_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // OK is turned off before every selection change; AfterSelect turns it back on only
            // for a selectable node.
            this.buttonExOK.Enabled = false;
        }

        private void buttonExConnect_Click(object sender, EventArgs e)
        {
            // Only one connection attempt may run at a time.
            if (this._thd != null && this._thd.IsAlive)
            {
                return;
            }
            // An empty path is filled from the first remembered LDAP string, which
            // ConnectToDirectory stores after a successful bind.
            if (string.IsNullOrEmpty(_connexion.Path) && TypeCore.Instance.LDAPStrings.Count > 0)
            {
                _connexion.Path = TypeCore.Instance.LDAPStrings[0].ToString();
            }
            using (AdConnexionEditor editor = new AdConnexionEditor(_connexion))
            {
                if (editor.ShowDialog(this) == DialogResult.OK)
                {
                    // The old tree is cleared before the worker starts, so a failed attempt leaves
                    // the tree empty.
                    this.treeView1.Nodes.Clear();
                    this._thd = new Thread(this.ActiveDirectoryConnection);
                    // A background thread does not keep the process alive if the dialog closes
                    // mid-connect.
                    this._thd.IsBackground = true;
                    this._thd.Priority = ThreadPriority.Lowest;
                    this._thd.Start();
                }
            }
        }

        private void buttonExOK_Click(object sender, EventArgs e)
        {
            // The button carries DialogResult.OK, so without this reset any click would close the
            // dialog; it stays open unless a selectable node is chosen.
            this.DialogResult = DialogResult.None;
            TreeNodeAD node = treeView1.SelectedNode as TreeNodeAD;
            if (node != null && node.Selectable)
            {
                // Tag holds the entry's full LDAP path, set in AddingNode.
                _pathResult = treeView1.SelectedNode.Tag as string;
                this.DialogResult = DialogResult.OK;
            }
        }

        private void treeView1_DoubleClick(object sender, EventArgs e)
        {
            // A double-click on a selectable node therefore closes the dialog with OK, just as the
            // button does.
            this.buttonExOK_Click(sender, e);
        }

        #endregion events

        #region Properties

        /// <summary>
        /// Result path.
        /// </summary>
        public string PathResult
        {
            // Shorter strings, such as the initial empty value, give an empty result instead of a
            // Substring exception.
            get { if (_pathResult != null && _pathResult.Length >= PREFIX.Length) return _pathResult.Substring(PREFIX.Length); return string.Empty; }
        }

        /// <summary>
        /// Result name.
        /// </summary>
        public string NodeName
        {
            get
            {
                // InhibitName is the raw name before Regex.Unescape, not the displayed text.
                TreeNodeAD node = treeView1.SelectedNode as TreeNodeAD;
                if (node != null)
                    return node.InhibitName;
                return string.Empty;
            }
        }

        /// <summary>
        /// Current domain name.
        /// </summary>
        public string DomainName
        {
            get
            {
                // The first top-level node comes from the directory root; for "DC=corp" AddingNode
                // names it "corp", so this returns "CORP".
                if (treeView1.Nodes.Count > 0)
                {
                    TreeNodeAD node = treeView1.Nodes[0] as TreeNodeAD;
                    if (node != null)
                        return node.InhibitName.ToUpperInvariant();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Filter available.
        /// </summary>
        public bool EnabledOU
        {
            // Set this before the tree is built; it only affects organizational-unit nodes created
            // afterwards.
            set { this._enabledOU = value; }
        }

        /// <summary>
        /// Filter on object.
        /// </summary>
        public eAdType Filter
        {
            // Set this before connecting; nodes already in the tree are not re-filtered.
            set { this._filter = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Runs on the worker thread and touches controls only through BeginInvoke or Invoke.
        /// </summary>
        private void ConnectToDirectory()
        {
            try
            {
                this._isconnected = false;
                // Disables Connect while the bind is in progress.
                this.BeginInvoke(new UpdateInformationDelegate(this.UpdateFormInformation), "Connexion...", false);

                using (DirectoryEntry entry = new DirectoryEntry(_connexion.FormattedPath))
                {
                    // Explicit credentials are applied only when a login is given; otherwise
                    // DirectoryEntry binds with the current process's security context.
                    if (!string.IsNullOrEmpty(_connexion.Login))
                    {
                        entry.Username = _connexion.Login;
                        entry.Password = _connexion.Password.PasswordString;
                        entry.AuthenticationType = _connexion.AuthTypes;
                    }

                    this.BeginInvoke(new UpdateInformationDelegate(this.UpdateFormInformation), "Directory path : " + entry.Path, false);
                    // AddingNode returns before the UI thread has inserted the node.
                    // BrowseCurrentNode's child additions are queued after it with BeginInvoke,
                    // which runs in order, so the root is in the tree before its children arrive.
                    // A root of an unrecognized class yields null and nothing more is loaded.
                    TreeNode node = this.AddingNode(entry, this.treeView1.Nodes);
                    if (node != null)
                        this.BrowseCurrentNode(_connexion.FormattedPath, node.Nodes);
                }

                // Reached only after a bind without exceptions; the remembered list is replaced by
                // this single path.
                TypeCore.Instance.LDAPStrings.Clear();
                TypeCore.Instance.LDAPStrings.Add(_connexion.Path);
                this._isconnected = true;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Warning);
                // Invoke blocks the worker until the UI thread has re-enabled Connect.
                this.Invoke(new UpdateInformationDelegate(this.UpdateFormInformation), ex.Message, true);
            }
            finally
            {
                // Runs on success and on failure, so Connect is always re-enabled and the root
                // node is selected when there is one.
                this.Invoke(new UpdateInformationDelegate(this.UpdateFormInformation), string.Empty, true);
            }
        }

        /// <summary>
        /// The worker's entry point; anything escaping ConnectToDirectory, including from its
        /// Invoke calls, ends the thread quietly.
        /// </summary>
        private void ActiveDirectoryConnection()
        {
            try
            {
                this.ConnectToDirectory();
            }
            catch
            {
                return;
            }
        }

        private void UpdateNode(TreeNodeCollection nodes, TreeNode node)
        {
            // Runs on the UI thread; the lock is taken on the same collection object that the
            // worker enumerates through.
            lock (nodes)
            {
                this.treeView1.SuspendLayout();
                nodes.Add(node);
                this.treeView1.ResumeLayout(true);
            }
        }

        private void UpdateFormInformation(string message, bool enable)
        {
            this.buttonExConnect.Enabled = enable;
            // Once connected, Enter triggers OK instead of Connect.
            this.AcceptButton = this._isconnected == true ? this.buttonExOK : this.buttonExConnect;
            if (enable && treeView1.Nodes.Count > 0)
            {
                treeView1.SelectedNode = treeView1.Nodes[0];
                treeView1.Focus();
            }
        }

        private TreeNode AddingNode(DirectoryEntry entry, TreeNodeCollection collection)
        {
            // Maps the entry's schema class, matched case-insensitively, to a node type.
            // Substring(3) drops the three-character naming prefix, e.g. "CN=Ann" becomes "Ann"
            // and "OU=Sales" becomes "Sales". Unrecognized classes, and kinds excluded by _filter,
            // return null and add nothing.
            if (entry.SchemaClassName == null)
                return null;

            TreeNode newnode;
            if (entry.SchemaClassName.ToLower().Equals("user"))
            {
                if ((this._filter & eAdType.user) != eAdType.user) // Disabled
                    return null;
                newnode = new TreeNodeADUser(entry.Name.Substring(3));
            }
            else if (entry.SchemaClassName.ToLower().Equals("group"))
            {
                if ((this._filter & eAdType.group) != eAdType.group)
                    return null;
                newnode = new TreeNodeADGroup(entry.Name.Substring(3));
            }
            else if (entry.SchemaClassName.ToLower().Equals("computer"))
            {
                if ((this._filter & eAdType.computer) != eAdType.computer)
                    return null;
                newnode = new TreeNodeADComputer(entry.Name.Substring(3));
            }
            else if (entry.SchemaClassName.ToLower().Equals("container"))
            {
                newnode = new TreeNodeADContainer(entry.Name.Substring(3));
            }
            else if (entry.SchemaClassName.ToLower().Equals("organizationalunit"))
            {
                newnode = new TreeNodeADorganizationalunit(entry.Name.Substring(3),
                    this._enabledOU);
            }
            else if (entry.SchemaClassName.ToLower().Equals("builtindomain"))
            {
                newnode = new TreeNodeADContainer(entry.Name.Substring(3));
            }
            else if (entry.SchemaClassName.ToLower().Equals("domaindns"))
            {
                newnode = new TreeNodeADRoot(entry.Name.Substring(3));
            }
            else
                return null;

            // This path is reused later to bind child entries in SearchSubNodes and to produce
            // PathResult.
            newnode.Tag = entry.Path;
            // The insert is queued even when this runs on the UI thread, so during SearchSubNodes
            // the new nodes appear only after the expand handler returns.
            this.BeginInvoke(new UpdateNodeDelegate(UpdateNode), collection, newnode);
            return newnode;
        }

        private void SearchSubNodes(TreeNode currentnode)
        {
            try
            {
                // For each child of the expanding node, the child's own children are loaded so it
                // can show an expand marker. If the first child already has children, an earlier
                // expand loaded this level and the loop stops. A first child with no sub-entries,
                // such as a user, stays empty and is queried again on every expand.
                foreach (TreeNode node in currentnode.Nodes)
                {
                    if (node.Nodes.Count > 0)
                        break;

                    using (DirectoryEntry entry = new DirectoryEntry(node.Tag as string))
                    {
                        if (!string.IsNullOrEmpty(_connexion.Login))
                        {
                            entry.Username = _connexion.Login;
                            entry.Password = _connexion.Password.PasswordString;
                            entry.AuthenticationType = _connexion.AuthTypes;
                        }
                        foreach (DirectoryEntry childentry in entry.Children)
                        {
                            this.AddingNode(childentry, node.Nodes);
                        }
                    }
                }
            }
            catch (Exception except)
            {
                // Errors are shown to the user with the stack trace as the text and the exception
                // message as the caption, instead of being thrown out of the event handler.
                MessageBox.Show(except.StackTrace, except.Message);
            }
        }

        private void BrowseCurrentNode(string DirectoryFormattedName, TreeNodeCollection CurrentTreeNodeCollection)
        {
            try
            {
                // An empty path returns before the collection is cleared.
                if (DirectoryFormattedName.Length == 0) return;
                CurrentTreeNodeCollection.Clear();
                using (DirectoryEntry entry = new DirectoryEntry(DirectoryFormattedName))
                {
                    if (!string.IsNullOrEmpty(_connexion.Login))
                    {
                        entry.Username = _connexion.Login;
                        entry.Password = _connexion.Password.PasswordString;
                        entry.AuthenticationType = _connexion.AuthTypes;
                    }
                    // Runs on the worker during connection; every child goes through AddingNode,
                    // so the filter and class mapping apply here as well.
                    foreach (DirectoryEntry childentry in entry.Children)
                    {
                        this.AddingNode(childentry, CurrentTreeNodeCollection);
                    }
                }
            }
            catch (Exception except)
            {
                MessageBox.Show(except.StackTrace, except.Message);
            }
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNodeAD node = e.Node as TreeNodeAD;
            if (node != null)
            {
                // Non-TreeNodeAD nodes, such as TreeNodeADContainer, fall through and keep OK
                // disabled.
                this.buttonExOK.Enabled = node.Selectable;
                return;
            }
            this.buttonExOK.Enabled = false;
        }

        #endregion Methods

        #endregion
    }
}
