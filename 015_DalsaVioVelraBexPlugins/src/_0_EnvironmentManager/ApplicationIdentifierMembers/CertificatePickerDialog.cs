/*
 * Shows the certificates of a store in a read-only, single-selection grid so the user can pick one
 * for an application identifier entry. On load the grid is filled and the entry's current
 * certificate is preselected. Typing in the search box refills the grid with matching
 * certificates. OK is enabled only while exactly one certificate row is selected. Closing with OK
 * stores that row's certificate in PickedCertificate, any other close restores the entry's
 * certificate, and the caller copies the result back with ApplyChanges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.Certificates;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Utils;
using System.Security.Cryptography.X509Certificates;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers
{
    public class CertificatePickerDialog : SkyForm
    {
        private readonly SKCertificateStore _certificatesStore;
        /// <summary>
        /// Never changed here: its certificate is preselected on load and restored into
        /// PickedCertificate when the dialog closes without OK.
        /// </summary>
        private readonly ApplicationIdentifierPathCertEntry _entry;
        private ToolBarExButton toolBarExButtonRefresh;
        private Panel backPanel;
        private Panel panel1;
        private TextBoxSearch tbSearch;
        private Panel panel2;
        private ButtonEx buttonOK;
        private ButtonEx buttonCancel;
        private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deliveredToDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn issuerDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn validityDataGridViewTextBoxColumn;
        private DataGridViewButtonColumn detailDataGridViewButtonColumn;
        private SKDataGridView dgCertificates;
        private SKControlBorder skControlBorder1;

        /// <summary>
        /// Starts as the entry's certificate and is replaced only in FormClosing, so it is meant to
        /// be read after the dialog has closed.
        /// </summary>
        public SKCertificate PickedCertificate { get; private set; }

        public CertificatePickerDialog(ApplicationIdentifierPathCertEntry entry, SKCertificateStore store)
        {
            if (store == null) { throw new ArgumentNullException(nameof(store)); }
            if (entry == null) { throw new ArgumentNullException(nameof(entry)); }

            InitializeComponent();

            _entry = entry;
            PickedCertificate = entry.Certificate;
            _certificatesStore = store;
        }

        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);

            dgCertificates.SetupFontAndColors();

            buttonOK.Text = Messages.GetString("__g_button_ok__");
            buttonCancel.Text = Messages.GetString("__g_button_cancel__");
            toolBarExButtonRefresh.Text = Messages.GetString("__g_tbutton_refresh__");

            descriptionDataGridViewTextBoxColumn.HeaderText = Messages.GetString("__g_column_description__");
            deliveredToDataGridViewTextBoxColumn.HeaderText = Messages.GetString("__g_column_DeliveredTo__");
            issuerDataGridViewTextBoxColumn.HeaderText = Messages.GetString("__g_column_Issuer__");
            validityDataGridViewTextBoxColumn.HeaderText = Messages.GetString("__g_column_Validity__");
            detailDataGridViewButtonColumn.HeaderText = Messages.GetString("__g_column_details__");
            detailDataGridViewButtonColumn.Text = Messages.GetString("__g_column_details__");

            // Passing the entry's certificate lets FillCertificates select its row if the store
            // holds that same instance. UpdateUserInterface must run afterwards, because OK's
            // state depends on that selection.
            DisplayEntries(_entry.Certificate);

            UpdateUserInterface();
        }

        /// <summary>
        /// Does nothing on null; otherwise it overwrites the entry's certificate, which after a
        /// Cancel is the value the entry started with.
        /// </summary>
        public void ApplyChanges(ApplicationIdentifierPathCertEntry entry)
        {
            if (entry != null)
            { 
                entry.Certificate = PickedCertificate;
            }
        }

        private void UpdateUserInterface()
        {
            buttonOK.Enabled = CanValidate();
        }

        private void DisplayEntries(SKCertificate selectedCertificate = null)
        {
            // An empty search lists the whole store. Otherwise a certificate matches when the
            // search text occurs anywhere in its description, delivered-to or issuer text,
            // ignoring case by upper-casing both sides with the invariant culture; for example
            // "root" becomes "ROOT" and matches an issuer "My Root CA". Validity is not searched.
            string filter = tbSearch.Text;
            if (string.IsNullOrEmpty(filter))
            {
                FillCertificates(_certificatesStore.Certificates, selectedCertificate);
            }
            else
            {
                var filterUpperCase = filter.ToUpper(CultureInfo.InvariantCulture);

                FillCertificates(_certificatesStore.Certificates.FindAll(cert => cert.Description.ToUpper(CultureInfo.InvariantCulture).Contains(filterUpperCase) ||
                                                                                 cert.DeliveredTo.ToUpper(CultureInfo.InvariantCulture).Contains(filterUpperCase) ||
                                                                                 cert.Issuer.ToUpper(CultureInfo.InvariantCulture).Contains(filterUpperCase)), selectedCertificate);
            }
        }

        private void FillCertificates(List<SKCertificate> certificates, SKCertificate selectedCertificate = null)
        {
            var rows = new List<DataGridViewRow>();
            foreach (SKCertificate privateKeyFile in certificates)
            {
                using (var row = CreateCertRow(privateKeyFile))
                {
                    rows.Add(row);
                }
            }
            dgCertificates.Rows.Clear();
            dgCertificates.Rows.AddRange(rows.ToArray());

            // The Tag comparison is by reference, so only the very same certificate object is
            // found. The loop stops at the first match, and when nothing matches no row is
            // selected here.
            if (selectedCertificate != null)
            {
                foreach (DataGridViewRow dataGridViewRow in dgCertificates.Rows)
                {
                    if (dataGridViewRow.Tag == selectedCertificate)
                    {
                        dataGridViewRow.Selected = true;
                        return;
                    }
                }
            }
        }

        private DataGridViewRow CreateCertRow(SKCertificate cert)
        {
            // Cells are added in the order of the grid's columns (description, delivered to,
            // issuer, validity, details button), and the certificate is kept in Tag so the
            // handlers can read it back from the row.
            var l = new DataGridViewRow() { Tag = cert };
            using (var c1 = new DataGridViewTextBoxCell())
            {
                c1.Value = cert.Description;
                l.Cells.Add(c1);
            }
            using (var c2 = new DataGridViewTextBoxCell())
            {
                c2.Value = cert.DeliveredTo;
                l.Cells.Add(c2);
            }
            using (var c3 = new DataGridViewTextBoxCell())
            {
                c3.Value = cert.Issuer;
                l.Cells.Add(c3);
            }
            using (var c4 = new DataGridViewTextBoxCell())
            {
                c4.Value = cert.Validity;
                l.Cells.Add(c4);
            }
            using (var c5 = new DataGridViewButtonCell())
            {
                c5.Value = Messages.GetString("__g_column_details__");
                l.Cells.Add(c5);
            }
            return l;
        }

        private bool CanValidate()
        {
            // MultiSelect is off, so the count test plus the Tag type check means a single real
            // certificate row is selected.
            return (dgCertificates.SelectedRows.Count == 1 && dgCertificates.SelectedRows[0].Tag is SKCertificate);
        }

        private void dgCertificates_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!(sender is DataGridView view))
            {
                return;
            }
            // Header clicks report index -1, which would not index into Rows or Columns.
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }
            // The grid stays disabled while the certificate window from X509Certificate2UI is open
            // and is enabled again once it returns; clicks in other columns only toggle it off and
            // on.
            dgCertificates.Enabled = false;

            var cert = view.Rows[e.RowIndex].Tag as SKCertificate;

            if (ReferenceEquals(view.Columns[e.ColumnIndex], detailDataGridViewButtonColumn) && cert != null)
            {
                X509Certificate2UI.DisplayCertificate(cert.Certificate, Handle);
            }

            dgCertificates.Enabled = true;
        }

        private void dgCertificates_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dgCertificates.SortedColumn != null &&
                e.ColumnIndex == dgCertificates.SortedColumn.Index &&
                dgCertificates.SortOrder == SortOrder.Descending)
            {
                dgCertificates.Sort(dgCertificates.Columns[e.ColumnIndex], ListSortDirection.Descending);
            }
            else
            {
                dgCertificates.Sort(dgCertificates.Columns[e.ColumnIndex], ListSortDirection.Ascending);
            }
        }

        private void tbSearch_TextChanged(object sender, EventArgs e)
        {
            // No certificate is passed, so the refill does not reselect the earlier pick; OK is
            // then re-evaluated against the new rows.
            DisplayEntries();
            UpdateUserInterface();
        }

        private void CertificatePickerDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // OK arrives from buttonOK, from Enter through AcceptButton, or from a double click.
            // If no valid row is selected, closing is cancelled and the dialog stays open.
            if (DialogResult == DialogResult.OK)
            {
                if (CanValidate())
                {
                    PickedCertificate = dgCertificates.SelectedRows[0].Tag as SKCertificate;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                PickedCertificate = _entry.Certificate;
            }
        }

        private void dgCertificates_SelectionChanged(object sender, EventArgs e)
        {
            UpdateUserInterface();
        }

        private void dgCertificates_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double click on a valid row acts like OK: the DialogResult set here is what
            // FormClosing then checks before taking the selected certificate.
            if (CanValidate())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Builds the layout: the search box sits in a top strip, the buttons in a bottom strip,
        /// and the grid fills the rest. The "##" header texts are replaced with localized ones on
        /// load. buttonOK carries DialogResult.OK, so clicking it starts the checked close in
        /// FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBarExButtonRefresh = new DalsaVio._Controls.ToolBarExButton();
            this.backPanel = new System.Windows.Forms.Panel();
            this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
            this.dgCertificates = new DalsaVio._Controls.SKDataGridView();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deliveredToDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.issuerDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.validityDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.detailDataGridViewButtonColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonOK = new DalsaVio._Controls.ButtonEx();
            this.buttonCancel = new DalsaVio._Controls.ButtonEx();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbSearch = new DalsaVio._Controls.TextBoxSearch();
            this.backPanel.SuspendLayout();
            this.skControlBorder1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgCertificates)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBarExButtonRefresh
            // 
            this.toolBarExButtonRefresh.Bounds = new System.Drawing.Rectangle(0, 0, 17, 19);
            this.toolBarExButtonRefresh.ImageName = "generic_action_refresh";
            this.toolBarExButtonRefresh.Parent = null;
            // 
            // backPanel
            // 
            this.backPanel.Controls.Add(this.skControlBorder1);
            this.backPanel.Controls.Add(this.panel2);
            this.backPanel.Controls.Add(this.panel1);
            this.backPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.backPanel.Location = new System.Drawing.Point(0, 0);
            this.backPanel.Name = "backPanel";
            this.backPanel.Size = new System.Drawing.Size(735, 404);
            this.backPanel.TabIndex = 1;
            // 
            // skControlBorder1
            // 
            this.skControlBorder1.Controls.Add(this.dgCertificates);
            this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skControlBorder1.Location = new System.Drawing.Point(0, 25);
            this.skControlBorder1.Name = "skControlBorder1";
            this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
            this.skControlBorder1.Size = new System.Drawing.Size(735, 334);
            this.skControlBorder1.TabIndex = 6;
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
            this.dgCertificates.MultiSelect = false;
            this.dgCertificates.Name = "dgCertificates";
            this.dgCertificates.ReadOnly = true;
            this.dgCertificates.RowHeadersVisible = false;
            this.dgCertificates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgCertificates.ShowCellErrors = false;
            this.dgCertificates.Size = new System.Drawing.Size(733, 332);
            this.dgCertificates.StandardTab = true;
            this.dgCertificates.TabIndex = 2;
            this.dgCertificates.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(dgCertificates_CellContentClick);
            this.dgCertificates.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(dgCertificates_CellDoubleClick);
            this.dgCertificates.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(dgCertificates_ColumnHeaderMouseClick);
            this.dgCertificates.SelectionChanged += new System.EventHandler(dgCertificates_SelectionChanged);
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "##Description";
            this.descriptionDataGridViewTextBoxColumn.MaxInputLength = 100;
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // deliveredToDataGridViewTextBoxColumn
            // 
            this.deliveredToDataGridViewTextBoxColumn.HeaderText = "##Delivered to";
            this.deliveredToDataGridViewTextBoxColumn.Name = "deliveredToDataGridViewTextBoxColumn";
            this.deliveredToDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // issuerDataGridViewTextBoxColumn
            // 
            this.issuerDataGridViewTextBoxColumn.HeaderText = "##Issuer";
            this.issuerDataGridViewTextBoxColumn.Name = "issuerDataGridViewTextBoxColumn";
            this.issuerDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // validityDataGridViewTextBoxColumn
            // 
            this.validityDataGridViewTextBoxColumn.HeaderText = "##Validity";
            this.validityDataGridViewTextBoxColumn.Name = "validityDataGridViewTextBoxColumn";
            this.validityDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // detailDataGridViewButtonColumn
            // 
            this.detailDataGridViewButtonColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.detailDataGridViewButtonColumn.HeaderText = "##Details";
            this.detailDataGridViewButtonColumn.Name = "detailDataGridViewButtonColumn";
            this.detailDataGridViewButtonColumn.ReadOnly = true;
            this.detailDataGridViewButtonColumn.UseColumnTextForButtonValue = true;
            this.detailDataGridViewButtonColumn.Width = 62;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.buttonOK);
            this.panel2.Controls.Add(this.buttonCancel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 359);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(735, 45);
            this.panel2.TabIndex = 5;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))); 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(567, 11);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(648, 11);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tbSearch);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(735, 25);
            this.panel1.TabIndex = 4;
            // 
            // tbSearch
            // 
            this.tbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSearch.Location = new System.Drawing.Point(527, 2);
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.tbSearch.Size = new System.Drawing.Size(206, 22);
            this.tbSearch.TabIndex = 3;
            this.tbSearch.TextChanged += new System.EventHandler(this.tbSearch_TextChanged);
            // 
            // CertificatePickerDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(735, 404);
            this.Controls.Add(this.backPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CertificatePickerDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CertificatePickerDialog_FormClosing);
            this.backPanel.ResumeLayout(false);
            this.skControlBorder1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgCertificates)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
