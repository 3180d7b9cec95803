/*
 * Collects instance names and passwords for two databases on one wizard page: a log-monitoring
 * database that is always required and a key database that is required only when
 * Configuration._isFDE is set. ShowForm fills the four text boxes from environment variables the
 * first time the page is visible, then lets an XML configuration override them, and copies the
 * results into Configuration. The TextChanged handlers flag empty required boxes, and
 * InitializeCallback also hooks each box to _UpdateFormState. ComputeAction saves the current
 * texts into Configuration and allows the next page only when CheckForm passes.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;

using SREnvironment = System.Environment;
using DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall;

#endregion

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Wizard page whose values are shared with other pages only through the static Configuration
	/// fields.
	/// </summary>
	public class  FormDataBase  : WizardControl
    {
        #region Constructor

        public FormDataBase()
        {
            // Must run before the lines below, because the labels and group boxes it uses are
            // created there.
            this.InitializeComponent();

            this.labelTitle.Font = DalsaVio._Controls.Drawing.Fonts.VeryBigBold;

            this.Text = Messages.GetString ("database settings", true);
            this.labelTitle.Text = Messages.GetString ("__wiz_wizard_title", true);
            // Both instance labels share one resource key, and so do both password labels, so each
            // pair shows the same text.
            this.labelInstancePilot.Text = Messages.GetString ("__g_label_sqlinstance__", true);
            this.labelDbKey.Text = Messages.GetString ("__g_label_sqlinstance__", true);
            this.labelPilotPassword.Text = Messages.GetString ("__g_label_password__", true);
            this.labelKeyPassword.Text = Messages.GetString ("__g_label_password__", true);
            this.groupBoxDbKey.Text = Messages.GetString ("__dbinstaller__key_database__", true);
            this.groupBoxDbPilot.Text = Messages.GetString ("database for log monitoring", true);
       
	        // NeverBlink keeps the error icon steady instead of flashing each time the error is
	        // set.
	        this._errorProv = new ErrorProvider();
	        this._errorProv.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }


        #endregion


        #region Private Methods

        #region Check

        /// <summary>
        /// While Configuration is saving or has saved, this disables the page and reports success.
        /// Otherwise it needs the pilot instance and password, and it needs the key fields only
        /// under FDE. For example, with _isFDE false, pilot "DB1" and password "x", an empty key
        /// box still returns true.
        /// </summary>
        private bool CheckForm()
        {
            // Side effect: this enables or disables the whole page on every check, not only on
            // ComputeAction.
            base.Enabled = (Configuration.IsSaving == false) && (Configuration.Saved == false);
            if (base.Enabled == false)
                return true;
            if (false == string.IsNullOrEmpty(this.textBoxInstancePilot.Text))
            {
                // When _isFDE is false, the short-circuit skips the key instance and key password
                // checks.
                if (false == string.IsNullOrEmpty(this.textBoxInstanceKey.Text) || Configuration._isFDE == false)
                {
                    if (false == string.IsNullOrEmpty(this.textBoxKeyPassword.Text) || Configuration._isFDE == false)
                    {
                        if (false == string.IsNullOrEmpty(this.textBoxPilotPassword.Text))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #endregion

        private void FormDataBase_VisibleChanged(object sender, EventArgs e)
		{
		}

        #region Events

        /// <summary>
        /// Flags an empty pilot instance, copies it into the key instance box under FDE, and stores
        /// all four texts in Configuration.
        /// </summary>
        private void textBoxInstancePilot_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.textBoxInstancePilot.Text))
	        {
		        this._errorProv.SetErrorAndPadding(this.textBoxInstancePilot, 
                    Messages.GetString("_srconsole_must_be_filled", true));
	        }
	        else
	        {
		        this._errorProv.SetErrorAndPadding(this.textBoxInstancePilot, "");
	        }
            // Mirroring stops once the user enters the key box. Setting the key text also fires
            // textBoxInstanceKey_TextChanged, which updates its error icon. For example, typing
            // "DB1" here fills the key box with "DB1".
            if (Configuration._isFDE && !this.tbKeyEdited)
            {
                this.textBoxInstanceKey.Text = this.textBoxInstancePilot.Text;
            }
            // All four values are stored, because the key instance may have just been changed by
            // the mirroring above.
            Configuration._dbInstancePilot = this.textBoxInstancePilot.Text;
            Configuration._dbInstanceKeys = this.textBoxInstanceKey.Text;
            Configuration._dbPilotPassword = this.textBoxPilotPassword.Text;
            Configuration._dbKeyPassword = this.textBoxKeyPassword.Text;
        }

        private void textBoxPilotPassword_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.textBoxPilotPassword.Text))
            {
                this._errorProv.SetErrorAndPadding(this.textBoxPilotPassword,
                    Messages.GetString("_srconsole_must_be_filled", true));
            }
            else
            {
                this._errorProv.SetErrorAndPadding(this.textBoxPilotPassword, "");
            }
        }

        /// <summary>
        /// An empty key instance counts as an error only under FDE; otherwise any icon is cleared.
        /// </summary>
        private void textBoxInstanceKey_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.textBoxInstanceKey.Text) && Configuration._isFDE)
            {
                this._errorProv.SetErrorAndPadding(this.textBoxInstanceKey, 
                    Messages.GetString("_srconsole_must_be_filled", true));
            }
            else
            {
                this._errorProv.SetErrorAndPadding(this.textBoxInstanceKey, "");
            }
        }

        private void textBoxKeyPassword_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.textBoxKeyPassword.Text) && Configuration._isFDE)
            {
                this._errorProv.SetErrorAndPadding(this.textBoxKeyPassword, 
                    Messages.GetString("_srconsole_must_be_filled", true));
            }
            else
            {
                this._errorProv.SetErrorAndPadding(this.textBoxKeyPassword, "");
            }
        }

        #endregion


        #region Implementation of WizardControl

        /// <summary>
        /// The texts are copied first, so Configuration holds the current input even when the page
        /// stays disabled.
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            Configuration._dbInstancePilot = this.textBoxInstancePilot.Text;
            Configuration._dbInstanceKeys = this.textBoxInstanceKey.Text;
            Configuration._dbPilotPassword = this.textBoxPilotPassword.Text;
            Configuration._dbKeyPassword = this.textBoxKeyPassword.Text;

			// CheckForm also returns true while saving or saved, so PageNext is returned in those
			// states too.
			if (CheckForm() == true)
			{
                // With an XML configuration loaded, the wizard is told to skip this page.
                if ((Configuration.XmlConfigParser != null) && (args != null))
                    args.Skip = true;
				return eWizardAction.PageNext;
			}
			return eWizardAction.Disabled;
        }

        protected override void HideForm(object sender, WizardFormArgs args)
        {
        }

        protected override void InitializeCallback()
        {
            // A second subscriber on each box, added after the validation handlers set up in
            // InitializeComponent.
            this.textBoxInstanceKey.TextChanged += this._UpdateFormState.Invoke;
            this.textBoxInstancePilot.TextChanged += this._UpdateFormState.Invoke;
            this.textBoxKeyPassword.TextChanged += this._UpdateFormState.Invoke;
            this.textBoxPilotPassword.TextChanged += this._UpdateFormState.Invoke;
        }

        /// <summary>
        /// Restores values from the environment, applies the XML overrides, then publishes the
        /// texts to Configuration.
        /// </summary>
        protected override void ShowForm(object sender, WizardFormArgs args)
		{
            // The key fields can be edited only under FDE.
            groupBoxDbKey.Enabled = Configuration._isFDE;

			// Restore variable from environment variables
			if (this.Visible && this._first == true)
			{
				// Cleared so environment values are read only once, on the first visible show.
				this._first = false;
				
				this.textBoxInstancePilot.Text = SREnvironment.GetEnvironmentVariable("skenv_db_instance");
                // The key instance reads the same variable as the pilot instance.
                this.textBoxInstanceKey.Text = Configuration._isFDE == true ?
                     SREnvironment.GetEnvironmentVariable("skenv_db_instance") : string.Empty;
				this.textBoxPilotPassword.Text = SREnvironment.GetEnvironmentVariable("skenv_db_pilot");
                this.textBoxKeyPassword.Text = Configuration._isFDE == true ?
                     SREnvironment.GetEnvironmentVariable("skenv_db_key") : string.Empty;
			}
			else if (this.Visible == true && Configuration._isFDE == true &&
                string.IsNullOrEmpty(this.textBoxKeyPassword.Text) == true)
			{
                // This branch runs on later shows when FDE is on and the key password is still
                // empty, for example if FDE was switched on after the first display.
                this.textBoxInstanceKey.Text = this.textBoxInstancePilot.Text;
                this.textBoxKeyPassword.Text = SREnvironment.GetEnvironmentVariable("skenv_db_key");
			}
            else if (this.Visible == true && Configuration._isFDE == false)
            {
                // On a non-FDE show, the key fields are emptied so stale values don't reach
                // Configuration.
                this.textBoxInstanceKey.Text = string.Empty;
                this.textBoxKeyPassword.Text = string.Empty;
            }

            if (Configuration.XmlConfigParser != null)
            {
                // An instance is replaced only for CustomIP; otherwise the value already in the
                // box is kept.
                if (Configuration.XmlConfigParser.FormDatabaseConfig.DBLogInstanceType == EIPType.CustomIP)
                {
                    this.textBoxInstancePilot.Text = Configuration.XmlConfigParser.FormDatabaseConfig.DBLogInstance;
                    InstallLogger.Log("DBLogInstanceType = CustomIP");
                    InstallLogger.Log("DBLogInstance = " + this.textBoxInstancePilot.Text);
                }
                else
                {
                    InstallLogger.Log("DBLogInstanceType = DefaultIP");
                }

                // A password is taken from the XML only when the box is empty, and the log shows a
                // mask instead of the value.
                if (string.IsNullOrEmpty(this.textBoxPilotPassword.Text))
                {
                    this.textBoxPilotPassword.Text = Configuration.XmlConfigParser.FormDatabaseConfig.DBLogPassword;
                    InstallLogger.Log("DBLogPassword = ********");
                }

                if (Configuration.XmlConfigParser.FormDatabaseConfig.DBKeyInstanceType == EIPType.CustomIP)
                {
                    this.textBoxInstanceKey.Text = Configuration.XmlConfigParser.FormDatabaseConfig.DBKeyInstance;
                    InstallLogger.Log("DBKeyInstanceType = CustomIP");
                    InstallLogger.Log("DBKeyInstance = " + this.textBoxInstanceKey.Text);
                }
                else
                {
                    InstallLogger.Log("DBKeyInstanceType = DefaultIP");
                }

                if (string.IsNullOrEmpty(this.textBoxKeyPassword.Text))
                {
                    this.textBoxKeyPassword.Text = Configuration.XmlConfigParser.FormDatabaseConfig.DBKeyPassword;
                    InstallLogger.Log("DBKeyPassword = ********");
                }
            }	

            // Stores the final texts, including any XML overrides, so later pages see them without
            // any edits.
            Configuration._dbInstancePilot = this.textBoxInstancePilot.Text;
            Configuration._dbPilotPassword = this.textBoxPilotPassword.Text;
            Configuration._dbInstanceKeys = this.textBoxInstanceKey.Text;
            Configuration._dbKeyPassword = this.textBoxKeyPassword.Text;

			// Initialize form
			this.textBoxInstancePilot.Focus();
        }

        #endregion

        #endregion

		#region Events

		/// <summary>
		/// Selects all the text on entry. Entering the key instance box sets tbKeyEdited, which is
		/// never reset, so pilot-to-key mirroring stops for good.
		/// </summary>
		private void textBox_Enter(object sender, EventArgs e)
		{
			if (sender is TextBox)
				(sender as TextBox).SelectAll();
			if (sender == this.textBoxInstanceKey)
			{
				this.tbKeyEdited = true;
			}
		}

		#endregion

		/// <summary>
		/// Created in the constructor and not added to components.
		/// </summary>
		private ErrorProvider _errorProv = null;
		/// <summary>
		/// True until the first visible ShowForm.
		/// </summary>
		private bool _first = true;
		/// <summary>
		/// Set once the user enters the key instance box.
		/// </summary>
		private bool tbKeyEdited = false;
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// Disposes designer components, then the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The placeholder texts are replaced in the constructor, all boxes allow
		/// at most 127 characters, and the password boxes mask input.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBoxDbPilot = new System.Windows.Forms.GroupBox();
            this.textBoxInstancePilot = new System.Windows.Forms.TextBox();
            this.textBoxPilotPassword = new System.Windows.Forms.TextBox();
            this.labelPilotPassword = new System.Windows.Forms.Label();
            this.labelInstancePilot = new System.Windows.Forms.Label();
            this.groupBoxDbKey = new System.Windows.Forms.GroupBox();
            this.textBoxInstanceKey = new System.Windows.Forms.TextBox();
            this.textBoxKeyPassword = new System.Windows.Forms.TextBox();
            this.labelKeyPassword = new System.Windows.Forms.Label();
            this.labelDbKey = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.groupBoxDbPilot.SuspendLayout();
            this.groupBoxDbKey.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxDbPilot
            // 
            this.groupBoxDbPilot.Controls.Add(this.textBoxInstancePilot);
            this.groupBoxDbPilot.Controls.Add(this.textBoxPilotPassword);
            this.groupBoxDbPilot.Controls.Add(this.labelPilotPassword);
            this.groupBoxDbPilot.Controls.Add(this.labelInstancePilot);
            this.groupBoxDbPilot.Location = new System.Drawing.Point(17, 66);
            this.groupBoxDbPilot.Name = "groupBoxDbPilot";
            this.groupBoxDbPilot.Size = new System.Drawing.Size(504, 109);
            this.groupBoxDbPilot.TabIndex = 7;
            this.groupBoxDbPilot.TabStop = false;
            this.groupBoxDbPilot.Text = "__wiz_db_settings";
            // 
            // textBoxInstancePilot
            // 
            this.textBoxInstancePilot.Location = new System.Drawing.Point(220, 32);
            this.textBoxInstancePilot.MaxLength = 127;
            this.textBoxInstancePilot.Name = "textBoxInstancePilot";
            this.textBoxInstancePilot.Size = new System.Drawing.Size(254, 23);
            this.textBoxInstancePilot.TabIndex = 5;
            this.textBoxInstancePilot.TextChanged += new System.EventHandler(this.textBoxInstancePilot_TextChanged);
            this.textBoxInstancePilot.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textBoxPilotPassword
            // 
            this.textBoxPilotPassword.Location = new System.Drawing.Point(220, 66);
            this.textBoxPilotPassword.MaxLength = 127;
            this.textBoxPilotPassword.Name = "textBoxPilotPassword";
            this.textBoxPilotPassword.Size = new System.Drawing.Size(254, 23);
            this.textBoxPilotPassword.TabIndex = 6;
            this.textBoxPilotPassword.UseSystemPasswordChar = true;
            this.textBoxPilotPassword.TextChanged += new System.EventHandler(this.textBoxPilotPassword_TextChanged);
            this.textBoxPilotPassword.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // labelPilotPassword
            // 
            this.labelPilotPassword.Location = new System.Drawing.Point(7, 70);
            this.labelPilotPassword.Name = "labelPilotPassword";
            this.labelPilotPassword.Size = new System.Drawing.Size(206, 15);
            this.labelPilotPassword.TabIndex = 5;
            this.labelPilotPassword.Text = "__wiz_password";
            // 
            // labelInstancePilot
            // 
            this.labelInstancePilot.Location = new System.Drawing.Point(7, 36);
            this.labelInstancePilot.Name = "labelInstancePilot";
            this.labelInstancePilot.Size = new System.Drawing.Size(206, 36);
            this.labelInstancePilot.TabIndex = 4;
            this.labelInstancePilot.Text = "__wiz_instance_name";
            // 
            // groupBoxDbKey
            // 
            this.groupBoxDbKey.Controls.Add(this.textBoxInstanceKey);
            this.groupBoxDbKey.Controls.Add(this.textBoxKeyPassword);
            this.groupBoxDbKey.Controls.Add(this.labelKeyPassword);
            this.groupBoxDbKey.Controls.Add(this.labelDbKey);
            this.groupBoxDbKey.Location = new System.Drawing.Point(16, 185);
            this.groupBoxDbKey.Name = "groupBoxDbKey";
            this.groupBoxDbKey.Size = new System.Drawing.Size(505, 107);
            this.groupBoxDbKey.TabIndex = 8;
            this.groupBoxDbKey.TabStop = false;
            this.groupBoxDbKey.Text = "__wiz_db_settings";
            // 
            // textBoxInstanceKey
            // 
            this.textBoxInstanceKey.Location = new System.Drawing.Point(220, 33);
            this.textBoxInstanceKey.MaxLength = 127;
            this.textBoxInstanceKey.Name = "textBoxInstanceKey";
            this.textBoxInstanceKey.Size = new System.Drawing.Size(254, 23);
            this.textBoxInstanceKey.TabIndex = 5;
            this.textBoxInstanceKey.TextChanged += new System.EventHandler(this.textBoxInstanceKey_TextChanged);
            this.textBoxInstanceKey.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textBoxKeyPassword
            // 
            this.textBoxKeyPassword.Location = new System.Drawing.Point(220, 67);
            this.textBoxKeyPassword.MaxLength = 127;
            this.textBoxKeyPassword.Name = "textBoxKeyPassword";
            this.textBoxKeyPassword.Size = new System.Drawing.Size(254, 23);
            this.textBoxKeyPassword.TabIndex = 6;
            this.textBoxKeyPassword.UseSystemPasswordChar = true;
            this.textBoxKeyPassword.TextChanged += new System.EventHandler(this.textBoxKeyPassword_TextChanged);
            this.textBoxKeyPassword.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // labelKeyPassword
            // 
            this.labelKeyPassword.Location = new System.Drawing.Point(7, 71);
            this.labelKeyPassword.Name = "labelKeyPassword";
            this.labelKeyPassword.Size = new System.Drawing.Size(206, 15);
            this.labelKeyPassword.TabIndex = 5;
            this.labelKeyPassword.Text = "__wiz_password";
            // 
            // labelDbKey
            // 
            this.labelDbKey.Location = new System.Drawing.Point(7, 37);
            this.labelDbKey.Name = "labelDbKey";
            this.labelDbKey.Size = new System.Drawing.Size(206, 36);
            this.labelDbKey.TabIndex = 4;
            this.labelDbKey.Text = "__wiz_instance_name";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(14, 10);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(98, 15);
            this.labelTitle.TabIndex = 9;
            this.labelTitle.Text = "__wiz_wizard_title";
            // 
            // FormDataBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.groupBoxDbKey);
            this.Controls.Add(this.groupBoxDbPilot);
            this.Name = "FormDataBase";
            this.Size = new System.Drawing.Size(541, 338);
            this.VisibleChanged += new System.EventHandler(this.FormDataBase_VisibleChanged);
            this.groupBoxDbPilot.ResumeLayout(false);
            this.groupBoxDbPilot.PerformLayout();
            this.groupBoxDbKey.ResumeLayout(false);
            this.groupBoxDbKey.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		/// <summary>
		/// Pilot group: log-monitoring instance and password.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBoxDbPilot;
		private TextBox textBoxInstancePilot;
		private TextBox textBoxPilotPassword;
		private Label labelPilotPassword;
		private Label labelInstancePilot;
		/// <summary>
		/// Key group, enabled only under FDE.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBoxDbKey;
		private TextBox textBoxInstanceKey;
		private TextBox textBoxKeyPassword;
		private Label labelKeyPassword;
		private Label labelDbKey;
		private Label labelTitle;
	}
}
