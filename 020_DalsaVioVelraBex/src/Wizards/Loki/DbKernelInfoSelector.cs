/*
 * Lets the user pick kernel info entries read from the database. On Load, KernelMonitor selects
 * the vw_kernelInfo view into _collection. DisplayData then lists the entries whose name or hash
 * contains the search text, and it reruns on every text change. OK is enabled only for a selection
 * that fits MultiSelection. Pressing OK copies the selected lines' entities into Selected, while
 * Cancel empties it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SROLocalization = DalsaVio._Localization.Messages;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Wizards.Loki
{
	public class DbKernelInfoSelector : BasePanelOkCancel
	{
		#region Variables
		#region Private
		private bool	_multiselection;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelBase;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.TextBox textBoxSearch;
		private System.Windows.Forms.Label labelSearch;
		private ListViewEx	listViewPanelEditor;
		private ListViewColumnEx	listViewColumnExName;
		private ListViewColumnEx	listViewColumnExHash;
		private StaticImageList staticImageList1;

		/// <summary>
		/// Every entry loaded from the database; the list view shows a filtered subset of it.
		/// </summary>
		private List<DbKernelInfo> _collection = new List<DbKernelInfo>();
		/// <summary>
		/// Filled only when OK is pressed, and read by the caller through Selected.
		/// </summary>
		private List<DbKernelInfo> _selected = new List<DbKernelInfo>();
		#region Properties
		
		#endregion
		#endregion

		#region Internal
		internal ICollection<DbKernelInfo> Selected
		{
			get { return _selected; }
		}
		
		#endregion
		#region Public
		[Browsable(false)]
		public bool MultiSelection
		{
			get { return _multiselection; }
			set { _multiselection = value; }
		}

		/// <summary>
		/// True for one or more selected lines in multi-selection mode and for exactly one
		/// otherwise. For example, two selected lines with MultiSelection off give false and keep
		/// OK disabled.
		/// </summary>
		private bool SelectedRequired
		{
            get
            {
                if (listViewPanelEditor.SelectedLines != null)
                    if ((_multiselection && listViewPanelEditor.SelectedLines.Count > 0) || (!_multiselection && listViewPanelEditor.SelectedLines.Count == 1))
                        return true;
                return false;
            }
		}
		#endregion
		#endregion

        #region Build/Destroy
        private KernelMonitor _request = new KernelMonitor();
        public DbKernelInfoSelector()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			DalsavioLoadComponent();
		}
		#endregion
        #region DalsavioLoadComponent()
		private void DalsavioLoadComponent()
		{
			// OK stays disabled until the first selection that satisfies SelectedRequired.
			ButtonOKEnabled = false;
			
			// Runs after InitializeComponent, so this index replaces the 241 set there.
			ImageIndex = 19;

			base.GroupBoxLabel   = SROLocalization.GetString("__g_group_kernelselector__");
			listViewColumnExName.Text= SROLocalization.GetString("__g_column_name__");
			listViewColumnExHash.Text = SROLocalization.GetString("__g_column_checksum__");
			labelSearch.Text     = SROLocalization.GetString("__g_label_search__");
        }
		#endregion
        #region void ReloadList()
		/// <summary>
		/// The return code is ignored. After a failure, _collection is left either as it was or
		/// empty, and the list is shown from that.
		/// </summary>
		private void ReloadList()
		{
			try
			{
                _request.FillInterfacesList(_collection);
			}
			catch(Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		#endregion
        #region DisplayData(string filter)
		/// <summary>
		/// Rebuilds the list from _collection, keeping entries whose Name or Hash contains filter,
		/// compared case-insensitively under the invariant culture. An empty filter keeps every
		/// entry, because IndexOf of an empty string returns 0. Any exception is logged with the
		/// list left as far as it got.
		/// </summary>
		private void DisplayData(string filter)
		{
			try
			{
				listViewPanelEditor.Lines.Clear();
				listViewPanelEditor.SelectedLines.Clear();
				listViewPanelEditor.BeginInit();

				ListViewLineEx line;
				foreach(DbKernelInfo entity in _collection)
				{
					if (entity.Name.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0 ||
						entity.Hash.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0)
					{
						line = new ListViewLineEx(2, listViewPanelEditor.Lines, entity);
						line.Items.Add(new ListViewItemEx("Name", eItemInfo.Position));
						line.Items.Add(new ListViewItemEx("Hash", eItemInfo.Position));
					}
				}
				listViewPanelEditor.EndRefresh();
				
			}
			catch(Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		#endregion

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				DisplayData(textBoxSearch.Text);
			}
			catch(Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		#region		EventHandler
		private void listViewPanelEditor_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				ButtonOKEnabled = SelectedRequired;
			}
			catch(Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		#endregion

		private void NetWorkInterfaceEditor_Load(object sender, EventArgs e)
		{
			try
			{
				ReloadList();
				DisplayData(textBoxSearch.Text);
			}
			catch(Exception exc)
			{
				// Load failures reach the user as a severe message rather than through
				// ShowException.
				Logger.Instance.LogUserMessage(exc.Message, eMessageSeverity.Severe);
			}
		}

        /// <summary>
        /// Appends the entity behind each selected line to what Selected already holds, before the
        /// base handler runs; lines whose Tag is not a DbKernelInfo are skipped.
        /// </summary>
        protected override void buttonExOk_Click(object sender, EventArgs e)
        {
			foreach(ListViewLineEx line in listViewPanelEditor.SelectedLines)
			{
				if (line != null)
				{
					DbKernelInfo entity = line.Tag as DbKernelInfo;
					if (entity != null)
						this._selected.Add(entity);
				}
			}
			base.buttonExOk_Click(sender, e);
		}

		protected override void buttonExCancel_Click(object sender, EventArgs e)
		{
			// Leaves the caller with an empty Selected, whatever earlier OK presses added.
			_selected.Clear();
			base.buttonExCancel_Click (sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelBase = new System.Windows.Forms.Panel();
			this.listViewPanelEditor = new DalsaVio._Controls.ListViewEx();
			this.listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExHash = new DalsaVio._Controls.ListViewColumnEx();
			this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
			this.panelTop = new System.Windows.Forms.Panel();
			this.textBoxSearch = new System.Windows.Forms.TextBox();
			this.labelSearch = new System.Windows.Forms.Label();
			this.panelBase.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listViewPanelEditor)).BeginInit();
			this.panelTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBase
			// 
			this.panelBase.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.panelBase.Controls.Add(this.listViewPanelEditor);
			this.panelBase.Controls.Add(this.panelTop);
			this.panelBase.Location = new System.Drawing.Point(3, 23);
			this.panelBase.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.panelBase.Name = "panelBase";
			this.panelBase.Padding = new System.Windows.Forms.Padding(3);
			this.panelBase.Size = new System.Drawing.Size(500, 253);
			this.panelBase.TabIndex = 2;
			// 
			// listViewPanelEditor
			// 
			this.listViewPanelEditor.AutoScroll = true;
			this.listViewPanelEditor.BackColor = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.listViewPanelEditor.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExName,
            this.listViewColumnExHash});
			this.listViewPanelEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewPanelEditor.ImageList = this.staticImageList1;
			this.listViewPanelEditor.Location = new System.Drawing.Point(3, 29);
			this.listViewPanelEditor.Name = "listViewPanelEditor";
			this.listViewPanelEditor.Size = new System.Drawing.Size(494, 221);
			this.listViewPanelEditor.TabIndex = 1;
			this.listViewPanelEditor.SelectedIndexChanged += new System.EventHandler(this.listViewPanelEditor_SelectedIndexChanged);
			// 
			// listViewColumnExName
			// 
			this.listViewColumnExName.Bounds = new System.Drawing.Rectangle(0, 0, 240, 221);
			this.listViewColumnExName.ImageIndex = 204;
			// 
			// listViewColumnExHash
			// 
			this.listViewColumnExHash.Bounds = new System.Drawing.Rectangle(240, 0, 200, 221);
			this.listViewColumnExHash.ImageIndex = 195;
			// 
			// staticImageList1
			// 
			this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.textBoxSearch);
			this.panelTop.Controls.Add(this.labelSearch);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(3, 3);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(494, 26);
			this.panelTop.TabIndex = 0;
			// 
			// textBoxSearch
			// 
			this.textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxSearch.Location = new System.Drawing.Point(96, 3);
			this.textBoxSearch.Name = "textBoxSearch";
			this.textBoxSearch.Size = new System.Drawing.Size(395, 20);
			this.textBoxSearch.TabIndex = 1;
			this.textBoxSearch.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// labelSearch
			// 
			this.labelSearch.AutoSize = true;
			this.labelSearch.Location = new System.Drawing.Point(9, 5);
			this.labelSearch.Name = "labelSearch";
			this.labelSearch.Size = new System.Drawing.Size(0, 13);
			this.labelSearch.TabIndex = 0;
			// 
			// DbKernelInfoSelector
			// 
			this.ClientSize = new System.Drawing.Size(506, 303);
			this.GroupBoxControl = this.panelBase;
			this.ImageIndex = 241;
			this.Name = "DbKernelInfoSelector";
			this.Load += new System.EventHandler(this.NetWorkInterfaceEditor_Load);
			this.panelBase.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.listViewPanelEditor)).EndInit();
			this.panelTop.ResumeLayout(false);
			this.panelTop.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

	}
    #region KernelMonitor
    internal class KernelMonitor : ThreadMonitor
    {
        #region structs
        /// <summary>
        /// The name constant selects the dest column and hash selects source; their values are
        /// passed to DbKernelInfo in that order.
        /// </summary>
        private struct sColumnsInterfaces
        {
            public const string name = "dest";
            public const string hash = "source";
        }
        #endregion

        #region query
        private const string query =
"SELECT * FROM vw_kernelInfo";

        #endregion

        #region methods

        /// <summary>
        /// Replaces the contents of collection with one DbKernelInfo per row of the view. Returns 0
        /// on success and -2 when an exception is caught and logged. Returns -1 for a null
        /// collection or no connectivity, leaving collection untouched. Also returns -1 when the
        /// select fails or the data set is not valid, by which point collection has already been
        /// cleared.
        /// </summary>
        public int FillInterfacesList(List<DbKernelInfo> collection)
        {
            try
            {
                if (collection == null || !CheckDatabaseConnectivity())
                    return -1;

                collection.Clear();
                using (DataSet data = new DataSet())
                {
                    bool Success = _connection.ExecuteSelect(data, query);
                    if (Success && IsValideDataSet(data))
                    {
                        DataRowCollection rows = data.Tables[0].Rows;
                        foreach (DataRow r in rows)
                        {
                            string dest = String.Empty;
                            // A null column gives an empty string rather than null.
                            if (!r.IsNull(sColumnsInterfaces.name))
                                dest = r[sColumnsInterfaces.name] as string;
                            string source = String.Empty;
                            if (!r.IsNull(sColumnsInterfaces.hash))
                                source = r[sColumnsInterfaces.hash] as string;

                            DbKernelInfo info = new DbKernelInfo(dest, source);
                            // A row equal, by DbKernelInfo's equality, to an entry already added
                            // is skipped, so repeated rows appear once.
                            if (!collection.Contains(info))
                                collection.Add(info);
                        }
                        return 0;
                    }
                    return -1;
                }
            }
            catch(Exception e)
            { 
                DalsaVio._Utils.Logger.Instance.ShowException(e);
                return -2;
            }
        }
        #endregion
    }

    #endregion
}
