using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio.VelraBex._Types.AntiVirus
{
	public class PasswordParametersEditor : BasePanelOkCancel
	{
		private AvPasswordParam _infos;

		#region constructor
		public PasswordParametersEditor(AvPasswordParam infos)
		{
			_infos = infos;

			this.InitializeComponent();

			DalsavioLoadComponent();
		}
		#endregion

		#region DalsavioLoadComponent
		private void DalsavioLoadComponent()
		{
			GroupBoxLabel = _Localization.Messages.GetString("__av_areas_to_protect__");

			AddCheckBoxFlag(cbControlCenter, _Localization.Messages.GetString("__g_cbox_avpw_controlcenter__")                ,_infos.ControlCenter);
			AddCheckBoxFlag(cbGuard, _Localization.Messages.GetString("__g_cbox_avpw_guard__")                                 ,_infos.Guard);
			AddCheckBoxFlag(cbMailGuard, _Localization.Messages.GetString("__g_cbox_avpw_mailguard__")                          ,_infos.MailGuard);
			AddCheckBoxFlag(cbFirewall, _Localization.Messages.GetString("__g_cbox_avpw_firewall__")                           ,_infos.Firewall);
			AddCheckBoxFlag(cbWebGuard, _Localization.Messages.GetString("__g_cbox_avpw_webguard__")                           ,_infos.WebGuard);
			AddCheckBoxFlag(cbQuarantine, _Localization.Messages.GetString("__g_cbox_avpw_quaratine__")                        ,_infos.Quarantine);
			AddCheckBoxFlag(cbRestoreAffectedObjects, _Localization.Messages.GetString("__g_cbox_avpw_restoreAffectedObjects__")      ,_infos.RestoreAffectedObjects);
			AddCheckBoxFlag(cbRescanAffectedObjects, _Localization.Messages.GetString("__g_cbox_avpw_rescanAffectedObjects__")       ,_infos.RescanAffectedObjects);
			AddCheckBoxFlag(cbAffectedObjectProperties, _Localization.Messages.GetString("__g_cbox_avpw_AffectedObjectsProperties__")   ,_infos.AffectedObjectsProperties);
			AddCheckBoxFlag(cbDeleteAffectedObjects, _Localization.Messages.GetString("__g_cbox_avpw_DeleteAffectedObjects__")      ,_infos.DeleteAffectedObjects);
			AddCheckBoxFlag(cbSendMailToAvira, _Localization.Messages.GetString("__g_cbox_avpw_SendMailToAvira__")           ,_infos.SendMailToAvira);
			AddCheckBoxFlag(cbCopyingAffectedObjects, _Localization.Messages.GetString("__g_cbox_avpw_CopyingAffectedObjects__")     ,_infos.CopyingAffectedObjects);
			AddCheckBoxFlag(cbAddAndModifyJobs, _Localization.Messages.GetString("__g_cbox_avpw_AddAndModifyJobs__")            ,_infos.AddAndModifyJobs);
			AddCheckBoxFlag(cbStartProductUpdates, _Localization.Messages.GetString("__g_cbox_avpw_StartProductUpdates__")       ,_infos.StartProductUpdates);
			AddCheckBoxFlag(cbDlRcdFromWeb, _Localization.Messages.GetString("__g_cbox_avpw_DlRescueCdFromInternet__")       ,_infos.DlRescueCdFromInternet);
			AddCheckBoxFlag(cbConfiguration, _Localization.Messages.GetString("__g_cbox_avpw_Configuration__")		      ,_infos.Configuration);
			AddCheckBoxFlag(cbManuallySwitchConf, _Localization.Messages.GetString("__g_cbox_avpw_ManuallySwitchConf__")       ,_infos.ManuallySwitchConf);
			AddCheckBoxFlag(cbInstallUninstall, _Localization.Messages.GetString("__g_cbox_avpw_InstallUninstall__")           ,_infos.InstallUninstall);
		}
		#endregion

		#region AddCheckBoxFlag
		private void AddCheckBoxFlag(CheckBox cb, string label, bool info)
		{
			cb.Text		= label;
			cb.Checked	= info;
		}
		#endregion

		#region buttonExOk_Click
		protected override void buttonExOk_Click(object sender, EventArgs e)
		{
			_infos.ControlCenter				= cbControlCenter.Checked;
			_infos.Guard						= cbGuard.Checked;
			_infos.MailGuard					= cbMailGuard.Checked;
			_infos.Firewall						= cbFirewall.Checked;
			_infos.WebGuard						= cbWebGuard.Checked;
			_infos.Quarantine					= cbQuarantine.Checked;
			_infos.RestoreAffectedObjects		= cbRestoreAffectedObjects.Checked;
			_infos.RescanAffectedObjects		= cbRescanAffectedObjects.Checked;
			_infos.AffectedObjectsProperties	= cbAffectedObjectProperties.Checked;
			_infos.DeleteAffectedObjects		= cbDeleteAffectedObjects.Checked;
			_infos.SendMailToAvira				= cbSendMailToAvira.Checked;
			_infos.CopyingAffectedObjects		= cbCopyingAffectedObjects.Checked;
			_infos.AddAndModifyJobs				= cbAddAndModifyJobs.Checked;
			_infos.StartProductUpdates			= cbStartProductUpdates.Checked;
			_infos.DlRescueCdFromInternet		= cbDlRcdFromWeb.Checked;
			_infos.Configuration				= cbConfiguration.Checked;
			_infos.ManuallySwitchConf			= cbManuallySwitchConf.Checked;
			_infos.InstallUninstall				= cbInstallUninstall.Checked;

			base.buttonExOk_Click(sender, e);
		}
		#endregion

		#region CheckQuarantine
		private bool CheckQuarantine
		{
			get
			{
				return
                (
                    cbRestoreAffectedObjects.Checked &&
                    cbRescanAffectedObjects.Checked &&
                    cbAffectedObjectProperties.Checked &&
                    cbDeleteAffectedObjects.Checked &&
                    cbSendMailToAvira.Checked &&
                    cbCopyingAffectedObjects.Checked
                );
			}		
		}
		#endregion

		#region cbQuarantine_MouseClick
		private void cbQuarantine_MouseClick(object sender, MouseEventArgs e)
		{
			cbRestoreAffectedObjects.Checked		=
			cbRescanAffectedObjects.Checked			=
			cbAffectedObjectProperties.Checked		=
			cbDeleteAffectedObjects.Checked			=
			cbSendMailToAvira.Checked				=
			cbCopyingAffectedObjects.Checked		= cbQuarantine.Checked;
		}
		#endregion

		#region cb_MouseClick
		private void cb_MouseClick(object sender, MouseEventArgs e)
		{
			cbQuarantine.Checked = this.CheckQuarantine;
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Designer generated code
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.cbInstallUninstall = new System.Windows.Forms.CheckBox();
			this.cbManuallySwitchConf = new System.Windows.Forms.CheckBox();
			this.cbConfiguration = new System.Windows.Forms.CheckBox();
			this.cbSendMailToAvira = new System.Windows.Forms.CheckBox();
			this.cbDlRcdFromWeb = new System.Windows.Forms.CheckBox();
			this.cbCopyingAffectedObjects = new System.Windows.Forms.CheckBox();
			this.cbStartProductUpdates = new System.Windows.Forms.CheckBox();
			this.cbAddAndModifyJobs = new System.Windows.Forms.CheckBox();
			this.cbQuarantine = new System.Windows.Forms.CheckBox();
			this.cbDeleteAffectedObjects = new System.Windows.Forms.CheckBox();
			this.cbRestoreAffectedObjects = new System.Windows.Forms.CheckBox();
			this.cbAffectedObjectProperties = new System.Windows.Forms.CheckBox();
			this.cbRescanAffectedObjects = new System.Windows.Forms.CheckBox();
			this.cbControlCenter = new System.Windows.Forms.CheckBox();
			this.cbWebGuard = new System.Windows.Forms.CheckBox();
			this.cbGuard = new System.Windows.Forms.CheckBox();
			this.cbFirewall = new System.Windows.Forms.CheckBox();
			this.cbMailGuard = new System.Windows.Forms.CheckBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this.cbInstallUninstall);
			this.panel1.Controls.Add(this.cbManuallySwitchConf);
			this.panel1.Controls.Add(this.cbConfiguration);
			this.panel1.Controls.Add(this.cbSendMailToAvira);
			this.panel1.Controls.Add(this.cbDlRcdFromWeb);
			this.panel1.Controls.Add(this.cbCopyingAffectedObjects);
			this.panel1.Controls.Add(this.cbStartProductUpdates);
			this.panel1.Controls.Add(this.cbAddAndModifyJobs);
			this.panel1.Controls.Add(this.cbQuarantine);
			this.panel1.Controls.Add(this.cbDeleteAffectedObjects);
			this.panel1.Controls.Add(this.cbRestoreAffectedObjects);
			this.panel1.Controls.Add(this.cbAffectedObjectProperties);
			this.panel1.Controls.Add(this.cbRescanAffectedObjects);
			this.panel1.Controls.Add(this.cbControlCenter);
			this.panel1.Controls.Add(this.cbWebGuard);
			this.panel1.Controls.Add(this.cbGuard);
			this.panel1.Controls.Add(this.cbFirewall);
			this.panel1.Controls.Add(this.cbMailGuard);
			this.panel1.Location = new System.Drawing.Point(3, 23);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(282, 409);
			this.panel1.TabIndex = 2;
			// 
			// cbInstallUninstall
			// 
			this.cbInstallUninstall.AutoSize = true;
			this.cbInstallUninstall.Location = new System.Drawing.Point(13, 381);
			this.cbInstallUninstall.Name = "cbInstallUninstall";
			this.cbInstallUninstall.Size = new System.Drawing.Size(105, 17);
			this.cbInstallUninstall.TabIndex = 31;
			this.cbInstallUninstall.Text = "cbInstallUninstall";
			this.cbInstallUninstall.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbInstallUninstall.UseVisualStyleBackColor = true;
			// 
			// cbManuallySwitchConf
			// 
			this.cbManuallySwitchConf.AutoSize = true;
			this.cbManuallySwitchConf.Location = new System.Drawing.Point(13, 361);
			this.cbManuallySwitchConf.Name = "cbManuallySwitchConf";
			this.cbManuallySwitchConf.Size = new System.Drawing.Size(134, 17);
			this.cbManuallySwitchConf.TabIndex = 30;
			this.cbManuallySwitchConf.Text = "cbManuallySwitchConf";
			this.cbManuallySwitchConf.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbManuallySwitchConf.UseVisualStyleBackColor = true;
			// 
			// cbConfiguration
			// 
			this.cbConfiguration.AutoSize = true;
			this.cbConfiguration.Location = new System.Drawing.Point(13, 341);
			this.cbConfiguration.Name = "cbConfiguration";
			this.cbConfiguration.Size = new System.Drawing.Size(100, 17);
			this.cbConfiguration.TabIndex = 29;
			this.cbConfiguration.Text = "cbConfiguration";
			this.cbConfiguration.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbConfiguration.UseVisualStyleBackColor = true;
			// 
			// cbSendMailToAvira
			// 
			this.cbSendMailToAvira.AutoSize = true;
			this.cbSendMailToAvira.Location = new System.Drawing.Point(29, 233);
			this.cbSendMailToAvira.Name = "cbSendMailToAvira";
			this.cbSendMailToAvira.Size = new System.Drawing.Size(119, 17);
			this.cbSendMailToAvira.TabIndex = 24;
			this.cbSendMailToAvira.Text = "cbSendMailToAvira";
			this.cbSendMailToAvira.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbSendMailToAvira.UseVisualStyleBackColor = true;
			this.cbSendMailToAvira.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cb_MouseClick);
			// 
			// cbDlRcdFromWeb
			// 
			this.cbDlRcdFromWeb.AutoSize = true;
			this.cbDlRcdFromWeb.Location = new System.Drawing.Point(13, 321);
			this.cbDlRcdFromWeb.Name = "cbDlRcdFromWeb";
			this.cbDlRcdFromWeb.Size = new System.Drawing.Size(114, 17);
			this.cbDlRcdFromWeb.TabIndex = 28;
			this.cbDlRcdFromWeb.Text = "cbDlRcdFromWeb";
			this.cbDlRcdFromWeb.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbDlRcdFromWeb.UseVisualStyleBackColor = true;
			// 
			// cbCopyingAffectedObjects
			// 
			this.cbCopyingAffectedObjects.AutoSize = true;
			this.cbCopyingAffectedObjects.Location = new System.Drawing.Point(29, 255);
			this.cbCopyingAffectedObjects.Name = "cbCopyingAffectedObjects";
			this.cbCopyingAffectedObjects.Size = new System.Drawing.Size(152, 17);
			this.cbCopyingAffectedObjects.TabIndex = 25;
			this.cbCopyingAffectedObjects.Text = "cbCopyingAffectedObjects";
			this.cbCopyingAffectedObjects.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbCopyingAffectedObjects.UseVisualStyleBackColor = true;
			this.cbCopyingAffectedObjects.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cb_MouseClick);
			// 
			// cbStartProductUpdates
			// 
			this.cbStartProductUpdates.AutoSize = true;
			this.cbStartProductUpdates.Location = new System.Drawing.Point(13, 299);
			this.cbStartProductUpdates.Name = "cbStartProductUpdates";
			this.cbStartProductUpdates.Size = new System.Drawing.Size(137, 17);
			this.cbStartProductUpdates.TabIndex = 27;
			this.cbStartProductUpdates.Text = "cbStartProductUpdates";
			this.cbStartProductUpdates.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbStartProductUpdates.UseVisualStyleBackColor = true;
			// 
			// cbAddAndModifyJobs
			// 
			this.cbAddAndModifyJobs.AutoSize = true;
			this.cbAddAndModifyJobs.Location = new System.Drawing.Point(13, 277);
			this.cbAddAndModifyJobs.Name = "cbAddAndModifyJobs";
			this.cbAddAndModifyJobs.Size = new System.Drawing.Size(129, 17);
			this.cbAddAndModifyJobs.TabIndex = 26;
			this.cbAddAndModifyJobs.Text = "cbAddAndModifyJobs";
			this.cbAddAndModifyJobs.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbAddAndModifyJobs.UseVisualStyleBackColor = true;
			// 
			// cbQuarantine
			// 
			this.cbQuarantine.AutoSize = true;
			this.cbQuarantine.Location = new System.Drawing.Point(13, 123);
			this.cbQuarantine.Name = "cbQuarantine";
			this.cbQuarantine.Size = new System.Drawing.Size(90, 17);
			this.cbQuarantine.TabIndex = 19;
			this.cbQuarantine.Text = "cbQuarantine";
			this.cbQuarantine.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbQuarantine.UseVisualStyleBackColor = true;
			this.cbQuarantine.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cbQuarantine_MouseClick);
			// 
			// cbDeleteAffectedObjects
			// 
			this.cbDeleteAffectedObjects.AutoSize = true;
			this.cbDeleteAffectedObjects.Location = new System.Drawing.Point(29, 211);
			this.cbDeleteAffectedObjects.Name = "cbDeleteAffectedObjects";
			this.cbDeleteAffectedObjects.Size = new System.Drawing.Size(145, 17);
			this.cbDeleteAffectedObjects.TabIndex = 23;
			this.cbDeleteAffectedObjects.Text = "cbDeleteAffectedObjects";
			this.cbDeleteAffectedObjects.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbDeleteAffectedObjects.UseVisualStyleBackColor = true;
			this.cbDeleteAffectedObjects.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cb_MouseClick);
			// 
			// cbRestoreAffectedObjects
			// 
			this.cbRestoreAffectedObjects.AutoSize = true;
			this.cbRestoreAffectedObjects.Location = new System.Drawing.Point(29, 145);
			this.cbRestoreAffectedObjects.Name = "cbRestoreAffectedObjects";
			this.cbRestoreAffectedObjects.Size = new System.Drawing.Size(151, 17);
			this.cbRestoreAffectedObjects.TabIndex = 20;
			this.cbRestoreAffectedObjects.Text = "cbRestoreAffectedObjects";
			this.cbRestoreAffectedObjects.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbRestoreAffectedObjects.UseVisualStyleBackColor = true;
			this.cbRestoreAffectedObjects.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cb_MouseClick);
			// 
			// cbAffectedObjectProperties
			// 
			this.cbAffectedObjectProperties.AutoSize = true;
			this.cbAffectedObjectProperties.Location = new System.Drawing.Point(29, 189);
			this.cbAffectedObjectProperties.Name = "cbAffectedObjectProperties";
			this.cbAffectedObjectProperties.Size = new System.Drawing.Size(156, 17);
			this.cbAffectedObjectProperties.TabIndex = 22;
			this.cbAffectedObjectProperties.Text = "cbAffectedObjectProperties";
			this.cbAffectedObjectProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbAffectedObjectProperties.UseVisualStyleBackColor = true;
			this.cbAffectedObjectProperties.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cb_MouseClick);
			// 
			// cbRescanAffectedObjects
			// 
			this.cbRescanAffectedObjects.AutoSize = true;
			this.cbRescanAffectedObjects.Location = new System.Drawing.Point(29, 167);
			this.cbRescanAffectedObjects.Name = "cbRescanAffectedObjects";
			this.cbRescanAffectedObjects.Size = new System.Drawing.Size(151, 17);
			this.cbRescanAffectedObjects.TabIndex = 21;
			this.cbRescanAffectedObjects.Text = "cbRescanAffectedObjects";
			this.cbRescanAffectedObjects.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbRescanAffectedObjects.UseVisualStyleBackColor = true;
			this.cbRescanAffectedObjects.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cb_MouseClick);
			// 
			// cbControlCenter
			// 
			this.cbControlCenter.AutoSize = true;
			this.cbControlCenter.Location = new System.Drawing.Point(13, 13);
			this.cbControlCenter.Name = "cbControlCenter";
			this.cbControlCenter.Size = new System.Drawing.Size(102, 17);
			this.cbControlCenter.TabIndex = 14;
			this.cbControlCenter.Text = "cbControlCenter";
			this.cbControlCenter.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbControlCenter.UseVisualStyleBackColor = true;
			// 
			// cbWebGuard
			// 
			this.cbWebGuard.AutoSize = true;
			this.cbWebGuard.Location = new System.Drawing.Point(13, 101);
			this.cbWebGuard.Name = "cbWebGuard";
			this.cbWebGuard.Size = new System.Drawing.Size(90, 17);
			this.cbWebGuard.TabIndex = 18;
			this.cbWebGuard.Text = "cbWebGuard";
			this.cbWebGuard.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbWebGuard.UseVisualStyleBackColor = true;
			// 
			// cbGuard
			// 
			this.cbGuard.AutoSize = true;
			this.cbGuard.Location = new System.Drawing.Point(13, 35);
			this.cbGuard.Name = "cbGuard";
			this.cbGuard.Size = new System.Drawing.Size(67, 17);
			this.cbGuard.TabIndex = 15;
			this.cbGuard.Text = "cbGuard";
			this.cbGuard.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbGuard.UseVisualStyleBackColor = true;
			// 
			// cbFirewall
			// 
			this.cbFirewall.AutoSize = true;
			this.cbFirewall.Location = new System.Drawing.Point(13, 79);
			this.cbFirewall.Name = "cbFirewall";
			this.cbFirewall.Size = new System.Drawing.Size(73, 17);
			this.cbFirewall.TabIndex = 17;
			this.cbFirewall.Text = "cbFirewall";
			this.cbFirewall.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbFirewall.UseVisualStyleBackColor = true;
			// 
			// cbMailGuard
			// 
			this.cbMailGuard.AutoSize = true;
			this.cbMailGuard.Location = new System.Drawing.Point(13, 57);
			this.cbMailGuard.Name = "cbMailGuard";
			this.cbMailGuard.Size = new System.Drawing.Size(86, 17);
			this.cbMailGuard.TabIndex = 16;
			this.cbMailGuard.Text = "cbMailGuard";
			this.cbMailGuard.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.cbMailGuard.UseVisualStyleBackColor = true;
			// 
			// PasswordParametersEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(288, 459);
			this.GroupBoxControl = this.panel1;
			this.Name = "PasswordParametersEditor";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		private System.Windows.Forms.CheckBox cbInstallUninstall;
		private System.Windows.Forms.CheckBox cbManuallySwitchConf;
		private System.Windows.Forms.CheckBox cbConfiguration;
		#endregion

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox cbSendMailToAvira;
		private System.Windows.Forms.CheckBox cbDlRcdFromWeb;
		private System.Windows.Forms.CheckBox cbCopyingAffectedObjects;
		private System.Windows.Forms.CheckBox cbStartProductUpdates;
		private System.Windows.Forms.CheckBox cbAddAndModifyJobs;
		private System.Windows.Forms.CheckBox cbQuarantine;
		private System.Windows.Forms.CheckBox cbDeleteAffectedObjects;
		private System.Windows.Forms.CheckBox cbRestoreAffectedObjects;
		private System.Windows.Forms.CheckBox cbAffectedObjectProperties;
		private System.Windows.Forms.CheckBox cbRescanAffectedObjects;
		private System.Windows.Forms.CheckBox cbControlCenter;
		private System.Windows.Forms.CheckBox cbWebGuard;
		private System.Windows.Forms.CheckBox cbGuard;
		private System.Windows.Forms.CheckBox cbFirewall;
		private System.Windows.Forms.CheckBox cbMailGuard;

		private System.ComponentModel.IContainer components;
	}
}
