/*
 * Base list panel that shows and edits the ordered links of an skNetwork in rank, state and test
 * columns. Assigning Object stores the value, rebuilds the list and sets Locked. DisplayLines gets
 * the links from the virtual getlinks, renumbers each link's Rank and lets every link add its own
 * line. Subclasses override getlinks for loading, _collection for the live collection the buttons
 * edit, and type for the link class the Add button creates. In this class all three return null,
 * so display and add do nothing. Move and fill work is handed to the list view.
 */
#region using directives
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
#endregion

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// list utility.
    /// </summary>
    public class LinkPanel : ListPanel
    {
        protected ListViewColumnEx listViewColumnExCtx;
        protected ListViewColumnEx listViewColumnExState;
        private ListViewColumnEx listViewColumnExRank;
        /// <summary>
        /// Backing field of Object; DisplayLines and the remove handler read it as an skNetwork, so
        /// any other value reaches getlinks as null.
        /// </summary>
        protected object _Object;

        /// <summary>
        /// it's change the type of property grid link displayer
        /// <see cref="LinkPanel.Object"/>
        /// </summary>
        protected virtual DalsaVioCollectionBase _collection
        { get { return null; } }

        /// <summary>
        /// it's change the type of property grid link displayer
        /// <see cref="LinkPanel.getlinks"/>
        /// </summary>
        protected virtual Type type { get { return null; } }
        /// <summary>
        /// Default constructor
        /// </summary>
        public LinkPanel()
        {
            InitializeComponent();
            DalsavioLoadComponent();
            listViewColumnExRank.RightToLeft = true;
        }

        #region Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any used ressources
        /// </summary>
        /// <param name="disposing">True to delete resource in managed mode</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.listViewColumnExCtx = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExRank = new DalsaVio._Controls.ListViewColumnEx();
            this.SuspendLayout();

            this.listViewColumnExCtx.Bounds = new System.Drawing.Rectangle(72, 0, 200, 294);
            this.listViewColumnExCtx.ImageIndex = 18;
            this.listViewColumnExCtx.Text = "Test";
            this.listViewColumnExState.Bounds = new System.Drawing.Rectangle(22, 0, 50, 294);
            this.listViewColumnExState.ImageIndex = 2;
            this.listViewColumnExState.Text = "State";
            this.listViewColumnExRank.Bounds = new System.Drawing.Rectangle(0, 0, 22, 294);
            this.listViewColumnExRank.ImageIndex = 20;
            this.Columns.AddRange(
                        new DalsaVio._Controls.ListViewColumnEx[] {
                                                               this.listViewColumnExRank,
                                                               this.listViewColumnExState,
                                                               this.listViewColumnExCtx
                        });
            this.Name = "LinkPanel";
            this.ButtonDown += new System.EventHandler(this.LinkPanel_ButtonDown);
            this.ButtonAdd += new System.EventHandler(this.LinkPanel_ButtonAdd);
            this.ButtonFillDown += new System.EventHandler(this.LinkPanel_ButtonFillDown);
            this.ButtonUP += new System.EventHandler(this.LinkPanel_ButtonUP);
            this.ButtonRemove += new System.EventHandler(this.LinkPanel_ButtonRemove);
            this.ButtonFillUP += new System.EventHandler(this.LinkPanel_ButtonFillUP);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

        /// <summary>
        /// Object property. set/get  Method
        /// </summary>
        [Browsable(false)]
        public virtual object Object
        {
            set
            {
                _Object = value;
                // The list is rebuilt on every assignment, even when the same object is assigned
                // again.
                DisplayLines();
                // Locking applies only to DalsavioObject values. A non-skEntity value, or one whose
                // DBState is InDB, unlocks the panel; other values leave Locked unchanged.
                if (value is DalsavioObject)
                {
                    skEntity o = value as skEntity;
                    if (o != null && o.DBState != skEntity.eDBState.InDB)
                        Locked = true;
                    else
                        Locked = false;
                }
            }
            get
            {
                return _Object;
            }
        }
        /// <summary>
        ///DalsavioLoadComponent
        /// </summary>
        private void DalsavioLoadComponent()
        {
            listViewColumnExCtx.Text = Messages.GetString("__g_column_test__");
            listViewColumnExState.Text = Messages.GetString("__g_column_state__");
        }

        /// <summary>
        /// DisplayLines
        /// </summary>
        protected void DisplayLines()
        {
            try
            {
                // A subclass may load data here; if null comes back, the previous lines stay on
                // screen untouched.
                DalsaVioCollectionBase links = getlinks(_Object as skNetwork);
                if (links == null)
                    return;
                int rank = 0;
                ListView.BeginInit();
                // Selection is cleared together with the lines so that no stale line stays
                // selected.
                ListView.SelectedLines.Clear();
                ListView.Lines.Clear();
                foreach (NetworkLink link in links)
                {
                    // Ranks are rewritten from the collection order: three links become 0, 1, 2;
                    // after the middle one is removed and the list is redisplayed, the rest become
                    // 0, 1.
                    link.Rank = rank++;
                    link.AddLine(ListView);
                }
                ListView.RefreshList();
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.MSG_ONLY);
            }
        }

        private void LinkPanel_ButtonAdd(object sender, EventArgs e)
        {
            try
            {
                DalsaVioCollectionBase _links = _collection;
                if (_links == null || type == null)
                    return;
                NetworkLink link = Activator.CreateInstance(type) as NetworkLink;
                if (link == null)
                    return;
                // Rank equals the count before adding, so the new link goes last: with two links
                // it gets rank 2. Only its own line is appended, without a full redisplay.
                link.Rank = _links.Count;
                _links.Add(link);
                link.AddLine(ListView);
                ListView.RefreshList();
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.MSG_ONLY);
            }
        }

        private void LinkPanel_ButtonRemove(object sender, EventArgs e)
        {
            try
            {
                DalsaVioCollectionBase _links = _collection;
                skNetwork net = _Object as skNetwork;

                //remove selected.
                if (ListView == null || ListView.SelectedLines == null || net == null || _links == null)
                    return;
                // An empty selection or a No answer returns here, but the finally block still
                // calls DisplayLines.
                if (ListView.SelectedLines.Count <= 0 || MessageBoxes.ShowQuestionYesNo(this as IWin32Window,
                    "Remove selected item(s) ?") == DialogResult.No)
                    return;
                foreach (ListViewLineEx line in ListView.SelectedLines)
                {
                    if (line != null)
                    {
                        NetworkLink link = line.Tag as NetworkLink;
                        if (link != null)
                        {
                            // Removal goes through the collection; the lines disappear only when
                            // DisplayLines rebuilds them in finally, which also renumbers the
                            // ranks that remain.
                            _links.Remove(link);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.MSG_ONLY);
            }
            finally
            {
                // Runs on every path, including early returns and exceptions.
                DisplayLines();
            }
        }

        private void LinkPanel_ButtonDown(object sender, EventArgs e)
        {
            try
            {
                // Order changes are made by the list view against the live collection; the panel
                // keeps no separate order of its own.
                ListView.MoveDown(_collection);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.MSG_ONLY);
            }
        }

        private void LinkPanel_ButtonUP(object sender, EventArgs e)
        {
            try
            {
                ListView.MoveUp(_collection);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.MSG_ONLY);
            }
        }

        private void LinkPanel_ButtonFillDown(object sender, EventArgs e)
        {
            try
            {
                ListView.FillDown(_collection);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.MSG_ONLY);
            }

        }

        private void LinkPanel_ButtonFillUP(object sender, EventArgs e)
        {
            try
            {
                ListView.FillUp(_collection);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.MSG_ONLY);
            }
        }
        /// <summary>
        /// <see cref="LinkPanel.Object"/>
        /// </summary>
        /// <param name="net"></param>
        /// <returns></returns>
        protected virtual DalsaVioCollectionBase getlinks(skNetwork net) { return null; }
    }
}
