/*
 * Modal OK/Cancel panel that edits the boolean flags of an AvScanParam through fifteen check
 * boxes. The constructor builds the controls first, then DalsavioLoadComponent gives each box a
 * localized caption and its current flag value. Only the OK handler copies the boxes' states back
 * into the same object, before the base handler runs, so cancelling leaves the flags as they were.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types.AntiVirus
{
  public sealed class ScannerParametersEditor : BasePanelOkCancel
  {
    /// <summary>
    /// The AvScanParam passed to the constructor: read when the panel loads and written only when
    /// OK is clicked.
    /// </summary>
    private AvScanParam _infos;

    private IContainer components = null;
    private Panel panelInfos;
    private CheckBox checkBoxScanQuar;
    private CheckBox checkBoxDontScanRegistry;
    private CheckBox checkBoxResolveSymLinks;
    private CheckBox checkBoxDontScanRunningProcesses;
    private CheckBox checkBoxDontScanMemory;
    private CheckBox checkBoxDontScanArk;
    private CheckBox checkBoxFullArkScan;
    private CheckBox checkBoxScannAllDrives;
    private CheckBox checkBoxScanFloppies;
    private CheckBox checkBoxScanCds;
    private CheckBox checkBoxScanMappedDrives;
    private CheckBox checkBoxIgnoreOfflinesFiles;
    private CheckBox checkBoxDontScanBootSector;
    private CheckBox checkBoxDontScanMainBootSector;
    private CheckBox checkBoxDontVerifyWintrustrusts;

    public ScannerParametersEditor(AvScanParam conf)
    {
      // Store structure
      _infos = conf;

      // The check boxes must exist before DalsavioLoadComponent sets their text and Checked state,
      // because until this call every check box field is still null.
      InitializeComponent();

      DalsavioLoadComponent();
    }
  
    /// <summary>
    /// Sets the group label, then pairs each box with a localized caption and its matching flag. A
    /// new flag needs a line here, an assignment in buttonExOk_Click and a SetupCheckBox call in
    /// InitializeComponent.
    /// </summary>
    private void DalsavioLoadComponent()
    {
      // controls with text
      GroupBoxLabel = Messages.GetString("__av_scan_parameters__");

      // affect checkbox
      AddCheckBoxFlag(checkBoxScanQuar, Messages.GetString("__g_cbox_av_scan_quarantine__"), _infos.ScanQuarantine);
      AddCheckBoxFlag(checkBoxDontScanRegistry, Messages.GetString("__g_cbox_av_dont_scn_registry__"), _infos.DontScanRegistry);
      AddCheckBoxFlag(checkBoxResolveSymLinks, Messages.GetString("__g_cbox_av_resolveSymLinks__"), _infos.ResolveSymLinks);
      AddCheckBoxFlag(checkBoxDontScanRunningProcesses, Messages.GetString("__g_cbox_av_dont_scan_runing_processes__"), _infos.DontScanRunningProcesses);
      AddCheckBoxFlag(checkBoxDontScanMemory, Messages.GetString("__g_cbox_av_dont_scan_memory__"), _infos.DontScanMemory);
      AddCheckBoxFlag(checkBoxDontScanArk, Messages.GetString("__g_cbox_av_dont_scan_ark__"), _infos.DontScanArk);
      AddCheckBoxFlag(checkBoxFullArkScan, Messages.GetString("__g_cbox_av_full_ark_scan__"), _infos.FullArkScan);
      AddCheckBoxFlag(checkBoxScannAllDrives, Messages.GetString("__g_cbox_av_scan_all_hdd__"), _infos.ScanAllHdd);
      AddCheckBoxFlag(checkBoxScanFloppies, Messages.GetString("__g_cbox_av_scan_all_floppy__"), _infos.ScanAllFloppy);
      AddCheckBoxFlag(checkBoxScanCds, Messages.GetString("__g_cbox_av_scan_all_cd__"), _infos.ScanAllCd);
      AddCheckBoxFlag(checkBoxScanMappedDrives, Messages.GetString("__g_cbox_av_scan_all_mapped_drives__"), _infos.ScanAllMappedDrives);
      AddCheckBoxFlag(checkBoxIgnoreOfflinesFiles, Messages.GetString("__g_cbox_av_ignore_offline_files__"), _infos.IgnoreOfflineFiles);
      AddCheckBoxFlag(checkBoxDontScanBootSector, Messages.GetString("__g_cbox_av_dont_scan_boot_sector__"), _infos.DontScanBootSector);
      AddCheckBoxFlag(checkBoxDontScanMainBootSector, Messages.GetString("__g_cbox_av_dont_scan_main_boot_sector__"), _infos.DontScanMainBootSector);
      AddCheckBoxFlag(checkBoxDontVerifyWintrustrusts, Messages.GetString("__g_cbox_av_dont_check_wintrusts__"), _infos.DontCheckWinTrusts);
    }

    /// <summary>
    /// Only shows the value; the box's later state reaches _infos solely through buttonExOk_Click.
    /// </summary>
    private void AddCheckBoxFlag(CheckBox cb, string label, bool info)
    {
      cb.Text = label;
      cb.Checked = info;
    }
    /// <summary>
    /// Writes every box state into _infos, one assignment per flag, before calling the base
    /// handler. This way the flags are already updated when the base class carries on with its OK
    /// handling.
    /// </summary>
    protected override void buttonExOk_Click(object sender, EventArgs e)
    {
      _infos.ScanQuarantine = checkBoxScanQuar.Checked;
      _infos.DontScanRegistry = checkBoxDontScanRegistry.Checked;
      _infos.ResolveSymLinks = checkBoxResolveSymLinks.Checked;
      _infos.DontScanRunningProcesses = checkBoxDontScanRunningProcesses.Checked;
      _infos.DontScanMemory = checkBoxDontScanMemory.Checked;
      _infos.DontScanArk = checkBoxDontScanArk.Checked;
      _infos.FullArkScan = checkBoxFullArkScan.Checked;
      _infos.ScanAllHdd =checkBoxScannAllDrives.Checked;
      _infos.ScanAllFloppy = checkBoxScanFloppies.Checked;
      _infos.ScanAllCd = checkBoxScanCds.Checked;
      _infos.ScanAllMappedDrives = checkBoxScanMappedDrives.Checked;
      _infos.IgnoreOfflineFiles = checkBoxIgnoreOfflinesFiles.Checked;
      _infos.DontScanBootSector = checkBoxDontScanBootSector.Checked;
      _infos.DontScanMainBootSector = checkBoxDontScanMainBootSector.Checked;
      _infos.DontCheckWinTrusts = checkBoxDontVerifyWintrustrusts.Checked;

      base.buttonExOk_Click(sender, e);
    }

    protected override void Dispose(bool disposing)
    {
      // components is released only when Dispose is called explicitly, not from a finalizer.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Common layout for every flag box: a fixed left margin of 23, plus a vertical position and
    /// tab order chosen by the caller. AutoSize lets the 15x14 starting size grow to fit the
    /// caption.
    /// </summary>
    private void SetupCheckBox(CheckBox cb, string name, int y, int tabIndex)
    {
      cb.AutoSize = true;
      cb.Location = new Point(23, y);
      cb.Name = name;
      cb.Size = new Size(15, 14);
      cb.TabIndex = tabIndex;
      cb.TextImageRelation = TextImageRelation.TextAboveImage;
      cb.UseVisualStyleBackColor = true;
    }

    /// <summary>
    /// The boxes sit 22 pixels apart, for example running processes at y=12, symlinks at 34 and
    /// memory at 56. Their order on screen therefore differs from the order they are added to
    /// panelInfos or loaded. The panel is anchored on all four sides so it stretches with the form.
    /// </summary>
    private void InitializeComponent()
    {
      this.panelInfos = new Panel();
      this.checkBoxDontScanArk = new CheckBox();
      this.checkBoxFullArkScan = new CheckBox();
      this.checkBoxScannAllDrives = new CheckBox();
      this.checkBoxScanFloppies = new CheckBox();
      this.checkBoxScanCds = new CheckBox();
      this.checkBoxScanMappedDrives = new CheckBox();
      this.checkBoxIgnoreOfflinesFiles = new CheckBox();
      this.checkBoxDontScanBootSector = new CheckBox();
      this.checkBoxDontScanMainBootSector = new CheckBox();
      this.checkBoxDontVerifyWintrustrusts = new CheckBox();
      this.checkBoxDontScanRunningProcesses = new CheckBox();
      this.checkBoxScanQuar = new CheckBox();
      this.checkBoxResolveSymLinks = new CheckBox();
      this.checkBoxDontScanRegistry = new CheckBox();
      this.checkBoxDontScanMemory = new CheckBox();
      this.panelInfos.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelInfos
      // 
      this.panelInfos.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                  | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.panelInfos.Controls.Add(this.checkBoxDontScanArk);
      this.panelInfos.Controls.Add(this.checkBoxFullArkScan);
      this.panelInfos.Controls.Add(this.checkBoxScannAllDrives);
      this.panelInfos.Controls.Add(this.checkBoxScanFloppies);
      this.panelInfos.Controls.Add(this.checkBoxScanCds);
      this.panelInfos.Controls.Add(this.checkBoxScanMappedDrives);
      this.panelInfos.Controls.Add(this.checkBoxIgnoreOfflinesFiles);
      this.panelInfos.Controls.Add(this.checkBoxDontScanBootSector);
      this.panelInfos.Controls.Add(this.checkBoxDontScanMainBootSector);
      this.panelInfos.Controls.Add(this.checkBoxDontVerifyWintrustrusts);
      this.panelInfos.Controls.Add(this.checkBoxDontScanRunningProcesses);
      this.panelInfos.Controls.Add(this.checkBoxScanQuar);
      this.panelInfos.Controls.Add(this.checkBoxResolveSymLinks);
      this.panelInfos.Controls.Add(this.checkBoxDontScanRegistry);
      this.panelInfos.Controls.Add(this.checkBoxDontScanMemory);
      this.panelInfos.Location = new Point(3, 23);
      this.panelInfos.Name = "panelInfos";
      this.panelInfos.Size = new Size(290, 348);
      this.panelInfos.TabIndex = 0;
      // 
      // check boxes
      // 
      SetupCheckBox(this.checkBoxDontScanArk, "checkBoxDontScanArk", 232, 9);
      SetupCheckBox(this.checkBoxFullArkScan, "checkBoxFullArkScan", 320, 13);
      SetupCheckBox(this.checkBoxScannAllDrives, "checkBoxScannAllDrives", 254, 10);
      SetupCheckBox(this.checkBoxScanFloppies, "checkBoxScanFloppies", 298, 12);
      SetupCheckBox(this.checkBoxScanCds, "checkBoxScanCds", 276, 11);
      SetupCheckBox(this.checkBoxScanMappedDrives, "checkBoxScanMappedDrives", 122, 4);
      SetupCheckBox(this.checkBoxIgnoreOfflinesFiles, "checkBoxIgnoreOfflinesFiles", 210, 8);
      SetupCheckBox(this.checkBoxDontScanBootSector, "checkBoxDontScanBootSector", 144, 5);
      SetupCheckBox(this.checkBoxDontScanMainBootSector, "checkBoxDontScanMainBootSector", 188, 7);
      SetupCheckBox(this.checkBoxDontVerifyWintrustrusts, "checkBoxDontVerifyWintrustrusts", 166, 6);
      SetupCheckBox(this.checkBoxDontScanRunningProcesses, "checkBoxDontScanRunningProcesses", 12, 0);
      SetupCheckBox(this.checkBoxScanQuar, "checkBoxScanQuar", 100, 3);
      SetupCheckBox(this.checkBoxResolveSymLinks, "checkBoxResolveSymLinks", 34, 1);
      SetupCheckBox(this.checkBoxDontScanRegistry, "checkBoxDontScanRegistry", 78, 2);
      SetupCheckBox(this.checkBoxDontScanMemory, "checkBoxDontScanMemory", 56, 2);
      // 
      // ScannerParametersEditor
      // 
      this.ClientSize = new Size(296, 398);
      this.GroupBoxControl = this.panelInfos;
      this.Name = "ScannerParametersEditor";
      this.panelInfos.ResumeLayout(false);
      this.panelInfos.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
