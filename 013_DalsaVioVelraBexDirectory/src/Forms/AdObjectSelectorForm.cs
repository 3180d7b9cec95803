/*
 * A modal dialog that lets the user browse an Active Directory tree through an IDirectoryDao and
 * pick one object whose kind is allowed by a selectable filter. Every constructor goes through
 * Init, which either adopts the caller's DAO or asks for a logon and then owns the resulting
 * connection until Dispose. The tree loads lazily: organization units and containers that have
 * entries below them get a placeholder child, and expanding that node replaces the placeholder
 * with the real entries. OK is enabled only for a selectable node, and a confirmed choice is
 * exposed through the SelectedObject properties.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices.Protocols;
using System.Collections.Generic;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Directory.Data;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Types.CommonConfiguration;

namespace DalsaVio.VelraBex.Directory.Forms {

    public class AdObjectSelectorForm : SkyForm
    {
        private IDirectoryDao _directoryDao = null;
        /// <summary>
        /// True only when the DAO came from this form's own logon dialog; Dispose and
        /// CreateConnection dispose the DAO only while this is set.
        /// </summary>
        private bool _directoryDaoNeedsDispose;

        /// <summary>
        /// Positions in imageList, set by DalsavioLoadComponent in the order the images are added;
        /// PopulateChilds and RefreshTreeView pass them to the tree nodes.
        /// </summary>
        private int _organizationUnitImageIndex;
        private int _domainImageIndex;
        private int _computerImageIndex;
        private int _groupImageIndex;
        private int _userImageIndex;
        private int _containerImageIndex;

        /// <summary>
        /// Set only by a confirmed OK click or double click; it stays null if the dialog is
        /// cancelled.
        /// </summary>
        private DirectoryObject _selectedObject = null;
        /// <summary>
        /// Key and text of the placeholder child that marks a node whose entries have not been
        /// loaded yet; treeViewAd_BeforeExpand looks for this key.
        /// </summary>
        private const string DUMMY_NODE_TEXT = "__dummy__";
        /// <summary>
        /// Static, so every logon dialog opened by any instance of this form receives the same
        /// settings object.
        /// </summary>
        private static ActiveDirectorySettings _adSetting = new ActiveDirectorySettings();

        /// <summary>
        /// Kinds the user may confirm; IsNodeSelectable tests node kinds against this mask.
        /// </summary>
        private EDirectoryKindFilters _selectableObjectsFilter = EDirectoryKindFilters.OrganizationUnit;
        /// <summary>
        /// Kinds listed in the tree; PopulateChilds always adds OrganizationUnit to it.
        /// </summary>
        private EDirectoryKindFilters _shownObjectsFilter = EDirectoryKindFilters.OrganizationUnit;

        public IDirectoryDao DirectoryDao => _directoryDao;
        public bool DirectoryDaoNeedsDispose => _directoryDaoNeedsDispose;

        public DirectoryObject SelectedObject
        {
            get
            {
                return _selectedObject;
            }
        }
        /// <summary>
        /// With nothing selected this reports OrganizationUnit, not an empty value, so callers
        /// should check SelectedObject for null first.
        /// </summary>
        public ELinkTargetKind SelectedObjectKind
        {
            get
            {
                return _selectedObject == null ? ELinkTargetKind.OrganizationUnit : _selectedObject.Kind;
            }
        }
        public string SelectedObjectDN
        {
            get
            {
                return _selectedObject == null ? string.Empty : _selectedObject.DN;
            }
        }
        public Guid SelectedObjectGuid
        {
            get
            {
                return _selectedObject == null ? Guid.Empty : _selectedObject.Guid;
            }
        }
        public string SelectedObjectName
        {
            get 
            { 
                return _selectedObject == null ? string.Empty : _selectedObject.Name;
            }
        }
        /// <summary>
        /// Returns the object's DomainShortName, or an empty string when nothing has been selected.
        /// </summary>
        public string DomainName
        {
            get
            {
                return _selectedObject == null ? string.Empty : _selectedObject.DomainShortName;
            }
        }

        #region constructor

        public AdObjectSelectorForm(IDirectoryDao directoryDao, string title)
        {
            this.Init(directoryDao, EDirectoryKindFilters.OrganizationUnit, EDirectoryKindFilters.OrganizationUnit, title);
        }

        /// <summary>
        /// The same mask is used for both listing and selecting, so only selectable kinds appear in
        /// the tree, besides the OUs PopulateChilds always adds.
        /// </summary>
        public AdObjectSelectorForm(IDirectoryDao directoryDao, EDirectoryKindFilters selectableObjectsFilter, string title)
        {
            this.Init(directoryDao, selectableObjectsFilter, selectableObjectsFilter, title);
        }
        public AdObjectSelectorForm(IDirectoryDao directoryDao, EDirectoryKindFilters selectableObjectsFilter, EDirectoryKindFilters shownObjectsFilter, string title)
        {
            this.Init(directoryDao, selectableObjectsFilter, shownObjectsFilter, title);
        }


        /// <summary>
        /// Needs imageList, so it must run after InitializeComponent; each image index is its
        /// position in that list (OU 0, container 1, domain 2, and so on on a list that starts
        /// empty).
        /// </summary>
        private void DalsavioLoadComponent()
        {
            buttonExOK.Text = Messages.GetString("__g_button_ok__");
            buttonExCancel.Text = Messages.GetString("__g_button_cancel__");
            buttonExConnect.Text = Messages.GetString("__g_button_connect__");

            _organizationUnitImageIndex = AddImage(@"generic_network_ad_ou");
            _containerImageIndex = AddImage(@"generic_network_ad_container");
            _domainImageIndex = AddImage(@"generic_network_ad_domain");
            _computerImageIndex = AddImage(@"generic_network_ad_computer");
            _groupImageIndex = AddImage(@"generic_network_ad_group");
            _userImageIndex = AddImage(@"generic_network_ad_user");
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The owned DAO is released only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing && components != null)
            {
                if (_directoryDao != null && _directoryDaoNeedsDispose)
                {
                    // was not provided with constructor
                    _directoryDao.Dispose();
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// ImageCollection.Add returns the new image's index, which becomes the node image index.
        /// </summary>
        private int AddImage(string imageResourceName)
        {
            return imageList.Images.Add((Image)Resources.GetBitmap(imageResourceName), Color.Transparent);
        }
        /// <summary>
        /// Order matters: the connection comes first, then InitializeComponent creates the
        /// controls, DalsavioLoadComponent fills the image list, and only then can RefreshTreeView
        /// build nodes.
        /// </summary>
        private void Init(IDirectoryDao directoryDao, EDirectoryKindFilters selectableObjectsFilter, EDirectoryKindFilters shownObjectsFilter, string title)
        {
            // With no DAO supplied, a logon dialog is shown; if it is cancelled the DAO stays null
            // and the tree stays empty until Connect succeeds.
            if (directoryDao == null)
            {
                this.CreateConnection();
            }
            else
            {
                _directoryDaoNeedsDispose = false;
                _directoryDao = directoryDao;
            }

            _selectableObjectsFilter = selectableObjectsFilter;
            _shownObjectsFilter = shownObjectsFilter;

            this.InitializeComponent();
            DalsavioLoadComponent();

            // A null title keeps the caption from the form's resources.
            if (title != null)
                Text = title;

            this.RefreshTreeView();
        }

        #endregion

        #region construction helpers

        /// <summary>
        /// Returns false and keeps the current DAO when the logon dialog is not confirmed with OK.
        /// </summary>
        private bool CreateConnection()
        {
            using (AdLogOnForm dlgLogon = new AdLogOnForm(_adSetting))
            {
                if (dlgLogon.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                // Only a DAO this form created is disposed; a DAO supplied by the caller is simply
                // replaced and left for the caller to release.
                if (_directoryDaoNeedsDispose && _directoryDao != null)
                {
                    // Connect pressed several times
                    _directoryDao.Dispose();
                }
                _directoryDao = dlgLogon.DirectoryConnection;
                _directoryDaoNeedsDispose = true;

                return true;
            }
        }

        #endregion

        #region panel datagridview methodes

        /// <summary>
        /// Lets a caller take over the DAO read from DirectoryDao, so that disposing this form no
        /// longer disposes the connection.
        /// </summary>
        public void ResetDirectoryDaoNeedsDispose()
        {
            if (_directoryDaoNeedsDispose) _directoryDaoNeedsDispose = false;
        }

        /// <summary>
        /// Rebuilds the tree from scratch and disables OK, because the previous selection is gone.
        /// </summary>
        public void RefreshTreeView()
        {
            treeViewAd.Nodes.Clear();
            buttonExOK.Enabled = false;

            if (_directoryDao == null) return;

            IList<DirectoryObject> baseObjects = _directoryDao.GetBaseDirectoryObjectList();

            foreach (DirectoryObject baseObject in baseObjects)
            {
                // Each node's Name is its distinguished name, which PopulateChilds uses as the
                // search base; root entries always get the domain image.
                TreeNode node = treeViewAd.Nodes.Add(baseObject.DN, baseObject.DN, _domainImageIndex, _domainImageIndex);
                node.Tag = baseObject;
                // Root entries are filled at once, so they never carry a placeholder.
                PopulateChilds(node);
                node.Expand();
            }
        }

        /// <summary>
        /// Adds one tree level under parent, searching from parent.Name, which holds a DN. For
        /// example, with a shown filter of User the search mask becomes User | OrganizationUnit, so
        /// the OUs leading to users still appear. Any child kind other than OU, computer, group,
        /// user or container throws NotImplementedException. A DirectoryException is shown in a
        /// message box, and the nodes added before it stay in the tree.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.TreeNodeCollection.Add(System.String,System.String)")]
        private void PopulateChilds(TreeNode parent)
        {
            int imageIndex = 0;
            int selectedImageIndex = 0;
            EDirectoryKindFilters effectiveObjectFilter = _shownObjectsFilter | EDirectoryKindFilters.OrganizationUnit;

            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Always retrieve at least OUs to be able to go through selected RootObject
                IList<DirectoryObject> objects = this._directoryDao.SearchEntries(parent.Name, null, false, -1, effectiveObjectFilter);

                foreach (DirectoryObject child in objects)
                {
                    switch (child.Kind)
                    {
                        case ELinkTargetKind.OrganizationUnit:
                            imageIndex = _organizationUnitImageIndex;
                            selectedImageIndex = _organizationUnitImageIndex;
                            break;
                        case ELinkTargetKind.Computer:
                            imageIndex = _computerImageIndex;
                            selectedImageIndex = _computerImageIndex;
                            break;
                        case ELinkTargetKind.Group:
                            imageIndex = _groupImageIndex;
                            selectedImageIndex = _groupImageIndex;
                            break;
                        case ELinkTargetKind.User:
                            imageIndex = _userImageIndex;
                            selectedImageIndex = _userImageIndex;
                            break;
                        case ELinkTargetKind.Container:
                            imageIndex = _containerImageIndex;
                            selectedImageIndex = _containerImageIndex;
                            break;
                        default:
                            throw new NotImplementedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                                             Messages.GetString("__g_exception_unhandled_kind"),
                                                                             child.Kind.ToString()));
                    }

                    TreeNode treeNode = parent.Nodes.Add(child.DN, child.Name, imageIndex, selectedImageIndex);

                    if (child.Kind == ELinkTargetKind.OrganizationUnit || child.Kind == ELinkTargetKind.Container)
                    {
                        // A second search on the child, with 1 passed in place of -1, only decides
                        // whether to add the placeholder; without it an OU could not be expanded
                        // before being loaded.
                        IList<DirectoryObject> achild = _directoryDao.SearchEntries(child.DN, null, false, 1, effectiveObjectFilter);
                        // A null result or a count other than one leaves the node without a
                        // placeholder, so it shows no expand sign.
                        if (achild != null && achild.Count == 1)
                            treeNode.Nodes.Add(DUMMY_NODE_TEXT, DUMMY_NODE_TEXT);
                    }
                    // The DirectoryObject in Tag is what IsNodeSelectable and the OK handler read;
                    // placeholder nodes have no Tag.
                    treeNode.Tag = child;

                }
            }
            catch (DirectoryException err)
            {
                MessageBoxes.ShowErrorOK(this, err.Message);
            }
            // Restores the cursor after both a normal run and a caught DirectoryException.
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Maps the node's kind to its filter flag and checks that flag against the selectable
        /// mask. Example: a mask of OrganizationUnit | Group gives Group &amp; mask == Group, so a
        /// group is selectable, while a user gives 0 and is not. Nodes without a DirectoryObject,
        /// such as placeholders, return false.
        /// </summary>
        private bool IsNodeSelectable(TreeNode node)
        {
            if (node.Tag != null)
            {
                DirectoryObject directoryObject = node.Tag as DirectoryObject;
                if (directoryObject != null)
                {
                    // Only a starting value: every known kind overwrites it and any other kind
                    // throws.
                    EDirectoryKindFilters kindFilter = EDirectoryKindFilters.OrganizationUnit;
                    switch (directoryObject.Kind)
                    {
                        case ELinkTargetKind.Domain:
                            kindFilter = EDirectoryKindFilters.Domain;
                            break;
                        case ELinkTargetKind.Computer:
                            kindFilter = EDirectoryKindFilters.Computer;
                            break;
                        case ELinkTargetKind.OrganizationUnit:
                            kindFilter = EDirectoryKindFilters.OrganizationUnit;
                            break;
                        case ELinkTargetKind.Group:
                            kindFilter = EDirectoryKindFilters.Group;
                            break;
                        case ELinkTargetKind.User:
                            kindFilter = EDirectoryKindFilters.User;
                            break;
                        case ELinkTargetKind.Container:
                            kindFilter = EDirectoryKindFilters.Container;
                            break;
                        default:
                            throw new NotImplementedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                                             Messages.GetString("__g_exception_unhandled_kind"),
                                                                             directoryObject.Kind.ToString()));
                    }
                    return (_selectableObjectsFilter & kindFilter) == kindFilter;
                }
            }
            return false;
        }


        #endregion
        #region Event Handlers

        /// <summary>
        /// A selection change can be cancelled before AfterSelect runs, so OK starts disabled and
        /// only AfterSelect can enable it again.
        /// </summary>
        private void treeViewAd_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // we cant really determine if we can select efore knowing what it links, so we disable OK beforehand!
            buttonExOK.Enabled = false;
        }

        private void treeViewAd_AfterSelect(object sender, TreeViewEventArgs e)
        {
            buttonExOK.Enabled = IsNodeSelectable(e.Node);
        }

        /// <summary>
        /// Layout is suspended while the placeholder is swapped for real children, so the tree
        /// redraws once.
        /// </summary>
        private void treeViewAd_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            this.treeViewAd.SuspendLayout();
            // A node is loaded only when its single child is the placeholder, so already loaded
            // nodes are not searched again.
            if (e.Action == TreeViewAction.Expand && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Name == DUMMY_NODE_TEXT)
            {
                e.Node.Nodes.Clear();
                this.PopulateChilds(e.Node);
            }
            this.treeViewAd.ResumeLayout(false);
        }

        /// <summary>
        /// The OK button's own DialogResult is OK and would close the form; resetting to None first
        /// keeps the dialog open unless a selectable node with a DirectoryObject is chosen.
        /// </summary>
        private void buttonExOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.None;

            TreeNode node = treeViewAd.SelectedNode;
            if (node != null && IsNodeSelectable(node))
            {
                _selectedObject = node.Tag as DirectoryObject;
                if (_selectedObject != null)
                {
                    DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// A double click confirms the same way as OK, so a node that is not selectable leaves the
        /// dialog open.
        /// </summary>
        private void treeViewAd_DoubleClick(object sender, EventArgs e)
        {
            buttonExOK_Click(sender, e);
        }

        private void buttonExConnect_Click(object sender, EventArgs e)
        {
            // The tree is rebuilt only after a successful logon; cancelling keeps the current
            // connection and tree.
            if (this.CreateConnection())
            {
                this.RefreshTreeView();
            }
        }

        #endregion

        #region Windows.Form crap

        /// <summary>
        /// Container created in InitializeComponent that owns imageList, disposed in Dispose.
        /// </summary>
        private IContainer components = null;
        private GroupBoxContainer groupBoxContainer;
        private Panel panel;
        private DalsaVio._Controls.GroupBox groupBox;
        private ThemedTreeView treeViewAd;
        private ButtonEx buttonExOK;
        private ButtonEx buttonExCancel;
        private ImageList imageList;
        private ButtonEx buttonExConnect;

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: wires the four tree events and the Connect and OK click handlers, gives
        /// OK the OK result, and makes Cancel the form's CancelButton, so Escape closes the dialog
        /// with Cancel.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Resources.GetIcon")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdObjectSelectorForm));
            this.groupBoxContainer = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox = new DalsaVio._Controls.GroupBox();
            this.treeViewAd = new DalsaVio._Controls.ThemedTreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panel = new System.Windows.Forms.Panel();
            this.buttonExConnect = new DalsaVio._Controls.ButtonEx();
            this.buttonExOK = new DalsaVio._Controls.ButtonEx();
            this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
            this.groupBoxContainer.SuspendLayout();
            this.groupBox.SuspendLayout();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxContainer
            // 
            this.groupBoxContainer.Controls.Add(this.groupBox);
            resources.ApplyResources(this.groupBoxContainer, "groupBoxContainer");
            this.groupBoxContainer.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox});
            this.groupBoxContainer.Name = "groupBoxContainer";
            // 
            // groupBox
            // 
            this.groupBox.Control = this.treeViewAd;
            this.groupBox.Controls.Add(this.treeViewAd);
            this.groupBox.Image = DalsaVio._Resources.Shared.generic_network_ad;
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Name = "groupBox";
            // 
            // treeViewAd
            // 
            resources.ApplyResources(this.treeViewAd, "treeViewAd");
            this.treeViewAd.ImageList = this.imageList;
            this.treeViewAd.Name = "treeViewAd";
            this.treeViewAd.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewAd_BeforeExpand);
            this.treeViewAd.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewAd_BeforeSelect);
            this.treeViewAd.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewAd_AfterSelect);
            this.treeViewAd.DoubleClick += new System.EventHandler(this.treeViewAd_DoubleClick);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panel
            // 
            this.panel.Controls.Add(this.buttonExConnect);
            this.panel.Controls.Add(this.buttonExOK);
            this.panel.Controls.Add(this.buttonExCancel);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // buttonExConnect
            // 
            resources.ApplyResources(this.buttonExConnect, "buttonExConnect");
            this.buttonExConnect.Name = "buttonExConnect";
            this.buttonExConnect.UseVisualStyleBackColor = true;
            this.buttonExConnect.Click += new System.EventHandler(this.buttonExConnect_Click);
            // 
            // buttonExOK
            // 
            resources.ApplyResources(this.buttonExOK, "buttonExOK");
            this.buttonExOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonExOK.Name = "buttonExOK";
            this.buttonExOK.Click += new System.EventHandler(this.buttonExOK_Click);
            // 
            // buttonExCancel
            // 
            resources.ApplyResources(this.buttonExCancel, "buttonExCancel");
            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.Name = "buttonExCancel";
            // 
            // AdObjectSelectorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonExCancel;
            this.Controls.Add(this.groupBoxContainer);
            this.Controls.Add(this.panel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdObjectSelectorForm";
            this.ShowInTaskbar = false;
            this.groupBoxContainer.ResumeLayout(false);
            this.groupBox.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
