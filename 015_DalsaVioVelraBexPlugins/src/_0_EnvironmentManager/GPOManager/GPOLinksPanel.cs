/*
 * Lists every link of one GPO in a read-only grid, one row per link, showing the target's name,
 * its display path and the name of its test condition, and lets the user jump to a target or
 * remove a link. Assigning Gpo drives everything: it takes a fresh permission snapshot and
 * rebuilds the grid through UpdateUserInterface, which adds each row through AddLink. Selection
 * changes recompute the go-to and remove buttons. Navigation is handed to the GpoController set by
 * the owner, and ComputersDisplayed gates navigation to agent targets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Links;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager
{
    public class GpoLinksPanel : SkyUserControl
    {
        #region Gpo

        /// <summary>
        /// Setting null is ignored and keeps the previous GPO. Each non-null assignment re-reads
        /// the current permissions before rebuilding, so the remove button reflects the rights at
        /// that moment.
        /// </summary>
        public SKGpo Gpo
        {
            get => _gpo;
            set
            {
                if (value == null) return;
                _gpo = value;
                _CurrentPermission = Core.Instance.Permissions;
                UpdateUserInterface();
            }
        }

        #endregion

        #region ComputersDisplayed

        /// <summary>
        /// When false, agent targets can't be opened: double-click does nothing and the go-to
        /// button is disabled with a hint.
        /// </summary>
        public bool ComputersDisplayed { get; set; }

        #endregion

        /// <summary>
        /// Both the double-click and the go-to button call this, so it must be set before the user
        /// can trigger either.
        /// </summary>
        public GPOController GpoController { get; set; }

        private List<SKGpoLink> _gpoLinkList = new List<SKGpoLink>();

        private SKGpo _gpo;
        private PermissionCollection _CurrentPermission;

        private IContainer components;
        private SKDataGridView _gpoLinksGridView;
        private Panel _buttonsLowerPanel;
        private ButtonEx _removeLinkButton;
        private DataGridViewTextBoxColumn EntryName;
        private DataGridViewTextBoxColumn LinkLocation;
        private DataGridViewTextBoxColumn Condition;
        private ButtonEx _gotoObjetButton;
        private ToolTip _gotoObjectToolTip;
        private SKControlBorder skControlBorder1;

        #region Constructors and destructors

        public GpoLinksPanel()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it relabels the columns and buttons that
            // method creates, replacing their fixed designer texts with localized ones.
            DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent()
        {
            _gpoLinksGridView.SetupFontAndColors();
            EntryName.HeaderText = Messages.GetString("__g_column_object_name__");
            LinkLocation.HeaderText = Messages.GetString("__gpo_link_location__");
            Condition.HeaderText = Messages.GetString("condition");
            _removeLinkButton.Text = Messages.GetString("__gpo_link_remove__");
            _gotoObjetButton.Text = Messages.GetString("__gpo_goto_object__");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Update UI

        private void UpdateUserInterface()
        {
            _gpoLinkList.Clear();
            _gpoLinksGridView.Rows.Clear();

            // Must come before the rows are added: AddLink fills the Condition column through this
            // converter, and this static list gives it the test GPOs of the GPO's own environment.
            SKTestGuidTypeConverter.TestList = Services.Gpo.ListGpoFromGpoTypeByEnvironment(GpoType.Test, Gpo.Environment);

            // Load all links of the gpo
            foreach (var gpoLink in GpoLink.GetGpoLinkListForGpo(Gpo))
            {
                // A link with no resolvable target gets no row; the error is logged instead, and
                // the user may choose to delete every link pointing at that target guid.
                if (gpoLink.LinkTarget != null)
                {
                    _gpoLinkList.Add(gpoLink);
                    AddLink(gpoLink, -1);
                }
                else
                {
                    Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__g_UnavailableTarget__"), gpoLink.Gpo.Name), eMessageSeverity.ERROR);
                    if (MessageBoxes.ShowWarningYesNo(this, Messages.FormatString("__g_UnavailableTargetQuestion__", gpoLink.Gpo.Name))
                        == DialogResult.Yes)
                    {
                        // The server has removed a target (GpoLink);
                        GpoLink.DeleteAllGpoLinksFromEntry(gpoLink.TargetGuid);
                        Server.NotifyServerRessourcesChange(gpoLink);
                    }
                }
            }

            // Clearing the rows can leave no selection, so the remove button is recomputed here
            // rather than by a selection event.
            SetDeleteButtonState();
        }

        #endregion

        /// <summary>
        /// Stores the link in the row's Tag, which every handler reads back. A position of -1
        /// appends: with 3 rows, Rows.Add returns 3 and that row is filled; any other value inserts
        /// at that index.
        /// </summary>
        private void AddLink(SKGpoLink gpoLink, int position)
        {
            if (position == -1)
            {
                position = _gpoLinksGridView.Rows.Add();
            }
            else
            {
                _gpoLinksGridView.Rows.Insert(position);
            }

            DataGridViewRow row = _gpoLinksGridView.Rows[position];
            row.Tag = gpoLink;
            // Cells are found through Columns.IndexOf, so reordering the columns doesn't misplace
            // values.
            row.Cells[_gpoLinksGridView.Columns.IndexOf(EntryName)].Value = gpoLink.LinkTarget.Name;
            row.Cells[_gpoLinksGridView.Columns.IndexOf(LinkLocation)].Value = gpoLink.LinkTarget.DisplayPath;
            row.Cells[_gpoLinksGridView.Columns.IndexOf(Condition)].Value = SKTestGuidTypeConverter.ConvertTo(gpoLink.ConditionGuid);

            // Undeletable links get Italic added to the inherited font style; the same flag keeps
            // the remove button disabled for them.
            if (((int)gpoLink.SpecialAttributes & ((int)EGpoSpecialAttributes.IsUndeletable)) != 0)
            {
                FontStyle fontStyle = row.InheritedStyle.Font.Style | FontStyle.Italic;
                row.DefaultCellStyle.Font = new Font(row.InheritedStyle.Font, fontStyle);
            }
        }

        private void _gpoLinksGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with RowIndex -1 and have no link behind them.
            if (e.RowIndex < 0)
            {
                return;
            }

            SKGpoLink gpolink = (SKGpoLink)_gpoLinksGridView.Rows[e.RowIndex].Tag;

            // Agent targets open only while computers are displayed; every other kind opens.
            if ((gpolink.LinkTarget.Kind != ELinkTargetKind.eAgent) || ComputersDisplayed)
            {
                GpoController.GotoGpoLinkTarget(gpolink);
            }
        }

        private void _gotoObjetButton_Click(object sender, EventArgs e)
        {
            if (_gpoLinksGridView.SelectedRows.Count == 1)
            {
                SKGpoLink gpolink = (SKGpoLink)_gpoLinksGridView.SelectedRows[0].Tag;
                GpoController.GotoGpoLinkTarget(gpolink);
            }
        }

        private void _gpoLinksGridView_SelectionChanged(object sender, EventArgs e)
        {
            // With zero or several rows selected, neither button is touched, so both keep their
            // previous state.
            if (_gpoLinksGridView.SelectedRows.Count == 1)
            {
                SKGpoLink gpoLink = (SKGpoLink)_gpoLinksGridView.SelectedRows[0].Tag;
                if (gpoLink != null && gpoLink.LinkTarget.Kind == ELinkTargetKind.eAgent && !ComputersDisplayed)
                {
                    _gotoObjectToolTip.SetToolTip(_buttonsLowerPanel, Messages.GetString("__gpo_goto_show_computers__"));
                    _gotoObjetButton.Enabled = false;
                }
                else
                {
                    _gotoObjectToolTip.RemoveAll();
                    _gotoObjetButton.Enabled = true;
                }

                SetDeleteButtonState();
            }
        }

        private void SetDeleteButtonState()
        {
            // Starts disabled and is enabled only when exactly one row holding a link is selected,
            // a permission snapshot exists, it grants the permission mapped from the link's GPO
            // type, and the link isn't undeletable.
            _removeLinkButton.Enabled = false;

            if (_gpoLinksGridView.SelectedRows.Count != 1)
            {
                return;
            }

            SKGpoLink gpoLink = _gpoLinksGridView.SelectedRows[0].Tag as SKGpoLink;

            if (gpoLink != null && _CurrentPermission != null && _CurrentPermission.IsPermitted(GpoLink.GpoTypeToPermission(gpoLink.Gpo.GpoType)) && ((gpoLink.SpecialAttributes & EGpoSpecialAttributes.IsUndeletable) == 0))
            {
                _removeLinkButton.Enabled = true;
            }
        }

        private void _removeLinkButton_Click(object sender, EventArgs e)
        {
            // The link comes from the current cell's row, not SelectedRows, and the row is removed
            // only when DeleteGpoLink reports success.
            if (_gpoLinksGridView.SelectedCells.Count > 0)
            {
                if (GpoLink.DeleteGpoLink((SKGpoLink)_gpoLinksGridView.Rows[_gpoLinksGridView.CurrentCell.RowIndex].Tag))
                {
                    _gpoLinksGridView.Rows.RemoveAt(_gpoLinksGridView.CurrentCell.RowIndex);
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Places the grid in a one-pixel bordered area filling the control above a 42-pixel button
        /// panel, and wires the events the handlers above rely on.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _gpoLinksGridView = new SKDataGridView();
            EntryName = new DataGridViewTextBoxColumn();
            LinkLocation = new DataGridViewTextBoxColumn();
            Condition = new DataGridViewTextBoxColumn();
            _buttonsLowerPanel = new Panel();
            _gotoObjetButton = new ButtonEx();
            _removeLinkButton = new ButtonEx();
            _gotoObjectToolTip = new ToolTip(components);
            skControlBorder1 = new SKControlBorder();
            ((ISupportInitialize)_gpoLinksGridView).BeginInit();
            _buttonsLowerPanel.SuspendLayout();
            skControlBorder1.SuspendLayout();
            SuspendLayout();
            // 
            // _gpoLinksGridView
            // 
            _gpoLinksGridView.AllowDrop = true;
            _gpoLinksGridView.AllowUserToAddRows = false;
            _gpoLinksGridView.AllowUserToDeleteRows = false;
            _gpoLinksGridView.AllowUserToResizeRows = false;
            _gpoLinksGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _gpoLinksGridView.BackgroundColor = DalsaVio._Controls.Drawing.Colors.Window;
            _gpoLinksGridView.BorderStyle = BorderStyle.None;
            _gpoLinksGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            _gpoLinksGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _gpoLinksGridView.Columns.AddRange(new DataGridViewColumn[] { EntryName, LinkLocation, Condition });
            _gpoLinksGridView.Dock = DockStyle.Fill;
            _gpoLinksGridView.Location = new Point(1, 1);
            _gpoLinksGridView.Name = "_gpoLinksGridView";
            _gpoLinksGridView.RowHeadersVisible = false;
            _gpoLinksGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _gpoLinksGridView.Size = new Size(750, 407);
            _gpoLinksGridView.TabIndex = 3;
            _gpoLinksGridView.CellDoubleClick += new DataGridViewCellEventHandler(_gpoLinksGridView_CellDoubleClick);
            _gpoLinksGridView.SelectionChanged += new EventHandler(_gpoLinksGridView_SelectionChanged);
            // 
            // EntryName
            // 
            EntryName.HeaderText = "EntryName";
            EntryName.Name = "EntryName";
            EntryName.ReadOnly = true;
            // 
            // LinkLocation
            // 
            LinkLocation.HeaderText = "LinkLocation";
            LinkLocation.Name = "LinkLocation";
            LinkLocation.ReadOnly = true;
            // 
            // Condition
            // 
            Condition.HeaderText = "Condition";
            Condition.Name = "Condition";
            Condition.ReadOnly = true;
            // 
            // _buttonsLowerPanel
            // 
            _buttonsLowerPanel.Controls.Add(_gotoObjetButton);
            _buttonsLowerPanel.Controls.Add(_removeLinkButton);
            _buttonsLowerPanel.Dock = DockStyle.Bottom;
            _buttonsLowerPanel.Location = new Point(0, 409);
            _buttonsLowerPanel.Name = "_buttonsLowerPanel";
            _buttonsLowerPanel.Size = new Size(752, 42);
            _buttonsLowerPanel.TabIndex = 4;
            // 
            // _gotoObjetButton
            // 
            _gotoObjetButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _gotoObjetButton.AutoSize = true;
            _gotoObjetButton.Location = new Point(562, 8);
            _gotoObjetButton.Name = "_gotoObjetButton";
            _gotoObjetButton.Size = new Size(90, 27);
            _gotoObjetButton.TabIndex = 1;
            _gotoObjetButton.Text = "Go to Object";
            _gotoObjetButton.UseVisualStyleBackColor = true;
            _gotoObjetButton.Click += new EventHandler(_gotoObjetButton_Click);
            // 
            // _removeLinkButton
            // 
            _removeLinkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _removeLinkButton.Location = new Point(658, 8);
            _removeLinkButton.Name = "_removeLinkButton";
            _removeLinkButton.Size = new Size(87, 27);
            _removeLinkButton.TabIndex = 0;
            _removeLinkButton.Text = "Remove";
            _removeLinkButton.UseVisualStyleBackColor = true;
            _removeLinkButton.Click += new EventHandler(_removeLinkButton_Click);
            // 
            // _gotoObjectToolTip
            // 
            _gotoObjectToolTip.ShowAlways = true;
            // 
            // skControlBorder1
            // 
            skControlBorder1.Controls.Add(_gpoLinksGridView);
            skControlBorder1.Dock = DockStyle.Fill;
            skControlBorder1.Location = new Point(0, 0);
            skControlBorder1.Name = "skControlBorder1";
            skControlBorder1.Padding = new Padding(1);
            skControlBorder1.Size = new Size(752, 409);
            skControlBorder1.TabIndex = 5;
            // 
            // GpoLinksPanel
            // 
            Controls.Add(skControlBorder1);
            Controls.Add(_buttonsLowerPanel);
            Name = "GpoLinksPanel";
            Size = new Size(752, 451);
            ((ISupportInitialize)_gpoLinksGridView).EndInit();
            _buttonsLowerPanel.ResumeLayout(false);
            _buttonsLowerPanel.PerformLayout();
            skControlBorder1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
