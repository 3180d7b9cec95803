/*
 * Shows the statements that belong to one parent domain in a list view, loads them from the
 * database through CtxStoredProcedures, and lets the user add, remove, rename, refresh and export
 * them. Setting ParentDomain records the parent Guid and redisplays. DisplayStatements first
 * reconciles the in-memory collection with a fresh database read in RefreshBatchs, then rebuilds
 * the lines, restores or sets the selection, and raises RefreshBatch. Add, remove and rename write
 * to the database first and change the collection only when that write succeeds. The static update
 * handler, the static _changing flag and the static database-update hook are shared by every
 * instance.
 */
namespace DalsaVio.VelraBex.Plugins
{
	using DalsaVio._Localization;
	using DalsaVio._Utils;
	using DalsaVio._Controls;
	using DalsaVio.VelraBex._Utils;
	using static DalsaVio.VelraBex.Core;
	using DalsaVio.VelraBex._Controls;
	using DalsaVio.VelraBex._Types;
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;


        /// <summary>
        /// Signature of the static panel notification; it receives the selected statement, or null
        /// when nothing is selected.
        /// </summary>
        public delegate	void				UpdateEnvironmentManagerCommandPanel			(skStatement selected);

	public partial class	ListEditorPanel : System.Windows.Forms.UserControl
	{
		#region Events
		/// <summary>
		/// Raised with the current selection after DisplayStatements(int), on a selection change
		/// while the panel is visible, and on Load or a visibility change.
		/// </summary>
		[Browsable(false)]
		public static	event  UpdateEnvironmentManagerCommandPanel	UpdatePanelEventHandler;

		/// <summary>
		/// Raised with the freshly created statement before the name dialog is shown, so handlers
		/// can set it up before it is stored.
		/// </summary>
		[Category("_DalsaVio")]
		public			event  BeforeInsertStatementHandler			BeforeAdd;

		/// <summary>
		/// Raised only after the database returned a non-empty Guid and UpdateBatchs ran, just
		/// before the statement joins the collection.
		/// </summary>
		[Category("_DalsaVio")]
		public			event  AddViewEventHandler					AddEvent;

		/// <summary>
		/// Raised after every display rebuild and every selection change, with the collection, the
		/// current statement, the editor control, the tree menu and this panel.
		/// </summary>
		[Category("_DalsaVio")]
		public			event  RefreshViewEventHandler				RefreshBatch;
		#endregion

		#region Fields
		/// <summary>
		/// Reconciled against the database on every DisplayStatements; if it is null, display does
		/// nothing.
		/// </summary>
		private   skStatementCollection			_CurrentCollection	= new skStatementCollection();
		/// <summary>
		/// Kept in step with _ParentDomain by its setter (Guid.Empty when the domain is null) and
		/// used as the parent filter when batches are read and created.
		/// </summary>
		private   Guid							_ParentGuid			= Guid.Empty;
		/// <summary>
		/// Shown in the name dialog opened by AddStatement.
		/// </summary>
		private   int							_ImageIndex			= -1;
		/// <summary>
		/// Holds a Messages key, looked up for the name dialog title, not text shown as is.
		/// </summary>
		private   string						_Label				= string.Empty;
		/// <summary>
		/// Checked before add, remove and rename and when the context menu opens.
		/// </summary>
		private	  DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission					_DatabasePermission	= DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission.Read;
		/// <summary>
		/// Passed to every stored-procedure call to select which kind of batch is read or written.
		/// </summary>
		protected eBatchType					_BatchType;

		private	  DalsaVio._Controls.ListViewColumnEx		   listViewColumnExDBState;
		private   DalsaVio._Controls.ListViewColumnEx		   listViewColumnExName;

		private	  DalsaVio._Controls.StaticImageList		   staticImageList1;

		protected System.Windows.Forms.ContextMenu			   contextMenuListView;

		private	  System.Windows.Forms.MenuItem				   menuItemListViewNew;
		private   System.Windows.Forms.MenuItem				   menuItemListViewRemove;
		private   System.Windows.Forms.MenuItem				   menuItemListViewRename;
		private   System.Windows.Forms.MenuItem				   menuItemSep1;

		private   System.Windows.Forms.MenuItem				   menuItemRefresh;
		protected DalsaVio._Controls.ToolBarExButton		   toolBarExButtonSave;
		private   System.Windows.Forms.Panel				   panel1;
		protected DalsaVio._Controls.ToolBarEx				   toolBarEx1;
		private   DalsaVio._Controls.ToolBarExButton		   toolBarExButtonAdd;
		private   DalsaVio._Controls.ToolBarExButton		   toolBarExButtonRemove;
		private   System.Collections.Hashtable				   _ReloadStack		= new System.Collections.Hashtable();
		#endregion

