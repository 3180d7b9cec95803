/*
 * Edits six protection flags of a SystemProtectionSettings through a copy, so that the caller's
 * object changes only on OK. The constructor keeps the caller's instance in _obj and clones it
 * into _cache. The list view rows are built against _cache, so edits land in the copy. The OK
 * handler copies the six values back and sets DialogResult.OK. Cancel carries DialogResult.Cancel
 * and leaves _obj untouched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Editor
{
    /// <summary>
    /// Provides user interface for editing of the <see cref="SystemProtectionSettings"/>.
    /// </summary>
    public class SystemProtectionSettingsEditor : SkyForm
    {
        /// <summary>
        /// Working copy handed to every list line; thrown away when the dialog is cancelled.
        /// </summary>
        private SystemProtectionSettings _cache;
        /// <summary>
        /// Caller's instance, written only in buttonExOk_Click.
        /// </summary>
        private SystemProtectionSettings _obj;
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemProtectionSettingsEditor"/> class.
        /// </summary>
        public SystemProtectionSettingsEditor(SystemProtectionSettings from)
            :base()
        {
            _cache = new SystemProtectionSettings(from);
            _obj = from;
            // Must run before the next two calls, which use controls created here and would hit
            // null references otherwise.
            InitializeComponent();
            DalsavioLoadComponent();
            DisplayCategories();
        }
        /// <summary>
        /// Displays one setting line.
        /// </summary>
        /// <param name="label">Setting label</param>
        /// <param name="propertyname">Setting name</param>
        private void DisplayItem(string label, string propertyname)
        {
            // Two items per row: the localized label and the property name that supplies the
            // value.
            ListViewLineEx _line = new ListViewLineEx(2, propertyListViewOverflow.Lines, _cache);
            _line.Items.Add(new ListViewItemEx(label, eItemInfo.TYPE | eItemInfo.STRINGARRAY, false));
            _line.Items.Add(new ListViewItemEx(propertyname, eItemInfo.Value, false));
        }
        /// <summary>
        /// Displays settings' lines.
        /// </summary>
        private void DisplayCategories()
        {

            // Emptying lines and selection first means a repeat call rebuilds six rows instead of
            // appending six more.
            propertyListViewOverflow.Lines.Clear();
            propertyListViewOverflow.SelectedLines.Clear();
            propertyListViewOverflow.BeginRefresh();
            // These six names match the properties copied back on OK; a row added here without a
            // matching copy there is never saved.
            this.DisplayItem(Messages.GetString("__KRP__", true), "KernelRand");
            this.DisplayItem(Messages.GetString("__RCP__", true), "RetToLibC");
            this.DisplayItem(Messages.GetString("__HPP__", true), "HoneyPot");
            this.DisplayItem(Messages.GetString("__NXP__", true), "NoExecute");
            this.DisplayItem(Messages.GetString("__BKP__", true), "BackTrace");
            this.DisplayItem(Messages.GetString("__HSP__", true), "HeapSpray");
            propertyListViewOverflow.EndRefresh();
        }
        private void DalsavioLoadComponent()
        {
            // Replaces the designer's literal button texts, so it must follow InitializeComponent.
            groupBox1.Label = Messages.GetString("__desc_overflow_permissions__", true);
            buttonExOk.Text = Messages.GetString("__g_button_ok__", true);
            buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);
        }
        private void buttonExOk_Click(object sender, EventArgs e)
        {
            // Copies the properties one by one, so only the six listed reach the caller.
            _obj.KernelRand = _cache.KernelRand;
            _obj.RetToLibC = _cache.RetToLibC;
            _obj.HoneyPot = _cache.HoneyPot;
            _obj.NoExecute = _cache.NoExecute;
            _obj.BackTrace = _cache.BackTrace;
            _obj.HeapSpray = _cache.HeapSpray;
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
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
            this.propertyListViewOverflow = new DalsaVio._Controls.PropertyListView();
            this.listViewColumnExCategory = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExPermission = new DalsaVio._Controls.ListViewColumnEx();
            this.panelButtons.SuspendLayout();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewOverflow)).BeginInit();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonExOk);
            this.panelButtons.Controls.Add(this.buttonExCancel);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 148);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(358, 41);
            this.panelButtons.TabIndex = 1;
            // 
            // buttonExOk
            // 
            this.buttonExOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExOk.Location = new System.Drawing.Point(191, 7);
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
            this.buttonExCancel.Location = new System.Drawing.Point(272, 7);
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
            this.groupBoxContainer1.Size = new System.Drawing.Size(358, 148);
            this.groupBoxContainer1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Control = this.propertyListViewOverflow;
            this.groupBox1.Controls.Add(this.propertyListViewOverflow);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(358, 148);
            this.groupBox1.TabIndex = 0;
            // 
            // propertyListViewOverflow
            // 
            this.propertyListViewOverflow.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyListViewOverflow.BackColor = System.Drawing.SystemColors.Window;
            this.propertyListViewOverflow.CanBrowseItem = null;
            this.propertyListViewOverflow.ColumnHeaderHeight = 0;
            this.propertyListViewOverflow.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExCategory,
            this.listViewColumnExPermission});
            this.propertyListViewOverflow.Location = new System.Drawing.Point(0, 25);
            this.propertyListViewOverflow.Module = ((long)(0));
            this.propertyListViewOverflow.Name = "propertyListViewOverflow";
            this.propertyListViewOverflow.Object = null;
            this.propertyListViewOverflow.Padding = new System.Windows.Forms.Padding(1);
            this.propertyListViewOverflow.Size = new System.Drawing.Size(358, 123);
            this.propertyListViewOverflow.TabIndex = 2;
            this.propertyListViewOverflow.TextBoxLimit = 1024;
            // 
            // listViewColumnExCategory
            // 
            this.listViewColumnExCategory.VisibleIndex = 0;
            this.listViewColumnExCategory.Width = 216;
            // 
            // listViewColumnExPermission
            // 
            this.listViewColumnExPermission.VisibleIndex = 1;
            this.listViewColumnExPermission.Width = 117;
            // 
            // SystemProtectionSettingsEditor
            // 
            this.AcceptButton = this.buttonExOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonExCancel;
            this.ClientSize = new System.Drawing.Size(358, 189);
            this.Controls.Add(this.groupBoxContainer1);
            this.Controls.Add(this.panelButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SystemProtectionSettingsEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.panelButtons.ResumeLayout(false);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewOverflow)).EndInit();
            this.ResumeLayout(false);
            
        }
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelButtons;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBox1;
        private DalsaVio._Controls.ButtonEx buttonExOk;
        private DalsaVio._Controls.ButtonEx buttonExCancel;
        private DalsaVio._Controls.PropertyListView propertyListViewOverflow;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExCategory;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExPermission;
        #endregion
    }
}
