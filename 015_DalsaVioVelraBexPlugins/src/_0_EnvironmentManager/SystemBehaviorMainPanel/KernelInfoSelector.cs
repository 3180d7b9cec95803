/*
 * Lets the user pick kernel rules from a database list, narrowed by a search box. On load,
 * KernelMonitor fills the private rule list, and DisplayData rebuilds the list view from it,
 * keeping rows whose driver name or hash contains the search text. Each keystroke in the search
 * box rebuilds the view again. Each selection change recomputes whether OK is enabled, based on
 * the MultiSelection mode. OK copies the rule objects of the selected rows into Selected and sets
 * DialogResult to OK, while Cancel empties Selected.
 */
namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.SystemBehaviorMainPanel
{
    using DalsaVio.VelraBex._Types;
    using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.KernelComponents;
    using KernelRule = DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.KernelComponents.KernelRule;
    using DalsaVio._Controls;
    using DalsaVio._Localization;
    using DalsaVio._Utils;
    using DalsaVio._Resources;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    /// <summary>
    ///     Summary description for KernelInfoSelector.
    /// </summary>
    public class KernelInfoSelector : BasePanelOkCancel
    {
        /// <summary>
        /// </summary>
        private readonly List<KernelRule> _collection = new List<KernelRule>();

        /// <summary>
        /// </summary>
        private readonly List<KernelRule> _selected = new List<KernelRule>();

        /// <summary>
        /// </summary>
        private readonly KernelMonitor _request = new KernelMonitor();

        /// <summary>
        /// </summary>
        /// <returns></returns>
        internal ICollection<KernelRule> Selected => _selected;

        /// <summary>
        /// </summary>
        private bool _multiselection;

        /// <summary>
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        [Browsable(false)]
        public bool MultiSelection
        {
            get
            {
                return _multiselection;
            }
            // Only SelectedRequired reads this, and only on a selection change, so switching the
            // mode does not update the OK button until the selection next changes.
            set
            {
                _multiselection = value;
            }
        }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        private bool SelectedRequired
        {
            get
            {
                // A null selection collection gives false, which keeps OK disabled.
                if (listViewPanelEditor.SelectedLines != null)
                {
                    // In multi-selection mode any non-zero count qualifies, and in single mode
                    // exactly one does. With MultiSelection false and two rows selected this gives
                    // false, so OK stays disabled.
                    if ((_multiselection && (listViewPanelEditor.SelectedLines.Count > 0)) || (!_multiselection && (listViewPanelEditor.SelectedLines.Count == 1)))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private IContainer components;

        private System.Windows.Forms.Panel panelBase;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.TextBox textBoxSearch;
        private System.Windows.Forms.Label labelSearch;
        private DalsaVio._Controls.ListViewEx listViewPanelEditor;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExName;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExHash;

        /// <summary>
        /// </summary>
        public KernelInfoSelector()
        {

            // The designer setup must run first, because the next call writes texts into the
            // columns and label that it creates.
            this.InitializeComponent();
            this.DalsavioLoadComponent();
        }

        /// <summary>
        /// </summary>
        private void DalsavioLoadComponent()
        {
            // OK starts disabled and is enabled only by the selection-change handler once
            // SelectedRequired holds.
            base.ButtonOKEnabled = false;

            // This runs after InitializeComponent, so this image replaces the one the designer
            // assigned.
            base.Image = DalsaVio._Resources.Shared.generic_network_network_large;
            base.GroupBoxLabel = Messages.GetString("__g_group_kernelselector__", true);

            this.listViewColumnExName.Text = Messages.GetString("__g_column_name__", true);
            this.listViewColumnExHash.Text = Messages.GetString("__g_column_checksum__", true);
            this.labelSearch.Text = Messages.GetString("__g_label_search__", true);

        }

        /// <summary>
        /// </summary>
        private void ReloadList()
        {
            try
            {
                // The monitor clears and refills the shared list. Its status return is ignored
                // here, so only exceptions reach the message box below.
                this._request.FillInterfacesList(_collection);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="filter"></param>
        private void DisplayData(string filter)
        {
            try
            {
                // Lines and selection are cleared before rebuilding, so a previous selection does
                // not survive a change of filter.
                this.listViewPanelEditor.Lines.Clear();
                this.listViewPanelEditor.SelectedLines.Clear();
                this.listViewPanelEditor.BeginInit();

                foreach (var kernel in _collection)
                {
                    // Matching is a case-insensitive substring test on either field. An empty
                    // filter matches every rule because IndexOf with an empty string returns 0. A
                    // filter of "abc" keeps a rule whose hash contains "ABC".
                    if ((kernel.DriverName.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0) ||
                        (kernel.DriverHashCode.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0))
                    {
                        // Each line has two cells and is built from the rule it shows.
                        var line = new ListViewLineEx(2, this.listViewPanelEditor.Lines, kernel);

                        // The cells are added in column order, name first and then hash, both as
                        // text.
                        line.Items.Add(new ListViewItemEx("DriverName", eItemInfo.Text, false));
                        line.Items.Add(new ListViewItemEx("DriverHashCode", eItemInfo.Text, false));
                    }
                }
                this.listViewPanelEditor.EndRefresh();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox1TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Refilters the already loaded list on every text change, without querying the
                // database again.
                this.DisplayData(this.textBoxSearch.Text);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListViewPanelEditorSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Re-evaluated on each selection change, including selections made after a
                // refilter.
                base.ButtonOKEnabled = SelectedRequired;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SystemBehaviorInterfaceEditorLoad(object sender, EventArgs e)
        {
            try
            {
                this.ReloadList();
                // The list is loaded before the first display, so with an empty search box the
                // initial view shows all loaded rules.
                this.DisplayData(this.textBoxSearch.Text);
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, a failure here is logged as an error-severity user
                // message instead of shown in a message box.
                Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void buttonExOk_Click(object sender, EventArgs e)
        {
            // Rows are visited in the order the selection collection yields them. Null rows and
            // rows whose Tag is not a KernelRule are skipped.
            foreach (ListViewLineEx line in this.listViewPanelEditor.SelectedLines)
            {
                if (line == null)
                {
                    continue;
                }

                var kernel = line.Tag as KernelRule;
                if (kernel != null)
                {
                    // Rules are appended to the existing contents; only Cancel empties the list.
                    this._selected.Add(kernel);
                }
            }

            // A result of OK tells the caller that Selected holds the chosen rules.
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void buttonExCancel_Click(object sender, EventArgs e)
        {
            // discard any modification.
            this._selected.Clear();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only when called with disposing true, and the base
            // class then does its own cleanup.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

    #region Designer Implementation

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            panelBase = new System.Windows.Forms.Panel();
            listViewPanelEditor = new DalsaVio._Controls.ListViewEx();
            listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
            listViewColumnExHash = new DalsaVio._Controls.ListViewColumnEx();
            panelTop = new System.Windows.Forms.Panel();
            textBoxSearch = new System.Windows.Forms.TextBox();
            labelSearch = new System.Windows.Forms.Label();
            panelBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)listViewPanelEditor).BeginInit();
            panelTop.SuspendLayout();
            SuspendLayout();
            //
            // panelBase
            //
            panelBase.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelBase.Controls.Add(listViewPanelEditor);
            panelBase.Controls.Add(panelTop);
            panelBase.Location = new System.Drawing.Point(0, 28);
            panelBase.Name = "panelBase";
            panelBase.Padding = new System.Windows.Forms.Padding(12, 7, 12, 7);
            panelBase.Size = new System.Drawing.Size(757, 324);
            panelBase.TabIndex = 2;
            //
            // listViewPanelEditor
            //
            listViewPanelEditor.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            listViewPanelEditor.CanBrowseItem = null;
            listViewPanelEditor.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] { listViewColumnExName, listViewColumnExHash });
            listViewPanelEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            listViewPanelEditor.Location = new System.Drawing.Point(12, 33);
            listViewPanelEditor.Module = 0;
            listViewPanelEditor.Name = "listViewPanelEditor";
            listViewPanelEditor.Object = null;
            listViewPanelEditor.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            listViewPanelEditor.Size = new System.Drawing.Size(733, 284);
            listViewPanelEditor.TabIndex = 1;
            listViewPanelEditor.SelectedIndexChanged += new System.EventHandler(this.ListViewPanelEditorSelectedIndexChanged);
            //
            // listViewColumnExName
            //
            listViewColumnExName.ImageName = "policy_application_path";
            listViewColumnExName.VisibleIndex = 0;
            listViewColumnExName.Width = 240;
            //
            // listViewColumnExHash
            //
            listViewColumnExHash.ImageName = "policy_control_rank";
            listViewColumnExHash.VisibleIndex = 1;
            listViewColumnExHash.Width = 474;
            //
            // panelTop
            //
            panelTop.Controls.Add(textBoxSearch);
            panelTop.Controls.Add(labelSearch);
            panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            panelTop.Location = new System.Drawing.Point(12, 7);
            panelTop.Name = "panelTop";
            panelTop.Size = new System.Drawing.Size(733, 26);
            panelTop.TabIndex = 0;
            //
            // textBoxSearch
            //
            textBoxSearch.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBoxSearch.Location = new System.Drawing.Point(99, 1);
            textBoxSearch.Name = "textBoxSearch";
            textBoxSearch.Size = new System.Drawing.Size(634, 23);
            textBoxSearch.TabIndex = 1;
            textBoxSearch.TextChanged += new System.EventHandler(this.TextBox1TextChanged);
            //
            // labelSearch
            //
            labelSearch.AutoSize = true;
            labelSearch.Location = new System.Drawing.Point(9, 5);
            labelSearch.Name = "labelSearch";
            labelSearch.Size = new System.Drawing.Size(0, 15);
            labelSearch.TabIndex = 0;
            //
            // KernelInfoSelector
            //
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            ClientSize = new System.Drawing.Size(757, 393);
            GroupBoxControl = panelBase;
            Image = DalsaVio._Resources.Shared.policy_settings_kernel;
            Name = "KernelInfoSelector";
            Load += new System.EventHandler(this.SystemBehaviorInterfaceEditorLoad);
            panelBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)listViewPanelEditor).EndInit();
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            ResumeLayout(false);

        }

        #endregion
    }
}
