/*
 * Shows a list of GPO objects of one GpoType for one environment, keeps that list in step with the
 * Gpo service, and lets the user add, remove and rename entries through a toolbar, a context menu
 * and keys. DisplayStatements is the hub: every add, remove, refresh or external call goes through
 * it, and it merges the service list into the local collection, sorts it, rebuilds the lines and
 * restores or sets a selection. Selection changes re-read the chosen object's state and data from
 * the service, then notify listeners through RefreshBatch, the static UpdatePanelEventHandler and
 * SelectedItemChanged. GpoType, Environment and StatementType must be set before a refresh,
 * because an unset StatementType yields an empty service list. Database writes (create, delete)
 * are gated by DatabasePermission through Core.Instance.Permissions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Keywords;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Environment;
using EBatchType = DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums.EBatchType;

namespace DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels
{
    public class GpoListEditorPanel
        : SkyUserControl
    {
        #region Statics

        /// <summary>
        /// Static, so one subscriber list is shared by every instance of this panel; it is raised
        /// after each DisplayStatements(int), on selection changes while visible, and on Load and
        /// VisibleChanged, always with the current selection or null.
        /// </summary>
        [Browsable(false)] public static event UpdateEnvironmentManagerCommandPanel UpdatePanelEventHandler;
        /// <summary>
        /// Raised with a newly created object before that object is added to the local collection,
        /// and only when its Guid is not empty.
        /// </summary>
        [Category("_DalsaVio")] public event AddViewEventHandler AddEvent;
        /// <summary>
        /// Raised with the current single selection, or null, at the end of every private
        /// DisplayStatements pass and after each processed selection change.
        /// </summary>
        [Category("_DalsaVio")] public event RefreshViewEventHandler RefreshBatch;

        #endregion

        #region Privates properties

        /// <summary>
        /// Holds the objects shown; RefreshBatchs mutates this same instance in place, so a caller
        /// that passes a collection through CurrentGpoCollection sees it merged and sorted. When it
        /// is null, display, add and remove all return early.
        /// </summary>
        private SKGpoCollection _currentGpoCollection = new SKGpoCollection();
        private string _label = String.Empty;
        /// <summary>
        /// Defaults to All, so every gated action is checked against the All permission unless a
        /// host sets DatabasePermission.
        /// </summary>
        private EPermission _DatabasePermission = EPermission.All;

        #endregion

        #region Constructor & destructor

        public GpoListEditorPanel()
        {
            this.InitializeComponent();
            // Remove stays disabled until a selection of an object that is not NotFound enables it
            // in propertyListViewStatements_SelectedIndexChanged; nothing in this class disables
            // it again.
            this.toolBarExButtonRemove.Enabled = false;
            // Must run after InitializeComponent, because it overwrites the designer's fixed menu
            // texts with localized ones and copies them into the toolbar tooltips.
            this.DalsavioLoadComponent();
        }

        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here; the child controls are released by the
            // base control disposal.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Deserialization

        private void DalsavioLoadComponent()
        {
            this.menuItemListViewNew       .Text = Messages.GetString( "__g_tbutton_add__"    , true );
            this.menuItemListViewRemove    .Text = Messages.GetString( "__g_tbutton_remove__" , true );
            this.menuItemListViewRename    .Text = Messages.GetString( "__g_m_rename__"       , true );
            this.menuItemRefresh           .Text = Messages.GetString( "__g_m_refresh__"      , true );
            this.toolBarExButtonAdd        .ToolTipText = this.menuItemListViewNew   .Text;
            this.toolBarExButtonRemove    .ToolTipText = this.menuItemListViewRemove.Text;
        }

        /// <summary>
        /// Write-only; hiding Rename does not block F2 renaming, which goes through
        /// TryRenameCurrentStatement directly.
        /// </summary>
        public bool EnableRename
        {
            set { this.menuItemListViewRename.Visible = value; }
        }

        /// <summary>
        /// Index -1 means no new selection is forced, so the selection from before the rebuild is
        /// restored by position.
        /// </summary>
        public void RefreshStatementList()
        {
            this.DisplayStatements( -1 );
        }

        #endregion

        #region Events

        /// <summary>
        /// Backing delegate for SelectedItemChanged; the explicit accessors let
        /// OnSelectedItemChanged test and invoke it directly.
        /// </summary>
        private event GpoListEditorSelectedItemChanged _SelectedItemChanged;

        public event GpoListEditorSelectedItemChanged SelectedItemChanged
        {
            add    { this._SelectedItemChanged += value; }
            remove { this._SelectedItemChanged -= value; }
        }


        /// <summary>
        /// Called only at the end of the selection handler, after the re-entrancy guard is cleared.
        /// </summary>
        private void OnSelectedItemChanged()
        {
            if (this._SelectedItemChanged != null)
                this._SelectedItemChanged( this, EventArgs.Empty );
        }

        #endregion

        #region public properties

        [Browsable(false)]
        [DefaultValue(GpoType.Script)]
        public GpoType GpoType { get; set; }

        [Browsable(false)]
        public SKEnvironment Environment { get; set; }

        /// <summary>
        /// Gets or sets the current statement collection.
        /// </summary>
        [Browsable(false)]
        public SKGpoCollection CurrentGpoCollection
        {
            get { return this._currentGpoCollection; }
            set { this._currentGpoCollection = value; }
        }

        /// <summary>
        /// Return the current Gpo.
        /// </summary>
        /// <returns>A Gpo or null if there's nothing selected.</returns>
        [Browsable(false)]
        protected SKGpo CurrentStatement()
        {
            try
            {
                if (null == this.propertyListViewStatements)
                    return null;
                // A multi-selection also yields null, so callers that need one object treat two or
                // more selected lines like no selection.
                if (this.propertyListViewStatements.SelectedLines != null && 1 == this.propertyListViewStatements.SelectedLines.Count && null != this.propertyListViewStatements.SelectedLines[0])
                {
                    return this.propertyListViewStatements.SelectedLines[0].Tag as SKGpo;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown to the user, and the method falls through to return
                // null.
                Logger.Instance.ShowException( ex, Logger.eLogMode.CATCH_USER, false );
            }
            return null;
        }

        /// <summary>
        /// Only compared with null in this file: null makes GetStatements return an empty list and
        /// makes the New action do nothing.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public Type StatementType { get; set; }

        [Category("_DalsaVio")]
        public ContextMenu contextMenuTreeView
        {
            get { return this._contextMenuTreeView; }
            set { this._contextMenuTreeView = value; }
        }

        [Category("_DalsaVio")]
        public Control statementEditor
        {
            get { return this._statementEditor; }
            set { this._statementEditor = value; }
        }

        [Category("_DalsaVio")]
        public Bitmap Image
        {
            get { return this._image; }
            set { this._image = value; }
        }

        [Localizable(true)]
        [Category("_DalsaVio")]
        public string Label
        {
            get { return this._label; }
            set { this._label = value; }
        }

        [Category("_DalsaVio")]
        public EBatchType BatchType
        {
            get { return this._BatchType; }
            set { this._BatchType = value; }
        }

        [Category("_DalsaVio")]
        public EPermission DatabasePermission
        {
            get { return this._DatabasePermission; }
            set { this._DatabasePermission = value; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// True only for a non-null object, with permission, that is not already NotFound;
        /// exceptions yield false.
        /// </summary>
        private bool CanRemoveBatch(SKGpo statement)
        {
            try
            {
                if (null == statement)
                    return false;
                if (Core.Instance.Permissions.IsPermitted(this._DatabasePermission) == false)
                    return false;
                // A NotFound object is reported as not removable even with permission; every other
                // state, after the permission check, is removable.
                if (statement.DBState != EDBState.NotFound)
                    return true;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException( ex, Logger.eLogMode.CATCH_USER, false );
            }
            return false;
        }

        private SKGpoCollection GetStatements()
        {
            // Builds a fresh collection on each call; the caller receives new objects, not the
            // ones already displayed.
            SKGpoCollection ret = new SKGpoCollection();
            // With no StatementType the result is empty, which makes RefreshBatchs drop every
            // local entry.
            if (this.StatementType == null)
                return ret;

            foreach (SKGpo item in DalsaVio.VelraBex.Services.Gpo.ListGpoFromGpoTypeByEnvironment( this.GpoType, this.Environment ))
            {
                if (item.DBState != EDBState.NotFound)
                {
                    // Any object not in the NotFound state has its state re-read from the service
                    // before being merged.
                    DalsaVio.VelraBex.Services.Gpo.UpdateGpoDbState( item );
                }
                // NotFound objects are kept in the result without a state refresh, so they still
                // appear in the list.
                ret.Add( item );
            }
            return ret;
        }

        /// <summary>
        /// Merges the service list into current by Guid, in place. Example: current {A, B}, service
        /// {B', C}: A is removed, B takes B''s state and fields, C is appended, giving {B, C}. Null
        /// entries in current are always removed.
        /// </summary>
        private void RefreshBatchs( SKGpoCollection current )
        {
            try
            {
                if (null == current)
                    return;
                ArrayList toDie = new ArrayList();
                SKGpoCollection toAdd = this.GetStatements();
                foreach (SKGpo oldStatement in current)
                {
                    if (null == oldStatement)
                    {
                        toDie.Add( oldStatement );
                        continue;
                    }
                    // Stays true when no service object has the same Guid, which marks the local
                    // object for removal.
                    bool found = true;
                    foreach (SKGpo newStatement in toAdd)
                    {
                        if (newStatement != null && newStatement.Guid == oldStatement.Guid)
                        {
                            oldStatement.DBState = newStatement.DBState;
                            // Name, versions and dates are only overwritten when the fresh copy is
                            // not NotFound; a NotFound match keeps its local values and only takes
                            // the state.
                            if (newStatement.DBState != EDBState.NotFound)
                            {
                                oldStatement.Name           = newStatement.Name;
                                oldStatement.Version        = newStatement.Version;
                                oldStatement.CreateDate     = newStatement.CreateDate;
                                oldStatement.UpdateDate     = newStatement.UpdateDate;
                            }
                            // The match is removed from toAdd, so a service object is used for at
                            // most one local object and only unmatched service objects are
                            // appended at the end.
                            found = false;
                            toAdd.Remove( newStatement );
                            // Stops at the first Guid match; if several local objects share a
                            // Guid, the later ones find no match and are removed.
                            break;
                        }
                    }
                    if (found)
                        toDie.Add( oldStatement );
                }
                // Removal is deferred to this loop because current cannot be changed while it is
                // being enumerated above.
                foreach (SKGpo rule in toDie)
                    current.Remove( rule );

                foreach (SKGpo newStatement in toAdd)
                    current.Add( newStatement );
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException( ex, Logger.eLogMode.CATCH_USER, false );
            }
        }

        /// <summary>
        /// Empty hook, called after each public-index refresh and by Unselect, for derived panels
        /// to set their toolbar state.
        /// </summary>
        protected virtual void SetToolbarButtonState()
        {

        }

        /// <summary>
        /// Wrapper used by every action: rebuilds the list, then tells the static listeners and the
        /// toolbar hook about the resulting selection.
        /// </summary>
        protected void DisplayStatements( int index )
        {
            this.DisplayStatements( index, null );
            if (null != UpdatePanelEventHandler)
            {
                SKGpo statement = this.CurrentStatement();
                UpdatePanelEventHandler( statement );
            }
            this.SetToolbarButtonState();
        }

        /// <summary>
        /// Order matters: merge with the service, sort, remember the selection, clear, rebuild the
        /// lines, then select. index -1 restores the old selection, int.MaxValue selects added (or
        /// the old selected object), falling back to the last line, and any other value selects
        /// that line when it exists.
        /// </summary>
        private void DisplayStatements( int index, SKGpo added )
        {
            try
            {
                if (this.propertyListViewStatements == null || this._currentGpoCollection == null)
                    return;

                this.RefreshBatchs( this._currentGpoCollection );

                // Sorting after the merge places newly appended service objects at their sorted
                // position before the lines are built.
                this._currentGpoCollection.Sort();

                // When nothing was added, the first selected line's object is used instead, so
                // with int.MaxValue a cancelled New keeps the same object selected even after it
                // moved in the sort.
                SKGpo newStatement = added;

                if (newStatement == null && 0 < this.propertyListViewStatements.SelectedLines.Count)
                    newStatement = this.propertyListViewStatements.SelectedLines[0].Tag as SKGpo;
                // Captured before Lines and SelectedLines are cleared, because the restore step
                // below needs the old positions.
                int[] oldIndices = this.propertyListViewStatements.SelectedIndices;

                this.propertyListViewStatements.Lines.Clear();
                this.propertyListViewStatements.SelectedLines.Clear();
                this.propertyListViewStatements.BeginRefresh();

                try
                {
                    // i advances for skipped null and hidden entries too, so it counts positions
                    // in the sorted collection rather than shown lines.
                    int i = 0;
                    foreach (SKGpo statement in this._currentGpoCollection)
                    {
                        // Entries whose SpecialAttributes has the IsHidden bit set are kept in the
                        // collection but get no line.
                        if (null == statement || ((int) statement.SpecialAttributes & (int) EGpoSpecialAttributes.IsHidden) != 0)
                        {
                            ++i;
                            continue;
                        }
                        // Example: added object found at collection position 3 gives index 3; the
                        // int.MaxValue check means only the first match is taken.
                        if (statement == newStatement && index == int.MaxValue)
                            index = i;
                        this.DisplayLine( statement );

                        ++i;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException( ex, Logger.eLogMode.CATCH_USER, false );
                }
                // Outside the inner try, so the refresh bracket opened by BeginRefresh is closed
                // even when building a line fails.
                this.propertyListViewStatements.EndRefresh();

                // No matching object, so the last line is selected; on an empty list this gives -1
                // and nothing is selected.
                if (index == int.MaxValue)
                    index = this.propertyListViewStatements.Lines.Count - 1;
                if (0 <= index && index < this.propertyListViewStatements.Lines.Count)
                    this.propertyListViewStatements.SetSelection( index );

                if (oldIndices != null && index == -1)
                {
                    this.propertyListViewStatements.SelectedLines.Clear();
                    if (0 < oldIndices.Length)
                        this.propertyListViewStatements.SetSelection( oldIndices[0] );
                    foreach (int oldIndex in oldIndices)
                        if (this.propertyListViewStatements.Lines.Count > oldIndex && oldIndex != oldIndices[0])
                        {
                            this.propertyListViewStatements.Lines[oldIndex].Selected = true;
                            this.propertyListViewStatements.SelectedLines.Add( this.propertyListViewStatements.Lines[oldIndex] );
                        }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException( ex, Logger.eLogMode.CATCH_USER, false );
            }
            // Listener errors from RefreshBatch are swallowed without logging, so a failing
            // subscriber cannot stop the refresh.
            try
            {
                if (this.RefreshBatch != null)
                    this.RefreshBatch( this.CurrentStatement(), this );
            }
            catch
            { }
        }

        /// <summary>
        /// Builds one line for an object with two cells, an image named DBState and a text named
        /// Name, matching the two designer columns; derived panels override this to change what a
        /// line shows.
        /// </summary>
        protected virtual void DisplayLine( SKGpo statement )
        {
            ListViewLineEx item = new ListViewLineEx( 1, this.propertyListViewStatements.Lines, statement );
            item.Items.Add( new ListViewItemEx( "DBState", DalsaVio._Controls.eItemInfo.Img, false ) );
            item.Items.Add( new ListViewItemEx( "Name", DalsaVio._Controls.eItemInfo.Text, false ) );
        }

        /// <summary>
        /// Returns the created object, or null when permission is missing, the dialog is cancelled,
        /// creation fails or BatchType is neither Test nor Action.
        /// </summary>
        private SKGpo AddStatement()
        {
            SKGpo newStatement = null;
            try
            {
                // Without permission no dialog opens and null is returned; the caller still
                // redisplays the list.
                if (Core.Instance.Permissions.IsPermitted(this._DatabasePermission) == false)
                    return null;

                if (this._currentGpoCollection == null)
                    return null;

                using (GpoNameEditForm dialog = new GpoNameEditForm( this.Image, Messages.GetString( this._label, true ) ))
                {
                    DialogResult dr = dialog.ShowDialog( this );
                    // The dialog is shown again for as long as the user confirms a name the
                    // service reports as taken; Cancel ends the loop.
                    while (dr == DialogResult.OK && DalsaVio.VelraBex.Services.Gpo.DoesNameExists( dialog.GpoName ) == true)
                    {
                        Logger.Instance.LogUserMessage( Messages.GetString( "__g_gpo_name_already_in_use_text__", true ), eMessageSeverity.Error );
                        dr = dialog.ShowDialog( this );
                    }
                    if (dr == DialogResult.OK)
                    {
                        String name = dialog.GpoName;
                        // Test objects get a single IfAnd keyword as their first child right after
                        // creation; Action objects are created with no children.
                        if (this.BatchType == EBatchType.Test)
                        {
                            newStatement = DalsaVio.VelraBex.Services.Gpo.CreateGpo( this.Environment, GpoType.Test, name, 0 );
                            if (null == newStatement)
                            {
                                Logger.Instance.LogUserMessage( Messages.GetString( "__g_gpo_create_failed__", true ), eMessageSeverity.Critical );
                                return null;
                            }
                            (newStatement as UserDefinedTest).Children.Add( new Keyword( EKeyword.IfAnd ) );
                        }
                        else if (this.BatchType == EBatchType.Action)
                        {
                            newStatement = DalsaVio.VelraBex.Services.Gpo.CreateGpo( this.Environment, GpoType.Action, name, 0 );
                        }
                        else
                            return null;

                        // An object with an empty Guid is returned to the caller but not raised
                        // through AddEvent nor added to the local collection.
                        if (newStatement.Guid != Guid.Empty)
                        {
                            if (this.AddEvent != null)
                                this.AddEvent( newStatement );
                            // Added locally before the redisplay, so the following RefreshBatchs
                            // pass finds it by Guid and does not add it twice.
                            this._currentGpoCollection.Add( newStatement );
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException( ex, Logger.eLogMode.CATCH_USER, false );
            }
            return newStatement;
        }

        private void RemoveStatement()
        {
            try
            {
                if (Core.Instance.Permissions.IsPermitted(this._DatabasePermission) == false)
                    return;

                if (null == this.propertyListViewStatements)
                    return;

                if (null == this._currentGpoCollection)
                    return;

                // One confirmation covers the whole selection; declining leaves every object
                // untouched, but the finally block still redisplays.
                DialogResult result = MessageBoxes.ShowQuestionYesNo( this
                    , Messages.GetString( "Remove selected item(s) ?", true )
                    , Messages.GetString( "__g_Scripts_resources__", true ) );

                if (result != DialogResult.Yes)
                    return;

                foreach (ListViewLineEx selectedLine in this.propertyListViewStatements.SelectedLines)
                {
                    if (null == selectedLine)
                        continue;

                    SKGpo selectedStatement = selectedLine.Tag as SKGpo;
                    if (null == selectedStatement)
                        continue;

                    // The && short-circuits, so DeleteGpo is called only for objects
                    // CanRemoveBatch accepts; a failed delete keeps the object in the list.
                    if (this.CanRemoveBatch( selectedStatement ) == true
                        && DalsaVio.VelraBex.Services.Gpo.DeleteGpo( selectedStatement, true ) == true)
                    {
                        // Removed by the line's Tag object reference, the same object that was
                        // passed to DeleteGpo.
                        this._currentGpoCollection.Remove( selectedLine.Tag );
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException( ex, Logger.eLogMode.CATCH_USER, false );
            }
            finally
            {
                try
                {
                    // Always redisplays, even after a declined confirmation or an error, and index
                    // 0 selects the first line when there is one.
                    this.DisplayStatements( 0 );
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException( ex, Logger.eLogMode.CATCH_USER, false );
                }
            }
        }

        /// <summary>
        /// Resets all three menu items to enabled; the popup handler calls it first and then
        /// disables items case by case.
        /// </summary>
        protected virtual void EnabledAll()
        {
            this.menuItemListViewNew       .Enabled = true;
            this.menuItemListViewRemove    .Enabled = true;
            this.menuItemListViewRename    .Enabled = true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Clears the selection without a rebuild and without raising SelectedItemChanged; the view
        /// is repainted afterwards.
        /// </summary>
        public void Unselect()
        {
            this.propertyListViewStatements.UnselectAll();
            this.SetToolbarButtonState();
            this.propertyListViewStatements.Invalidate();
        }

        /// <summary>
        /// Menu items start enabled and are switched off step by step: no selection disables Remove
        /// only, missing permission disables all three, and a null or NotFound selection
        /// disables Remove and Rename. Multi-selection disables Rename only.
        /// </summary>
        protected virtual void contextMenuListView_Popup( object sender, EventArgs e )
        {
            try
            {
                this.EnabledAll();
                if (1 > this.propertyListViewStatements.SelectedLines.Count)
                {
                    this.menuItemListViewRemove    .Enabled= false;
                    return;
                }

                if (Core.Instance.Permissions.IsPermitted(this._DatabasePermission) == false)
                {
                    this.menuItemListViewRemove    .Enabled= false;
                    this.menuItemListViewRename    .Enabled= false;
                    this.menuItemListViewNew       .Enabled = false;
                    return;
                }

                if (1 != this.propertyListViewStatements.SelectedLines.Count)
                    this.menuItemListViewRename    .Enabled= false;


                // With several lines selected only the first is checked, so its state alone
                // decides Remove for the whole selection.
                ListViewLineEx line = this.propertyListViewStatements.SelectedLines[0];
                SKGpo statement = null;
                if (null != line)
                    statement = line.Tag as SKGpo;

                if (null == statement)
                {
                    this.menuItemListViewRemove    .Enabled= false;
                    this.menuItemListViewRename    .Enabled= false;
                    return;
                }

                if (statement.DBState == EDBState.NotFound)
                {
                    this.menuItemListViewRemove    .Enabled= false;
                    this.menuItemListViewRename    .Enabled= false;
                    return;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException( ex, Logger.eLogMode.CATCH_USER, false );
            }
        }

        #endregion

        #region Private events

        private void menuItemListViewNew_Click( object sender, EventArgs e )
        {
            SKGpo added = null;
            try
            {
                // With no StatementType set, nothing is created, but the finally block still
                // redisplays.
                if (this.StatementType == null)
                    return;
                added = this.AddStatement();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException( ex, Logger.eLogMode.CATCH_USER, false );
            }
            finally
            {
                // Runs whether or not an object was created, and int.MaxValue makes the list
                // select the new object, the previously selected one, or the last line.
                this.DisplayStatements( int.MaxValue, added );
            }
        }

        private void menuItemListViewRemove_Click( object sender, EventArgs e )
        {
            try
            {
                this.RemoveStatement();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException( ex, Logger.eLogMode.CATCH_USER, false );
            }
        }

        private void menuItemRefresh_Click( object sender, EventArgs e )
        {
            try
            {
                // Index -1 keeps the old selection positions after the list is reloaded from the
                // service.
                this.DisplayStatements( -1 );
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException( ex, Logger.eLogMode.CATCH_USER, false );
            }
        }

        /// <summary>
        /// Virtual so derived panels can change how a rename starts; the default goes to in-place
        /// editing.
        /// </summary>
        protected virtual void menuItemListViewRename_Click( object sender, EventArgs e )
        {
            this.TryRenameCurrentStatement();
        }

        /// <summary>
        /// Static, so while any panel's handler runs, selection changes in every panel are ignored,
        /// including ones raised by the handler's own service calls.
        /// </summary>
        static bool _changing = false;
        protected virtual void propertyListViewStatements_SelectedIndexChanged( object sender, EventArgs e )
        {
            if (_changing)
                return;

            _changing = true;
            try
            {
                SKGpo selectedGpo = this.CurrentStatement();

                if (null != selectedGpo)
                {
                    // Objects not NotFound are refreshed from the service before the Remove button
                    // state and data load are decided.
                    if (selectedGpo.DBState != EDBState.NotFound)
                        DalsaVio.VelraBex.Services.Gpo.UpdateGpoDbState( selectedGpo );

                    // Re-checked after the refresh, because UpdateGpoDbState may have just turned
                    // the object NotFound.
                    if (selectedGpo.DBState != EDBState.NotFound)
                        this.toolBarExButtonRemove.Enabled = true;
                }

                // Load data in current SKGpo
                if (null != selectedGpo)
                {
                    // Data is reloaded whenever the object is not NotFound or has no data yet.
                    if (selectedGpo.DBState != EDBState.NotFound
                        || selectedGpo.Data == null)
                    {
                        DalsaVio.VelraBex.Services.Gpo.LoadGpoDataFromDatabase( selectedGpo );
                    }
                }

                // Called with a fresh CurrentStatement rather than selectedGpo, so listeners get
                // the selection as it is after the data load.
                if (null != this.RefreshBatch)
                    this.RefreshBatch( this.CurrentStatement(), this );

                // The static listeners are skipped while the panel is hidden; VisibleChanged sends
                // them the selection once it is shown.
                if (this.Visible && null != UpdatePanelEventHandler)
                    UpdatePanelEventHandler( selectedGpo );
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException( ex, Logger.eLogMode.CATCH_USER, false );
            }
            // Cleared before SelectedItemChanged is raised, so subscribers that change the
            // selection are processed rather than ignored.
            _changing = false;
            this.OnSelectedItemChanged();
        }

        private void propertyListViewStatements_KeyDown( object sender, KeyEventArgs e )
        {
            if (e.KeyCode == Keys.F2)
            {
                // F2 checks permission first; the rename menu item path relies on the popup having
                // disabled Rename instead.
                if (Core.Instance.Permissions.IsPermitted(this._DatabasePermission) == false)
                    return;
                this.TryRenameCurrentStatement();
            }

            // Ctrl+N with no Shift or Alt runs the same path as the New button and menu item.
            if (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.N)
            {
                this.menuItemListViewNew_Click( null, null );
                return;
            }
        }

        protected virtual void TryRenameCurrentStatement()
        {
            // Column 1 is the Name column, so the edit opens on the name text; the result goes
            // through propertyListViewStatements_ValueChanging.
            this.propertyListViewStatements.EditItem(1);
        }

        protected virtual void propertyListViewStatements_ValueChanging( object Sender, PropertyListViewChangingEventArgs e )
        {
                // Uses the first selected line of the sending view, which is the line being
                // edited.
                SKGpo selectedGpo = (Sender as PropertyListView).SelectedLines[0].Tag as SKGpo;

            // The object's own Guid is passed with the new text; a reported clash cancels the edit
            // and the old name stays.
            if (DalsaVio.VelraBex.Services.Gpo.DoesNameExists( e.NewText, selectedGpo.Guid ) == true)
            {
                Logger.Instance.LogUserMessage( Messages.GetString( "__g_gpo_name_already_in_use_text__", true ), eMessageSeverity.Error );
                e.Cancel = true;
                return;
            }

            // Only the in-memory object is renamed here; no service call stores the new name.
            selectedGpo.Name = e.NewText;

        }

        /// <summary>
        /// Also wired to Load, so the static listeners receive the current selection once when the
        /// panel first loads.
        /// </summary>
        private void ListEditorPanel_VisibleChanged( object sender, EventArgs e )
        {
            if (this.Visible && null != UpdatePanelEventHandler)
            {
                SKGpo selectedGpo = this.CurrentStatement();
                UpdatePanelEventHandler( selectedGpo );
            }
        }
        #endregion

        #region window form designer implementation

        /// <summary>
        /// Designer setup: the list view's ContextMenu is contextMenuListView, its Delete key and
        /// the Remove button share the Remove handler, and the Add button shares the New handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.contextMenuListView = new System.Windows.Forms.ContextMenu();
            this.menuItemRefresh = new System.Windows.Forms.MenuItem();
            this.menuItemSep1 = new System.Windows.Forms.MenuItem();
            this.menuItemListViewNew = new System.Windows.Forms.MenuItem();
            this.menuItemListViewRemove = new System.Windows.Forms.MenuItem();
            this.menuItemListViewRename = new System.Windows.Forms.MenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
            this.propertyListViewStatements = new DalsaVio._Controls.PropertyListView();
            this.listViewColumnExDBState = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewStatements)).BeginInit();
            this.SuspendLayout();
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
            // panel1
            // 
            this.panel1.Controls.Add(this.toolBarEx1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(456, 25);
            this.panel1.TabIndex = 4;
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonAdd,
            this.toolBarExButtonRemove});
            this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBarEx1.Location = new System.Drawing.Point(0, 0);
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.Size = new System.Drawing.Size(456, 25);
            this.toolBarEx1.TabIndex = 0;
            // 
            // toolBarExButtonAdd
            // 
            this.toolBarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 0, 27, 24);
            this.toolBarExButtonAdd.ImageName = "generic_action_add";
            this.toolBarExButtonAdd.Parent = this.toolBarEx1;
            this.toolBarExButtonAdd.Click += new System.EventHandler(this.menuItemListViewNew_Click);
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(29, 0, 27, 24);
            this.toolBarExButtonRemove.ImageName = "generic_action_delete";
            this.toolBarExButtonRemove.Parent = this.toolBarEx1;
            this.toolBarExButtonRemove.Click += new System.EventHandler(this.menuItemListViewRemove_Click);
            // 
            // propertyListViewStatements
            // 
            this.propertyListViewStatements.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.propertyListViewStatements.CanBrowseItem = null;
            this.propertyListViewStatements.ColumnHeaderHeight = 0;
            this.propertyListViewStatements.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExDBState,
            this.listViewColumnExName});
            this.propertyListViewStatements.ContextMenu = this.contextMenuListView;
            this.propertyListViewStatements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyListViewStatements.Location = new System.Drawing.Point(0, 25);
            this.propertyListViewStatements.Module = ((long)(0));
            this.propertyListViewStatements.Name = "propertyListViewStatements";
            this.propertyListViewStatements.Object = null;
            this.propertyListViewStatements.Size = new System.Drawing.Size(456, 234);
            this.propertyListViewStatements.TabIndex = 3;
            this.propertyListViewStatements.TextBoxLimit = 1024;
            this.propertyListViewStatements.ValueChanging += new DalsaVio._Controls.PropertyListViewChangingDelegate(this.propertyListViewStatements_ValueChanging);
            this.propertyListViewStatements.SelectedIndexChanged += new System.EventHandler(this.propertyListViewStatements_SelectedIndexChanged);
            this.propertyListViewStatements.DeletePressed += new System.EventHandler(this.menuItemListViewRemove_Click);
            this.propertyListViewStatements.KeyDown += new System.Windows.Forms.KeyEventHandler(this.propertyListViewStatements_KeyDown);
            // 
            // listViewColumnExDBState
            // 
            this.listViewColumnExDBState.VisibleIndex = 0;
            this.listViewColumnExDBState.Width = 20;
            // 
            // listViewColumnExName
            // 
            this.listViewColumnExName.VisibleIndex = 1;
            this.listViewColumnExName.Width = 417;
            // 
            // GpoListEditorPanel
            // 
            this.Controls.Add(this.propertyListViewStatements);
            this.Controls.Add(this.panel1);
            this.Name = "GpoListEditorPanel";
            this.Size = new System.Drawing.Size(456, 259);
            this.Load += new System.EventHandler(this.ListEditorPanel_VisibleChanged);
            this.VisibleChanged += new System.EventHandler(this.ListEditorPanel_VisibleChanged);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewStatements)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion


        #region Component Designer generated code

        /// <summary>
        /// Defaults to Test, so AddStatement creates test objects unless a host sets BatchType to
        /// Action; other values make it create nothing.
        /// </summary>
        protected EBatchType _BatchType = EBatchType.Test;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExDBState;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExName;
        protected System.Windows.Forms.ContextMenu contextMenuListView;
        protected System.Windows.Forms.MenuItem menuItemListViewNew;
        protected System.Windows.Forms.MenuItem menuItemListViewRemove;
        protected System.Windows.Forms.MenuItem menuItemListViewRename;
        protected System.Windows.Forms.MenuItem menuItemSep1;
        protected System.Windows.Forms.MenuItem menuItemRefresh;
        private System.Windows.Forms.Panel panel1;
        protected DalsaVio._Controls.ToolBarEx toolBarEx1;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonAdd;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonRemove;
        protected DalsaVio._Controls.PropertyListView propertyListViewStatements;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region private attributes

        /// <summary>
        /// Backing field for contextMenuTreeView; it is only stored and returned, and is not
        /// attached to any control here.
        /// </summary>
        private ContextMenu _contextMenuTreeView = null;
        private Control _statementEditor = null;

        /// <summary>
        /// Passed to GpoNameEditForm when a new object is created; null is passed as is when no
        /// image is set.
        /// </summary>
        private Bitmap _image = null;

        #endregion
    }
}
