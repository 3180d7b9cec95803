using System;
using System.Windows.Forms;

using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
/// <summary>
/// Editeur de configuration pour les proxys
/// </summary>
using System.Diagnostics;
/// <summary>
/// Dialog that edits the ProxyConfiguration it is given in place; the fields are copied back into
/// that same instance only when OK is pressed.
/// </summary>
public class ProxyEditor : BasePanelOkCancel
{
	private ProxyConfiguration _tag;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Panel panelInfos;
	private System.Windows.Forms.Panel panel1;
	private System.Windows.Forms.TextBox textBoxPassword;
	private System.Windows.Forms.TextBox textBoxUserName;
	private System.Windows.Forms.TextBox textBoxProxy;
	private System.Windows.Forms.Label labelPassword;
	private System.Windows.Forms.Label labelUserName;
	private System.Windows.Forms.Label labelProxy;
	private System.Windows.Forms.RadioButton radioButtonEnabled;
	private System.Windows.Forms.RadioButton radioButtonDisabled;
	private System.Windows.Forms.Label labelPort;
	private PortTextBox textBoxPort;
	#region Constructor
	/// <summary>
	/// Builds the controls and their localized texts before the public constructor fills them; the
	/// ProxyConfiguration created here is replaced there.
	/// </summary>
	private ProxyEditor():base()
	{
		InitializeComponent();
		DalsavioLoadComponent();
		_tag = new ProxyConfiguration();
	}

	public ProxyEditor(ProxyConfiguration infos):this()
	{
		_tag=infos;
		this.radioButtonEnabled.Checked=_tag.State == ProxyConfiguration.eProxyState.Enabled;
		// Disabled is set as the opposite of Enabled, so exactly one radio button is checked
		// whatever the stored state.
		this.radioButtonDisabled.Checked=!radioButtonEnabled.Checked;
		this.textBoxProxy.Text=_tag.ProxyAdress;
		this.textBoxUserName.Text=_tag.UserName;
		this.textBoxPassword.Text=_tag.Password.PasswordString;
		this.textBoxPort.Text=_tag.ProxyPort.ToString();
		// Called by hand because setting Checked to the value it already has raises no
		// CheckedChanged, and panel1 would otherwise stay enabled for a disabled proxy.
		this.radioButtonDisabled_CheckedChanged(null, null);
	}
  void DalsavioLoadComponent()
  {
    this.ImageIndex =119;
    this.GroupBoxLabel=Messages.GetString("__g_desc_proxyeditor__");
    this.radioButtonDisabled.Text=Messages.GetString("__g_rbutton_noproxy__");
    this.radioButtonEnabled.Text=Messages.GetString("__g_rbutton_manualconfiguration__");
    this.labelProxy.Text=Messages.GetString("__g_label_proxy__");
    this.labelPort.Text=Messages.GetString("__g_column_port__");
    this.labelUserName.Text=Messages.GetString("__g_label_login__");
    this.labelPassword.Text=Messages.GetString("__g_label_pasword__");
  }

	#endregion

	#region Evenement

	/// <summary>
	/// Shared by both radio buttons: the address, port and credential fields are usable only while
	/// manual configuration is selected.
	/// </summary>
	private void radioButtonDisabled_CheckedChanged(object sender, EventArgs e)
	{
		this.panel1.Enabled=this.radioButtonEnabled.Checked;
	}

