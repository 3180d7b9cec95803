/*
 * Wizard page that decides whether a SQL login named "sr-key" is created and which password it
 * gets: either the AlertPassword already held in the shared DbWizardData singleton, or a password
 * the user types and confirms. ShowForm sets up the checkboxes from DbWizardData, and from the XML
 * configuration when one is loaded. ComputeAction lets the page move on or makes it wait,
 * depending on the checkboxes and whether the two password boxes match. On Next, HideForm writes
 * KeyPassword and DoDbKey back to DbWizardData and creates the login, cancelling navigation if
 * that fails.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex.DBInstaller.Wizards.AutoInstall;
using static DalsaVio._Controls.Drawing;


namespace DalsaVio.VelraBex.DBInstaller
{
    public class DBWizardKey : BaseForm
    {
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.TextBox _confirmTextBox;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox _passwordTextBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label errorLabel;
		private System.Windows.Forms.CheckBox checkBoxSameAspilot;

		System.ComponentModel.IContainer components;
		#region constructors
		public DBWizardKey(string label) : base(label)
		{
			InitializeComponent();
			DalsavioLoadComponent();

			//Initialize variables
			DbWizardData.Instance.KeyPassword	= String.Empty;
			// Cleared here so that DoDbKey only becomes true once HideForm runs on a Next click
			// with the install box checked.
			DbWizardData.Instance.DoDbKey		= false;
			// The designer sets Checked to true before it attaches this handler, so it never
			// fired. Calling it here disables the password boxes to match that initial state; the
			// null EventArgs is not read.
			this.checkBoxSameAspilot_CheckedChanged(this.checkBoxSameAspilot, null);
			this.errorLabel.Font = Fonts.MediumBold;
		} //DBWizardKey
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		#endregion

		#region Designer
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this._confirmTextBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this._passwordTextBox = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.errorLabel = new System.Windows.Forms.Label();
			this.checkBoxSameAspilot = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Checked = true;
			this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBox1.Location = new System.Drawing.Point(28, 132);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(188, 19);
			this.checkBox1.TabIndex = 30;
			this.checkBox1.Text = "Install encryption key database";
			this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// _confirmTextBox
			// 
			this._confirmTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._confirmTextBox.Location = new System.Drawing.Point(165, 232);
			this._confirmTextBox.MaxLength = 20;
			this._confirmTextBox.Name = "_confirmTextBox";
			this._confirmTextBox.Size = new System.Drawing.Size(133, 23);
			this._confirmTextBox.TabIndex = 29;
			this._confirmTextBox.UseSystemPasswordChar = true;
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label5.Location = new System.Drawing.Point(37, 235);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(119, 18);
			this.label5.TabIndex = 28;
			this.label5.Text = "Confirm :";
			// 
			// _passwordTextBox
			// 
			this._passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._passwordTextBox.Location = new System.Drawing.Point(165, 203);
			this._passwordTextBox.MaxLength = 20;
			this._passwordTextBox.Name = "_passwordTextBox";
			this._passwordTextBox.Size = new System.Drawing.Size(133, 23);
			this._passwordTextBox.TabIndex = 27;
			this._passwordTextBox.UseSystemPasswordChar = true;
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label4.Location = new System.Drawing.Point(37, 206);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(119, 18);
			this.label4.TabIndex = 25;
			this.label4.Text = "Password :";
			// 
			// errorLabel
			// 
			this.errorLabel.ForeColor = Colors.Failure;
			this.errorLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.errorLabel.Location = new System.Drawing.Point(37, 267);
			this.errorLabel.Name = "errorLabel";
			this.errorLabel.Size = new System.Drawing.Size(467, 40);
			this.errorLabel.TabIndex = 31;
			this.errorLabel.Text = "Password and confirmation don\'t match";
			this.errorLabel.Visible = false;
			// 
			// checkBoxSameAspilot
			// 
			this.checkBoxSameAspilot.AutoSize = true;
			this.checkBoxSameAspilot.Checked = true;
			this.checkBoxSameAspilot.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxSameAspilot.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBoxSameAspilot.Location = new System.Drawing.Point(40, 169);
			this.checkBoxSameAspilot.Name = "checkBoxSameAspilot";
			this.checkBoxSameAspilot.Size = new System.Drawing.Size(342, 19);
			this.checkBoxSameAspilot.TabIndex = 30;
			this.checkBoxSameAspilot.Text = "Use same password as for the log and monitoring databases";
			this.checkBoxSameAspilot.CheckedChanged += new System.EventHandler(this.checkBoxSameAspilot_CheckedChanged);
			// 
			// DBWizardKey
			// 
			this.Controls.Add(this.checkBoxSameAspilot);
			this.Controls.Add(this.errorLabel);
			this.Controls.Add(this._confirmTextBox);
			this.Controls.Add(this.label5);
			this.Controls.Add(this._passwordTextBox);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.checkBox1);
			this.Name = "DBWizardKey";
			this.Controls.SetChildIndex(this.checkBox1, 0);
			this.Controls.SetChildIndex(this.label4, 0);
			this.Controls.SetChildIndex(this._passwordTextBox, 0);
			this.Controls.SetChildIndex(this.label5, 0);
			this.Controls.SetChildIndex(this._confirmTextBox, 0);
			this.Controls.SetChildIndex(this.errorLabel, 0);
			this.Controls.SetChildIndex(this.checkBoxSameAspilot, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		} //InitializeComponent
		#endregion

		#region HideForm
		/// <summary>
		/// Call when Form will be hide.
		/// Confirm password and install DB KEY SQL user
		/// </summary>
		/// <param name="args">Wizard form arguments</param>
		override protected void				HideForm(Object sender, WizardFormArgs args)
		{
			if (args == null)
				throw new ArgumentNullException("args");

			if (args.IsNextButton)
			{
				// With the same-password box checked, any text in the password boxes is ignored
				// and the alert password is reused.
				if (this.checkBoxSameAspilot.Checked)
					DbWizardData.Instance.KeyPassword	= DbWizardData.Instance.AlertPassword;
				else
					DbWizardData.Instance.KeyPassword	= this._passwordTextBox.Text;

				DbWizardData.Instance.DoDbKey	= checkBox1.Checked;

				if (checkBox1.Checked)
				{
					// createLogin reports success as a bool, so a false result sets Cancel and
					// keeps the wizard on this page. The error dialog appears only when the
					// connection holds a non-empty error message.
					args.Cancel	= !DbWizardData.Instance.Queries.createLogin(DbWizardData.Instance.Connection, "sr-key", DbWizardData.Instance.KeyPassword);
					if (args.Cancel && !string.IsNullOrEmpty(DbWizardData.Instance.Connection.Error))
						MessageBoxes.ShowErrorOK(this, DbWizardData.Instance.Connection.Error);
				}
			} // if next button
		} //HideForm
		#endregion
		#region InitializeCallback
		/// <summary>
		/// Initialize all callbacks of form
		/// </summary>
		override protected void				InitializeCallback()
		{
			// Every change to either checkbox or either password box goes to ControlValidating, so
			// the page is checked again as the user edits it.
			this.checkBoxSameAspilot.CheckedChanged += new EventHandler(ControlValidating);
			this.checkBox1.CheckedChanged += new EventHandler(ControlValidating);
			this._passwordTextBox.TextChanged += new EventHandler(ControlValidating);
			this._confirmTextBox.TextChanged += new EventHandler(ControlValidating);
			
			this.checkBox1.Focus();
		} //InitializeCallback
		#endregion
		#region TestForm
		/// <summary>
		/// Call when Form will be test for validation.
		/// 
		/// Return action (next, waiting or previous).
		/// </summary>
		override protected eWizardAction	ComputeAction(Object sender, WizardFormArgs args)
		{
			//check password validity
			if (this.checkBox1.Checked)
			{
				// Example: install checked, same-password unchecked, password "abc" and confirm
				// "abd" gives a visible error and Wait. An empty confirm box hides the error and
				// still waits, so the mismatch message only shows once both boxes hold text. Skip
				// is set only on a Next result while an XML configuration is loaded.
				if (checkBoxSameAspilot.Checked)
				{
					this.errorLabel.Visible = false;
					if (DbWizardData.Instance.XmlConfigParser != null && args != null)
						args.Skip = true;
					return eWizardAction.Next;
				}
				else if (this._passwordTextBox.Text != null && this._passwordTextBox.Text.Length > 0 && this._confirmTextBox.Text != null && this._confirmTextBox.Text.Length > 0)
				{
					if (this._passwordTextBox.Text == this._confirmTextBox.Text)
					{
						this.errorLabel.Visible = false;
						if (DbWizardData.Instance.XmlConfigParser != null && args != null)
							args.Skip = true;
						return eWizardAction.Next;
					}
					else
					{
						this.errorLabel.Visible = true;
						return eWizardAction.Wait;
					}
				}
				else
				{
					this.errorLabel.Visible = false;
					return eWizardAction.Wait;
				}
			}
			else
			{
				this.errorLabel.Visible = false;
				if (DbWizardData.Instance.XmlConfigParser != null && args != null)
					args.Skip = true;
				return eWizardAction.Next;
			} //else
		} //TestForm
		#endregion
		#region ShowForm
		/// <summary>
		/// Call when Form will be show.
		/// </summary>
		override protected void				ShowForm(Object sender, WizardFormArgs args)
		{
			// When DoAlert is false, the same-password box is unchecked and hidden. When it is
			// true, the box is checked again only if no password has been typed, so returning to
			// this page keeps a password already entered.
			if (!DbWizardData.Instance.DoAlert)
				checkBoxSameAspilot.Checked = false;
			else if (this._passwordTextBox.Text.Length == 0)
				checkBoxSameAspilot.Checked = true;
			checkBoxSameAspilot.Visible = DbWizardData.Instance.DoAlert;
			this.checkBox1.Focus();

			if (DbWizardData.Instance.XmlConfigParser != null && args != null)
			{
				// Values from the XML configuration replace the on-screen state. Setting Checked
				// raises the CheckedChanged handlers, which update the enabled states. The
				// password is filled into both boxes only when it is not reused, and the log masks
				// it.
				checkBox1.Checked				= DbWizardData.Instance.XmlConfigParser.DbWizardKeyConfig.InstallDBKey;
				InstallLogger.Log("InstallDBKey = " + checkBox1.Checked.ToString());
				checkBoxSameAspilot.Checked		= DbWizardData.Instance.XmlConfigParser.DbWizardKeyConfig.UseSamePasswordAsAlerts;
				InstallLogger.Log("UseSamePasswordAsAlerts = " + checkBoxSameAspilot.Checked.ToString());
				if (!DbWizardData.Instance.XmlConfigParser.DbWizardKeyConfig.UseSamePasswordAsAlerts)
				{
					_passwordTextBox.Text	= DbWizardData.Instance.XmlConfigParser.DbWizardKeyConfig.DBKeyPassword;
					_confirmTextBox.Text	= DbWizardData.Instance.XmlConfigParser.DbWizardKeyConfig.DBKeyPassword;
					InstallLogger.Log("DBKeyPassword = ********");
				} //if UseSamePasswordAsAlerts
			} //if xmlconfigparser
		} //ShowForm
		#endregion
		#region DalsavioLoadComponent
		/// <summary>
		/// Load all message from dictionnary
		/// </summary>
		private void DalsavioLoadComponent()
		{
			this.Text				= Messages.GetString("__dbinstall__g_desc_installdbkey__", true);
			this.Label2.Text		= Messages.GetString("__dbinstall__g_label_installdbkey_info__", true);
			this.checkBox1.Text		= Messages.GetString("__dbinstall__g_checkbox_installdbkey__", true);
			this.checkBoxSameAspilot.Text = Messages.GetString("__dbinstall__g_checkbox_samepassword__", true);
			this.label4.Text		= Messages.GetString("__g_label_password__", true);
			this.label5.Text		= Messages.GetString("__g_label_confirmpassword__", true);
			this.errorLabel.Text	= Messages.GetString("__dbinstall__g_label_badpassword__", true);
			checkBox1.Focus();
		} //DalsavioLoadComponent
		#endregion
		#region checkBox1_CheckedChanged
		/// <summary>
		/// Represent checkbox choice.
		/// 
		/// Update SQL user creation is needed.
		/// </summary>
		private void		checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			// The password boxes are editable only while the key install is checked and the
			// same-password option is off.
			this.checkBoxSameAspilot.Enabled = this.checkBox1.Checked;
			this._passwordTextBox.Enabled	= this.checkBox1.Checked & !this.checkBoxSameAspilot.Checked;
			this._confirmTextBox.Enabled	= this.checkBox1.Checked & !this.checkBoxSameAspilot.Checked;
		} //checkBox1_CheckedChanged
		#endregion
		#region checkBoxSameAspilot_CheckedChanged
		private void		checkBoxSameAspilot_CheckedChanged(object sender, EventArgs e)
		{
			// Unlike the handler above, this one does not look at checkBox1; it relies on the
			// same-password box being disabled while the install box is unchecked.
			this._passwordTextBox.Enabled	= !this.checkBoxSameAspilot.Checked;
			this._confirmTextBox.Enabled	= !this.checkBoxSameAspilot.Checked;
		} //checkBoxSameAspilot_CheckedChanged
		#endregion
	} //DBWizardKey
} //DalsaVio.VelraBex.DBInstaller
