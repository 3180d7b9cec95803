/*
 * Edits a proxy configuration in a dialog with three choices: no proxy, manual settings or the
 * system settings. The public constructor copies the configuration's state, address, port, login
 * and password into the controls. Only the manual choice enables the panel holding the text boxes.
 * When OK is clicked, the control values are written back into _tag, the configuration that was
 * passed in, before the base OK handling runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DalsaVio._Types;
using DalsaVio._Net;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Éditeur de la configuration du proxy.
	/// </summary>
	public class ProxyEditorEx : BasePanelOkCancel
	{
		private System.Windows.Forms.Panel panelInfos;
		/// <summary>
		/// Configuration being edited; the private constructor gives it a default instance, which
		/// the public constructor replaces.
		/// </summary>
		private ProxyConfiguration		_tag;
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
		private System.Windows.Forms.RadioButton radioButtonSystem;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Designer setup must run before DalsavioLoadComponent, which sets texts on the controls
		/// that InitializeComponent creates.
		/// </summary>
		private ProxyEditorEx( )
		{
			InitializeComponent();
			DalsavioLoadComponent( );
			_tag = new ProxyConfiguration();
		}

		public ProxyEditorEx( ProxyConfiguration infos ) : this( )
		{
			_tag = infos;
			// Disabled is set from Enabled, and System is set last. Because the three radio
			// buttons share one panel, checking System clears Disabled, so a System state ends
			// with only System checked.
			radioButtonEnabled.Checked	= _tag.State == ProxyConfiguration.eProxyState.Enabled;
			radioButtonDisabled.Checked = !radioButtonEnabled.Checked;
			radioButtonSystem.Checked	= _tag.State == ProxyConfiguration.eProxyState.System;
			textBoxProxy.Text			= _tag.ProxyAdress;
			textBoxUserName.Text		= _tag.UserName;
			textBoxPassword.Text		= _tag.Password.PasswordString;
			textBoxPort.Text			= _tag.ProxyPort.ToString( );	
			// Called directly because no CheckedChanged may fire. For example, when the state is
			// Disabled the designer has already checked that button, and panel1 would otherwise
			// stay enabled.
			radioButtonDisabled_CheckedChanged( null, null );
		}

		private void DalsavioLoadComponent( )
		{
			ImageIndex					= (int) StaticImageList.eImages.Proxy;
			GroupBoxLabel				= Messages.GetString("__g_desc_proxyeditor__");
			radioButtonDisabled.Text	= Messages.GetString( "__g_rbutton_noproxy__" );
			radioButtonEnabled.Text		= Messages.GetString( "__g_rbutton_manualconfiguration__" );
			radioButtonSystem.Text		= Messages.GetString( "__g_rbutton_systemconfiguration__" );
			labelProxy.Text				= Messages.GetString( "__g_label_proxy__" );
			labelPort.Text				= Messages.GetString( "__g_column_port__" );
			labelUserName.Text			= Messages.GetString( "__g_label_login__" );
			labelPassword.Text			= Messages.GetString( "__g_label_pasword__" );
		}

		/// <summary>
		/// Shared by the Enabled and Disabled buttons: the detail panel is usable only for the
		/// manual choice.
		/// </summary>
		private void radioButtonDisabled_CheckedChanged( object sender, System.EventArgs e )				
		{ 
			panel1.Enabled = radioButtonEnabled.Checked; 
		}

		protected override void buttonExOk_Click(object sender, EventArgs e)
		{
			_tag.ProxyAdress	= textBoxProxy.Text;
			try
			{
				// A port that fails to parse keeps the previous value. MaxLength 5 lets "99999"
				// through, which overflows ushort, and an empty box fails as well.
				_tag.ProxyPort	= ushort.Parse( textBoxPort.Text );
			}
			catch ( Exception ) { }
			_tag.UserName		= textBoxUserName.Text;
			_tag.Password.PasswordString = textBoxPassword.Text;
			// Enabled takes priority over System, and Disabled is the fallback when neither is
			// checked.
			_tag.State			= radioButtonEnabled.Checked? ProxyConfiguration.eProxyState.Enabled: radioButtonSystem.Checked? ProxyConfiguration.eProxyState.System: ProxyConfiguration.eProxyState.Disabled;
			// The base handler runs only after _tag holds the edited values.
			base.buttonExOk_Click( sender, e );
		}

		private void radioButtonSystem_CheckedChanged(object sender, System.EventArgs e)				
		{ 
			// Same rule as the other handler, so with System chosen the panel stays disabled.
			panel1.Enabled = radioButtonEnabled.Checked; 
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose, not when disposing is
			// false.
			if( disposing )
			{
				if( components != null ) components.Dispose();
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
			this.radioButtonSystem = new System.Windows.Forms.RadioButton();
			this.panelInfos.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelInfos
			// 
			this.panelInfos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelInfos.Controls.Add(this.radioButtonSystem);
			this.panelInfos.Controls.Add(this.panel1);
			this.panelInfos.Controls.Add(this.radioButtonEnabled);
			this.panelInfos.Controls.Add(this.radioButtonDisabled);
			this.panelInfos.Location = new System.Drawing.Point(3, 23);
			this.panelInfos.Name = "panelInfos";
			this.panelInfos.Size = new System.Drawing.Size(369, 161);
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
			this.panel1.Location = new System.Drawing.Point(0, 63);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(369, 98);
			this.panel1.TabIndex = 1;
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxPassword.Font = new System.Drawing.Font("Wingdings", 8.25F);
			this.textBoxPassword.Location = new System.Drawing.Point(171, 73);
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
			this.radioButtonEnabled.Location = new System.Drawing.Point(13, 44);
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
			// radioButtonSystem
			// 
			this.radioButtonSystem.AutoSize = true;
			this.radioButtonSystem.Location = new System.Drawing.Point(13, 25);
			this.radioButtonSystem.Name = "radioButtonSystem";
			this.radioButtonSystem.Size = new System.Drawing.Size(14, 13);
			this.radioButtonSystem.TabIndex = 2;
			this.radioButtonSystem.TabStop = true;
			this.radioButtonSystem.UseVisualStyleBackColor = true;
			this.radioButtonSystem.CheckedChanged += new System.EventHandler(this.radioButtonSystem_CheckedChanged);
			// 
			// ProxyEditorEx
			// 
			this.ClientSize = new System.Drawing.Size(375, 211);
			this.GroupBoxControl = this.panelInfos;
			this.Name = "ProxyEditorEx";
			this.panelInfos.ResumeLayout(false);
			this.panelInfos.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
