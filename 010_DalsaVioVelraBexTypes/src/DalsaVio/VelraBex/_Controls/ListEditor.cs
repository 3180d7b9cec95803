/*
 * Generic WinForms control for editing a List<T> of ObjListItem objects inside a list view of type
 * U. SetCollection stores a reference to the caller's list and draws it. The Add button appends a
 * new T, and the Remove button deletes the items behind the selected lines from that same list;
 * each is followed by a full redraw. Rows come from each item's Display, and removal maps lines
 * back to items through each line's Tag. When U is exactly ListViewEx, the toolbar panel is
 * hidden, leaving no Add or Remove buttons.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using DalsaVio;
using DalsaVio.VelraBex;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Plugins;

namespace DalsaVio.VelraBex._Controls
{
    public class ListEditor<T,U> : UserControl where T : ObjListItem, new() where U : ListViewEx, new()
    {
        /// <summary>
        /// The caller's list itself, not a copy, so edits made here are visible to the caller; null
        /// until SetCollection is called.
        /// </summary>
        private List<T> m_collection;
        
        private IContainer components;
        private System.Windows.Forms.GroupBox groupBoxControl;
        private Panel panel1;
        private ToolBarEx toolBarEx1;
        private StaticImageList staticImageList1;
        private U listView1;
        private ToolBarExButton toolBarExButtonAdd;
        private ToolBarExButton toolBarExButtonRemove;
        
        [DefaultValue("")]
        public string GroupBoxLabel
        {
            set
            {
                groupBoxControl.Text = value;
            }
        }

        [DefaultValue(true)]
        public new bool Enabled
        {
            set
            {
                // Keeps the toolbar and the list view's Locked flag in step with the control's
                // enabled state, then repaints.
                base.Enabled = value;
                this.toolBarEx1.Enabled = value;
                this.listView1.Locked = !value;
                this.listView1.Refresh();
            }
        }

        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected U ListView
        {
            get
            {
                return listView1;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ListViewColumnExCollection Columns
        {
            get
            {
                return listView1.Columns;
            }
        }

        public ListEditor()
        {
            // Must exist before InitializeComponent, which adds listView1 to the group box and
            // sets its properties.
            this.listView1 = new U();
            InitializeComponent();
            // Exact type test, so a subclass of ListViewEx keeps the toolbar visible.
            if ( typeof(U) == typeof(ListViewEx) ) {
                this.panel1.Visible = false;
            }
        }
        
        public void SetCollection(List<T> collection)
        {
            m_collection = collection;
            DisplayData();
        }
        
        /// <summary>
        /// Rebuilds every row from scratch: it clears the lines and the selection, then asks each
        /// item to add itself between BeginInit and EndRefresh. Throws if SetCollection has not
        /// been called, because m_collection is still null.
        /// </summary>
        private void DisplayData()
        {
            listView1.Lines.Clear();
            listView1.SelectedLines.Clear();
            listView1.BeginInit();
            foreach (T item in m_collection) {
                item.Display(listView1);
            }
            listView1.EndRefresh();
        }
        
        /// <summary>
        /// Same redraw as DisplayData, but any exception, including one from an unset collection,
        /// is logged instead of propagated.
        /// </summary>
        public void RefreshItems()
        {
            try {
                DisplayData();
            } catch (Exception e) {
                Logger.Instance.ShowException(e);
            }
        }

        /// <summary>
        /// all acts on every line instead of the selection, and silent skips the confirmation;
        /// nothing changes when there are no lines or the user does not answer Yes.
        /// </summary>
        protected void Remove(bool all, bool silent)
        {
            ListViewLineCollectionEx lines;
            if ( all ) {
                lines = this.listView1.Lines;
            } else {
                lines = this.listView1.SelectedLines;
            }
            if ( lines.Count <= 0 ) {
                return;
            }
            if ( !silent && MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Remove selected item(s) ?")) != DialogResult.Yes) {
                return;
            }
            foreach (ListViewLineEx line in lines) {
                // A line whose Tag is not a T yields null, and removing null leaves the list
                // unchanged unless it holds a null entry.
                T item = line.Tag as T;
                if (m_collection != null) {
                    m_collection.Remove(item);
                }
            }
            DisplayData();
        }
        
        protected virtual void toolBarExButtonAdd_Click(object sender, System.EventArgs e)
        {
            try {
                // Appends a default-constructed T; with no collection set, the resulting exception
                // is logged.
                m_collection.Add(new T());
                DisplayData();
            } catch (Exception ex) {
                Logger.Instance.ShowException(ex);
            }
        }
        
        protected virtual void toolBarExButtonRemove_Click(object sender, System.EventArgs e)
        {
            try {
                Remove(false, false);
            } catch (Exception ex) {
                Logger.Instance.ShowException(ex);
            }
        }
        #region Designer
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose (disposing);
        }

        /// <summary>
        /// The group box fills the control and holds the toolbar panel docked at the top, with the
        /// list view filling the rest; the two toolbar buttons are wired to the click handlers
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxControl = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
            this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
            this.groupBoxControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listView1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxControl
            // 
            this.groupBoxControl.Controls.Add(this.listView1);
            this.groupBoxControl.Controls.Add(this.panel1);
            this.groupBoxControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxControl.Location = new System.Drawing.Point(0, 0);
            this.groupBoxControl.Name = "groupBoxControl";
            this.groupBoxControl.Size = new System.Drawing.Size(520, 261);
            this.groupBoxControl.TabIndex = 0;
            this.groupBoxControl.TabStop = false;
            // 
            // listView1
            // 
            this.listView1.AutoScroll = true;
            this.listView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.ImageList = this.staticImageList1;
            this.listView1.Location = new System.Drawing.Point(3, 40);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(514, 218);
            this.listView1.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toolBarEx1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.panel1.Size = new System.Drawing.Size(514, 24);
            this.panel1.TabIndex = 0;
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonAdd,
            this.toolBarExButtonRemove});
            this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBarEx1.ImageList = this.staticImageList1;
            this.toolBarEx1.Location = new System.Drawing.Point(0, 0);
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.Size = new System.Drawing.Size(514, 20);
            this.toolBarEx1.TabIndex = 0;
            // 
            // toolBarExButtonAdd
            // 
            this.toolBarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 0, 17, 19);
            this.toolBarExButtonAdd.ImageIndex = 21;
            this.toolBarExButtonAdd.Parent = this.toolBarEx1;
            this.toolBarExButtonAdd.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(19, 0, 17, 19);
            this.toolBarExButtonRemove.ImageIndex = 22;
            this.toolBarExButtonRemove.Parent = this.toolBarEx1;
            this.toolBarExButtonRemove.Click += new System.EventHandler(this.toolBarExButtonRemove_Click);
            // 
            // staticImageList1
            // 
            this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // ListEditor
            // 
            this.Controls.Add(this.groupBoxControl);
            this.Name = "ListEditor";
            this.Size = new System.Drawing.Size(520, 261);
            this.groupBoxControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listView1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
