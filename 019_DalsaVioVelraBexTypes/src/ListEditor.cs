/*
 * Shows an EditorItemList<T> as lines of a TU list view inside a group box, with Add and Remove
 * toolbar buttons that edit that list in place. SetCollection stores the list and DisplayData
 * rebuilds every line from it. Add, Remove and RefreshItems each end in a full DisplayData rather
 * than patching single lines. Remove maps lines back to their items through each line's Tag.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.ComponentModel;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio._Localization;
using System.Diagnostics.CodeAnalysis;
using GroupBox = DalsaVio._Controls.GroupBox;

#endregion

namespace DalsaVio.VelraBex.Types
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "U")]
    public class ListEditor<T, TU> : SkyUserControl where T : EditorItem, new() where TU : ListViewEx, new()
    {
        #region Declarations

        private EditorItemList<T> _mCollection;

        private IContainer components;

        private GroupBox groupBoxControl;

        private Panel panel1;

        private ToolBarEx toolBarEx1;

        private TU listView1;

        private ToolBarExButton toolBarExButtonAdd;

        private ToolBarExButton toolBarExButtonRemove;

        #endregion

        public ListEditor()
        {
            // listView1 must exist before InitializeComponent, which configures and parents it
            // but, unlike the other controls, never creates it; a generic TU can only be built
            // here through the new() constraint.
            listView1 = new TU();

            InitializeComponent();

            // Only an exact ListViewEx hides the toolbar panel and with it the Add and Remove
            // buttons; any derived TU keeps them.
            if (typeof(TU) == typeof(ListViewEx))
            {
                panel1.Visible = false;
            }
        }

        [DefaultValue("")]
        public string GroupBoxLabel
        {
            get { return groupBoxControl.Text; }
            set { groupBoxControl.Text = value; }
        }

        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        [DefaultValue(true)]
        public bool Enabled
        {
            set
            {
                base.Enabled = value;
                toolBarEx1.Enabled = value;
                listView1.Locked = !value;
                listView1.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected TU ListView
        {
            get { return listView1; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ListViewColumnExCollection Columns
        {
            get { return listView1.Columns; }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public void SetCollection(EditorItemList<T> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            // The reference is kept, not copied, so Add and Remove change the caller's list
            // directly.
            _mCollection = collection;
            DisplayData();
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        void DisplayData()
        {
            listView1.Lines.Clear();
            listView1.SelectedLines.Clear();

            listView1.BeginInit();

            foreach (T item in _mCollection)
            {
                if (listView1 == null)
                {
                    throw new Exception("listView1");
                }
                // One line per item, in collection order; Remove later reads the item back from
                // the line's Tag.
                ListViewLineEx listViewLine = new ListViewLineEx(1, listView1.Lines, item);

                listViewLine.Items.Add(new ListViewItemEx("Name", eItemInfo.Modifiable, false));
            }
            listView1.EndRefresh();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RefreshItems()
        {
            try
            {
                // Before SetCollection the collection is null and the enumeration in DisplayData
                // throws; here such an exception goes to Logger.Instance.ShowException instead of
                // the caller.
                DisplayData();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        protected void Remove(bool all, bool silent)
        {
            ListViewLineCollectionEx lines;

            if (all)
            {
                lines = listView1.Lines;
            }
            else
            {
                lines = listView1.SelectedLines;
            }
            // With nothing to remove it returns before asking; silent skips the Yes/No question,
            // and any answer but Yes cancels.
            if (lines.Count <= 0)
            {
                return;
            }
            if (!silent && MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Remove selected item(s) ?")) != DialogResult.Yes)
            {
                return;
            }
            // Only the collection changes inside the loop, so the enumerated lines stay intact;
            // the single DisplayData afterwards rebuilds the view.
            foreach (ListViewLineEx listViewLine in lines)
            {
                T item = (listViewLine.Tag as T);

                if (_mCollection != null)
                {
                    _mCollection.Remove(item);
                }
            }
            DisplayData();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void ToolBarExButtonAddClick(object sender, EventArgs e)
        {
            try
            {
                // The new() constraint on T supplies a default item, appended at the end, so after
                // the rebuild it shows as the last line.
                T item = new T();
                this._mCollection.Add(item);
                this.DisplayData();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void ToolBarExButtonRemoveClick(object sender, EventArgs e)
        {
            try
            {
                this.Remove(false, false);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// listView1 is added to the group box before panel1; WinForms docks the last-added control
        /// first, so the panel takes the top strip and the list fills the rest. The
        /// ISupportInitialize casts require TU to implement that interface.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxControl = new GroupBox();
            this.panel1 = new Panel();
            this.toolBarEx1 = new ToolBarEx();
            this.toolBarExButtonAdd = new ToolBarExButton();
            this.toolBarExButtonRemove = new ToolBarExButton();
            this.groupBoxControl.SuspendLayout();
            ((ISupportInitialize)this.listView1).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxControl
            // 
            this.groupBoxControl.Controls.Add(this.listView1);
            this.groupBoxControl.Controls.Add(this.panel1);
            this.groupBoxControl.Dock = DockStyle.Fill;
            this.groupBoxControl.Location = new System.Drawing.Point(0, 0);
            this.groupBoxControl.Name = "groupBoxControl";
            this.groupBoxControl.Padding = new Padding(8, 8, 8, 4);
            this.groupBoxControl.Size = new System.Drawing.Size(520, 261);
            this.groupBoxControl.TabIndex = 0;
            this.groupBoxControl.TabStop = false;
            // 
            // listView1
            // 
            this.listView1.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.listView1.Dock = DockStyle.Fill;
            this.listView1.Location = new System.Drawing.Point(3, 40);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(514, 218);
            this.listView1.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toolBarEx1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new Padding(0, 0, 0, 4);
            this.panel1.Size = new System.Drawing.Size(514, 24);
            this.panel1.TabIndex = 0;
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Buttons.AddRange(new ToolBarExButton[] { this.toolBarExButtonAdd, this.toolBarExButtonRemove });
            this.toolBarEx1.Dock = DockStyle.Fill;
            this.toolBarEx1.Location = new System.Drawing.Point(0, 0);
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.Size = new System.Drawing.Size(514, 20);
            this.toolBarEx1.TabIndex = 0;
            // 
            // toolBarExButtonAdd
            // 
            this.toolBarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 0, 17, 19);
            this.toolBarExButtonAdd.ImageName = "generic_action_add";
            this.toolBarExButtonAdd.Parent = this.toolBarEx1;
            this.toolBarExButtonAdd.Click += new EventHandler(this.ToolBarExButtonAddClick);
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(19, 0, 17, 19);
            this.toolBarExButtonRemove.ImageName = "generic_action_delete";
            this.toolBarExButtonRemove.Parent = this.toolBarEx1;
            this.toolBarExButtonRemove.Click += new EventHandler(this.ToolBarExButtonRemoveClick);
            // 
            // ListEditor
            // 
            this.Controls.Add(this.groupBoxControl);
            this.Name = "ListEditor";
            this.Size = new System.Drawing.Size(520, 261);
            this.groupBoxControl.ResumeLayout(false);
            ((ISupportInitialize)this.listView1).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
