/*
 * A dialog that lets the user pick a CSP, lists the certificates found for it and takes a PIN
 * code. The constructor stores the CSP names, builds the controls, binds the shared certificate
 * list to the list editor and loads the localized texts. On first activation the controls are laid
 * out, the handlers are wired and the combo box is filled. Choosing a CSP clears that list and
 * refills it from the "My" store, and OK is enabled only while a certificate is selected and a PIN
 * is typed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.PluginsArea.FileEncryptionForms
{
	public class CertSelector : DalsaVio._Controls.SkyForm
	{
		#region Members
		/// <summary>
		/// CSP names given to the constructor; may be null, in which case the combo box stays
		/// empty.
		/// </summary>
		private string[] _CCPSs;
        private bool _initialized;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelButtons;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBox1;
        private DalsaVio._Controls.ButtonEx buttonExOk;
        private DalsaVio._Controls.ButtonEx buttonExCancel;
        private System.Windows.Forms.Panel panelControl;
        private System.Windows.Forms.Label labelCSPList;
        private System.Windows.Forms.ComboBox comboBoxCSPList;
        private System.Windows.Forms.TextBox textBoxPinCode;
        private CertificatListEditor listViewExCertificates;
        private System.Windows.Forms.Label labelPinCode;
        /// <summary>
        /// Bound to the list editor in the constructor; comboBoxCSPList_SelectedIndexChanged clears
        /// and refills it each time a CSP is chosen.
        /// </summary>
        private EditorItemList<SmartCardCertificate> _smartCardCertificates = new EditorItemList<SmartCardCertificate>();

		#endregion

        #region Constructor/Destructor
        public CertSelector(string[] CCPSs)
		{
			_CCPSs = CCPSs;
			InitializeComponent();

			listViewExCertificates.SetCollection(_smartCardCertificates);

			DalsavioLoadComponent();
		}

        #endregion

        #region Methods
        private void DalsavioLoadComponent()
		{
			buttonExOk.Text = Messages.GetString("__g_button_ok__", true);
			buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);

			GroupBoxLabel = Messages.GetString("__g_label_select_a_new_certificate__", true);
			labelCSPList.Text = Messages.GetString("__g_label_csp__", true);
			labelPinCode.Text = Messages.GetString("__g_label_pin_code__", true);
		}
        #endregion

        #region Properties
        [Category("_dalsavio"), DefaultValue("")]
		protected String GroupBoxLabel
		{
			get { return groupBox1.Label; }
			set { groupBox1.Label = value; }
		}

		[Category("_DalsaVio"), DefaultValue(-1)]
		public Bitmap Image 
		{
			get { return groupBox1.Image; } 
			set { groupBox1.Image = value; }
		}
                
		[Browsable(false)]
		protected bool ButtonOKEnabled
		{
			get { return buttonExOk.Enabled; }
			set { buttonExOk.Enabled = value; }
		}
		#endregion

		#region Form overrides
		/// <summary>
		/// Activation can happen many times, so _initialized limits the layout and handler wiring
		/// to the first one; wiring again would add duplicate handlers.
		/// </summary>
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated (e);
			if (_initialized)
				return;
			_initialized = true;
			DalsavioInitComponent();
		}
		#endregion

		/// <summary>
		/// Initialise the component on display
		/// </summary>
		private void DalsavioInitComponent()
		{
			// These runtime positions override the designer layout: the combo box spans x 280 to
			// 534, so with labelCSPList.Left at 11 the list is 523 wide.
			comboBoxCSPList.Size = new Size(254, 21);
			comboBoxCSPList.Left = 280;

			listViewExCertificates.Location = new Point(labelCSPList.Left, labelCSPList.Bottom + 10);
			listViewExCertificates.Size = new Size(comboBoxCSPList.Right - labelCSPList.Left, 230);

			labelPinCode.Location = new Point(labelCSPList.Left, 291);
			textBoxPinCode.Location = new Point(comboBoxCSPList.Left, labelPinCode.Top);
			textBoxPinCode.Size = comboBoxCSPList.Size;

			listViewExCertificates.SelectionChange += new EventHandler(listViewExCertificates_SelectionChange);
			// The load handler was attached in InitializeComponent, before this one, so
			// certificates are loaded before the OK state is checked.
			comboBoxCSPList.SelectedIndexChanged += new EventHandler(listViewExCertificates_SelectionChange);
			textBoxPinCode.TextChanged += new EventHandler(listViewExCertificates_SelectionChange);
            if(_CCPSs != null)
			{
				comboBoxCSPList.Items.AddRange(_CCPSs);
			}
			if(comboBoxCSPList.Items.Count>0)
			{
                // Setting index 0 raises SelectedIndexChanged, which loads the first CSP's
                // certificates.
                comboBoxCSPList.SelectedIndex = 0;
			}
			else
			{
				// No index change event fires when the list is empty, so the OK state is computed
				// directly here.
				listViewExCertificates_SelectionChange(null,null);
			}

		}

		#region Event handlers
		
		private void listViewExCertificates_SelectionChange(object sender, EventArgs e)
		{
			// Both a selected certificate and a non-empty PIN are required; either one missing
			// disables OK.
			ButtonOKEnabled = (listViewExCertificates.SelectedSmartCardCertificate != null) && (!string.IsNullOrEmpty(textBoxPinCode.Text));
		}

		private void comboBoxCSPList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(comboBoxCSPList.SelectedIndex == -1)
				return;

			string SelectedCSP = comboBoxCSPList.Items[comboBoxCSPList.SelectedIndex] as string;
			if(SelectedCSP == null)
				return;

			ScapiStore CurrentUserStore = null;

			try
			{
				_smartCardCertificates.Clear();
                CurrentUserStore = new ScapiStore();
                CurrentUserStore.Open("My");
				bool First = true;

				while (true)
				{
					byte[] encodedCert = null;

					// First is true only on the first call and false afterwards; the loop ends
					// when EnumerateCertificate returns false.
					if (!CurrentUserStore.EnumerateCertificate(ref encodedCert, First, true, SelectedCSP))
						break;

					First = false;

					SmartCardCertificate smartCardCert = new SmartCardCertificate(encodedCert, SelectedCSP);
					_smartCardCertificates.Add(smartCardCert);
				}
			}
			catch(Exception ex)
			{
                // Errors are logged, not rethrown, so the list keeps the certificates added before
                // the failure.
                Logger.Instance.LogUserMessage(ex.Message,eMessageSeverity.Error);
			}
			finally
			{
				// Runs on success and on failure so the view matches the list, and closes the
				// store only if it was created.
				listViewExCertificates.RefreshItems();
				if(CurrentUserStore != null)
					CurrentUserStore.Close();
			}
		}

		#endregion

		#region external access
		/// <summary>
		/// Exposes the user's choice; PinCode is the raw text box content.
		/// </summary>
		public SmartCardCertificate SelectedSmartCardCertificate { get { return listViewExCertificates.SelectedSmartCardCertificate; } }

		public string PinCode { get { return textBoxPinCode.Text; } }
		#endregion

        #region Generated Code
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

        private void InitializeComponent()
        {
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonExOk = new DalsaVio._Controls.ButtonEx();
            this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.panelControl = new System.Windows.Forms.Panel();
            this.labelPinCode = new System.Windows.Forms.Label();
            this.textBoxPinCode = new System.Windows.Forms.TextBox();
            this.listViewExCertificates = new DalsaVio.VelraBex.PluginsArea.FileEncryptionForms.CertificatListEditor();
            this.labelCSPList = new System.Windows.Forms.Label();
            this.comboBoxCSPList = new System.Windows.Forms.ComboBox();
            this.panelButtons.SuspendLayout();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonExOk);
            this.panelButtons.Controls.Add(this.buttonExCancel);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 471);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(779, 41);
            this.panelButtons.TabIndex = 1;
            // 
            // buttonExOk
            // 
            this.buttonExOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExOk.Location = new System.Drawing.Point(612, 9);
            this.buttonExOk.Name = "buttonExOk";
            this.buttonExOk.Size = new System.Drawing.Size(75, 23);
            this.buttonExOk.TabIndex = 0;
            this.buttonExOk.Text = "OK";
            this.buttonExOk.UseVisualStyleBackColor = true;
            // 
            // buttonExCancel
            // 
            this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.Location = new System.Drawing.Point(693, 9);
            this.buttonExCancel.Name = "buttonExCancel";
            this.buttonExCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonExCancel.TabIndex = 1;
            this.buttonExCancel.Text = "Cancel";
            this.buttonExCancel.UseVisualStyleBackColor = true;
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
            this.groupBoxContainer1.Size = new System.Drawing.Size(779, 471);
            this.groupBoxContainer1.TabIndex = 0;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupBox1
            // 
            this.groupBox1.Control = this.panelControl;
            this.groupBox1.Controls.Add(this.panelControl);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(779, 471);
            this.groupBox1.TabIndex = 0;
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
            this.panelControl.Location = new System.Drawing.Point(0, 25);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(1408, 726);
            this.panelControl.TabIndex = 0;
            // 
            // labelPinCode
            // 
            this.labelPinCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelPinCode.AutoSize = true;
            this.labelPinCode.Location = new System.Drawing.Point(11, 4737);
            this.labelPinCode.Name = "labelPinCode";
            this.labelPinCode.Size = new System.Drawing.Size(72, 15);
            this.labelPinCode.TabIndex = 3;
            this.labelPinCode.Text = "__PinCode__";
            // 
            // textBoxPinCode
            // 
            this.textBoxPinCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPinCode.Location = new System.Drawing.Point(250, 4737);
            this.textBoxPinCode.Name = "textBoxPinCode";
            this.textBoxPinCode.Size = new System.Drawing.Size(6341, 23);
            this.textBoxPinCode.TabIndex = 4;
            this.textBoxPinCode.UseSystemPasswordChar = true;
            // 
            // listViewExCertificates
            // 
            this.listViewExCertificates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewExCertificates.GroupBoxLabel = "__g_label_certificates__";
            this.listViewExCertificates.Location = new System.Drawing.Point(108, 43);
            this.listViewExCertificates.Name = "listViewExCertificates";
            this.listViewExCertificates.Size = new System.Drawing.Size(659, 397);
            this.listViewExCertificates.TabIndex = 2;
            // 
            // labelCSPList
            // 
            this.labelCSPList.AutoSize = true;
            this.labelCSPList.Location = new System.Drawing.Point(11, 20);
            this.labelCSPList.Name = "labelCSPList";
            this.labelCSPList.Size = new System.Drawing.Size(91, 15);
            this.labelCSPList.TabIndex = 0;
            this.labelCSPList.Text = "__labelCSPList__";
            // 
            // comboBoxCSPList
            // 
            this.comboBoxCSPList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxCSPList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCSPList.FormattingEnabled = true;
            this.comboBoxCSPList.Location = new System.Drawing.Point(108, 15);
            this.comboBoxCSPList.Name = "comboBoxCSPList";
            this.comboBoxCSPList.Size = new System.Drawing.Size(659, 23);
            this.comboBoxCSPList.TabIndex = 1;
            this.comboBoxCSPList.SelectedIndexChanged += new System.EventHandler(this.comboBoxCSPList_SelectedIndexChanged);
            // 
            // CertSelector
            // 
            this.AcceptButton = this.buttonExOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonExCancel;
            this.ClientSize = new System.Drawing.Size(779, 512);
            this.Controls.Add(this.groupBoxContainer1);
            this.Controls.Add(this.panelButtons);
            this.MinimizeBox = false;
            this.Name = "CertSelector";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.panelButtons.ResumeLayout(false);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panelControl.ResumeLayout(false);
            this.panelControl.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// Single-selection certificate list with one column, exposing the selected certificate and the
    /// inner list view's selection event.
    /// </summary>
    internal class CertificatListEditor : ListEditor<SmartCardCertificate,DalsaVio._Controls.ListViewEx>
    {
        #region Members

        private DalsaVio._Controls.ListViewColumnEx listViewColumnExName;

        #endregion
        #region Events                    
        public event EventHandler SelectionChange
        {
            // Subscriptions go straight to the inner list view, so handlers receive it as sender.
            add { ListView.SelectedIndexChanged+=value; }
            remove { ListView.SelectedIndexChanged-=value; }
        }

        #endregion

        #region Constructor

        public CertificatListEditor()
		{
            listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();

			listViewColumnExName.ImageName = "policy_application_path";
			
            base.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
				listViewColumnExName});
			
			// With single selection, the first selected line in SelectedSmartCardCertificate is
			// the only one.
			ListView.MultipleSelection = false;
			DalsavioLoadComponent();
		}

        #endregion

        #region Methods
        private void DalsavioLoadComponent()
		{
			listViewColumnExName.Text = Messages.GetString("__g_column_delivered_to__", true);

			GroupBoxLabel = Messages.GetString("__g_label_certificates__", true);
		}
        #endregion

        #region Categories
        public SmartCardCertificate SelectedSmartCardCertificate
		{
			get
			{
				if(ListView.SelectedLines.Count == 0)
					return null;
				
				// Returns null when no line is selected or when the line's Tag is not a
				// SmartCardCertificate.
				return ListView.SelectedLines[0].Tag as SmartCardCertificate;
			}
		}
        #endregion
    }
}
