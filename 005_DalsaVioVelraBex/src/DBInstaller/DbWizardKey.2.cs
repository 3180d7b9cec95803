/*
 * Asks whether to create the "sr-key" database login and which password it gets, then stores the
 * choice in the shared DbWizardData instance. The password is either the alert password, through
 * checkBoxSameAspilot, or typed twice. ComputeAction enables Next only for a consistent choice.
 * HideForm writes the choice and creates the login when the user presses Next. ShowForm hides the
 * same-password option when no alert database is being set up.
 */
namespace DalsaVio.VelraBex.DbInstaller
{
  using System;
  using System.Drawing;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Text;

  using DalsaVio._Utils ;
  using DalsaVio._Controls;

  public class DbWizardKey: BaseForm
  {
    /// <summary>
    /// Decides whether the key login is created at all.
    /// </summary>
    private System.Windows.Forms.CheckBox checkBox1;
    private System.Windows.Forms.TextBox _confirmTextBox;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox _passwordTextBox;
    private System.Windows.Forms.Label label4;
    private Label errorLabel;
    private CheckBox checkBoxSameAspilot;

    private System.ComponentModel.IContainer components = null;

    public DbWizardKey(WizardForm p, String label) : base(p,label)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      DalsavioLoadComponent();

      // Clears earlier choices in the shared singleton, so nothing leaks in before HideForm writes
      // them.
      DbWizardData.Instance.KeyPassword = String.Empty;
      DbWizardData.Instance.DoDbKey = false;