		private   System.ComponentModel.Container components				= null;

		#region Properties
		/// <summary>
		/// Replacing the collection does not redisplay; the next DisplayStatements reconciles
		/// whatever is assigned.
		/// </summary>
		[Browsable(false)]
		public	skStatementCollection CurrentCollection
		{
			get
			{
				return	_CurrentCollection;
			}
			set
			{
				_CurrentCollection	= value;
			}
		}
		/// <summary>
		/// Each line's Tag carries its skStatement; every selection lookup reads the Tag of
		/// SelectedLines[0].
		/// </summary>
		protected DalsaVio._Controls.PropertyListView	   propertyListViewStatements;

        	/// <summary>
        	/// The concrete skStatement type created by Activator for New and passed to the
        	/// database read. While it is null, reads return an empty collection and New creates
        	/// nothing.
        	/// </summary>
        	[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public	System.Type							   type
		{
			set
			{
				_type			= value;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// After an add or a remove, this panel's parent domain is assigned again to the command
		/// panel.
		/// </summary>
		public EnvironmentManagerCommandPanel CommandPanel
		{
			set
			{
				_CommandPanel = value;
			}
			get
			{
				return _CommandPanel;
			}
		}

		#endregion
       
        		#region _ParentDomain Property -  _ParentDomain stores the parent domain
		/// <summary>
		/// Assigning a domain triggers a full reload with index -1, which restores the previous
		/// selection positions; it uses the private overload, so UpdatePanelEventHandler is not
		/// raised.
		/// </summary>
		public skDomain ParentDomain
		{
			set
			{
				_ParentDomain = value ;
			
				if(_ParentDomain != null)
					_ParentGuid = _ParentDomain.Guid;
				else
					_ParentGuid = Guid.Empty;

				DisplayStatements(-1, null);
			}
		}
		#endregion


		private    Type									_type					= null;
		private    EnvironmentManagerCommandPanel			_CommandPanel			= null;
		private    skDomain								_ParentDomain			= null;

		/// <summary>
		/// Held only to pass along to RefreshBatch handlers.
		/// </summary>
		private	   System.Windows.Forms.ContextMenu			_contextMenuTreeView	= null;

		/// <summary>
		/// Held only to pass along to RefreshBatch handlers.
		/// </summary>
		private	   System.Windows.Forms.Control				_statementEditor		= null;

		[Category("_DalsaVio")]
		public		  System.Windows.Forms.ContextMenu		contextMenuTreeView
		{
			get
			{
				return	_contextMenuTreeView;
			}
			set
			{
				_contextMenuTreeView	= value;
			}
		}

		[Category("_DalsaVio")]
		public		  System.Windows.Forms.Control			statementEditor
		{
			get
			{
				return	_statementEditor;
			}
			set
			{
				_statementEditor		= value;
			}
		}

		[Category("_DalsaVio")]
		[Editor(typeof(DalsaVio._Controls.ImageListExTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public		  int									ImageIndex
		{
			get
			{
				return	_ImageIndex;
			}
			set
			{
				_ImageIndex				= value;
			}
		}

		/// <summary>
		/// Localizable; the value is a Messages key used for the add dialog title.
		/// </summary>
		[Localizable(true)]
		[Category("_DalsaVio")]
		public		  string								Label
		{
			get
			{
				return	_Label;
			}
			set
			{
				_Label					= value;
			}
		}

		[Category("_DalsaVio")]
		public		  eBatchType							BatchType
		{
			get
			{
				return	_BatchType;
			}
			set
			{
				_BatchType				= value;
			}
		}

		[Category("_DalsaVio")]
		public		  DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission							DatabasePermission
		{
			get
			{
				return	_DatabasePermission;
			}
			set
			{
				_DatabasePermission		= value;
			}
		}

		/// <summary>
		/// Remove and Save start disabled; a selection change re-enables Remove.
		/// DalsavioLoadComponent must run after InitializeComponent because it sets texts on menu
		/// items created there.
		/// </summary>
		public							ListEditorPanel		()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			toolBarExButtonRemove.Enabled = false ;
			toolBarExButtonSave.Enabled = false ;
			DalsavioLoadComponent();
		}

		/// <summary>
		/// Subscribes once per process rather than per instance, which is why the handler is
		/// static.
		/// </summary>
		static ListEditorPanel()
		{
			CtxStoredProcedures.BeforeDatabaseUpdate +=new DatabaseUpdateEntityEventHandler<skStatement>(CtxStoredProcedures_BeforeDatabaseUpdate);
		}

		/// <summary>
		/// Builds an empty object of the sender's runtime type carrying only its Guid, fills it
		/// from the database, and opens a comparison of the stored version against the pending one.
		/// A null sender skips the comparison; the method always returns true.
		/// </summary>
		private static bool CtxStoredProcedures_BeforeDatabaseUpdate(skStatement sender, EventArgs e)
		{
			if (sender != null)
			{
				skStatement cloned = System.Activator.CreateInstance(sender.GetType())as skStatement;
				cloned.Guid = sender.Guid;
				CtxStoredProcedures.GetDataBatchs(Instance.databaseConnection,cloned,sender.enumType);
				SkyDiff.LaunchDifferentialComparison(cloned,sender);
			}
			return true;

		}

		/// <summary>
		/// Replaces the designer's menu texts with localized strings.
		/// </summary>
		private void DalsavioLoadComponent()
		{
			menuItemListViewNew.Text		= Messages.GetString("__g_m_add__");
			menuItemListViewRemove.Text		= Messages.GetString("__g_m_remove__");
			menuItemListViewRename.Text		= Messages.GetString("__g_m_rename__");
			menuItemRefresh.Text			= Messages.GetString("__g_m_refresh__");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// The Delete key (DeletePressed) and the Remove toolbar button share the Remove menu
		/// handler, the Save button runs the export, and Load and VisibleChanged share one handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.propertyListViewStatements = new DalsaVio._Controls.PropertyListView();
			this.listViewColumnExDBState = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
			this.contextMenuListView = new System.Windows.Forms.ContextMenu();
			this.menuItemRefresh = new System.Windows.Forms.MenuItem();
			this.menuItemSep1 = new System.Windows.Forms.MenuItem();
			this.menuItemListViewNew = new System.Windows.Forms.MenuItem();
			this.menuItemListViewRemove = new System.Windows.Forms.MenuItem();
			this.menuItemListViewRename = new System.Windows.Forms.MenuItem();
			this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
			this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonSave = new DalsaVio._Controls.ToolBarExButton();
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewStatements)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// propertyListViewStatements
			// 
			this.propertyListViewStatements.AutoScroll = true;
			this.propertyListViewStatements.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.propertyListViewStatements.ColumnHeaderHeight = 0;
			this.propertyListViewStatements.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
                                                                                                       this.listViewColumnExDBState,
                                                                                                       this.listViewColumnExName});
			this.propertyListViewStatements.ContextMenu = this.contextMenuListView;
			this.propertyListViewStatements.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyListViewStatements.ImageList = this.staticImageList1;
			this.propertyListViewStatements.Location = new System.Drawing.Point(0, 22);
			this.propertyListViewStatements.Name = "propertyListViewStatements";
			this.propertyListViewStatements.Size = new System.Drawing.Size(456, 258);
			this.propertyListViewStatements.TabIndex = 3;
			this.propertyListViewStatements.KeyDown += new System.Windows.Forms.KeyEventHandler(this.propertyListViewStatements_KeyDown);
			this.propertyListViewStatements.SelectedIndexChanged += new System.EventHandler(this.propertyListViewStatements_SelectedIndexChanged);
			this.propertyListViewStatements.DeletePressed += new System.EventHandler(this.menuItemListViewRemove_Click);
			this.propertyListViewStatements.ValueChanging +=new DalsaVio._Controls.PropertyListViewChangingDelegate(this.propertyListViewStatements_ValueChanging);
			// 
			// listViewColumnExDBState
			// 
			this.listViewColumnExDBState.Bounds = new System.Drawing.Rectangle(0, 0, 20, 258);
			// 
			// listViewColumnExName
			// 
			this.listViewColumnExName.Bounds = new System.Drawing.Rectangle(20, 0, 200, 258);
			// 
			// contextMenuListView
			// 
			this.contextMenuListView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                             this.menuItemRefresh,
                                                                                             this.menuItemSep1,
                                                                                             this.menuItemListViewNew,
                                                                                             this.menuItemListViewRemove,
                                                                                             this.menuItemListViewRename});
			this.contextMenuListView.Popup += new System.EventHandler(this.contextMenuListView_Popup);
			// 
			// menuItemRefresh
			// 
			this.menuItemRefresh.Index = 0;
			this.menuItemRefresh.Text = "Refresh";
			this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
			// 
			// menuItemSep1
			// 
			this.menuItemSep1.Index = 1;
			this.menuItemSep1.Text = "-";
			// 
			// menuItemListViewNew
			// 
			this.menuItemListViewNew.Index = 2;
			this.menuItemListViewNew.Text = "New";
			this.menuItemListViewNew.Click += new System.EventHandler(this.menuItemListViewNew_Click);
			// 
			// menuItemListViewRemove
			// 
			this.menuItemListViewRemove.Index = 3;
			this.menuItemListViewRemove.Text = "Remove";
			this.menuItemListViewRemove.Click += new System.EventHandler(this.menuItemListViewRemove_Click);
			// 
			// menuItemListViewRename
			// 
			this.menuItemListViewRename.Index = 4;
			this.menuItemListViewRename.Text = "Rename";
			this.menuItemListViewRename.Click += new System.EventHandler(this.menuItemListViewRename_Click);
			// 
			// staticImageList1
			// 
			this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.toolBarEx1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.panel1.Size = new System.Drawing.Size(456, 22);
			this.panel1.TabIndex = 4;
			// 
			// toolBarEx1
			// 
			this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
                                                                                       this.toolBarExButtonAdd,
                                                                                       this.toolBarExButtonRemove,
                                                                                       this.toolBarExButtonSave});
			this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolBarEx1.ImageList = this.staticImageList1;
			this.toolBarEx1.Location = new System.Drawing.Point(0, 1);
			this.toolBarEx1.Name = "toolBarEx1";
			this.toolBarEx1.Size = new System.Drawing.Size(456, 20);
			this.toolBarEx1.TabIndex = 0;
			// 
			// toolBarExButtonAdd
			// 
			this.toolBarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 0, 17, 19);
			this.toolBarExButtonAdd.ImageIndex = 21;
			this.toolBarExButtonAdd.Parent = this.toolBarEx1;
			this.toolBarExButtonAdd.Click += new System.EventHandler(this.menuItemListViewNew_Click);
			// 
			// toolBarExButtonRemove
			// 
			this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(19, 0, 17, 19);
			this.toolBarExButtonRemove.ImageIndex = 22;
			this.toolBarExButtonRemove.Parent = this.toolBarEx1;
			this.toolBarExButtonRemove.Click += new System.EventHandler(this.menuItemListViewRemove_Click);
			// 
			// toolBarExButtonSave
			// 
			this.toolBarExButtonSave.Bounds = new System.Drawing.Rectangle(38, 0, 17, 19);
			this.toolBarExButtonSave.ImageIndex = 24;
			this.toolBarExButtonSave.Parent = this.toolBarEx1;
			this.toolBarExButtonSave.Click += new System.EventHandler(this.menuItemExport_Click);
			// 
			// ListEditorPanel
			// 
			this.Controls.Add(this.propertyListViewStatements);
			this.Controls.Add(this.panel1);
			this.Name = "ListEditorPanel";
			this.Size = new System.Drawing.Size(456, 280);
			this.VisibleChanged += new System.EventHandler(this.ListEditorPanel_VisibleChanged);
			this.Load += new System.EventHandler(this.ListEditorPanel_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewStatements)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Returns the Tag of the first selected line as a statement, or null when nothing is
		/// selected, the Tag is not a statement, or an exception is logged.
		/// </summary>
		protected skStatement CurrentStatement()
		{
			try
			{
                if (propertyListViewStatements == null)
                {
                    return null;
                }
                if (	propertyListViewStatements.SelectedLines	!=	null
						&&	propertyListViewStatements.SelectedLines.Count	>	0
						&&	propertyListViewStatements.SelectedLines[0]		!=	null )
				{
					return propertyListViewStatements.SelectedLines[0].Tag as skStatement;
				}
			}
			catch	(Exception e )
			{
                DalsaVio._Utils.Logger.Instance.ShowException(e, Logger.eLogMode.Dialog);
			}
			return null;
		}

		/// <summary>
		/// True only for a non-null statement, with permission, that is not already Deleted; an
		/// exception yields false.
		/// </summary>
		private		bool	CanRemoveBatch		(	skStatement	statement)
		{
			try
			{
				if (statement	==	null)					return false;
				if (!Instance.Permissions.IsPermitted(_DatabasePermission))		return false;
				if (statement.DBState	!=	skStatement.eDBState.Deleted)	return true;
			}
			catch	(Exception e )
			{
                DalsaVio._Utils.Logger.Instance.ShowException(e, Logger.eLogMode.Dialog);
			}
			return	false;
		}

		/// <summary>
		/// Reads using the panel's own type, batch type and the given parent.
		/// </summary>
		private skStatementCollection GetStatements(Guid parent)
		{
			return GetStatementCollection(parent, _type, _BatchType);
		}

		/// <summary>
		/// Always returns a new collection; it is empty when type is null or the read throws, and
		/// an empty result makes RefreshBatchs drop every existing item.
		/// </summary>
		private skStatementCollection GetStatementCollection(Guid parent, Type type, eBatchType batchtype)
		{
			skStatementCollection	current	= new skStatementCollection();
			try
			{
				if (type == null) return current;
								
				CtxStoredProcedures.GetBatchs(Instance.databaseConnection, current, type, batchtype, parent);
			}
			catch (Exception exception)
			{
                DalsaVio._Utils.Logger.Instance.ShowException(exception, Logger.eLogMode.Dialog);
			}

			return current;
		}

		/// <summary>
		/// Updates the collection in place so objects still in the database keep their identity.
		/// Entries are matched by Guid: a match copies DBState and, unless the fresh copy is New,
		/// also name, version and dates. Example: current {A,B}, database {B,C}: A is removed, B is
		/// updated, C has its data loaded and is appended, and the sort gives {B,C}.
		/// </summary>
		private void RefreshBatchs(skStatementCollection current, Guid parent, Type type, eBatchType batchtype)
		{
			try
			{
				if (current	== null || type == null) return;
		
				// Removals wait until the loop ends because removing from current while
				// enumerating it would break the enumeration.
				ArrayList removeList = new ArrayList();
				skStatementCollection add = GetStatementCollection(parent, type, batchtype);
			
				foreach (skStatement item in current)
				{
					if (item == null)
					{
						removeList.Add(item);
						continue;
					}
													
					bool toAdd = true;
					foreach (skStatement found in add)
					{
						if (found != null && found.Guid == item.Guid)
						{
							item.DBState = found.DBState;
							if (found.DBState != skStatement.eDBState.New)
							{
								item.Name = found.Name;
								item.UncheckedVersion = found.UncheckedVersion;
								item.CreateDate = found.CreateDate;
								item.UpdateDate = found.UpdateDate;								
							}
							toAdd = false;
							// Removing the match from add leaves only unmatched fresh entries
							// there; the break right after keeps this removal from disturbing the
							// inner loop.
							add.Remove(found);
							break;
						}
					}
					if (toAdd)
						removeList.Add(item);
				}

				foreach (skStatement remove in removeList)
					current.Remove(remove);

				foreach (skStatement item in add)
				{
					// Null entries are still appended, without a data load.
					if(item != null)
						CtxStoredProcedures.GetDataBatchs(Instance.databaseConnection, item, _BatchType);
					current.Add(item);
				}

				current.Sort();
			}
			catch (Exception exception)
			{
                DalsaVio._Utils.Logger.Instance.ShowException(exception, Logger.eLogMode.Dialog);
			}
		}

		/// <summary>
		/// Rebuilds the display, then notifies the static panel handler with the resulting
		/// selection; the private overload does not notify.
		/// </summary>
		protected void DisplayStatements(int index)
		{
			DisplayStatements(index, null);
			if (UpdatePanelEventHandler != null)
			{
				skStatement selected = CurrentStatement();
				UpdatePanelEventHandler(selected);	
			}
		}

		/// <summary>
		/// Virtual so subclasses can build other lines; the two items follow the DBState image
		/// column and the Name text column set in InitializeComponent.
		/// </summary>
		protected virtual void DisplayLine(skStatement statement)
		{
			ListViewLineEx lvi = new ListViewLineEx(1, propertyListViewStatements.Lines, statement);
			lvi.Items.Add(new ListViewItemEx("DBState", eItemInfo.Image));
            lvi.Items.Add(new ListViewItemEx("Name", eItemInfo.Text));
		}

        /// <summary>
        /// index -1 restores the previous selection positions, int.MaxValue selects the added
        /// statement (or the last line if it is not found), and another in-range value selects that
        /// line.
        /// </summary>
        private void DisplayStatements(int index, skStatement added)
        {
            try
            {

                if (propertyListViewStatements == null || _CurrentCollection == null) return;
                RefreshBatchs(_CurrentCollection, _ParentGuid, _type, _BatchType);

                skStatement selected = added;
                // The selected statement is captured before the lines are cleared, because it can
                // only be reached through a line's Tag.
                if (selected == null && propertyListViewStatements.SelectedLines.Count > 0)
                    selected = propertyListViewStatements.SelectedLines[0].Tag as skStatement;

                int[] selectedIndices = propertyListViewStatements.SelectedIndices;
                propertyListViewStatements.Lines.Clear();
                propertyListViewStatements.SelectedLines.Clear();

                propertyListViewStatements.BeginRefresh();
                try
                {
                    // count follows the position in the collection, including null entries that
                    // get no line.
                    int count = 0;
                    foreach (skStatement statement in _CurrentCollection)
                    {
                        if (statement == null)
                        {
                            count++;
                            continue;
                        }
                        // Compares by reference and matches only while index is still MaxValue.
                        // Example: New adds X to the collection, RefreshBatchs keeps that same
                        // object, X sits at position 3, so index becomes 3.
                        if (statement == selected && index == int.MaxValue)
                            index = count;

                        DisplayLine(statement);
                        ++count;
                    }
                }
                catch (System.Exception e)
                {
                    DalsaVio._Utils.Logger.Instance.ShowException(e, Logger.eLogMode.Dialog);
                }
                propertyListViewStatements.EndRefresh();

                // Used when the added statement was not found, for example after a cancelled
                // dialog; with no lines the index becomes -1.
                if (index == int.MaxValue)
                    index = propertyListViewStatements.Lines.Count - 1;


                if (index >= 0 && index < propertyListViewStatements.Lines.Count)
                {

                    propertyListViewStatements.SetSelection(index);
                }

                if (selectedIndices != null && index == -1)
                {

                    propertyListViewStatements.SelectedLines.Clear();
                    if (selectedIndices.Length > 0)
                    {
                        propertyListViewStatements.SetSelection(selectedIndices[0]);
                    }
                    foreach (int selectedIndice in selectedIndices)
                    {
                        if (propertyListViewStatements.Lines.Count > selectedIndice && selectedIndice != selectedIndices[0])
                        {
                            propertyListViewStatements.Lines[selectedIndice].Selected = true;
                            propertyListViewStatements.SelectedLines.Add(propertyListViewStatements.Lines[selectedIndice]);
                        }
                    }
                }

            }
            catch (System.Exception e)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(e, Logger.eLogMode.Dialog);
            }
            // Exceptions from RefreshBatch handlers are swallowed so the rebuilt display is kept.
            try
            {
                if (RefreshBatch != null)
                    RefreshBatch(_CurrentCollection, CurrentStatement(), _statementEditor, this.contextMenuTreeView, this);
            }
            catch
            {
            }
        }
		
		/// <summary>
		/// Asks for a name. On OK, createBatch returns the new Guid; Guid.Empty means nothing is
		/// stored, updated or added. Always returns -1, and the caller redisplays.
		/// </summary>
		private int AddStatement(skStatement statement)
		{
			try
			{
				if (!Instance.Permissions.IsPermitted(_DatabasePermission))	return -1;
				if (statement == null || _CurrentCollection == null)	return - 1;

				userDialog udlg = new userDialog(DalsaVio.VelraBex._Controls.eUserDldg.STR, ImageIndex, Messages.GetString(_Label));
				try
				{
					DialogResult result	= udlg.ShowDialog(this);
					
					if (result == DialogResult.OK)
					{
						statement.Name		=	udlg.LoginName;
						statement.Guid		=	CtxStoredProcedures.createBatch(Instance.databaseConnection, statement.Name, _BatchType, _ParentGuid);
						if (statement.Guid !=	Guid.Empty)
						{
							CtxStoredProcedures.UpdateBatchs(Instance.databaseConnection, statement, _BatchType);	
								
							if (AddEvent != null)
								AddEvent(statement);
								
							_CurrentCollection.Add(statement);
						}
					}
				}
				finally
				{
					// The dialog is disposed even when the database calls throw.
					if (udlg != null)	udlg.Dispose();
				}
			}
			catch	(Exception exception)
			{
                DalsaVio._Utils.Logger.Instance.ShowException(exception, Logger.eLogMode.Dialog);
			}
			return	-1;
		}

		/// <summary>
		/// After a Yes, each selected statement that passes CanRemoveBatch is removed from the
		/// database and leaves the collection only if removeBatch returns 0. The finally always
		/// redisplays at index 0, even after a denied permission or a No.
		/// </summary>
		private void RemoveStatement()
		{
			try
			{
				try
				{
					if (!Instance.Permissions.IsPermitted(_DatabasePermission))	{return;}
					if (propertyListViewStatements == null	|| _CurrentCollection == null){return;}
		
					if (DialogResult.Yes != MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Remove selected item(s) ?"))){return;}
		
					foreach (ListViewLineEx item in propertyListViewStatements.SelectedLines)
					{
						if (item != null)
						{
							skStatement statement = item.Tag as skStatement;
							if (statement != null)
							{
								if (CanRemoveBatch(statement) &&  CtxStoredProcedures.removeBatch(Instance.databaseConnection, statement.Guid, _BatchType) == 0)							
								{
									_CurrentCollection.Remove(item.Tag);
								}
							}
						}
					}
				}
				catch	(Exception exception)
				{
                    DalsaVio._Utils.Logger.Instance.ShowException(exception, Logger.eLogMode.Dialog);
				}
			}
			finally
			{
				try
				{
					DisplayStatements(0);
				}
				catch	(Exception exception)
				{
                    DalsaVio._Utils.Logger.Instance.ShowException(exception, Logger.eLogMode.Dialog);
				}
			}
		}		

		/// <summary>
		/// Resets the three items before the popup handler narrows them; Refresh is never disabled
		/// here.
		/// </summary>
		protected virtual void EnabledAll()
		{
			menuItemListViewNew.Enabled		=	true;
			menuItemListViewRemove.Enabled	=	true;
			menuItemListViewRename.Enabled	=	true;
		}

		public void Unselect()
		{
			try
			{
				propertyListViewStatements.UnselectAll();
				propertyListViewStatements.Invalidate();
			}
			catch (Exception exception)
			{
                DalsaVio._Utils.Logger.Instance.ShowException(exception, Logger.eLogMode.Dialog);
			}
		}

		#region Event Handlers
		/// <summary>
		/// The finally redisplays with int.MaxValue so the new line is selected, or the last line
		/// when nothing was added or _type was null.
		/// </summary>
		private void menuItemListViewNew_Click(object sender, System.EventArgs e)
		{
			skStatement statement = null;

			try
			{
				if (_type == null)	return;

				statement = System.Activator.CreateInstance(_type) as skStatement;

				if (BeforeAdd != null)
					BeforeAdd(statement);

				AddStatement(statement);

				if (_CommandPanel != null)
					_CommandPanel.ParentDomain = _ParentDomain;
			}
			catch (Exception exception)
			{
                DalsaVio._Utils.Logger.Instance.ShowException(exception, Logger.eLogMode.Dialog);
			}
			finally
			{
				DisplayStatements(int.MaxValue, statement);
			}
		}

		/// <summary>
		/// Shared by the menu item, the toolbar button and the Delete key.
		/// </summary>
		private void menuItemListViewRemove_Click(object sender, System.EventArgs e)
		{
			try
			{
				RemoveStatement();
				if (_CommandPanel != null)
					_CommandPanel.ParentDomain = _ParentDomain;
			}
			catch	(Exception exception)
			{
                DalsaVio._Utils.Logger.Instance.ShowException(exception, Logger.eLogMode.Dialog);
			}
		}

		/// <summary>
		/// Index -1 keeps the previous selection positions, and the int overload also raises the
		/// panel update.
		/// </summary>
		private void menuItemRefresh_Click(object sender, System.EventArgs e)
		{
			try
			{
				DisplayStatements(-1);
			}
			catch	(Exception exception)
			{
                DalsaVio._Utils.Logger.Instance.ShowException(exception, Logger.eLogMode.Dialog);
			}
		}

		// Exports the current statement to file
		protected void menuItemExport_Click(object sender, System.EventArgs e)
		{
			try
			{
				skStatement statement = CurrentStatement();
				if (statement == null)	return;

				using (SaveFileDialog fileDialog = new SaveFileDialog())
				{
					// Removes ':', '/', ';', '<' and '>' from the name to form the suggested file
					// name.
					fileDialog.FileName	= new System.Text.RegularExpressions.Regex("[:/\\;<>]").Replace(statement.Name, "");
					// The localized filter text is a format that receives the export extension.
					fileDialog.Filter	= string.Format(Messages.GetString("__all_files|(*.*)__", true), skStatement.PolicyExportExtension);
					if (fileDialog.ShowDialog(this) != DialogResult.Cancel)
						XmlUtils.SaveConfiguration(statement, fileDialog.FileName);
				}
			}
			catch	(Exception exception)
			{
                DalsaVio._Utils.Logger.Instance.ShowException(exception, Logger.eLogMode.Dialog);
			}
		}

        private void menuItemDebugBatch_Click(object sender, System.EventArgs e)
        {


		}

		/// <summary>
		/// The checks run in order and each returns early. No selection leaves only New and Refresh
		/// enabled; no permission disables New, Remove and Rename; a non-statement or Deleted
		/// selection disables Remove and Rename; a NotModified statement with several lines
		/// selected disables only Rename.
		/// </summary>
		protected	virtual	void contextMenuListView_Popup(object sender, System.EventArgs e)
		{
			try
			{
				EnabledAll();
		
				if (propertyListViewStatements.SelectedLines.Count < 1)
				{						
					menuItemListViewRemove.Enabled	= false;
					menuItemListViewRename.Enabled	= false;
					return;
				}
				
				if (!Instance.Permissions.IsPermitted(_DatabasePermission))
				{
					menuItemListViewRemove.Enabled	= false;
					menuItemListViewRename.Enabled	= false;
					menuItemListViewNew.Enabled		= false;
					return;
                }

                ListViewLineEx lvi								= 	propertyListViewStatements.SelectedLines[0];
				skStatement statement							= 	null;

				if (lvi != null)
					statement									= 	lvi.Tag as skStatement;

				if (statement == null)
				{
					menuItemListViewRemove.Enabled				= 	false;
					menuItemListViewRename.Enabled				= 	false;
					
					return;
				}

				if (statement.DBState	== skStatement.eDBState.Deleted)
				{
					menuItemListViewRemove.Enabled	= false;
					menuItemListViewRename.Enabled	= false;
					return;
				}

				if (statement.DBState == skStatement.eDBState.NotModified && propertyListViewStatements.SelectedLines.Count != 1)
				{
					menuItemListViewRename.Enabled	= false;
					return;
				}
			}
			catch	(Exception exception)
			{
                DalsaVio._Utils.Logger.Instance.ShowException(exception, Logger.eLogMode.Dialog);
			}
		}
		
		/// <summary>
		/// Starts editing column 1, the Name column; the commit goes through
		/// propertyListViewStatements_ValueChanging.
		/// </summary>
		protected	virtual	void menuItemListViewRename_Click(object sender, System.EventArgs e)
		{
			try
			{				
				propertyListViewStatements.EditItem(1);
			}
			catch	(Exception exception)
			{
                DalsaVio._Utils.Logger.Instance.ShowException(exception, Logger.eLogMode.Dialog);
			}
		}


		/// <summary>
		/// The static _changing flag blocks re-entry while handlers run, across all instances.
		/// Remove is enabled for a live, non-Deleted selection, and data is loaded unless the
		/// statement is New. The panel handler runs only while visible.
		/// </summary>
		protected virtual void propertyListViewStatements_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (_changing)
				return;
			toolBarExButtonRemove.Enabled = false ;
			_changing = true;
			try
			{
				skStatement statement = CurrentStatement();

				if(statement != null && statement.DBState != skStatement.eDBState.Deleted)
					toolBarExButtonRemove.Enabled = true;

				if (statement != null && statement.DBState != skStatement.eDBState.New)
					CtxStoredProcedures.GetDataBatchs(Instance.databaseConnection, statement, _BatchType);

				if (RefreshBatch != null)
                    RefreshBatch(_CurrentCollection, CurrentStatement(), _statementEditor, this.contextMenuTreeView, this);

                if ( this.Visible && UpdatePanelEventHandler != null )
                {
                    UpdatePanelEventHandler(statement);	
                }
			}			
			catch (Exception exception)
			{
                DalsaVio._Utils.Logger.Instance.ShowException(exception, Logger.eLogMode.Dialog);
			}
			// Every exception is caught above, so the flag is always reset here.
			_changing = false;
		}
		#endregion

		/// <summary>
		/// Static, so a selection change in one panel suppresses the handler in every other panel
		/// until it finishes.
		/// </summary>
		private static	bool	_changing;

		/// <summary>
		/// F2 renames only with permission and exactly one selected statement; Ctrl+N, without
		/// Shift or Alt, acts like New with a null sender.
		/// </summary>
		private void propertyListViewStatements_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// F2
			if (e.KeyCode == Keys.F2)
			{
				if (!Instance.Permissions.IsPermitted(_DatabasePermission))	return;
				if (propertyListViewStatements.SelectedLines.Count != 1)	return;

				ListViewLineEx lvi = propertyListViewStatements.SelectedLines[0];
		
				skStatement statement = null;
				if (lvi != null)
					statement = lvi.Tag as skStatement;
				if (statement == null)						return;

				tryRename(sender, e, statement);
			}
            if (e.Control && e.Shift == false && e.Alt == false && e.KeyCode == Keys.N)
            {
                menuItemListViewNew_Click(null, null);
            }                        
		}

		/// <summary>
		/// Virtual hook; the base ignores st and starts the inline edit, then repaints.
		/// </summary>
		protected virtual void tryRename(object sender, System.Windows.Forms.KeyEventArgs e, skStatement st)
		{
			menuItemListViewRename_Click(sender, e);
			propertyListViewStatements.Invalidate();
		}

		/// <summary>
		/// Assumes a selected line. The new name is written to the database, and a negative result
		/// cancels the edit and restores the old name.
		/// </summary>
		protected virtual void propertyListViewStatements_ValueChanging(object Sender, PropertyListViewChangingEventArgs e)
		{
			PropertyListView view = Sender as PropertyListView;
			skStatement	st	= view.SelectedLines[0].Tag as skStatement;
			string oldName = st.Name;
			st.Name = e.NewText;

			if (CtxStoredProcedures.UpdateBatchs(Instance.databaseConnection, st, _BatchType) < 0)
			{
				e.Cancel = true;
				st.Name = oldName;
			}
		}

		/// <summary>
		/// Also wired to Load, so the shared panel learns the selection as soon as this panel
		/// appears.
		/// </summary>
		private void ListEditorPanel_VisibleChanged(object sender, System.EventArgs e)
		{
			if (this.Visible && UpdatePanelEventHandler != null)
			{
				skStatement selected = CurrentStatement();
				UpdatePanelEventHandler(selected);
			}
		}

	}
}
