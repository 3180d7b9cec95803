/*
 * Modal dialog that edits the name and address of an SmtpMail object in place. The public
 * constructor builds and localizes the controls, then loads the object's current values into the
 * two text boxes. Pressing OK checks the pair with SmtpMail.IsValidEmail and copies the text back
 * into the same object only when the check passes. Cancel closes the dialog without touching the
 * object.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using _Localization = DalsaVio._Localization;

namespace DalsaVio.VelraBex.Types.ServerConfiguration.SMTP
{
	using _Controls = DalsaVio._Controls;
	/// <summary>
	/// Dialog text box to define an SmtpMail type
	/// of SkyServer modules
	/// </summary>
	public sealed class SmtpMailEditor : _Controls.SkyForm
	{
		/// <summary>
		/// The caller's object, held by reference. The OK handler writes straight into it, so the
		/// caller sees the edits without any return value.
		/// </summary>
		private SmtpMail _address;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelButtons;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		private DalsaVio._Controls.GroupBox groupBox1;
		private DalsaVio._Controls.ButtonEx buttonExOk;
		private DalsaVio._Controls.ButtonEx buttonExCancel;
		private System.Windows.Forms.Panel panelGroupBox;
		private System.Windows.Forms.TextBox textBoxMail;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelMail;
		private System.Windows.Forms.Label labelName;

		/// <summary>
		/// Default constructor, performs label localization
		/// </summary>
		private SmtpMailEditor()
		{
			// The controls must exist before DalsavioLoadComponent runs, because it assigns to
			// their Label and Text properties. The localized strings then replace the literal
			// English texts set in InitializeComponent.
			InitializeComponent();
			DalsavioLoadComponent();
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="address">Email address</param>
		/// <exception cref="ArgumentNullException"><paramref name="address"/> is null</exception>
		public SmtpMailEditor(SmtpMail address) : this()
		{
			if (address == null)
				throw new ArgumentNullException("address");
			
			this._address = address;
			this.textBoxMail.Text = this._address.Address;
			this.textBoxName.Text = this._address.Name;
		}
		
		/// <summary>
		/// Localize labels
		/// </summary>
		private void DalsavioLoadComponent()
		{
			groupBox1.Label = _Localization.Messages.GetString("__g_groupbox_email__");
			labelMail.Text = _Localization.Messages.GetString("__g_label_smtpmail__");
			labelName.Text = _Localization.Messages.GetString("__g_label_smtpname__");
		}
		
		/// <summary>
		/// OK button callback
		/// </summary>
		/// <param name="sender">OK button</param>
		/// <param name="e">useless</param>
		private void buttonExOk_Click(object sender, EventArgs e)
		{
			// Reset to None so that a failed check leaves the dialog open. An empty name, an empty
			// address or an address that MailAddress rejects all return early, with no message and
			// no change to the object.
			DialogResult = DialogResult.None;
			if (!SmtpMail.IsValidEmail(this.textBoxMail.Text, this.textBoxName.Text))
				return;
			this._address.Name = this.textBoxName.Text;
			this._address.Address = this.textBoxMail.Text;
			// Setting OK closes the modal dialog, and only after both values have been stored.
			DialogResult = DialogResult.OK;
		}
		
		/// <summary>
		/// Destructor
		/// </summary>
		/// <param name="disposing">true if the object is being disposed</param>
		protected override void Dispose(bool disposing)
		{
			// The contained components are disposed only on an explicit Dispose call, not when
			// disposing is false.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.GroupBox.set_Label(System.String)")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
		private void InitializeComponent()
		{
			this.panelButtons = new System.Windows.Forms.Panel();
			this.buttonExOk = new DalsaVio._Controls.ButtonEx();
			this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
			this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
			this.groupBox1 = new DalsaVio._Controls.GroupBox();
			this.panelGroupBox = new System.Windows.Forms.Panel();
			this.textBoxMail = new System.Windows.Forms.TextBox();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelMail = new System.Windows.Forms.Label();
			this.labelName = new System.Windows.Forms.Label();
			this.panelButtons.SuspendLayout();
			this.groupBoxContainer1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panelGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonExOk);
			this.panelButtons.Controls.Add(this.buttonExCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Location = new System.Drawing.Point(0, 102);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(333, 41);
			this.panelButtons.TabIndex = 1;
			// 
			// buttonExOk
			// 
			this.buttonExOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExOk.Location = new System.Drawing.Point(165, 6);
			this.buttonExOk.Name = "buttonExOk";
			this.buttonExOk.Size = new System.Drawing.Size(75, 26);
			this.buttonExOk.TabIndex = 0;
			this.buttonExOk.Text = "OK";
			this.buttonExOk.UseVisualStyleBackColor = true;
			this.buttonExOk.Click += new System.EventHandler(this.buttonExOk_Click);
			// 
			// buttonExCancel
			// 
			this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonExCancel.Location = new System.Drawing.Point(246, 6);
			this.buttonExCancel.Name = "buttonExCancel";
			this.buttonExCancel.Size = new System.Drawing.Size(75, 26);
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
			this.groupBoxContainer1.Size = new System.Drawing.Size(333, 102);
			this.groupBoxContainer1.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Control = this.panelGroupBox;
			this.groupBox1.Controls.Add(this.panelGroupBox);
			this.groupBox1.Label = "Email Address";
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(333, 102);
			this.groupBox1.TabIndex = 0;
			// 
			// panelGroupBox
			// 
			this.panelGroupBox.Controls.Add(this.textBoxMail);
			this.panelGroupBox.Controls.Add(this.textBoxName);
			this.panelGroupBox.Controls.Add(this.labelMail);
			this.panelGroupBox.Controls.Add(this.labelName);
			this.panelGroupBox.Location = new System.Drawing.Point(0, 28);
			this.panelGroupBox.Name = "panelGroupBox";
			this.panelGroupBox.Size = new System.Drawing.Size(331, 74);
			this.panelGroupBox.TabIndex = 0;
			// 
			// textBoxMail
			// 
			this.textBoxMail.Location = new System.Drawing.Point(139, 41);
			this.textBoxMail.Name = "textBoxMail";
			this.textBoxMail.Size = new System.Drawing.Size(182, 23);
			this.textBoxMail.TabIndex = 3;
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(139, 13);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(182, 23);
			this.textBoxName.TabIndex = 1;
			// 
			// labelMail
			// 
			this.labelMail.AutoSize = true;
			this.labelMail.Location = new System.Drawing.Point(5, 44);
			this.labelMail.Name = "labelMail";
			this.labelMail.Size = new System.Drawing.Size(84, 15);
			this.labelMail.TabIndex = 2;
			this.labelMail.Text = "Email Address:";
			// 
			// labelName
			// 
			this.labelName.AutoSize = true;
			this.labelName.Location = new System.Drawing.Point(5, 16);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(42, 15);
			this.labelName.TabIndex = 0;
			this.labelName.Text = "Name:";
			// 
			// SmtpMailEditor
			// 
			this.AcceptButton = this.buttonExOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.CancelButton = this.buttonExCancel;
			this.ClientSize = new System.Drawing.Size(333, 143);
			this.Controls.Add(this.groupBoxContainer1);
			this.Controls.Add(this.panelButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SmtpMailEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.panelButtons.ResumeLayout(false);
			this.groupBoxContainer1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panelGroupBox.ResumeLayout(false);
			this.panelGroupBox.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
