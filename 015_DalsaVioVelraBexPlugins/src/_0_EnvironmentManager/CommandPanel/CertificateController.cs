/*
 * Controls a certificate store's tree node and its details panel. Create or the Current setter
 * records the store, and Create builds the node through NodeAccessor with the image index that
 * SetupImages stored. DisplayDetails builds one CertificatesMainPanel on first use and then points
 * it at whichever store is current. The add, remove, reload and update operations call the
 * certificate service against that same current-store field. Service failures are reported as user
 * messages rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.Runtime.InteropServices;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

using DalsaVio.VelraBex.Services;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.Certificates;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using DalsaVio.VelraBex.PluginsArea.CertificatesPanels;



namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{

    public class CertificateController : SkyUserControl, IController
    {
        /// <summary>
        /// Index returned by SetupImages into the tree's image list; it stays 0 until SetupImages
        /// has run, so Create should come after it.
        /// </summary>
        private int _certificateImageIndex;
        /// <summary>
        /// Created once, on the first DisplayDetails that can resolve EnvironmentController, and
        /// then reused for every store shown afterwards.
        /// </summary>
        private CertificatesMainPanel _certificatesPanel;
        /// <summary>
        /// Refreshed from Core.Instance.Permissions each time Current is assigned.
        /// </summary>
        private PermissionCollection _currentPermissions;
        private EnvironmentController _EnvironmentController;
        /// <summary>
        /// Shared store that every service call in this class acts on; both Current and Create
        /// overwrite it.
        /// </summary>
        private SKCertificateStore _CurrentCertificatesStore;
        private System.ComponentModel.IContainer components;

        #region Displaying methods

        public CertificateController()
            : base()
    	{
            InitializeComponent();
        }

        public object Current
        {
            get { return _CurrentCertificatesStore; }
            set
            {
                // The `as` cast yields null without throwing when the value is not an
                // SKCertificateStore.
                _CurrentCertificatesStore = value as SKCertificateStore;
                _currentPermissions = Core.Instance.Permissions;
            }
        }

        public INodeAccessor NodeAccessor
        {
            get;
            set;
        }

        public TreeNodeBase Create(object obj)
        {
            // Side effect: creating a node also makes this store the current one, so later add or
            // remove calls target the most recently created store.
            _CurrentCertificatesStore = obj as SKCertificateStore;

            if (_CurrentCertificatesStore == null)
                throw new ArgumentException("obj");
            else
                return NodeAccessor.CreateNode(_CurrentCertificatesStore.Name, Guid.Empty.ToString(), _certificateImageIndex, this, _CurrentCertificatesStore, null, FilterState.NotFiltered);
        }

        /// <summary>
        /// Left empty, so no child nodes are added under a store node.
        /// </summary>
        public void RequestNodes(TreeNodeBase parentNode)
        {
        }

        public Properties GetProperties()
        {
            return null;
        }

        public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
        {
            if (currentNode == null)
                throw new ArgumentNullException("currentNode");

            // The panel is built only when ControllerFactory returns an EnvironmentController;
            // otherwise the field remains null.
            if (_certificatesPanel == null)
            {
                _EnvironmentController = ControllerFactory.GetInstance<EnvironmentController>();
                if (_EnvironmentController != null)
                {
                    _certificatesPanel = new CertificatesMainPanel(this);
                }
            }

            // One panel instance serves all stores, so it is re-pointed to the current store on
            // every call.
            _certificatesPanel.CertificatesStore = _CurrentCertificatesStore;
            
            if (parentContainer != null)
            {
                parentContainer.Control = _certificatesPanel;
                parentContainer.Image = DalsaVio._Resources.Shared.policy_application_certificate;

                // The path label is only refreshed while the node is attached to a tree view;
                // otherwise the container keeps its previous label.
                if (currentNode.TreeView != null)
                {
                    parentContainer.Label = currentNode.FullPathWithUpperCase;
                }
            }

        }
        #endregion

        #region Image Related Methods

        public void SetupImages(ImageList imageList)
        {
            _certificateImageIndex = Utils.AddResourceImage(imageList, "policy_application_certificate");
        }

        #endregion

        /// <summary>
        /// Reloads the list from the database into the store object and returns the store's own
        /// list, not a copy made here.
        /// </summary>
        public List<SKCertificate> GetCertificateFromBdd()
        {
            Services.Certificate.GetCertificateListFromDatabase(_CurrentCertificatesStore);
            return _CurrentCertificatesStore.Certificates;
        }

        private void AddCertificateToStore(SKCertificate certificateToAdd)
        {
            // Reloads first so the duplicate check compares against what the database holds now,
            // not a stale list.
            Services.Certificate.GetCertificateListFromDatabase(_CurrentCertificatesStore);

            // SKCertificate.Equals decides what counts as a duplicate; a match aborts the add and
            // reports both descriptions.
            SKCertificate duplicateCertificate = _CurrentCertificatesStore.Certificates.Find(cert => cert.Equals(certificateToAdd));
            if (duplicateCertificate != null)
            {
                Logger.Instance.LogUserMessage(
                    Messages.FormatString("__err_duplicate_cert__", certificateToAdd.Description, duplicateCertificate.Description),
                    eMessageSeverity.Error
                    );
                return;
            }

            // On failure the service's last error message and severity are shown, and execution
            // still falls through to the reload.
            if (!Services.Certificate.AddCertificate(_CurrentCertificatesStore, certificateToAdd))
            {
                Logger.Instance.LogUserMessage(
                    Services.Certificate.LastErrorMessage,
                    Services.Certificate.LastErrorSeverity
                    );
            }

            // Reloads again so the store's Certificates list includes the newly added entry.
            Services.Certificate.GetCertificateListFromDatabase(_CurrentCertificatesStore);
        }

        public void AddNewCertificate(string filePath)
        {
            // GetExtension keeps the leading dot, e.g. "C:\certs\root.cer" gives ".cer" here and
            // "root.cer" as name.
            string extension = Path.GetExtension(filePath);
            string name = System.IO.Path.GetFileName(filePath);
            // The whole file is read before its type is checked, so unsupported files are read
            // too.
            byte[] content = File.ReadAllBytes(filePath);

            if (SKCertificate.IsSupportedX509Extensions(extension))
            {
                SKCertificate certificate = new SKCertificate(-1, name, content);
                AddCertificateToStore(certificate);
            }
            else if (SKCertificate.IsSupportedCertContainer(extension))
            {
                // Decode parses PKCS#7 signed data and throws CryptographicException on malformed
                // content, which is not caught here.
                SignedCms signedCms = new SignedCms();
                signedCms.Decode(content);

                // Each embedded certificate is added separately under the container's file name,
                // each with its own duplicate check and reload.
                foreach (X509Certificate2 x509cert in signedCms.Certificates)
                {
                    SKCertificate certificate = new SKCertificate(-1, name, x509cert.RawData);
                    AddCertificateToStore(certificate);
                }
            }
            else
            {
                // Neither an X509 extension nor a container extension: nothing is added and the
                // path is reported.
                Logger.Instance.LogUserMessage(
                    Messages.FormatString("__g_not_supported_certificate_file__", filePath),
                    eMessageSeverity.Error
                    );
                return;
            }
        }

        public void RemoveCertificates(ICollection<SKCertificate> certificateToDelete)
        {
            // Removals are independent: a failure is logged and the loop continues, and no reload
            // follows.
            foreach (SKCertificate certificatToDelete in certificateToDelete)
            {
                if (!Services.Certificate.RemoveCertificate(_CurrentCertificatesStore, certificatToDelete))
                {
                    Logger.Instance.LogUserMessage(
                        Services.Certificate.LastErrorMessage,
                        Services.Certificate.LastErrorSeverity
                        );
                }
            }
            return;
        }

        #region Components Accessor

        /// <summary>
        /// Returns an empty string when no store is current.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (_CurrentCertificatesStore == null)
                    return "";
                return _CurrentCertificatesStore.Name;
            }
        }

        #endregion

        /// <summary>
        /// Acts on the given certificate alone without touching the current store, and logs the
        /// service error on failure.
        /// </summary>
        internal void UpdateCertificate(SKCertificate cert)
        {
            if (!VelraBex.Services.Certificate.UpdateCertificate(cert))
            {
                Logger.Instance.LogUserMessage(
                    VelraBex.Services.Certificate.LastErrorMessage,
                    VelraBex.Services.Certificate.LastErrorSeverity);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout setup called from the constructor.
        /// </summary>
        private void InitializeComponent()
        {
        	this.SuspendLayout();
        	// 
        	// CertificateController
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        	this.Name = "CertificateController";
        	this.Size = new System.Drawing.Size(150, 190);
        	this.ResumeLayout(false);
        }
    }
}
