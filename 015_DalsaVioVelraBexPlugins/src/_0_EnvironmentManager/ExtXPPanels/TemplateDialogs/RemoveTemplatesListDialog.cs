/*
 * Shows a pack's templates in a checked list and lets the user remove the checked ones or the
 * whole pack. The constructor fills the list, and load-time setup sets the localized texts and
 * disables the remove-selected button. The check handler turns that button back on once anything
 * is checked. Both remove buttons close the dialog with OK unless their confirmation is refused.
 * After the dialog closes, the caller reads RemovePack and SelectedTemplate to learn which removal
 * was chosen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types.ExtendedXP;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.TemplateDialogs
{
    public class RemoveTemplatesListDialog : SkyForm
    {
        private IContainer components;
        private GroupBoxContainer groupBoxContainerMain;
        private GroupBox groupBoxMain;
        private CheckedListBox lbTemplates;
        private Panel panel1;
        private ButtonEx btCancel;
        private ButtonEx btRemoveSelected;
        private ButtonEx btRemovePack;
        private bool _RemovePack;
        private String _pack = String.Empty;
        private FlowLayoutPanel flowLayoutPanel1;

        public bool RemovePack { get { return _RemovePack; } }

        /// <summary>
        /// Evaluated lazily, so the checked items are read when the sequence is enumerated, not
        /// when the property is read.
        /// </summary>
        public IEnumerable<skExtXPTemplate> SelectedTemplate { get { return getSelectedTemplates(); } }

        private IEnumerable<skExtXPTemplate> getSelectedTemplates()
        {
            skExtXPTemplate template;
            foreach (Object obj in this.lbTemplates.CheckedItems)
            {
                template = (skExtXPTemplate)obj;

                yield return template;
            }
        }

        public RemoveTemplatesListDialog(String pack, List<skExtXPTemplate> templates)
        {
            this.InitializeComponent();
            // Packs listed in CUSTOM_TEMPLATE_PACKS cannot be removed whole, so their pack button
            // is hidden.
            if (skExtXPTemplate.CUSTOM_TEMPLATE_PACKS.ContainsKey(pack))
            {
                this.btRemovePack.Visible = false;
            }
            // A lone template with Version 0 is not listed. Example: one template of Version 0
            // leaves the list empty, so only pack removal or cancel remain.
            if (templates.Count > 1 || (templates.Count == 0 ? false : templates[0].Version != 0))
            {
                this.lbTemplates.Items.AddRange(templates.ToArray());
            }
            this._pack = pack;
        }

        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);
            this.btRemoveSelected.Text = Messages.GetString("__g_tbutton_delete__");
            this.btRemovePack.Text = Messages.GetString("__button_delete_template__");
            this.btCancel.Text = Messages.GetString("__g_button_cancel__");
            this.groupBoxMain.Label = Messages.FormatString("__removing_templates_dialog_desc__"
                , Messages.GetString(this._pack));
            // Starts disabled because nothing is checked yet.
            this.btRemoveSelected.Enabled = false;
        }

        private void btRemoveSelected_Click(object sender, EventArgs e)
        {
            if (MessageBoxes.ShowWarningOKCancel(this, Messages.GetString("__remove_templates_confirm__")
                , Messages.GetString("__template_removed_title__")) != System.Windows.Forms.DialogResult.OK)
            {
                // The button's DialogResult is OK, so the form would close; setting None keeps it
                // open after the user refuses.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
            this._RemovePack = false;
        }

        private void lbTemplates_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the state changes, so CheckedItems still counts the item
            // being unchecked. A count of 1 therefore means the last checked item is being
            // cleared.
            if (e.CurrentValue == CheckState.Checked && e.NewValue == CheckState.Unchecked && this.lbTemplates.CheckedItems.Count == 1)
            {
                this.btRemoveSelected.Enabled = false;
            }
            else
            {
                this.btRemoveSelected.Enabled = true;
            }
        }

        private void btRemovePack_Click(object sender, EventArgs e)
        {
            if (MessageBoxes.ShowWarningOKCancel(this, Messages.GetString("__warn_delete_pack_question__")
                , Messages.GetString("__template_removed_title__")) != System.Windows.Forms.DialogResult.OK)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
            else
            {
                // Set only on confirmation; the caller uses it to choose pack removal over
                // SelectedTemplate.
                this._RemovePack = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// RightToLeft flow puts Cancel at the right edge, with the remove buttons to its left.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxContainerMain = new GroupBoxContainer();
            this.groupBoxMain = new GroupBox();
            this.lbTemplates = new CheckedListBox();
            this.panel1 = new Panel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.btCancel = new ButtonEx();
            this.btRemoveSelected = new ButtonEx();
            this.btRemovePack = new ButtonEx();
            this.groupBoxContainerMain.SuspendLayout();
            this.groupBoxMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxContainerMain
            // 
            this.groupBoxContainerMain.Controls.Add(this.groupBoxMain);
            this.groupBoxContainerMain.Dock = DockStyle.Fill;
            this.groupBoxContainerMain.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.groupBoxContainerMain.GroupBoxes.AddRange(new GroupBox[] {
            this.groupBoxMain});
            this.groupBoxContainerMain.Location = new Point(0, 0);
            this.groupBoxContainerMain.Name = "groupBoxContainerMain";
            this.groupBoxContainerMain.Size = new Size(362, 279);
            this.groupBoxContainerMain.TabIndex = 0;
            this.groupBoxContainerMain.Text = "groupBoxContainer1";
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Controls.Add(this.lbTemplates);
            this.groupBoxMain.Controls.Add(this.panel1);
            this.groupBoxMain.ImageIndex = 42;
            this.groupBoxMain.Label = "__removing_templates_dialog_desc__";
            this.groupBoxMain.Location = new Point(0, 0);
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.Padding = new System.Windows.Forms.Padding(3, 25, 3, 0);
            this.groupBoxMain.Size = new Size(362, 279);
            this.groupBoxMain.TabIndex = 1;
            // 
            // lbTemplates
            // 
            this.lbTemplates.CheckOnClick = true;
            this.lbTemplates.Dock = DockStyle.Fill;
            this.lbTemplates.FormattingEnabled = true;
            this.lbTemplates.Location = new Point(3, 25);
            this.lbTemplates.Name = "lbTemplates";
            this.lbTemplates.Size = new Size(356, 199);
            this.lbTemplates.TabIndex = 0;
            this.lbTemplates.ItemCheck += new ItemCheckEventHandler(this.lbTemplates_ItemCheck);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(3, 237);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(356, 42);
            this.panel1.TabIndex = 1;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.btCancel);
            this.flowLayoutPanel1.Controls.Add(this.btRemoveSelected);
            this.flowLayoutPanel1.Controls.Add(this.btRemovePack);
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(356, 42);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // btCancel
            // 
            this.btCancel.AutoSize = true;
            this.btCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.btCancel.Location = new Point(280, 3);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(73, 23);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = "__cancel__";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // btRemoveSelected
            // 
            this.btRemoveSelected.AutoSize = true;
            this.btRemoveSelected.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btRemoveSelected.DialogResult = DialogResult.OK;
            this.btRemoveSelected.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.btRemoveSelected.Location = new Point(151, 3);
            this.btRemoveSelected.Name = "btRemoveSelected";
            this.btRemoveSelected.Size = new Size(123, 23);
            this.btRemoveSelected.TabIndex = 0;
            this.btRemoveSelected.Text = "__RemoveSelected__";
            this.btRemoveSelected.UseVisualStyleBackColor = true;
            this.btRemoveSelected.Click += new EventHandler(this.btRemoveSelected_Click);
            // 
            // btRemovePack
            // 
            this.btRemovePack.AutoSize = true;
            this.btRemovePack.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btRemovePack.DialogResult = DialogResult.OK;
            this.btRemovePack.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.btRemovePack.Location = new Point(39, 3);
            this.btRemovePack.Name = "btRemovePack";
            this.btRemovePack.Size = new Size(106, 23);
            this.btRemovePack.TabIndex = 2;
            this.btRemovePack.Text = "__RemovePack__";
            this.btRemovePack.UseVisualStyleBackColor = true;
            this.btRemovePack.Click += new EventHandler(this.btRemovePack_Click);
            // 
            // RemoveTemplatesListDialog
            // 
            this.AcceptButton = this.btRemoveSelected;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(362, 279);
            this.Controls.Add(this.groupBoxContainerMain);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "RemoveTemplatesListDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.groupBoxContainerMain.ResumeLayout(false);
            this.groupBoxMain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
