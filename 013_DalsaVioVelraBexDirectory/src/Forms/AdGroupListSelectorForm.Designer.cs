using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Resources;
using System;
using DalsaVio.VelraBex.Directory;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Directory.Forms
{
    partial class AdGroupListSelectorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdGroupListSelectorForm));
            this.groupBoxContainer = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox = new DalsaVio._Controls.GroupBox();
            this.splitterEx1 = new DalsaVio._Controls.SplitterEx();
            this.groupboxTopPanel = new DalsaVio._Controls.GroupBox();
            this.SearchResultGroupBox = new DalsaVio._Controls.GroupBox();
            this.labelNoResults = new System.Windows.Forms.Label();
            this.adObjectListbox = new System.Windows.Forms.CheckedListBox();
            this.searchPanel = new System.Windows.Forms.Panel();
            this.comboBoxSearchBase = new System.Windows.Forms.ComboBox();
            this.labelSearchIn = new System.Windows.Forms.Label();
            this.browseSearchDNButtonEx = new DalsaVio._Controls.ButtonEx();
            this.textBoxSearchGroups = new DalsaVio._Controls.TextBoxSearch();
            this.GrouSearchLabel = new System.Windows.Forms.Label();
            this.groupBoxBottomPanel = new DalsaVio._Controls.GroupBox();
            this.VelraBexGroupsListView = new System.Windows.Forms.ListView();
            this.ColumnDN = new System.Windows.Forms.ColumnHeader();
            this.bottomPanelHeader = new System.Windows.Forms.Panel();
            this.VelraBexGroupsLabel = new System.Windows.Forms.Label();
            this.panel = new System.Windows.Forms.Panel();
            this.deletedGroupsLabel = new System.Windows.Forms.Label();
            this.buttonExOK = new DalsaVio._Controls.ButtonEx();
            this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
            this.groupBoxContainer.SuspendLayout();
            this.groupBox.SuspendLayout();
            this.groupboxTopPanel.SuspendLayout();
            this.SearchResultGroupBox.SuspendLayout();
            this.searchPanel.SuspendLayout();
            this.groupBoxBottomPanel.SuspendLayout();
            this.bottomPanelHeader.SuspendLayout();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxContainer
            // 
            this.groupBoxContainer.Controls.Add(this.groupBox);
            resources.ApplyResources(this.groupBoxContainer, "groupBoxContainer");
            this.groupBoxContainer.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox});
            this.groupBoxContainer.Name = "groupBoxContainer";
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.splitterEx1);
            this.groupBox.Controls.Add(this.groupboxTopPanel);
            this.groupBox.Controls.Add(this.groupBoxBottomPanel);
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Image = DalsaVio._Resources.Shared.generic_network_ad;
            this.groupBox.Name = "groupBox";
            // 
            // splitterEx1
            // 
            resources.ApplyResources(this.splitterEx1, "splitterEx1");
            this.splitterEx1.Name = "splitterEx1";
            this.splitterEx1.TabStop = false;
            // 
            // groupboxTopPanel
            // 
            this.groupboxTopPanel.Controls.Add(this.SearchResultGroupBox);
            this.groupboxTopPanel.Controls.Add(this.searchPanel);
            resources.ApplyResources(this.groupboxTopPanel, "groupboxTopPanel");
            this.groupboxTopPanel.Name = "groupboxTopPanel";
            // 
            // SearchResultGroupBox
            // 
            this.SearchResultGroupBox.Controls.Add(this.labelNoResults);
            this.SearchResultGroupBox.Controls.Add(this.adObjectListbox);
            resources.ApplyResources(this.SearchResultGroupBox, "SearchResultGroupBox");
            this.SearchResultGroupBox.Name = "SearchResultGroupBox";
            // 
            // labelNoResults
            // 
            resources.ApplyResources(this.labelNoResults, "labelNoResults");
            this.labelNoResults.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.labelNoResults.ForeColor = DalsaVio._Controls.Drawing.Colors.GrayText;
            this.labelNoResults.Name = "labelNoResults";
            // 
            // adObjectListbox
            // 
            resources.ApplyResources(this.adObjectListbox, "adObjectListbox");
            this.adObjectListbox.FormattingEnabled = true;
            this.adObjectListbox.Name = "adObjectListbox";
            this.adObjectListbox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.adObjectList_ItemCheck);
            // 
            // searchPanel
            // 
            this.searchPanel.Controls.Add(this.comboBoxSearchBase);
            this.searchPanel.Controls.Add(this.labelSearchIn);
            this.searchPanel.Controls.Add(this.browseSearchDNButtonEx);
            this.searchPanel.Controls.Add(this.textBoxSearchGroups);
            this.searchPanel.Controls.Add(this.GrouSearchLabel);
            resources.ApplyResources(this.searchPanel, "searchPanel");
            this.searchPanel.Name = "searchPanel";
            // 
            // comboBoxSearchBase
            // 
            resources.ApplyResources(this.comboBoxSearchBase, "comboBoxSearchBase");
            this.comboBoxSearchBase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSearchBase.FormattingEnabled = true;
            this.comboBoxSearchBase.Name = "comboBoxSearchBase";
            // 
            // labelSearchIn
            // 
            resources.ApplyResources(this.labelSearchIn, "labelSearchIn");
            this.labelSearchIn.Name = "labelSearchIn";
            // 
            // browseSearchDNButtonEx
            // 
            resources.ApplyResources(this.browseSearchDNButtonEx, "browseSearchDNButtonEx");
            this.browseSearchDNButtonEx.Name = "browseSearchDNButtonEx";
            this.browseSearchDNButtonEx.UseVisualStyleBackColor = true;
            this.browseSearchDNButtonEx.Click += new System.EventHandler(this.browseSearchDNButtonEx_Click);
            // 
            // textBoxSearchGroups
            // 
            resources.ApplyResources(this.textBoxSearchGroups, "textBoxSearchGroups");
            this.textBoxSearchGroups.AutomaticMode = false;
            this.textBoxSearchGroups.EnableClearBox = false;
            this.textBoxSearchGroups.MenuSearchVisible = false;
            this.textBoxSearchGroups.Name = "textBoxSearchGroups";
            this.textBoxSearchGroups.ButtonSearchClick += new System.EventHandler(this.textBoxSearchGroups_ButtonSearchClick);
            this.textBoxSearchGroups.TextChanged += new System.EventHandler(this.textBoxSearchGroups_TextChanged);
            // 
            // GrouSearchLabel
            // 
            resources.ApplyResources(this.GrouSearchLabel, "GrouSearchLabel");
            this.GrouSearchLabel.Name = "GrouSearchLabel";
            // 
            // groupBoxBottomPanel
            // 
            this.groupBoxBottomPanel.Controls.Add(this.VelraBexGroupsListView);
            this.groupBoxBottomPanel.Controls.Add(this.bottomPanelHeader);
            resources.ApplyResources(this.groupBoxBottomPanel, "groupBoxBottomPanel");
            this.groupBoxBottomPanel.Name = "groupBoxBottomPanel";
            // 
            // VelraBexGroupsListView
            // 
            this.VelraBexGroupsListView.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.VelraBexGroupsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnDN});
            resources.ApplyResources(this.VelraBexGroupsListView, "VelraBexGroupsListView");
            this.VelraBexGroupsListView.FullRowSelect = true;
            this.VelraBexGroupsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.VelraBexGroupsListView.MultiSelect = false;
            this.VelraBexGroupsListView.Name = "VelraBexGroupsListView";
            this.VelraBexGroupsListView.ShowItemToolTips = true;
            this.VelraBexGroupsListView.UseCompatibleStateImageBehavior = false;
            this.VelraBexGroupsListView.View = System.Windows.Forms.View.Details;
            // 
            // bottomPanelHeader
            // 
            this.bottomPanelHeader.Controls.Add(this.VelraBexGroupsLabel);
            resources.ApplyResources(this.bottomPanelHeader, "bottomPanelHeader");
            this.bottomPanelHeader.Name = "bottomPanelHeader";
            // 
            // VelraBexGroupsLabel
            // 
            resources.ApplyResources(this.VelraBexGroupsLabel, "VelraBexGroupsLabel");
            this.VelraBexGroupsLabel.Name = "VelraBexGroupsLabel";
            // 
            // panel
            // 
            this.panel.Controls.Add(this.deletedGroupsLabel);
            this.panel.Controls.Add(this.buttonExOK);
            this.panel.Controls.Add(this.buttonExCancel);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // deletedGroupsLabel
            // 
            resources.ApplyResources(this.deletedGroupsLabel, "deletedGroupsLabel");
            this.deletedGroupsLabel.ForeColor = DalsaVio._Controls.Drawing.Colors.GenericError;
            this.deletedGroupsLabel.Name = "deletedGroupsLabel";
            // 
            // buttonExOK
            // 
            resources.ApplyResources(this.buttonExOK, "buttonExOK");
            this.buttonExOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonExOK.Name = "buttonExOK";
            // 
            // buttonExCancel
            // 
            resources.ApplyResources(this.buttonExCancel, "buttonExCancel");
            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.Name = "buttonExCancel";
            // 
            // AdGroupListSelectorForm
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonExCancel;
            this.Controls.Add(this.groupBoxContainer);
            this.Controls.Add(this.panel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdGroupListSelectorForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.groupBoxContainer.ResumeLayout(false);
            this.groupBox.ResumeLayout(false);
            this.groupboxTopPanel.ResumeLayout(false);
            this.SearchResultGroupBox.ResumeLayout(false);
            this.SearchResultGroupBox.PerformLayout();
            this.searchPanel.ResumeLayout(false);
            this.searchPanel.PerformLayout();
            this.groupBoxBottomPanel.ResumeLayout(false);
            this.bottomPanelHeader.ResumeLayout(false);
            this.bottomPanelHeader.PerformLayout();
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private GroupBoxContainer groupBoxContainer;
        private System.Windows.Forms.Panel panel;
        private DalsaVio._Controls.GroupBox groupBox;
        private ButtonEx buttonExOK;
        private ButtonEx buttonExCancel;
        private System.Windows.Forms.Panel bottomPanelHeader;
        private System.Windows.Forms.Label VelraBexGroupsLabel;
        private DalsaVio._Controls.GroupBox groupboxTopPanel;
        private System.Windows.Forms.CheckedListBox adObjectListbox;
        private System.Windows.Forms.Panel searchPanel;
        private TextBoxSearch textBoxSearchGroups;
        private System.Windows.Forms.Label GrouSearchLabel;
        private SplitterEx splitterEx1;
        private DalsaVio._Controls.GroupBox groupBoxBottomPanel;
        private ButtonEx browseSearchDNButtonEx;
        private System.Windows.Forms.Label labelSearchIn;
        private System.Windows.Forms.ComboBox comboBoxSearchBase;
        private System.Windows.Forms.Label labelNoResults;
        private DalsaVio._Controls.GroupBox SearchResultGroupBox;
        private System.Windows.Forms.ListView VelraBexGroupsListView;
        private System.Windows.Forms.ColumnHeader ColumnDN;
        private System.Windows.Forms.Label deletedGroupsLabel;
    }
}