	protected override void buttonExOk_Click(object sender, EventArgs e)
	{
		_tag.ProxyAdress=this.textBoxProxy.Text;
		// If the port text does not parse as 0..65535, the exception is swallowed and the previous
		// ProxyPort is kept.
		try {
			_tag.ProxyPort=ushort.Parse(this.textBoxPort.Text);}
		catch(Exception){}
		_tag.UserName=this.textBoxUserName.Text;
		_tag.Password.PasswordString=this.textBoxPassword.Text;
		_tag.State=this.radioButtonEnabled.Checked ? ProxyConfiguration.eProxyState.Enabled:ProxyConfiguration.eProxyState.Disabled;
		// The edited values are stored in the configuration before the base OK handling runs.
		base.buttonExOk_Click(sender, e);
	}
	#endregion

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.panelInfos = new System.Windows.Forms.Panel();
		this.panel1 = new System.Windows.Forms.Panel();
		this.textBoxPassword = new System.Windows.Forms.TextBox();
		this.textBoxUserName = new System.Windows.Forms.TextBox();
		this.textBoxPort = new PortTextBox();
		this.textBoxProxy = new System.Windows.Forms.TextBox();
		this.labelPassword = new System.Windows.Forms.Label();
		this.labelPort = new System.Windows.Forms.Label();
		this.labelUserName = new System.Windows.Forms.Label();
		this.labelProxy = new System.Windows.Forms.Label();
		this.radioButtonEnabled = new System.Windows.Forms.RadioButton();
		this.radioButtonDisabled = new System.Windows.Forms.RadioButton();
		this.panelInfos.SuspendLayout();
		this.panel1.SuspendLayout();
		this.SuspendLayout();
		// 
		// panelInfos
		// 
		this.panelInfos.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.panelInfos.Controls.Add(this.panel1);
		this.panelInfos.Controls.Add(this.radioButtonEnabled);
		this.panelInfos.Controls.Add(this.radioButtonDisabled);
		this.panelInfos.Location = new System.Drawing.Point(3, 23);
		this.panelInfos.Name = "panelInfos";
		this.panelInfos.Size = new System.Drawing.Size(369, 138);
		this.panelInfos.TabIndex = 0;
		// 
		// panel1
		// 
		this.panel1.Controls.Add(this.textBoxPassword);
		this.panel1.Controls.Add(this.textBoxUserName);
		this.panel1.Controls.Add(this.textBoxPort);
		this.panel1.Controls.Add(this.textBoxProxy);
		this.panel1.Controls.Add(this.labelPassword);
		this.panel1.Controls.Add(this.labelPort);
		this.panel1.Controls.Add(this.labelUserName);
		this.panel1.Controls.Add(this.labelProxy);
		this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.panel1.Location = new System.Drawing.Point(0, 40);
		this.panel1.Name = "panel1";
		this.panel1.Size = new System.Drawing.Size(369, 98);
		this.panel1.TabIndex = 1;
		// 
		// textBoxPassword
		// 
		this.textBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.textBoxPassword.Font = new System.Drawing.Font("Wingdings", 8.25f);
		this.textBoxPassword.Location = new System.Drawing.Point(171, 73);
		this.textBoxPassword.MaxLength = 39;
		this.textBoxPassword.Name = "textBoxPassword";
		this.textBoxPassword.PasswordChar = 'S';
		this.textBoxPassword.Size = new System.Drawing.Size(189, 20);
		this.textBoxPassword.TabIndex = 4;
		// 
		// textBoxUserName
		// 
		this.textBoxUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.textBoxUserName.Location = new System.Drawing.Point(171, 50);
		this.textBoxUserName.Name = "textBoxUserName";
		this.textBoxUserName.Size = new System.Drawing.Size(189, 20);
		this.textBoxUserName.TabIndex = 3;
		// 
		// textBoxPort
		// 
		this.textBoxPort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.textBoxPort.Location = new System.Drawing.Point(171, 27);
		this.textBoxPort.MaxLength = 5;
		this.textBoxPort.Name = "textBoxPort";
		this.textBoxPort.Size = new System.Drawing.Size(68, 20);
		this.textBoxPort.TabIndex = 2;
		// 
		// textBoxProxy
		// 
		this.textBoxProxy.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.textBoxProxy.Location = new System.Drawing.Point(171, 4);
		this.textBoxProxy.Name = "textBoxProxy";
		this.textBoxProxy.Size = new System.Drawing.Size(189, 20);
		this.textBoxProxy.TabIndex = 1;
		// 
		// labelPassword
		// 
		this.labelPassword.AutoSize = true;
		this.labelPassword.Location = new System.Drawing.Point(33, 74);
		this.labelPassword.Name = "labelPassword";
		this.labelPassword.Size = new System.Drawing.Size(0, 13);
		this.labelPassword.TabIndex = 0;
		// 
		// labelPort
		// 
		this.labelPort.AutoSize = true;
		this.labelPort.Location = new System.Drawing.Point(33, 29);
		this.labelPort.Name = "labelPort";
		this.labelPort.Size = new System.Drawing.Size(0, 13);
		this.labelPort.TabIndex = 0;
		// 
		// labelUserName
		// 
		this.labelUserName.AutoSize = true;
		this.labelUserName.Location = new System.Drawing.Point(33, 52);
		this.labelUserName.Name = "labelUserName";
		this.labelUserName.Size = new System.Drawing.Size(0, 13);
		this.labelUserName.TabIndex = 0;
		// 
		// labelProxy
		// 
		this.labelProxy.AutoSize = true;
		this.labelProxy.Location = new System.Drawing.Point(33, 6);
		this.labelProxy.Name = "labelProxy";
		this.labelProxy.Size = new System.Drawing.Size(0, 13);
		this.labelProxy.TabIndex = 0;
		// 
		// radioButtonEnabled
		// 
		this.radioButtonEnabled.AutoSize = true;
		this.radioButtonEnabled.Location = new System.Drawing.Point(13, 25);
		this.radioButtonEnabled.Name = "radioButtonEnabled";
		this.radioButtonEnabled.Size = new System.Drawing.Size(14, 13);
		this.radioButtonEnabled.TabIndex = 1;
		this.radioButtonEnabled.TabStop = true;
		this.radioButtonEnabled.UseVisualStyleBackColor = true;
		this.radioButtonEnabled.CheckedChanged += new System.EventHandler(this.radioButtonDisabled_CheckedChanged);
		// 
		// radioButtonDisabled
		// 
		this.radioButtonDisabled.AutoSize = true;
		this.radioButtonDisabled.Checked = true;
		this.radioButtonDisabled.Location = new System.Drawing.Point(13, 6);
		this.radioButtonDisabled.Name = "radioButtonDisabled";
		this.radioButtonDisabled.Size = new System.Drawing.Size(14, 13);
		this.radioButtonDisabled.TabIndex = 0;
		this.radioButtonDisabled.TabStop = true;
		this.radioButtonDisabled.UseVisualStyleBackColor = true;
		this.radioButtonDisabled.CheckedChanged += new System.EventHandler(this.radioButtonDisabled_CheckedChanged);
		// 
		// ProxyEditor
		// 
		this.ClientSize = new System.Drawing.Size(375, 188);
		this.GroupBoxControl = this.panelInfos;
		this.Name = "ProxyEditor";
		this.panelInfos.ResumeLayout(false);
		this.panelInfos.PerformLayout();
		this.panel1.ResumeLayout(false);
		this.panel1.PerformLayout();
		this.ResumeLayout(false);
	}
}

  /// <summary>
  /// TextBox that takes only digits and keeps its value within 0..65535; an empty or non-numeric
  /// text becomes "80" when focus leaves.
  /// </summary>
  class PortTextBox: System.Windows.Forms.TextBox
  {
    private const string _default ="80";
    
    public PortTextBox():base()
    {
      this.KeyPress +=new KeyPressEventHandler(OnKeyPress);
      this.Leave+=new EventHandler(OnLeave);
    }

    #region Private Function
    /// <summary>
    /// Applies the key at the caret and returns the resulting text; selectStart receives the caret
    /// position to restore afterwards. Every branch except the last writes Text itself.
    /// </summary>
    private string UpdateText(KeyPressEventArgs e, int len, ref int selectStart)
    {
      string text =this.Text;
      selectStart=this.SelectionStart;
      int selLen =this.SelectionLength;
      if (selLen > 0)
      {
        // Utilisation d'une selection
        text=text.Remove(selectStart, selLen);
        this.Text=e.KeyChar ==8 ? text : text.Insert(selectStart, e.KeyChar.ToString());
        e.Handled=true;
        if (e.KeyChar !=8)
          selectStart ++;
        return this.Text;
      }
      else if (selLen ==0 && this.SelectionStart==0)
      {
        // Backspace at position 0 has nothing to delete, so the text is returned unchanged.
        if (e.KeyChar !=8)
        {
          this.Text=e.KeyChar.ToString()+this.Text;
          e.Handled=true;
          selectStart ++;          
          return this.Text;
        }
        else
        {
          return this.Text; 
        }
      }
      else if (selLen ==0 && this.SelectionStart>0 && this.SelectionStart <len)
      {
        string tmp=this.Text;
        if (e.KeyChar ==8)
        {
          this.Text=tmp.Remove(selectStart-1, 1);
          this.SelectionStart =selectStart-1;
         }
        else
        {
          this.Text=tmp.Insert(selectStart, e.KeyChar.ToString());
          selectStart ++;
        }
        e.Handled=true;
        return this.Text;
      }
      else
      {
        // Caret at the end: Text is not changed here; the returned string is what the key would
        // give, and OnKeyPress writes it.
        selectStart ++;
        return this.Text+e.KeyChar.ToString();
      }
    }
    #endregion
    
    #region evenement
    private void OnLeave(object sender, EventArgs e)
    {
      if (string.IsNullOrEmpty(this.Text ))
      {
        this.Text =_default;
        return;
      }   
      int curPort;
      if (!int.TryParse(this.Text, out curPort))
      {
        this.Text =_default;
        return;
      }
      // Clamps to the largest port, e.g. "70000" becomes "65535".
      if (curPort >ushort.MaxValue)
      {
        Text=ushort.MaxValue.ToString();
        SelectionStart=this.Text.Length;
      }
    }
    
    private void OnKeyPress(object sender, KeyPressEventArgs e)
    {
      int len =this.Text.Length ;
      // Copy/paste/cut max characters
      if (e.KeyChar ==3 || e.KeyChar ==22 || e.KeyChar ==24 ||e.KeyChar == 26)
      {
        e.Handled =false;
        return;
      }      
      // Backspace
      if (e.KeyChar ==8 && this.Text.Length ==0)
      {
        e.Handled =true;
        return;
      }

      if (char.IsDigit(e.KeyChar) || e.KeyChar ==8)
      {
        int curPos=1;
        string text=string.Empty;
        if (Char.IsDigit(e.KeyChar))
        {
          text =e.KeyChar.ToString();
        }
        
        // Also true for an empty box (0 == 0), where a digit simply becomes the whole text.
        if (this.SelectionLength ==len)
        {
          // Text selectionné
          Text =text;
          curPos=Text.Length;
          e.Handled=true;
        }
        else
        {
          // textbox contient des digits
          text=UpdateText(e, len, ref curPos);
        }
        // Text is at most 5 digits after clamping, so one more key gives at most 6 and the parse
        // cannot overflow. Reparsing also drops leading zeros: "007" becomes "7".
        if (e.KeyChar !=8)
        {
          e.Handled=true;
          int tmp;
          if (!int.TryParse(text, out tmp))
          {
            Text=text;
          }
          else if (tmp > ushort.MaxValue)
          {
            Text=ushort.MaxValue.ToString();
            SelectionStart=this.Text.Length;
          }
          else
          {
            Text=tmp.ToString();
          }
        }
        // Assigning Text moves the caret to the start, so it is put back here.
        SelectionStart=curPos;
      }
      else
      {
        // Any other key, letters and spaces included, is swallowed.
        e.Handled=true;
      }      
      Trace.WriteLine(sender, "[:::CONSOLE:::]");
    }
    #endregion
  }
}
