using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.ExtendedXP;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels
{
    partial class TemplateDisplayPanel
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox gbDescription;
        private Panel panelTitle;
        private ToolStrip toolStrip1;
        private ToolStripLabel lbTemplateName;
        private ToolStripComboBox cbTemplateVersion;
        private ToolStripSplitButton btAddTemplate;
        private ToolStripSplitButton btRemoveTemplate;
        private ToolStripMenuItem btRemoveMultipleTemplates;
        private Label lbDescription;
        private PropertyGridView parametersGridView;
        private ImageList buttonsImageList;
        private ToolBarExButton toolBarExButtonAdd;
        private ToolBarExButton toolBarExButtonRemove;
        private StaticImageList staticImageList;
        private Panel panel1;
        private Button btCollapseExpand;
        private ToolStripMenuItem btAddTemplateFromCurrent;

        private PropertyListView parameterListView;
        private ListViewColumnEx privilegeListViewColumnEx;
        private ListViewColumnEx systemListViewColumnEx;
        private ListViewColumnEx appListViewColumnEx;
        private ListViewColumnEx stateListViewColumnEx;
        private ListViewColumnEx attSrcListViewColumnEx;
        private ListViewColumnEx attDstListViewColumnEx;
        private ListViewColumnEx dllListViewColumnEx;
        private ListViewColumnEx regListViewColumnEx;
        private ListViewColumnEx networkListViewColumnEx;
        private ListViewColumnEx suListViewColumnEx;
        private ListViewColumnEx filesListViewColumnEx;
        private ListViewColumnEx keylogListViewColumnEx;
        private ListViewColumnEx descListViewColumnEx;
        private ListViewColumnEx overFlowListViewColumnEx;
        private ListViewColumnEx rebootListViewColumnEx;
        private ListViewColumnEx cpuListViewColumnEx;
        private ListViewColumnEx exeOnRemovableListViewColumnEx;
        private ListViewColumnEx ranklistViewColumnEx;
        private ListViewColumnEx listViewColumnExGroup;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateDisplayPanel));
            this.gbDescription = new System.Windows.Forms.GroupBox();
            this.lbDescription = new System.Windows.Forms.Label();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.lbTemplateName = new System.Windows.Forms.ToolStripLabel();
            this.cbTemplateVersion = new System.Windows.Forms.ToolStripComboBox();
            this.btAddTemplate = new System.Windows.Forms.ToolStripSplitButton();
            this.btAddTemplateFromCurrent = new System.Windows.Forms.ToolStripMenuItem();
            this.btRemoveTemplate = new System.Windows.Forms.ToolStripSplitButton();
            this.btRemoveMultipleTemplates = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btCollapseExpand = new System.Windows.Forms.Button();
            this.ranklistViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.stateListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.appListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.attSrcListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.attDstListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.dllListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.regListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.networkListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.suListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.filesListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.keylogListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.overFlowListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.rebootListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.cpuListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.exeOnRemovableListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.descListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExGroup = new DalsaVio._Controls.ListViewColumnEx();
            this.privilegeListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.systemListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.buttonsImageList = new System.Windows.Forms.ImageList(this.components);
            this.parametersGridView = new DalsaVio._Controls.PropertyGridView();
            this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
            this.staticImageList = new DalsaVio._Controls.StaticImageList();
            this.parameterListView = new DalsaVio._Controls.PropertyListView();
            this.gbDescription.SuspendLayout();
            this.panelTitle.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.parametersGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.parameterListView)).BeginInit();
            this.SuspendLayout();
            // 
            // gbDescription
            // 
            this.gbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDescription.AutoSize = true;
            this.gbDescription.BackColor = System.Drawing.Color.White;
            this.gbDescription.Controls.Add(this.lbDescription);
            this.gbDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbDescription.Location = new System.Drawing.Point(0, 26);
            this.gbDescription.Name = "gbDescription";
            this.gbDescription.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.gbDescription.Size = new System.Drawing.Size(639, 54);
            this.gbDescription.TabIndex = 0;
            this.gbDescription.TabStop = false;
            this.gbDescription.Text = "Description";
            // 
            // lbDescription
            // 
            this.lbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbDescription.AutoSize = true;
            this.lbDescription.Location = new System.Drawing.Point(7, 13);
            this.lbDescription.Margin = new System.Windows.Forms.Padding(5);
            this.lbDescription.MinimumSize = new System.Drawing.Size(0, 15);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Padding = new System.Windows.Forms.Padding(5);
            this.lbDescription.Size = new System.Drawing.Size(78, 23);
            this.lbDescription.TabIndex = 0;
            this.lbDescription.Text = "No Template";
            // 
            // panelTitle
            // 
            this.panelTitle.Controls.Add(this.toolStrip1);
            this.panelTitle.Controls.Add(this.panel1);
            this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(639, 25);
            this.panelTitle.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbTemplateName,
            this.cbTemplateVersion,
            this.btAddTemplate,
            this.btRemoveTemplate});
            this.toolStrip1.Location = new System.Drawing.Point(27, 0);
            this.toolStrip1.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(612, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // lbTemplateName
            // 
            this.lbTemplateName.AutoSize = false;
            this.lbTemplateName.Name = "lbTemplateName";
            this.lbTemplateName.Size = new System.Drawing.Size(220, 22);
            this.lbTemplateName.Text = "Oracle Java JRE";
            this.lbTemplateName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbTemplateVersion
            // 
            this.cbTemplateVersion.AutoToolTip = true;
            this.cbTemplateVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTemplateVersion.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.cbTemplateVersion.Name = "cbTemplateVersion";
            this.cbTemplateVersion.Size = new System.Drawing.Size(150, 25);
            this.cbTemplateVersion.SelectedIndexChanged += new System.EventHandler(this.cbTemplateVersion_SelectedValueChanged);
            // 
            // btAddTemplate
            // 
            this.btAddTemplate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btAddTemplateFromCurrent});
            this.btAddTemplate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btAddTemplate.Name = "btAddTemplate";
            this.btAddTemplate.Size = new System.Drawing.Size(145, 22);
            this.btAddTemplate.Text = "Ajouter un template";
            this.btAddTemplate.ButtonClick += new System.EventHandler(this.btAddTemplate_ButtonClick);
            this.btAddTemplate.DropDownOpening += new System.EventHandler(this.btAddTemplate_DropDownOpening);
            // 
            // btAddTemplateFromCurrent
            // 
            this.btAddTemplateFromCurrent.Name = "btAddTemplateFromCurrent";
            this.btAddTemplateFromCurrent.Size = new System.Drawing.Size(159, 22);
            this.btAddTemplateFromCurrent.Text = "Depuis l\'existant";
            this.btAddTemplateFromCurrent.Click += new System.EventHandler(this.btAddTemplateFromCurrent_Click);
            // 
            // btRemoveTemplate
            // 
            this.btRemoveTemplate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btRemoveMultipleTemplates});
            this.btRemoveTemplate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btRemoveTemplate.Name = "btRemoveTemplate";
            this.btRemoveTemplate.Size = new System.Drawing.Size(94, 22);
            this.btRemoveTemplate.Text = "Supprimer";
            this.btRemoveTemplate.ButtonClick += new System.EventHandler(this.btRemoveTemplate_ButtonClick);
            // 
            // btRemoveMultipleTemplates
            // 
            this.btRemoveMultipleTemplates.Name = "btRemoveMultipleTemplates";
            this.btRemoveMultipleTemplates.Size = new System.Drawing.Size(234, 22);
            this.btRemoveMultipleTemplates.Text = "Supprimer plusieurs templates";
            this.btRemoveMultipleTemplates.Click += new System.EventHandler(this.btRemoveMultipleTemplates_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btCollapseExpand);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(27, 25);
            this.panel1.TabIndex = 5;
            // 
            // btCollapseExpand
            // 
            this.btCollapseExpand.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btCollapseExpand.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btCollapseExpand.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btCollapseExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btCollapseExpand.Location = new System.Drawing.Point(4, 4);
            this.btCollapseExpand.Margin = new System.Windows.Forms.Padding(0);
            this.btCollapseExpand.Name = "btCollapseExpand";
            this.btCollapseExpand.Size = new System.Drawing.Size(16, 16);
            this.btCollapseExpand.TabIndex = 4;
            this.btCollapseExpand.Text = "+";
            this.btCollapseExpand.UseVisualStyleBackColor = false;
            this.btCollapseExpand.Click += new System.EventHandler(this.btCollapseExpand_Click);
            // 
            // ranklistViewColumnEx
            // 
            this.ranklistViewColumnEx.Bounds = new System.Drawing.Rectangle(0, 0, 22, 50);
            this.ranklistViewColumnEx.ImageIndex = 20;
            this.ranklistViewColumnEx.Text = "Rank";
            // 
            // stateListViewColumnEx
            // 
            this.stateListViewColumnEx.Bounds = new System.Drawing.Rectangle(22, 0, 60, 50);
            this.stateListViewColumnEx.ImageIndex = 2;
            this.stateListViewColumnEx.Text = "State";
            // 
            // appListViewColumnEx
            // 
            this.appListViewColumnEx.Bounds = new System.Drawing.Rectangle(82, 0, 100, 50);
            this.appListViewColumnEx.ImageIndex = 155;
            this.appListViewColumnEx.Text = "Application";
            // 
            // attSrcListViewColumnEx
            // 
            this.attSrcListViewColumnEx.Bounds = new System.Drawing.Rectangle(182, 0, 60, 50);
            this.attSrcListViewColumnEx.Text = "Attach. Src";
            // 
            // attDstListViewColumnEx
            // 
            this.attDstListViewColumnEx.Bounds = new System.Drawing.Rectangle(242, 0, 60, 50);
            this.attDstListViewColumnEx.Text = "Attch. Dst";
            // 
            // dllListViewColumnEx
            // 
            this.dllListViewColumnEx.Bounds = new System.Drawing.Rectangle(302, 0, 60, 50);
            this.dllListViewColumnEx.Text = "DLL";
            // 
            // regListViewColumnEx
            // 
            this.regListViewColumnEx.Bounds = new System.Drawing.Rectangle(362, 0, 60, 50);
            this.regListViewColumnEx.Text = "Registry";
            // 
            // networkListViewColumnEx
            // 
            this.networkListViewColumnEx.Bounds = new System.Drawing.Rectangle(422, 0, 60, 50);
            this.networkListViewColumnEx.Text = "Network";
            // 
            // suListViewColumnEx
            // 
            this.suListViewColumnEx.Bounds = new System.Drawing.Rectangle(482, 0, 60, 50);
            this.suListViewColumnEx.Text = "Privileges";
            // 
            // filesListViewColumnEx
            // 
            this.filesListViewColumnEx.Bounds = new System.Drawing.Rectangle(542, 0, 60, 50);
            this.filesListViewColumnEx.Text = "Files";
            // 
            // keylogListViewColumnEx
            // 
            this.keylogListViewColumnEx.Bounds = new System.Drawing.Rectangle(602, 0, 60, 50);
            this.keylogListViewColumnEx.Text = "Keylogging";
            // 
            // overFlowListViewColumnEx
            // 
            this.overFlowListViewColumnEx.Bounds = new System.Drawing.Rectangle(662, 0, 60, 50);
            this.overFlowListViewColumnEx.Text = "Overflow";
            // 
            // rebootListViewColumnEx
            // 
            this.rebootListViewColumnEx.Bounds = new System.Drawing.Rectangle(722, 0, 60, 50);
            this.rebootListViewColumnEx.Text = "Reboot";
            // 
            // cpuListViewColumnEx
            // 
            this.cpuListViewColumnEx.Bounds = new System.Drawing.Rectangle(782, 0, 60, 50);
            this.cpuListViewColumnEx.Text = "CPU control";
            // 
            // exeOnRemovableListViewColumnEx
            // 
            this.exeOnRemovableListViewColumnEx.Bounds = new System.Drawing.Rectangle(842, 0, 60, 50);
            this.exeOnRemovableListViewColumnEx.Text = "Exe on removable";
            // 
            // descListViewColumnEx
            // 
            this.descListViewColumnEx.Bounds = new System.Drawing.Rectangle(902, 0, 100, 50);
            this.descListViewColumnEx.CanMultiline = true;
            this.descListViewColumnEx.ImageIndex = 87;
            this.descListViewColumnEx.Text = "Description";
            // 
            // listViewColumnExGroup
            // 
            this.listViewColumnExGroup.Bounds = new System.Drawing.Rectangle(1002, 0, 100, 50);
            this.listViewColumnExGroup.ImageIndex = 194;
            this.listViewColumnExGroup.Text = "Group";
            // 
            // privilegeListViewColumnEx
            // 
            this.privilegeListViewColumnEx.Bounds = new System.Drawing.Rectangle(0, 0, 100, 0);
            // 
            // systemListViewColumnEx
            // 
            this.systemListViewColumnEx.Bounds = new System.Drawing.Rectangle(0, 0, 100, 0);
            // 
            // buttonsImageList
            // 
            for (int i = 0; i < 2; i++) this.buttonsImageList.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.buttonsImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.buttonsImageList.Images.SetKeyName(0, "toolbar_add.png");
            this.buttonsImageList.Images.SetKeyName(1, "toolbar_remove.png");
            // 
            // parametersGridView
            // 
            this.parametersGridView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.parametersGridView.AutoScroll = true;
            this.parametersGridView.AutoSize = true;
            this.parametersGridView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.parametersGridView.Categories = new System.Collections.ArrayList();
            this.parametersGridView.Items = new System.Collections.ArrayList();
            this.parametersGridView.Location = new System.Drawing.Point(0, 26);
            this.parametersGridView.Module = ((long)(-1));
            this.parametersGridView.Name = "parametersGridView";
            this.parametersGridView.Size = new System.Drawing.Size(639, 50);
            this.parametersGridView.TabIndex = 1;
            this.parametersGridView.Visible = false;
            // 
            // toolBarExButtonAdd
            // 
            this.toolBarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 0, 91, 20);
            this.toolBarExButtonAdd.ImageIndex = 21;
            this.toolBarExButtonAdd.Parent = null;
            this.toolBarExButtonAdd.Text = "Add Template";
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(93, 0, 113, 20);
            this.toolBarExButtonRemove.ImageIndex = 22;
            this.toolBarExButtonRemove.Parent = null;
            this.toolBarExButtonRemove.Text = "Remove Template";
            // 
            // staticImageList
            // 
            this.staticImageList.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // parameterListView
            // 
            this.parameterListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.parameterListView.AutoScroll = true;
            this.parameterListView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.parameterListView.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.ranklistViewColumnEx,
            this.stateListViewColumnEx,
            this.appListViewColumnEx,
            this.attSrcListViewColumnEx,
            this.attDstListViewColumnEx,
            this.dllListViewColumnEx,
            this.regListViewColumnEx,
            this.networkListViewColumnEx,
            this.suListViewColumnEx,
            this.filesListViewColumnEx,
            this.keylogListViewColumnEx,
            this.overFlowListViewColumnEx,
            this.rebootListViewColumnEx,
            this.cpuListViewColumnEx,
            this.exeOnRemovableListViewColumnEx,
            this.descListViewColumnEx,
            this.listViewColumnExGroup});
            this.parameterListView.Location = new System.Drawing.Point(0, 26);
            this.parameterListView.Name = "parameterListView";
            this.parameterListView.Size = new System.Drawing.Size(636, 50);
            this.parameterListView.TabIndex = 2;
            // 
            // TemplateDisplayPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.parameterListView);
            this.Controls.Add(this.parametersGridView);
            this.Controls.Add(this.gbDescription);
            this.Controls.Add(this.panelTitle);
            this.Name = "TemplateDisplayPanel";
            this.Size = new System.Drawing.Size(639, 83);
            this.gbDescription.ResumeLayout(false);
            this.gbDescription.PerformLayout();
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.parametersGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.parameterListView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
