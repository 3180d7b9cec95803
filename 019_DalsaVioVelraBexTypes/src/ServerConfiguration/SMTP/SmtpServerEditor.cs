/*
 * Modal dialog that edits an SmtpServer in place. The public constructor copies the server's
 * address, login, password, port and Auth flag into the controls. OK parses the port and, only if
 * that succeeds, writes the values back onto the same object. Cancel closes the form without
 * touching it. Tls is neither shown nor changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.ServerConfiguration.SMTP
{
#pragma warning disable 436
  using VelraBex.Types.CommonConfiguration;

  public sealed class SmtpServerEditor : SkyForm
  {
    #region Fields

    /// <summary>
    /// The server passed to the public constructor; edits are written to this same instance, not to
    /// a copy.
    /// </summary>
    private SmtpServer _configuration;
    private IContainer components;
    private Panel panelButtons;
    private GroupBoxContainer groupBoxContainer1;
    private DalsaVio._Controls.GroupBox groupBox1;
    private ButtonEx buttonExOk;
    private ButtonEx buttonExCancel;
    private Panel panelGroupBox;
    private TextBox textBoxUser;
    private TextBox textBoxPassword;
    private Label labelUser;
    private Label labelPassword;
    private Label labelPort;
    private TextBox textBoxServer;
    private Label labelServer;
    private TextBox textBoxPort;
    private CheckBox checkBoxAuth;
    private System.Windows.Forms.GroupBox groupBoxAuth;

    #endregion

    #region Private Methods

    /// <summary>
    /// Reachable only through the public constructor, which supplies the server to edit.
    /// </summary>
    private SmtpServerEditor()
    {
      // InitializeComponent must run first: DalsavioLoadComponent sets texts on controls created
      // there and replaces the designer literals.
      this.InitializeComponent();
      this.DalsavioLoadComponent();
    }

    #endregion

    #region Public Methods

    public SmtpServerEditor(SmtpServer from)
      : this()
    {
      if(from == null)
      {
        throw new ArgumentNullException("from");
      }

      this._configuration = from;
      this.textBoxServer.Text = this._configuration.Address;
      this.textBoxUser.Text = this._configuration.Login;
      this.textBoxPassword.Text = this._configuration.Password.PasswordString;
      this.textBoxPort.Text = this._configuration.Port.ToString(CultureInfo.InvariantCulture);
      this.checkBoxAuth.Checked = this._configuration.Auth;
      // Set explicitly because assigning Checked raises CheckedChanged only when the value
      // changes: with Auth false the box stays unchecked, no event fires, and the credentials
      // group would otherwise stay enabled.
      this.groupBoxAuth.Enabled = this.checkBoxAuth.Checked;
    }

    #endregion

    #region Dalsavio generated code

    /// <summary>
    /// Replaces the designer's literal captions with localized strings looked up by key.
    /// </summary>
    private void DalsavioLoadComponent()
    {
      this.buttonExOk.Text = Messages.GetString("__g_button_ok__");
      this.buttonExCancel.Text = Messages.GetString("__g_button_cancel__");
      this.labelServer.Text = Messages.GetString("__g_label_smtpserver__");
      this.labelUser.Text = Messages.GetString("__g_label_smtplogin__");
      this.checkBoxAuth.Text = Messages.GetString("__wiz_specific_credentials");
      this.labelPassword.Text = Messages.GetString("__g_label_smtppassword__");
      this.labelPort.Text = Messages.GetString("__g_label_smtpport__");
      this.groupBox1.Label = Messages.GetString("__g_groupbox_smtpservereditor__");
    }
    
    #endregion

    #region Event Handling

    private void buttonExOk_Click(object sender,EventArgs e)
    {
      // OK is set first so that a valid entry closes the dialog; each parse failure below resets
      // it to None, which keeps a modal form open for correction.
      this.DialogResult = DialogResult.OK;

      ushort port;

      try
      {
        // Parsing fails on empty or non-numeric text with FormatException, and on values above
        // 65535, such as 70000, with OverflowException; the box's MaxLength of 5 does not rule out
        // the latter.
        port = UInt16.Parse(this.textBoxPort.Text, CultureInfo.CurrentCulture);
      }
      catch(FormatException ex)
      {
        this.DialogResult = DialogResult.None;
        Logger.Instance.ShowException(ex, Logger.eLogMode.eLogWithMessageBox);
        return;
      }
      catch(OverflowException ex)
      {
        this.DialogResult = DialogResult.None;
        Logger.Instance.ShowException(ex, Logger.eLogMode.eLogWithMessageBox);
        return;
      }

      // Reached only after a valid port, so a bad entry leaves every configuration property
      // unchanged; the password is replaced by a new SKPassword built from the box text.
      this._configuration.Address = this.textBoxServer.Text;
      this._configuration.Login = this.textBoxUser.Text;
      this._configuration.Password = new SKPassword(this.textBoxPassword.Text);
      this._configuration.Port = port;
      this._configuration.Auth = this.checkBoxAuth.Checked;
    }

    /// <summary>
    /// Keeps the login and password fields usable only while specific credentials are chosen.
    /// </summary>
    private void checkBoxAuth_CheckedChanged(object sender, EventArgs e)
    {
      this.groupBoxAuth.Enabled = this.checkBoxAuth.Checked;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the layout. AcceptButton makes Enter run buttonExOk_Click. CancelButton, together
    /// with the cancel button's DialogResult, closes the form without running any handler that
    /// writes to the configuration.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.DateTimePicker.set_CustomFormat(System.String)")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.GroupBox.set_Label(System.String)")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "yyyy")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "sc")]
    private void InitializeComponent()
    {
      this.panelButtons = new Panel();
      this.buttonExOk = new ButtonEx();
      this.buttonExCancel = new ButtonEx();
      this.groupBoxContainer1 = new GroupBoxContainer();
      this.groupBox1 = new DalsaVio._Controls.GroupBox();
      this.panelGroupBox = new Panel();
      this.checkBoxAuth = new CheckBox();
      this.groupBoxAuth = new System.Windows.Forms.GroupBox();
      this.textBoxUser = new TextBox();
      this.textBoxPassword = new TextBox();
      this.labelPassword = new Label();
      this.labelUser = new Label();
      this.textBoxPort = new TextBox();
      this.textBoxServer = new TextBox();
      this.labelServer = new Label();
      this.labelPort = new Label();
      this.panelButtons.SuspendLayout();
      this.groupBoxContainer1.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.panelGroupBox.SuspendLayout();
      this.groupBoxAuth.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelButtons
      // 
      this.panelButtons.Controls.Add(this.buttonExOk);
      this.panelButtons.Controls.Add(this.buttonExCancel);
      this.panelButtons.Dock = DockStyle.Bottom;
      this.panelButtons.Location = new Point(0, 183);
      this.panelButtons.Name = "panelButtons";
      this.panelButtons.Size = new Size(347, 41);
      this.panelButtons.TabIndex = 1;
      // 
      // buttonExOk
      // 
      this.buttonExOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.buttonExOk.Location = new Point(177, 7);
      this.buttonExOk.Name = "buttonExOk";
      this.buttonExOk.Size = new Size(75, 26);
      this.buttonExOk.TabIndex = 0;
      this.buttonExOk.Text = "OK";
      this.buttonExOk.UseVisualStyleBackColor = true;
      this.buttonExOk.Click += new EventHandler(this.buttonExOk_Click);
      // 
      // buttonExCancel
      // 
      this.buttonExCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.buttonExCancel.DialogResult = DialogResult.Cancel;
      this.buttonExCancel.Location = new Point(258, 7);
      this.buttonExCancel.Name = "buttonExCancel";
      this.buttonExCancel.Size = new Size(75, 26);
      this.buttonExCancel.TabIndex = 1;
      this.buttonExCancel.Text = "Cancel";
      this.buttonExCancel.UseVisualStyleBackColor = true;
      // 
      // groupBoxContainer1
      // 
      this.groupBoxContainer1.Controls.Add(this.groupBox1);
      this.groupBoxContainer1.Dock = DockStyle.Fill;
      this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
      this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] { this.groupBox1 });
      this.groupBoxContainer1.Location = new Point(0, 0);
      this.groupBoxContainer1.Name = "groupBoxContainer1";
      this.groupBoxContainer1.Size = new Size(347, 183);
      this.groupBoxContainer1.TabIndex = 0;
      // 
      // groupBox1
      // 
      this.groupBox1.Control = this.panelGroupBox;
      this.groupBox1.Controls.Add(this.panelGroupBox);
      this.groupBox1.Label = "SMTP Server Parameters";
      this.groupBox1.Location = new Point(0, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new Size(347, 183);
      this.groupBox1.TabIndex = 0;
      // 
      // panelGroupBox
      // 
      this.panelGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.panelGroupBox.Controls.Add(this.checkBoxAuth);
      this.panelGroupBox.Controls.Add(this.groupBoxAuth);
      this.panelGroupBox.Controls.Add(this.textBoxPort);
      this.panelGroupBox.Controls.Add(this.textBoxServer);
      this.panelGroupBox.Controls.Add(this.labelServer);
      this.panelGroupBox.Controls.Add(this.labelPort);
      this.panelGroupBox.Location = new Point(0, 28);
      this.panelGroupBox.Name = "panelGroupBox";
      this.panelGroupBox.Size = new Size(544, 198);
      this.panelGroupBox.TabIndex = 0;
      // 
      // checkBoxAuth
      // 
      this.checkBoxAuth.AutoSize = true;
      this.checkBoxAuth.Location = new Point(24, 67);
      this.checkBoxAuth.Name = "checkBoxAuth";
      this.checkBoxAuth.Size = new Size(127, 19);
      this.checkBoxAuth.TabIndex = 4;
      this.checkBoxAuth.Text = "Specific credentials";
      this.checkBoxAuth.UseVisualStyleBackColor = true;
      this.checkBoxAuth.CheckedChanged += new EventHandler(this.checkBoxAuth_CheckedChanged);
      // 
      // groupBoxAuth
      // 
      this.groupBoxAuth.Controls.Add(this.textBoxUser);
      this.groupBoxAuth.Controls.Add(this.textBoxPassword);
      this.groupBoxAuth.Controls.Add(this.labelPassword);
      this.groupBoxAuth.Controls.Add(this.labelUser);
      this.groupBoxAuth.Location = new Point(15, 67);
      this.groupBoxAuth.Name = "groupBoxAuth";
      this.groupBoxAuth.Size = new Size(318, 88);
      this.groupBoxAuth.TabIndex = 8;
      this.groupBoxAuth.TabStop = false;
      this.groupBoxAuth.Text = "sc";
      // 
      // textBoxUser
      // 
      this.textBoxUser.Location = new Point(117, 22);
      this.textBoxUser.Name = "textBoxUser";
      this.textBoxUser.Size = new Size(177, 23);
      this.textBoxUser.TabIndex = 1;
      // 
      // textBoxPassword
      // 
      this.textBoxPassword.Location = new Point(117, 50);
      this.textBoxPassword.Name = "textBoxPassword";
      this.textBoxPassword.Size = new Size(177, 23);
      this.textBoxPassword.TabIndex = 3;
      this.textBoxPassword.UseSystemPasswordChar = true;
      // 
      // labelPassword
      // 
      this.labelPassword.AutoSize = true;
      this.labelPassword.Location = new Point(22, 53);
      this.labelPassword.Name = "labelPassword";
      this.labelPassword.Size = new Size(60, 15);
      this.labelPassword.TabIndex = 2;
      this.labelPassword.Text = "Password:";
      // 
      // labelUser
      // 
      this.labelUser.AutoSize = true;
      this.labelUser.Location = new Point(22, 25);
      this.labelUser.Name = "labelUser";
      this.labelUser.Size = new Size(33, 15);
      this.labelUser.TabIndex = 0;
      this.labelUser.Text = "User:";
      // 
      // textBoxPort
      // 
      this.textBoxPort.Location = new Point(111, 37);
      this.textBoxPort.MaxLength = 5;
      this.textBoxPort.Name = "textBoxPort";
      this.textBoxPort.Size = new Size(50, 23);
      this.textBoxPort.TabIndex = 3;
      // 
      // textBoxServer
      // 
      this.textBoxServer.Location = new Point(111, 9);
      this.textBoxServer.Name = "textBoxServer";
      this.textBoxServer.Size = new Size(185, 23);
      this.textBoxServer.TabIndex = 1;
      // 
      // labelServer
      // 
      this.labelServer.AutoSize = true;
      this.labelServer.Location = new Point(17, 12);
      this.labelServer.Name = "labelServer";
      this.labelServer.Size = new Size(42, 15);
      this.labelServer.TabIndex = 0;
      this.labelServer.Text = "Server:";
      // 
      // labelPort
      // 
      this.labelPort.AutoSize = true;
      this.labelPort.Location = new Point(17, 40);
      this.labelPort.Name = "labelPort";
      this.labelPort.Size = new Size(32, 15);
      this.labelPort.TabIndex = 2;
      this.labelPort.Text = "Port:";
      // 
      // SmtpServerEditor
      // 
      this.AcceptButton = this.buttonExOk;
      this.AutoScaleDimensions = new SizeF(7F, 15F);
      this.CancelButton = this.buttonExCancel;
      this.ClientSize = new Size(347, 224);
      this.Controls.Add(this.groupBoxContainer1);
      this.Controls.Add(this.panelButtons);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SmtpServerEditor";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.panelButtons.ResumeLayout(false);
      this.groupBoxContainer1.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.panelGroupBox.ResumeLayout(false);
      this.panelGroupBox.PerformLayout();
      this.groupBoxAuth.ResumeLayout(false);
      this.groupBoxAuth.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
