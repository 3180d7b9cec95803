/*
 * Provides a dialog panel with six check boxes, one for each switch of an AntivirusScanParameter.
 * The constructor stores the parameter object, builds the controls, then sets each box's label and
 * checked state from the matching switch. Only the OK handler copies the boxes back as Enabled or
 * Disabled, so closing without OK leaves the object unchanged.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters
{
	public sealed class ScannerParametersEditor : DalsaVio.VelraBex._Types.BasePanelOkCancel
	{
		private readonly AntivirusScanParameter _infos;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Panel panelInfos;
		private System.Windows.Forms.CheckBox checkBoxScanRegistry;
		private System.Windows.Forms.CheckBox checkBoxResolveSymLinks;
		private System.Windows.Forms.CheckBox checkBoxIgnoreOfflinesFiles;
		private System.Windows.Forms.CheckBox checkBoxScanBootSector;
		private System.Windows.Forms.CheckBox checkBoxScanMainBootSector;
		private System.Windows.Forms.CheckBox checkBoxVerifyWintrustrusts;

        public ScannerParametersEditor(AntivirusScanParameter conf)
        {
            _infos = conf;
            // InitializeComponent must run first because it creates the check boxes that
            // DalsavioLoadComponent fills.
            InitializeComponent();
            DalsavioLoadComponent();
		}

        private void DalsavioLoadComponent()
        {
            GroupBoxLabel = Messages.GetString("__av_scan_parameters__");
            AddCheckBoxFlag(checkBoxScanRegistry, Messages.GetString("__g_cbox_av_scn_registry__"), _infos.ScanRegistry);
            AddCheckBoxFlag(checkBoxResolveSymLinks, Messages.GetString("__g_cbox_av_resolveSymLinks__"), _infos.ResolveSymLinks);
            AddCheckBoxFlag(checkBoxIgnoreOfflinesFiles, Messages.GetString("__g_cbox_av_ignore_offline_files__"), _infos.IgnoreOfflineFiles);
            AddCheckBoxFlag(checkBoxScanBootSector, Messages.GetString("__g_cbox_av_scan_boot_sector__"), _infos.ScanBootSector);
            AddCheckBoxFlag(checkBoxScanMainBootSector, Messages.GetString("__g_cbox_av_scan_main_boot_sector__"), _infos.ScanMainBootSector);
            AddCheckBoxFlag(checkBoxVerifyWintrustrusts, Messages.GetString("__g_cbox_av_check_wintrusts__"), _infos.CheckWinTrusts);
        }
        /// <summary>
        /// A box is checked only when the value is exactly Enabled; every other value shows as
        /// unchecked.
        /// </summary>
        private static void AddCheckBoxFlag(CheckBox cb, string label, EEnableState info)
        {
            cb.Text = label;
            cb.Checked = info == EEnableState.Enabled;
        }
		protected override void buttonExOk_Click(object sender, EventArgs e)
        {
            // Every switch is written back before the base OK handler runs, each as Enabled when
            // its box is checked and Disabled otherwise.
            _infos.ScanRegistry = checkBoxScanRegistry.Checked ? EEnableState.Enabled : EEnableState.Disabled;
            _infos.ResolveSymLinks = checkBoxResolveSymLinks.Checked ? EEnableState.Enabled : EEnableState.Disabled;
            _infos.IgnoreOfflineFiles = checkBoxIgnoreOfflinesFiles.Checked ? EEnableState.Enabled : EEnableState.Disabled;
            _infos.ScanBootSector = checkBoxScanBootSector.Checked ? EEnableState.Enabled : EEnableState.Disabled;
            _infos.ScanMainBootSector = checkBoxScanMainBootSector.Checked ? EEnableState.Enabled : EEnableState.Disabled;
            _infos.CheckWinTrusts = checkBoxVerifyWintrustrusts.Checked ? EEnableState.Enabled : EEnableState.Disabled;
            base.buttonExOk_Click(sender, e);
		}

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

		/// <summary>
		/// The panel becomes GroupBoxControl. The boxes are placed 20 pixels apart from y=16 to
		/// y=116, and their tab indexes 1, 2, 5, 6, 7, 8 follow that top-to-bottom order.
		/// </summary>
		private void InitializeComponent()
		{
            this.panelInfos = new System.Windows.Forms.Panel();
            this.checkBoxIgnoreOfflinesFiles = new System.Windows.Forms.CheckBox();
            this.checkBoxScanBootSector = new System.Windows.Forms.CheckBox();
            this.checkBoxScanMainBootSector = new System.Windows.Forms.CheckBox();
            this.checkBoxVerifyWintrustrusts = new System.Windows.Forms.CheckBox();
            this.checkBoxResolveSymLinks = new System.Windows.Forms.CheckBox();
            this.checkBoxScanRegistry = new System.Windows.Forms.CheckBox();
            this.panelInfos.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelInfos
            // 
            this.panelInfos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelInfos.Controls.Add(this.checkBoxIgnoreOfflinesFiles);
            this.panelInfos.Controls.Add(this.checkBoxScanBootSector);
            this.panelInfos.Controls.Add(this.checkBoxScanMainBootSector);
            this.panelInfos.Controls.Add(this.checkBoxVerifyWintrustrusts);
            this.panelInfos.Controls.Add(this.checkBoxResolveSymLinks);
            this.panelInfos.Controls.Add(this.checkBoxScanRegistry);
            this.panelInfos.Location = new System.Drawing.Point(3, 23);
            this.panelInfos.Name = "panelInfos";
            this.panelInfos.Size = new System.Drawing.Size(290, 149);
            this.panelInfos.TabIndex = 0;
            // 
            // checkBoxIgnoreOfflinesFiles
            // 
            this.checkBoxIgnoreOfflinesFiles.AutoSize = true;
            this.checkBoxIgnoreOfflinesFiles.Location = new System.Drawing.Point(18, 116);
            this.checkBoxIgnoreOfflinesFiles.Name = "checkBoxIgnoreOfflinesFiles";
            this.checkBoxIgnoreOfflinesFiles.Size = new System.Drawing.Size(15, 14);
            this.checkBoxIgnoreOfflinesFiles.TabIndex = 8;
            this.checkBoxIgnoreOfflinesFiles.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.checkBoxIgnoreOfflinesFiles.UseVisualStyleBackColor = true;
            // 
            // checkBoxScanBootSector
            // 
            this.checkBoxScanBootSector.AutoSize = true;
            this.checkBoxScanBootSector.Location = new System.Drawing.Point(18, 56);
            this.checkBoxScanBootSector.Name = "checkBoxScanBootSector";
            this.checkBoxScanBootSector.Size = new System.Drawing.Size(15, 14);
            this.checkBoxScanBootSector.TabIndex = 5;
            this.checkBoxScanBootSector.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.checkBoxScanBootSector.UseVisualStyleBackColor = true;
            // 
            // checkBoxScanMainBootSector
            // 
            this.checkBoxScanMainBootSector.AutoSize = true;
            this.checkBoxScanMainBootSector.Location = new System.Drawing.Point(18, 96);
            this.checkBoxScanMainBootSector.Name = "checkBoxScanMainBootSector";
            this.checkBoxScanMainBootSector.Size = new System.Drawing.Size(15, 14);
            this.checkBoxScanMainBootSector.TabIndex = 7;
            this.checkBoxScanMainBootSector.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.checkBoxScanMainBootSector.UseVisualStyleBackColor = true;
            // 
            // checkBoxVerifyWintrustrusts
            // 
            this.checkBoxVerifyWintrustrusts.AutoSize = true;
            this.checkBoxVerifyWintrustrusts.Location = new System.Drawing.Point(18, 76);
            this.checkBoxVerifyWintrustrusts.Name = "checkBoxVerifyWintrustrusts";
            this.checkBoxVerifyWintrustrusts.Size = new System.Drawing.Size(15, 14);
            this.checkBoxVerifyWintrustrusts.TabIndex = 6;
            this.checkBoxVerifyWintrustrusts.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.checkBoxVerifyWintrustrusts.UseVisualStyleBackColor = true;
            // 
            // checkBoxResolveSymLinks
            // 
            this.checkBoxResolveSymLinks.AutoSize = true;
            this.checkBoxResolveSymLinks.Location = new System.Drawing.Point(18, 16);
            this.checkBoxResolveSymLinks.Name = "checkBoxResolveSymLinks";
            this.checkBoxResolveSymLinks.Size = new System.Drawing.Size(15, 14);
            this.checkBoxResolveSymLinks.TabIndex = 1;
            this.checkBoxResolveSymLinks.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.checkBoxResolveSymLinks.UseVisualStyleBackColor = true;
            // 
            // checkBoxScanRegistry
            // 
            this.checkBoxScanRegistry.AutoSize = true;
            this.checkBoxScanRegistry.Location = new System.Drawing.Point(18, 36);
            this.checkBoxScanRegistry.Name = "checkBoxScanRegistry";
            this.checkBoxScanRegistry.Size = new System.Drawing.Size(15, 14);
            this.checkBoxScanRegistry.TabIndex = 2;
            this.checkBoxScanRegistry.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.checkBoxScanRegistry.UseVisualStyleBackColor = true;
            // 
            // ScannerParametersEditor
            // 
            this.ClientSize = new System.Drawing.Size(296, 203);
            this.GroupBoxControl = this.panelInfos;
            this.Name = "ScannerParametersEditor";
            this.panelInfos.ResumeLayout(false);
            this.panelInfos.PerformLayout();
            this.ResumeLayout(false);

		}
	}
}
