/*
 * Lets the user pick a smart card certificate and enter its PIN in an OK/Cancel dialog. The caller
 * passes provider names; choosing one in the combo box clears a shared certificate list, refills
 * it by enumerating the "My" store filtered by that provider, and refreshes the list editor bound
 * to the same list. OK is enabled only while a certificate is selected and the PIN box is not
 * empty, re-checked on selection, provider and PIN changes. Layout and event wiring wait for the
 * first activation, and the caller reads SelectedSmartCardCertificate and PinCode afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Controls;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// Single-selection certificate list with one column; each line's Tag carries its certificate
    /// object.
    /// </summary>
    internal class CertificatListEditor : ListEditor<SmartCardCertificate, ListViewEx>
    {
        /// <summary>
        /// Forwards subscriptions straight to the inner list view, so handlers receive the list
        /// view, not this editor, as sender.
        /// </summary>
        public event EventHandler SelectionChange
        {
            add 
            {
                this.ListView.SelectedIndexChanged += value;
            }
            remove
            {
                this.ListView.SelectedIndexChanged -= value;
            }
        }

        #region Private members
        private ListViewColumnEx listViewColumnExName;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructs a new instance of <c>CertificatListEditor</c>
        /// </summary>
        public CertificatListEditor()
        {
            this.listViewColumnExName = new ListViewColumnEx();
            this.listViewColumnExName.ImageName = "policy_application_path";

            this.Columns.AddRange(new ListViewColumnEx[] { this.listViewColumnExName });

            this.ListView.MultipleSelection = false;

            DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent()
        {
            this.listViewColumnExName.Text = Messages.GetString("__g_column_delivered_to__");

            this.GroupBoxLabel = Messages.GetString("__g_label_certificates__");
        }
        #endregion

        #region Properties
        /// <summary>
        /// Certificate of the first selected line, or null when nothing is selected or the Tag is
        /// not a SmartCardCertificate.
        /// </summary>
        public SmartCardCertificate SelectedSmartCardCertificate
        {
            get
            {
                if (this.ListView.SelectedLines.Count == 0)
                    return null;

                return this.ListView.SelectedLines[0].Tag as SmartCardCertificate;
            }
        }
        #endregion
    }

    public class CertSelector : BasePanelOkCancel
    {
        /// <summary>
        /// Provider names from the caller; when null, the combo stays empty.
        /// </summary>
        private string[] _CCPSs;
        /// <summary>
        /// Guards the one-time setup in OnActivated, since Activated fires each time the form
        /// regains focus.
        /// </summary>
        private bool _initialized = false;

        private System.ComponentModel.IContainer components = null;
        private Panel panelControl;
        private Label labelCSPList;
        private ComboBox comboBoxCSPList;
        private TextBox textBoxPinCode;
        private CertificatListEditor listViewExCertificates;
        private Label labelPinCode;

        #region SkysmartContainer API
        /// <summary>
        /// The list editor is bound to this instance, so the combo handler refills it in place
        /// rather than replacing it.
        /// </summary>
        readonly List<SmartCardCertificate> _smartCardCertificates = new List<SmartCardCertificate>();
        #endregion

        public CertSelector(string[] CCPSs)
        {
            _CCPSs = CCPSs;

            InitializeComponent();

            this.listViewExCertificates.SetCollection(_smartCardCertificates);

            DalsavioLoadComponent();
        }
        
        private void DalsavioLoadComponent()
        {
            this.GroupBoxLabel = Messages.GetString("__g_label_select_a_new_certificate__");
            this.labelCSPList.Text = Messages.GetString("__g_label_csp__");
            this.labelPinCode.Text = Messages.GetString("__g_label_pin_code__");
        }

        protected override void OnActivated(EventArgs e)
        {
 	        base.OnActivated(e);

            if (_initialized)
                return;
            _initialized = true;

            DalsavioInitComponent();
        }

        private void DalsavioInitComponent()
        {
            this.comboBoxCSPList.Size = new Size(254, 21);
            this.comboBoxCSPList.Left = 280;

            this.listViewExCertificates.Location = new Point(this.labelCSPList.Left, this.labelCSPList.Bottom + 10);
            // The list spans from the label's left edge to the combo's right edge: with the
            // designer's label Left of 11 and the combo at 280 + 254 = 534, it is 523 wide and 230
            // high.
            this.listViewExCertificates.Size = new Size(this.comboBoxCSPList.Right - this.labelCSPList.Left, 230);

            this.labelPinCode.Location = new Point(this.labelCSPList.Left, 291);
            this.textBoxPinCode.Location = new Point(this.comboBoxCSPList.Left, this.labelPinCode.Top);
            this.textBoxPinCode.Size = this.comboBoxCSPList.Size;

            // All three changes share the OK check; the combo's loading handler was attached in
            // InitializeComponent, so on a provider change it runs before the check.
            this.listViewExCertificates.SelectionChange += new EventHandler(listViewExCertificates_SelectionChange);
            this.comboBoxCSPList.SelectedIndexChanged += new EventHandler(listViewExCertificates_SelectionChange);
            this.textBoxPinCode.TextChanged += new EventHandler(listViewExCertificates_SelectionChange);
            
            if (_CCPSs != null)
            {
                comboBoxCSPList.Items.AddRange(_CCPSs);
            }
            // Selecting index 0 raises SelectedIndexChanged, which loads that provider's
            // certificates and then runs the OK check.
            if (comboBoxCSPList.Items.Count > 0)
            {
                comboBoxCSPList.SelectedIndex = 0;
            }
            else
            {
                // With no providers nothing raises the event, so the check is run directly and OK
                // starts disabled.
                listViewExCertificates_SelectionChange(null, null);
            }
        }

        void listViewExCertificates_SelectionChange(object sender, EventArgs e)
        {
            this.ButtonOKEnabled = this.listViewExCertificates.SelectedSmartCardCertificate != null &&
                !String.IsNullOrEmpty(this.textBoxPinCode.Text);
        }

        private void comboBoxCSPList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // -1 means no selection; nothing is loaded and the previous list stays.
            if (this.comboBoxCSPList.SelectedIndex == -1)
                return;

            string CCPS = comboBoxCSPList.Items[this.comboBoxCSPList.SelectedIndex] as string;
            if (CCPS == null)
                return;
            
            ScapiStore store = null;
            try
            {
                // Cleared before the store is opened, so a failure leaves an empty or partial
                // list, not the previous provider's certificates.
                this._smartCardCertificates.Clear();

                store = new ScapiStore();
                store.Open("My");

                bool first = true;

                while (true)
                {
                    byte[] ppCertificate = null;
                    // The first call starts the enumeration and later calls continue it; a false
                    // return ends the loop, and each returned byte array is wrapped with the
                    // provider name.
                    if (!store.EnumerateCertificate(ref ppCertificate, first, true, CCPS))
                        break;

                    first = false;

                    SmartCardCertificate cert = new SmartCardCertificate(ppCertificate, CCPS);

                    this._smartCardCertificates.Add(cert);
                }
            }
            catch (Exception ex)
            {
                // Errors go to the user log as critical; certificates read before the error stay
                // in the list.
                Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.ErrorCrit);
            }
            finally
            {
                // The refresh runs even on failure so the view matches the list, and the store is
                // closed only if it was created.
                this.listViewExCertificates.RefreshItems();

                if (store != null)
                {
                    store.Close();
                }
            }
        }

        public SmartCardCertificate SelectedSmartCardCertificate
        {
            get
            {
                return this.listViewExCertificates.SelectedSmartCardCertificate;
            }
        }

        /// <summary>
        /// Returned exactly as typed; the OK check only ensures it was non-empty when OK was
        /// enabled.
        /// </summary>
        public string PinCode
        {
            get
            {
                return this.textBoxPinCode.Text;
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout; several positions and sizes set here are replaced in
        /// DalsavioInitComponent on first activation.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelControl = new System.Windows.Forms.Panel();
            this.labelPinCode = new System.Windows.Forms.Label();
            this.textBoxPinCode = new System.Windows.Forms.TextBox();
            this.listViewExCertificates = new CertificatListEditor();
            this.labelCSPList = new System.Windows.Forms.Label();
            this.comboBoxCSPList = new System.Windows.Forms.ComboBox();
            this.panelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl
            // 
            this.panelControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl.Controls.Add(this.labelPinCode);
            this.panelControl.Controls.Add(this.textBoxPinCode);
            this.panelControl.Controls.Add(this.listViewExCertificates);
            this.panelControl.Controls.Add(this.labelCSPList);
            this.panelControl.Controls.Add(this.comboBoxCSPList);
            this.panelControl.Location = new System.Drawing.Point(3, 23);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(551, 319);
            this.panelControl.TabIndex = 0;
            // 
            // labelPinCode
            // 
            this.labelPinCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelPinCode.AutoSize = true;
            this.labelPinCode.Location = new System.Drawing.Point(11, 719);
            this.labelPinCode.Name = "labelPinCode";
            this.labelPinCode.Size = new System.Drawing.Size(71, 13);
            this.labelPinCode.TabIndex = 3;
            this.labelPinCode.Text = "__PinCode__";
            // 
            // textBoxPinCode
            // 
            this.textBoxPinCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPinCode.Font = new System.Drawing.Font("Wingdings", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.textBoxPinCode.Location = new System.Drawing.Point(250, 719);
            this.textBoxPinCode.Name = "textBoxPinCode";
            this.textBoxPinCode.PasswordChar = 'S';
            this.textBoxPinCode.Size = new System.Drawing.Size(634, 18);
            this.textBoxPinCode.TabIndex = 4;
            // 
            // listViewExCertificates
            // 
            this.listViewExCertificates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewExCertificates.Location = new System.Drawing.Point(250, 43);
            this.listViewExCertificates.Name = "listViewExCertificates";
            this.listViewExCertificates.Size = new System.Drawing.Size(634, 658);
            this.listViewExCertificates.TabIndex = 2;
            // 
            // labelCSPList
            // 
            this.labelCSPList.AutoSize = true;
            this.labelCSPList.Location = new System.Drawing.Point(11, 20);
            this.labelCSPList.Name = "labelCSPList";
            this.labelCSPList.Size = new System.Drawing.Size(90, 13);
            this.labelCSPList.TabIndex = 0;
            this.labelCSPList.Text = "__labelCSPList__";
            // 
            // comboBoxCSPList
            // 
            this.comboBoxCSPList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxCSPList.FormattingEnabled = true;
            this.comboBoxCSPList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCSPList.Location = new System.Drawing.Point(250, 15);
            this.comboBoxCSPList.Name = "comboBoxCSPList";
            this.comboBoxCSPList.Size = new System.Drawing.Size(634, 21);
            this.comboBoxCSPList.TabIndex = 1;
            this.comboBoxCSPList.SelectedIndexChanged += new System.EventHandler(this.comboBoxCSPList_SelectedIndexChanged);
            // 
            // CertSelector
            // 
            this.ClientSize = new System.Drawing.Size(557, 369);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.GroupBoxControl = this.panelControl;
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(400, 240);
            this.Name = "CertSelector";
            this.panelControl.ResumeLayout(false);
            this.panelControl.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