      // Syncs the text boxes' enabled state with the designer's checked default. The handler
      // ignores the null EventArgs.
      this.checkBoxSameAspilot_CheckedChanged(this.checkBoxSameAspilot,null);
    }


    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Code généré par le Concepteur Windows Form
    /// <summary>
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
    /// le contenu de cette méthode avec l'éditeur de code.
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
      // label2
      // 
      this.label2.Name = "label2";
      // 
      // checkBox1
      // 
      this.checkBox1.Checked = true;
      this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.checkBox1.Location = new System.Drawing.Point(24, 114);
      this.checkBox1.Name = "checkBox1";
      this.checkBox1.Size = new System.Drawing.Size(384, 16);
      this.checkBox1.TabIndex = 30;
      this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
      // 
      // _confirmTextBox
      // 
      this._confirmTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
      this._confirmTextBox.Font = new System.Drawing.Font("Wingdings", 8.25F);
      this._confirmTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this._confirmTextBox.Location = new System.Drawing.Point(120, 176);
      this._confirmTextBox.MaxLength = 20;
      this._confirmTextBox.Name = "_confirmTextBox";
      this._confirmTextBox.PasswordChar = 'S';
      this._confirmTextBox.Size = new System.Drawing.Size(94, 20);
      this._confirmTextBox.TabIndex = 29;
      this._confirmTextBox.Text = "";
      // 
      // label5
      // 
      this.label5.BackColor = System.Drawing.Color.Transparent;
      this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.label5.Location = new System.Drawing.Point(32, 176);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(80, 16);
      this.label5.TabIndex = 28;
      this.label5.Text = "Confirm :";
      // 
      // _passwordTextBox
      // 
      this._passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
      this._passwordTextBox.Font = new System.Drawing.Font("Wingdings", 8.25F);
      this._passwordTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this._passwordTextBox.Location = new System.Drawing.Point(120, 152);
      this._passwordTextBox.MaxLength = 20;
      this._passwordTextBox.Name = "_passwordTextBox";
      this._passwordTextBox.PasswordChar = 'S';
      this._passwordTextBox.Size = new System.Drawing.Size(94, 20);
      this._passwordTextBox.TabIndex = 27;
      this._passwordTextBox.Text = "";
      // 
      // label4
      // 
      this.label4.BackColor = System.Drawing.Color.Transparent;
      this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.label4.Location = new System.Drawing.Point(32, 152);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(80, 16);
      this.label4.TabIndex = 25;
      this.label4.Text = "Password :";
      // 
      // errorLabel
      // 
      this.errorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
      this.errorLabel.ForeColor = System.Drawing.Color.Red;
      this.errorLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.errorLabel.Location = new System.Drawing.Point(32, 216);
      this.errorLabel.Name = "errorLabel";
      this.errorLabel.Size = new System.Drawing.Size(400, 48);
      this.errorLabel.TabIndex = 31;
      this.errorLabel.Text = "Password and confirmation doesn\'t match";
      this.errorLabel.Visible = false;
      // 
      // checkBoxSameAspilot
      // 
      this.checkBoxSameAspilot.Checked = true;
      this.checkBoxSameAspilot.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxSameAspilot.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.checkBoxSameAspilot.Location = new System.Drawing.Point(32, 134);
      this.checkBoxSameAspilot.Name = "checkBoxSameAspilot";
      this.checkBoxSameAspilot.Size = new System.Drawing.Size(392, 16);
      this.checkBoxSameAspilot.TabIndex = 30;
      this.checkBoxSameAspilot.CheckedChanged += new System.EventHandler(this.checkBoxSameAspilot_CheckedChanged);
      // 
      // DbWizardKey
      // 
      this.ClientSize = new System.Drawing.Size(464, 293);
      this.Controls.Add(this.checkBoxSameAspilot);
      this.Controls.Add(this.errorLabel);
      this.Controls.Add(this._confirmTextBox);
      this.Controls.Add(this.label5);
      this.Controls.Add(this._passwordTextBox);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.checkBox1);
      this.Name = "DbWizardKey";
      this.Controls.SetChildIndex(this.checkBox1, 0);
      this.Controls.SetChildIndex(this.label2, 0);
      this.Controls.SetChildIndex(this.label4, 0);
      this.Controls.SetChildIndex(this._passwordTextBox, 0);
      this.Controls.SetChildIndex(this.label5, 0);
      this.Controls.SetChildIndex(this._confirmTextBox, 0);
      this.Controls.SetChildIndex(this.errorLabel, 0);
      this.Controls.SetChildIndex(this.checkBoxSameAspilot, 0);
      this.ResumeLayout(false);
    }
    #endregion

    protected override void HideForm(object sender, WizardFormArgs args)
    {

      // Back and other buttons leave the shared data untouched.
      if (args.IsNextButton)
      {
        if (this.checkBoxSameAspilot.Checked)
        {
          // Reuses the password the alert page stored.
          DbWizardData.Instance.KeyPassword = DbWizardData.Instance.AlertPassword;
        }
        else
        {
          DbWizardData.Instance.KeyPassword = this._passwordTextBox.Text;
        }

        DbWizardData.Instance.DoDbKey = this.checkBox1.Checked;
        if (this.checkBox1.Checked)
        {
          // On cree le login 
          args.Cancel = !DbWizardData.Instance.Queries.createLogin(DbWizardData.Instance.Connexion, "sr-key", DbWizardData.Instance.KeyPassword);
          if (args.Cancel && !String.IsNullOrEmpty(DbWizardData.Instance.Connexion.Error))
            MessageBoxes.ShowErrorOK(this, DbWizardData.Instance.Connexion.Error);

        }
      }
    }

    protected override void InitializeCallback()
    {
      // Every input change reaches Control_Validating.
      checkBoxSameAspilot.CheckedChanged += new System.EventHandler(this.Control_Validating);
      checkBox1.CheckedChanged += new System.EventHandler(this.Control_Validating);
      _passwordTextBox.TextChanged += new System.EventHandler(this.Control_Validating);
      _confirmTextBox.TextChanged += new System.EventHandler(this.Control_Validating);
    }

    /// <summary>
    /// Rules: with the key off, or with same-as-alert on, Next is allowed. Both fields must be
    /// filled and equal otherwise. For example, "abc" against "abd" shows the error and cancels. An
    /// empty field cancels without the error.
    /// </summary>
    protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
    {

      if (checkBox1.Checked)
      {
        if (this.checkBoxSameAspilot.Checked)
        {
          this.errorLabel.Visible = false;
          return eWizardAction.Validate | eWizardAction.Next;
        }

        if (_passwordTextBox.Text != String.Empty && _confirmTextBox.Text != String.Empty)
        {
          if (_passwordTextBox.Text == _confirmTextBox.Text)
          {
            errorLabel.Visible = false;
            return eWizardAction.Validate | eWizardAction.Next;
          }
          else
          {
            errorLabel.Visible = true;
            return eWizardAction.Cancel;
          }
        }
        else
        {
          errorLabel.Visible = false;
          return eWizardAction.Cancel;
        }
      }

      errorLabel.Visible = false;
      return eWizardAction.Validate | eWizardAction.Next;
    }

    protected override void ShowForm(object sender, WizardFormArgs args)
    {
      // Changing Checked here raises checkBoxSameAspilot_CheckedChanged, which re-enables the text
      // boxes.
      if (!DbWizardData.Instance.DoAlert)
      {
        // On affiche pas les mots de passe s'il n y a pas alert
        this.checkBoxSameAspilot.Checked = false;
      }
      else if (this._passwordTextBox.Text.Length == 0)
      {
        // Defaults back to the alert password only if nothing was typed yet, so a typed password
        // survives a return to this page.
        this.checkBoxSameAspilot.Checked = true;
      }

      this.checkBoxSameAspilot.Visible = DbWizardData.Instance.DoAlert;
    }

    private void DalsavioLoadComponent()
    {
      this.Text = _Localization.Messages.GetString("__dbinstall__g_desc_installdbkey__");
      label2.Text = _Localization.Messages.GetString("__dbinstall__g_label_installdbkey_info__");
      checkBox1.Text = _Localization.Messages.GetString("__dbinstall__g_checkbox_installdbkey__");
      checkBoxSameAspilot.Text = _Localization.Messages.GetString("__dbinstall__g_checkbox_samepassword__");


      this.label4.Text = _Localization.Messages.GetString("__g_label_pasword__");
      this.label5.Text = _Localization.Messages.GetString("__g_label_confirmpassword__");
      this.errorLabel.Text = _Localization.Messages.GetString("__dbinstall__g_label_badpassword__");
    }

    private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
    {
      checkBoxSameAspilot.Enabled = checkBox1.Checked;
      // The text boxes are editable only when the key is wanted and its password is not copied
      // from the alert.
      _passwordTextBox.Enabled = (checkBox1.Checked & !checkBoxSameAspilot.Checked);
      _confirmTextBox.Enabled = (checkBox1.Checked & !checkBoxSameAspilot.Checked);
    }

    private void checkBoxSameAspilot_CheckedChanged(object sender, System.EventArgs e)
    {
      _passwordTextBox.Enabled = !checkBoxSameAspilot.Checked;
      _confirmTextBox.Enabled = !checkBoxSameAspilot.Checked;
    }
  }
}
