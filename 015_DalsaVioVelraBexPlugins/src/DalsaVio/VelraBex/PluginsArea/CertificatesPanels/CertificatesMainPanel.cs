/*
 * Shows the certificates of an assigned store in a grid where the user can import, remove, rename,
 * filter, sort and inspect them. Assigning CertificatesStore starts everything: it captures the
 * current permissions, asks the controller to reload, redraws the grid and enables the editing
 * tools by permission. Rows are drawn from the store's Certificates list, after a text filter, and
 * each row's Tag holds its SKCertificate, which sorting, removal, renaming and the details button
 * all read back. Changes go to the controller and are followed by a redraw. DisplayCertificates
 * throws when no store is set, so the store must be assigned before any handler that redraws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Certificates;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.PluginsArea.CertificatesPanels
{
	public class CertificatesMainPanel : SkyUserControl
	{
        #region Nested types

        /// <summary>
        /// Orders grid rows by the Validity date of the SKCertificate in each row's Tag, for the
        /// Validity column, whose cells mix DateTime values and text with an expired suffix. The
        /// static LastDirection keeps the direction of the most recently built comparer, across all
        /// instances, so the header-click handler can toggle it.
        /// </summary>
        private class ValidityComparer : IComparer, IComparer<DataGridViewRow>
        {
            private SortOrder _Direction;

            /// <summary>
            /// Starts at Descending so that the first click on the Validity header, which flips
            /// this value, sorts ascending.
            /// </summary>
            static ValidityComparer()
            {
                LastDirection = SortOrder.Descending;
            }

            public ValidityComparer(SortOrder direction)
            {
                _Direction = direction;
                LastDirection = direction;
            }

            int IComparer.Compare(object x, object y)
            {
                return Compare(x as DataGridViewRow, y as DataGridViewRow);
            }

            public int Compare(DataGridViewRow x, DataGridViewRow y)
            {
                if (x != null && y != null)
                {
                    SKCertificate cert1 = x.Tag as SKCertificate;
                    SKCertificate cert2 = y.Tag as SKCertificate;

                    // Only date comparisons are inverted by direction. For example, if the first
                    // certificate expires earlier, DateTime.Compare is negative: ascending returns
                    // negative and descending returns positive.
                    if (cert1 != null && cert2 != null)
                    {
                        //Invert the comparison to get the descending order
                        return (_Direction == SortOrder.Descending ? -1 : 1) * DateTime.Compare(cert1.Validity, cert2.Validity);
                    }
                    else if (cert1 != null)
                    {
                        // Returning a fixed 1 or -1 here, without the direction factor, makes rows
                        // with no certificate sort first in both directions.
                        return 1;
                    }
                    else if (cert2 != null)
                    {
                        return -1;
                    }
                }
                else if (x != null)
                {
                    // A null row sorts before a non-null row, and two nulls compare equal.
                    return 1;
                }
                else if (y != null)
                {
                    return -1;
                }

                return 0;
            }

            public static SortOrder LastDirection
            {
                get;
                private set;
            }
        }

        #endregion

        /// <summary>
        /// Receives every import, removal, description update and reload request from this panel.
        /// </summary>
        private readonly CertificateController _certificateController;
        /// <summary>
        /// Stays null until CertificatesStore is first assigned. cmDescription_Opening checks for
        /// null and UpdatePanelComponentsState does not.
        /// </summary>
        private PermissionCollection _currentPermissions;
        private SKCertificateStore _CertificatesStore;

        /// <summary>
        /// The setter's order matters. Permissions must be captured before
        /// UpdatePanelComponentsState reads them, and the reload redraws from the new store, so
        /// assigning null throws from DisplayCertificates.
        /// </summary>
        public SKCertificateStore CertificatesStore
        {
            get
            {
                return _CertificatesStore;
            }

            set
            {
                _CertificatesStore = value;
                _currentPermissions = Core.Instance.Permissions;
                RefreshCertificateList();
                UpdatePanelComponentsState();
            }
        }

        /// <summary>
        /// The grid stays empty until CertificatesStore is set. InitializeComponent must run first
        /// because DalsaVioLoadComponent sets text on the controls it creates.
        /// </summary>
        public CertificatesMainPanel(CertificateController certificateController)
		{
			InitializeComponent();
            DalsaVioLoadComponent();
            _certificateController = certificateController;
        }

        /// <summary>
        /// Replaces the designer's placeholder captions with localized strings from Messages.
        /// </summary>
        private void DalsaVioLoadComponent()
        {
            dgCertificates.SetupFontAndColors();
            toolBarExButtonImport.Text = Messages.GetString("__g_tbutton_load__");
            toolBarExButtonRemove.Text = Messages.GetString("__g_tbutton_remove__");
            toolBarExButtonRefresh.Text = Messages.GetString("__g_tbutton_refresh__");

            miRename.Text = Messages.GetString("__g_m_rename__");

            descriptionDataGridViewTextBoxColumn.HeaderText = Messages.GetString("__g_column_description__");
            deliveredToDataGridViewTextBoxColumn.HeaderText = Messages.GetString("__g_column_DeliveredTo__");
            issuerDataGridViewTextBoxColumn.HeaderText = Messages.GetString("__g_column_Issuer__");
            validityDataGridViewTextBoxColumn.HeaderText = Messages.GetString("__g_column_Validity__");

            detailDataGridViewButtonColumn.HeaderText = Messages.GetString("__g_column_details__");
            detailDataGridViewButtonColumn.Text = Messages.GetString("__g_column_details__");
        }

        #region button events

        /// <summary>
        /// Each selected file is added on its own. A CryptographicException is logged and shown,
        /// and the loop goes on with the next file, while other exceptions propagate. The redraw
        /// runs even when the dialog is cancelled, and it only redisplays the store without asking
        /// the controller to reload.
        /// </summary>
        private void toolBarExButtonImport_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofdFileDialog = new OpenFileDialog())
            {
                ofdFileDialog.Multiselect = true;
                ofdFileDialog.Filter = Messages.FormatString("__g_certificates_filter__", SKCertificate.ExtensionFilter);

                if (ofdFileDialog.ShowDialog() == DialogResult.OK)
                {
                    //Import certificates files.
                    foreach (String str in ofdFileDialog.FileNames)
                    {
                        try
                        {
                            _certificateController.AddNewCertificate(str);
                        }
                        catch (CryptographicException ex)
                        {
                            Logger.Instance.LogUserMessage(Messages.FormatString("__import_certificate_failed__", str), eMessageSeverity.Severe);
                            Logger.Instance.ShowException(ex, Logger.eLogMode.ShowOnUser, false);
                        }
                    }
                }
            }

            DisplayCertificates();
        }

        private void toolBarExButtonRemove_Click(object sender, EventArgs e)
        {
            RemoveSelection();
        }

        private void toolBarExButtonRefresh_Click(object sender, EventArgs e)
        {
            RefreshCertificateList();
        }

        /// <summary>
        /// Negative indices mean a header click, which is ignored. The grid is disabled while the
        /// modal certificate dialog, owned by this control's handle, is open.
        /// </summary>
        private void dgCertificates_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = sender as DataGridView;
            if (dg == null
                || e.ColumnIndex < 0
                || e.RowIndex < 0)
            {
                return;
            }

            dgCertificates.Enabled = false;
            SKCertificate cert = dg.Rows[e.RowIndex].Tag as SKCertificate;
            if (dg.Columns[e.ColumnIndex] == detailDataGridViewButtonColumn && cert != null)
            {
                X509Certificate2UI.DisplayCertificate(cert.Certificate, Handle);
            }

            dgCertificates.Enabled = true;
        }

        /// <summary>
        /// Filters again on every change of the search text.
        /// </summary>
        private void tbSearch_TextChanged(object sender, EventArgs e)
        {
            DisplayCertificates();
        }

        /// <summary>
        /// Working values of the header-click handler, written again on each click.
        /// </summary>
        private SortOrder _SortOrder;
        private DataGridViewColumn _SortedColumn;

        /// <summary>
        /// After a sort with a comparer the grid reports no sorted column, so a Validity sort is
        /// followed by falling back to the Validity column and flipping LastDirection. Repeated
        /// clicks on Validity therefore alternate: Descending leads to Ascending, and Ascending
        /// leads back to Descending. When the grid does report a sorted column, its current order
        /// is reused.
        /// </summary>
        private void dgCertificates_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dgCertificates.SortedColumn != null)
            {
                _SortedColumn = dgCertificates.SortedColumn;
                _SortOrder = dgCertificates.SortOrder;
            }
            else
            {
                _SortedColumn = validityDataGridViewTextBoxColumn;
                _SortOrder = ValidityComparer.LastDirection == SortOrder.Descending ? SortOrder.Ascending : SortOrder.Descending;
            }

            // Clicking a column other than the sorted one always starts in ascending order.
            if (e.ColumnIndex != _SortedColumn.Index)
            {
                _SortOrder = SortOrder.Ascending;
            }

            // Validity is sorted by its Programmatic sort mode only through this custom comparer,
            // which orders by the certificate's date rather than by the cell text.
            if (e.ColumnIndex == validityDataGridViewTextBoxColumn.Index)
            {
                dgCertificates.Sort(new ValidityComparer(_SortOrder));
                // Update the glyph.
                validityDataGridViewTextBoxColumn.HeaderCell.SortGlyphDirection = _SortOrder;
            }
            else
            {
                // The other columns sort by cell value. The Validity glyph is cleared by hand
                // because the comparer branch set it by hand.
                dgCertificates.Sort(dgCertificates.Columns[e.ColumnIndex], _SortOrder == SortOrder.Descending ?
                                    ListSortDirection.Descending : ListSortDirection.Ascending);
                //Reset Validity Glyph 
                validityDataGridViewTextBoxColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
			}
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Rows whose Tag holds no certificate are skipped. An empty selection returns before
        /// asking for confirmation, and on OK the controller removes the list and the grid is
        /// reloaded.
        /// </summary>
        private void RemoveSelection()
        {
            if (dgCertificates.SelectedRows == null
                || dgCertificates.SelectedRows.Count == 0)
            {
                return;
            }

            List<SKCertificate> deleteList = new List<SKCertificate>();
            foreach (DataGridViewRow r in dgCertificates.SelectedRows)
            {
                SKCertificate cert = r.Tag as SKCertificate;
                if (cert != null)
                {
                    deleteList.Add(cert);
                }
            }

            if (MessageBoxes.ShowQuestionOKCancel(this, "remove definitively selected item(s) ?") == DialogResult.OK)
            {
                _certificateController.RemoveCertificates(deleteList);
                RefreshCertificateList();
            }
        }

        /// <summary>
        /// Import, Remove and editing of the description column all depend on the
        /// ManageGlobalConfiguration permission. This needs _currentPermissions to be set, which
        /// the CertificatesStore setter does first.
        /// </summary>
        private void UpdatePanelComponentsState()
        {
            toolBarExButtonImport.Enabled = false;
            toolBarExButtonRemove.Enabled = false;

            bool permitted = _currentPermissions.IsPermitted(EPermission.ManageGlobalConfiguration);
            toolBarExButtonImport.Enabled = permitted;
            toolBarExButtonRemove.Enabled = permitted;
            descriptionDataGridViewTextBoxColumn.ReadOnly = !permitted;
        }

        /// <summary>
        /// Used by the Refresh button, F5 and removal. It reloads through the controller and then
        /// redraws from the store.
        /// </summary>
        private void RefreshCertificateList()
        {
            _certificateController.GetCertificateFromBdd();
            DisplayCertificates();
        }

        /// <summary>
        /// An empty filter shows every certificate. Otherwise the filter keeps certificates whose
        /// description, delivered-to or issuer contains the text, ignoring case through invariant
        /// upper-casing. For example, "ca" becomes "CA" and matches an issuer of "Root Ca".
        /// </summary>
        private void DisplayCertificates()
        {
            string filter = tbSearch.Text;
            if (CertificatesStore == null)
            {
                throw new DalsaVioException("Certificate Store NULL");
            }

            if (String.IsNullOrEmpty(filter))
            {
                FillCertificates(CertificatesStore.Certificates);
            }
            else
            {
                // Upper-cased once, outside the predicate, instead of once per certificate.
                string filterUpperCase = filter.ToUpper(CultureInfo.InvariantCulture);
                List<SKCertificate> filteredCert = CertificatesStore.Certificates.FindAll(
                        cert =>
                        cert.Description.ToUpper(CultureInfo.InvariantCulture).Contains(filterUpperCase)
                        || cert.DeliveredTo.ToUpper(CultureInfo.InvariantCulture).Contains(filterUpperCase)
                        || cert.Issuer.ToUpper(CultureInfo.InvariantCulture).Contains(filterUpperCase));
                FillCertificates(filteredCert);
            }
        }

        /// <summary>
        /// Every row is built before the grid is cleared, and the rows are added in a single
        /// AddRange call.
        /// </summary>
        private void FillCertificates(List<SKCertificate> certificates)
        {
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            foreach (SKCertificate cert in certificates)
            {
                using (DataGridViewRow r = CreateCertRow(cert))
                    rows.Add(r);
            }

            dgCertificates.Rows.Clear();
            dgCertificates.Rows.AddRange(rows.ToArray());
        }

        /// <summary>
        /// Cells are added by position in the designer's column order: description, delivered-to,
        /// issuer, validity, details. Reordering either list would put values under the wrong
        /// headers. The Tag carries the certificate that the other handlers read back.
        /// </summary>
        private DataGridViewRow CreateCertRow(SKCertificate cert)
        {
            DataGridViewRow row = new DataGridViewRow
            {
                Tag = cert,
            };

            using (DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell())
            {
                cell.Value = cert.Description;
                // Only description cells carry the rename context menu.
                cell.ContextMenuStrip = cmDescription;
                row.Cells.Add(cell);
            }

            using (DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell())
            {
                cell.Value = cert.DeliveredTo;
                row.Cells.Add(cell);
            }

            using (DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell())
            {
                cell.Value = cert.Issuer;
                row.Cells.Add(cell);
            }

            using (DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell())
            {
                // A certificate whose Validity is earlier than UtcNow is shown in italics, as text
                // with a localized expired suffix. Other certificates keep the raw DateTime value.
                if (cert.Validity < DateTime.UtcNow)
                {
                    cell.Style.Font = new Font(dgCertificates.DefaultCellStyle.Font, FontStyle.Italic);
                    string val = $"{cert.Validity} ({Messages.GetString("__cert_validity_expired__")})";
                    cell.Value = val;
                }
                else
                {
                    cell.Value = cert.Validity;
                }
                row.Cells.Add(cell);
            }

            // The button caption is also set on the column through UseColumnTextForButtonValue.
            using (DataGridViewButtonCell cell = new DataGridViewButtonCell())
            {
                cell.Value = Messages.GetString("__g_column_details__");
                row.Cells.Add(cell);
            }

            return row;
        }

        /// <summary>
        /// Only edits of the description column are persisted. A null cell value becomes an empty
        /// string, and the ordinal comparison makes a change of case alone count as a change, which
        /// triggers UpdateCertificate.
        /// </summary>
        private void dgCertificates_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != descriptionDataGridViewTextBoxColumn.Index)
            {
                return;
            }

            DataGridViewRow row = dgCertificates.Rows[e.RowIndex];
            SKCertificate cert = row.Tag as SKCertificate;
            string newDescription = row.Cells[e.ColumnIndex].Value != null ? row.Cells[e.ColumnIndex].Value.ToString() : string.Empty;
            if (string.CompareOrdinal(newDescription, cert.Description) != 0)
            {
                cert.Description = newDescription;
                _certificateController.UpdateCertificate(cert);
            }
        }

        /// <summary>
        /// Delete acts only while Remove is enabled, so it follows the same permission. F2 starts
        /// editing only when exactly one row is selected.
        /// </summary>
        private void dgCertificates_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete
                && toolBarExButtonRemove.Enabled)
            {
                RemoveSelection();
            }
            else if (e.KeyCode == Keys.F5)
            {
                RefreshCertificateList();
            }
            else if (e.KeyCode == Keys.F2
                && dgCertificates.SelectedRows.Count == 1)
            {
                dgCertificates.BeginEdit(true);
            }
        }

        /// <summary>
        /// MouseDown has already made the clicked cell current, and the menu exists only on
        /// description cells, so the edit opens on the clicked description.
        /// </summary>
        private void miRename_Click(object sender, EventArgs e)
        {
            dgCertificates.BeginEdit(true);
        }

        /// <summary>
        /// Any button press on a cell moves the current cell to it, so the context menu and rename
        /// act on the clicked row. With Ctrl or Shift held it does nothing, which keeps
        /// multi-selection intact.
        /// </summary>
        private void dgCertificates_MouseDown(object sender, MouseEventArgs e)
        {
            if (((ModifierKeys & Keys.Control) == Keys.Control || (ModifierKeys & Keys.Shift) == Keys.Shift))
            {
                return;
            }

            DataGridView.HitTestInfo ht = dgCertificates.HitTest(e.X, e.Y);
            if (ht.Type == DataGridViewHitTestType.Cell)
            {
                dgCertificates.CurrentCell = dgCertificates.Rows[ht.RowIndex].Cells[ht.ColumnIndex];
            }
        }

        /// <summary>
        /// Cancels the rename menu when no permissions have been captured yet or renaming is not
        /// allowed.
        /// </summary>
        private void cmDescription_Opening(object sender, CancelEventArgs e)
        {
            if (_currentPermissions == null
                || !_currentPermissions.IsPermitted(EPermission.ManageGlobalConfiguration))
            {
                e.Cancel = true;
            }
        }

        #endregion Private Functions

        #region Autogenerated code

        /// <summary>
        /// Disposes the designer's component container, which owns cmDescription, before the base
        /// control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
				if(components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel backPanel;
        private DalsaVio._Controls.ToolBarEx toolBarExCertificates;
        protected DalsaVio._Controls.ToolBarExButton toolBarExButtonRemove;
        protected DalsaVio._Controls.ToolBarExButton toolBarExButtonImport;
        protected DalsaVio._Controls.ToolBarExButton toolBarExButtonRefresh;
        /// <summary>
        /// Grid with full-row selection and no added or deleted rows from the user, so rows only
        /// change through FillCertificates.
        /// </summary>
        private DalsaVio._Controls.SKDataGridView dgCertificates;
        private System.Windows.Forms.Panel panelToolbar;
        private DalsaVio._Controls.TextBoxSearch tbSearch;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.backPanel = new System.Windows.Forms.Panel();
            this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
            this.dgCertificates = new DalsaVio._Controls.SKDataGridView();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deliveredToDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.issuerDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.validityDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.detailDataGridViewButtonColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.panelToolbar = new System.Windows.Forms.Panel();
            this.searchPanel = new System.Windows.Forms.Panel();
            this.tbSearch = new DalsaVio._Controls.TextBoxSearch();
            this.toolBarExCertificates = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonImport = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonRefresh = new DalsaVio._Controls.ToolBarExButton();
            this.cmDescription = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miRename = new System.Windows.Forms.ToolStripMenuItem();
            this.panelMargin = new System.Windows.Forms.Panel();
            this.backPanel.SuspendLayout();
            this.skControlBorder1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgCertificates)).BeginInit();
            this.panelToolbar.SuspendLayout();
            this.searchPanel.SuspendLayout();
            this.cmDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // backPanel
            // 
            this.backPanel.Controls.Add(this.skControlBorder1);
            this.backPanel.Controls.Add(this.panelMargin);
            this.backPanel.Controls.Add(this.panelToolbar);
            this.backPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.backPanel.Location = new System.Drawing.Point(0, 0);
            this.backPanel.Name = "backPanel";
            this.backPanel.Size = new System.Drawing.Size(760, 482);
            this.backPanel.TabIndex = 0;
            // 
            // skControlBorder1
            // 
            this.skControlBorder1.Controls.Add(this.dgCertificates);
            this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skControlBorder1.Location = new System.Drawing.Point(0, 29);
            this.skControlBorder1.Name = "skControlBorder1";
            this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
            this.skControlBorder1.Size = new System.Drawing.Size(760, 453);
            this.skControlBorder1.TabIndex = 5;
            // 
            // dgCertificates
            // 
            this.dgCertificates.AllowUserToAddRows = false;
            this.dgCertificates.AllowUserToDeleteRows = false;
            this.dgCertificates.AllowUserToResizeRows = false;
            this.dgCertificates.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgCertificates.BackgroundColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.dgCertificates.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgCertificates.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgCertificates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgCertificates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.descriptionDataGridViewTextBoxColumn,
            this.deliveredToDataGridViewTextBoxColumn,
            this.issuerDataGridViewTextBoxColumn,
            this.validityDataGridViewTextBoxColumn,
            this.detailDataGridViewButtonColumn});
            this.dgCertificates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgCertificates.Location = new System.Drawing.Point(1, 1);
            this.dgCertificates.Name = "dgCertificates";
            this.dgCertificates.RowHeadersVisible = false;
            this.dgCertificates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgCertificates.ShowCellErrors = false;
            this.dgCertificates.Size = new System.Drawing.Size(758, 451);
            this.dgCertificates.TabIndex = 2;
            this.dgCertificates.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgCertificates_CellContentClick);
            this.dgCertificates.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgCertificates_CellEndEdit);
            this.dgCertificates.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgCertificates_ColumnHeaderMouseClick);
            this.dgCertificates.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgCertificates_KeyDown);
            this.dgCertificates.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgCertificates_MouseDown);
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "__description__";
            this.descriptionDataGridViewTextBoxColumn.MaxInputLength = 100;
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            // 
            // deliveredToDataGridViewTextBoxColumn
            // 
            this.deliveredToDataGridViewTextBoxColumn.HeaderText = "__deliveredTo__";
            this.deliveredToDataGridViewTextBoxColumn.Name = "deliveredToDataGridViewTextBoxColumn";
            this.deliveredToDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // issuerDataGridViewTextBoxColumn
            // 
            this.issuerDataGridViewTextBoxColumn.HeaderText = "__issuer__";
            this.issuerDataGridViewTextBoxColumn.Name = "issuerDataGridViewTextBoxColumn";
            this.issuerDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // validityDataGridViewTextBoxColumn
            // 
            this.validityDataGridViewTextBoxColumn.HeaderText = "__validity__";
            this.validityDataGridViewTextBoxColumn.Name = "validityDataGridViewTextBoxColumn";
            this.validityDataGridViewTextBoxColumn.ReadOnly = true;
            this.validityDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // detailDataGridViewButtonColumn
            // 
            this.detailDataGridViewButtonColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.detailDataGridViewButtonColumn.HeaderText = "__detail__";
            this.detailDataGridViewButtonColumn.Name = "detailDataGridViewButtonColumn";
            this.detailDataGridViewButtonColumn.ReadOnly = true;
            this.detailDataGridViewButtonColumn.UseColumnTextForButtonValue = true;
            this.detailDataGridViewButtonColumn.Width = 62;
            // 
            // panelToolbar
            // 
            this.panelToolbar.Controls.Add(this.searchPanel);
            this.panelToolbar.Controls.Add(this.toolBarExCertificates);
            this.panelToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelToolbar.Location = new System.Drawing.Point(0, 0);
            this.panelToolbar.Name = "panelToolbar";
            this.panelToolbar.Size = new System.Drawing.Size(760, 25);
            this.panelToolbar.TabIndex = 4;
            // 
            // searchPanel
            // 
            this.searchPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.searchPanel.Controls.Add(this.tbSearch);
            this.searchPanel.Location = new System.Drawing.Point(552, 2);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.Size = new System.Drawing.Size(206, 21);
            this.searchPanel.TabIndex = 4;
            // 
            // tbSearch
            // 
            this.tbSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbSearch.Location = new System.Drawing.Point(0, 0);
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.tbSearch.Size = new System.Drawing.Size(206, 21);
            this.tbSearch.TabIndex = 3;
            this.tbSearch.TextChanged += new System.EventHandler(this.tbSearch_TextChanged);
            // 
            // toolBarExCertificates
            // 
            this.toolBarExCertificates.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonImport,
            this.toolBarExButtonRemove,
            this.toolBarExButtonRefresh});
            this.toolBarExCertificates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBarExCertificates.Location = new System.Drawing.Point(0, 0);
            this.toolBarExCertificates.Name = "toolBarExCertificates";
            this.toolBarExCertificates.Size = new System.Drawing.Size(760, 25);
            this.toolBarExCertificates.TabIndex = 1;
            // 
            // toolBarExButtonImport
            // 
            this.toolBarExButtonImport.Bounds = new System.Drawing.Rectangle(0, 1, 69, 23);
            this.toolBarExButtonImport.ImageName = "generic_action_add";
            this.toolBarExButtonImport.Parent = this.toolBarExCertificates;
            this.toolBarExButtonImport.Text = "Import";
            this.toolBarExButtonImport.Click += new System.EventHandler(this.toolBarExButtonImport_Click);
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(71, 1, 76, 23);
            this.toolBarExButtonRemove.ImageName = "generic_action_delete";
            this.toolBarExButtonRemove.Parent = this.toolBarExCertificates;
            this.toolBarExButtonRemove.Text = "Remove";
            this.toolBarExButtonRemove.Click += new System.EventHandler(this.toolBarExButtonRemove_Click);
            // 
            // toolBarExButtonRefresh
            // 
            this.toolBarExButtonRefresh.Bounds = new System.Drawing.Rectangle(149, 1, 72, 23);
            this.toolBarExButtonRefresh.ImageName = "generic_action_refresh";
            this.toolBarExButtonRefresh.Parent = this.toolBarExCertificates;
            this.toolBarExButtonRefresh.Text = "Refresh";
            this.toolBarExButtonRefresh.Click += new System.EventHandler(this.toolBarExButtonRefresh_Click);
            // 
            // cmDescription
            // 
            this.cmDescription.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miRename});
            this.cmDescription.Name = "cmDescription";
            this.cmDescription.Size = new System.Drawing.Size(132, 26);
            this.cmDescription.Opening += new System.ComponentModel.CancelEventHandler(this.cmDescription_Opening);
            // 
            // miRename
            // 
            this.miRename.Name = "miRename";
            this.miRename.Size = new System.Drawing.Size(131, 22);
            this.miRename.Text = "miRename";
            this.miRename.Click += new System.EventHandler(this.miRename_Click);
            // 
            // panelMargin
            // 
            this.panelMargin.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMargin.Location = new System.Drawing.Point(0, 25);
            this.panelMargin.Name = "panelMargin";
            this.panelMargin.Size = new System.Drawing.Size(760, 4);
            this.panelMargin.TabIndex = 3;
            // 
            // CertificatesMainPanel
            // 
            this.Controls.Add(this.backPanel);
            this.Name = "CertificatesMainPanel";
            this.Size = new System.Drawing.Size(760, 482);
            this.backPanel.ResumeLayout(false);
            this.skControlBorder1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgCertificates)).EndInit();
            this.panelToolbar.ResumeLayout(false);
            this.searchPanel.ResumeLayout(false);
            this.cmDescription.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion



        private System.Windows.Forms.ContextMenuStrip cmDescription;
        private System.Windows.Forms.ToolStripMenuItem miRename;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveredToDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn issuerDataGridViewTextBoxColumn;
        /// <summary>
        /// Its sort mode is Programmatic in the designer, so it is sorted only by the header-click
        /// handler through ValidityComparer.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn validityDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewButtonColumn detailDataGridViewButtonColumn;
        private System.Windows.Forms.Panel searchPanel;
        private DalsaVio._Controls.SKControlBorder skControlBorder1;
        private System.Windows.Forms.Panel panelMargin;


        #endregion
    }
}
