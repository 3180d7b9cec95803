/*
 * Provides a modal property-grid editor for EditorItemList<T> values, and a list control that
 * edits such a collection in place. The UITypeEditor takes the list from the property value and
 * shows AntivirusExtensionEditor<T> through the Windows Forms editor service. ListEditor<T, TU>
 * keeps a reference to the list passed to SetCollection and subscribes to each item's
 * PropertyChanged. It rebuilds the rows from that list after each add or remove. For
 * AntivirusProcess and AntivirusFile items, adds and renames are checked against a 6000-character
 * total name length and a per-type item count, and file entries also against a per-drive count of
 * 20. PropertyListEditorSingleColumn fixes the view to PropertyListView, adds one name column and
 * lets the Delete key remove entries.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Security;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters
{
    using DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems;
    [SecurityCritical]
    public sealed class AntivirusExtensionScanUITypeEditor<T> : UITypeEditor where T : EditorItem, new()
    {

        /// <summary>
        /// Throws only when provider is null; a value that is not an EditorItemList&lt;T&gt;
        /// returns null without showing anything. The dialog gets the same list object, and on OK
        /// the base UITypeEditor implementation hands back the incoming value, so the property
        /// keeps that same instance. Cancel returns null, and the dialog is disposed when it closes
        /// either way.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            IWindowsFormsEditorService editorservice = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            EditorItemList<T> ex = value as EditorItemList<T>;
            if (ex == null)
            {
                return null;
            }

            using (AntivirusExtensionEditor<T> avEditor = new AntivirusExtensionEditor<T>(ex))
            {

                if (editorservice.ShowDialog(avEditor) == DialogResult.Cancel)
                {
                    return null;
                }
                return base.EditValue(context, provider, value);
            }
        }

        /// <summary>
        /// Modal makes the property grid show an ellipsis button whose click calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }


    }
    // Shows the items of an EditorItemList<T> in a TU list view under a group box, with Add and
    // Remove toolbar buttons. SetCollection must be called before DisplayData or the toolbar
    // handlers run, because those read _mCollection without setting it.
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "U")]
#pragma warning disable 0108
    public class ListEditor<T, TU> : UserControl where T : EditorItem, new() where TU : DalsaVio._Controls.ListViewEx, new()
#pragma warning restore 0108
    {
        /// <summary>
        /// The caller's own list, stored by reference, so Add and Remove change it directly.
        /// </summary>
        private EditorItemList<T> _mCollection;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxControl;
        private System.Windows.Forms.Panel panel1;
        private DalsaVio._Controls.ToolBarEx toolBarEx1;
        private DalsaVio._Controls.StaticImageList staticImageList1;
        private TU listView1;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonAdd;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonRemove;

        /// <summary>
        /// listView1 must exist before InitializeComponent, which configures and places it but does
        /// not create it. The toolbar is hidden only when TU is exactly ListViewEx; derived view
        /// types such as PropertyListView keep the Add and Remove buttons.
        /// </summary>
        public ListEditor()
        {
            listView1 = new TU();

            InitializeComponent();

            if (typeof(TU) == typeof(DalsaVio._Controls.ListViewEx))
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

        /// <summary>
        /// Write-only and hides Control.Enabled. Besides the base flag, it also disables the
        /// toolbar and sets Locked on the list, which the Delete-key handler in the subclass
        /// checks, then repaints the list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        [DefaultValue(true)]
        public new bool Enabled
        {
            set
            {
                base.Enabled = value;
                toolBarEx1.Enabled = value;
                listView1.Locked = !value;
                listView1.Refresh();
            }
        }

        /// <summary>
        /// Gives subclasses the typed view; Hidden keeps the designer from writing it out.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected TU ListView
        {
            get { return listView1; }
        }

        /// <summary>
        /// Content serialization makes the designer write out the column objects themselves.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DalsaVio._Controls.ListViewColumnExCollection Columns
        {
            get { return listView1.Columns; }
        }


        /// <summary>
        /// Throws on null. Each item already in the list gets the validation handler, so later Name
        /// changes are checked, and the rows are then built.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public void SetCollection(EditorItemList<T> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            _mCollection = collection;
            foreach (object item in collection)
            {
                ((EditorItem)item).PropertyChanged += ValueOnPropertyChanged;
            }
            DisplayData();
        }

        /// <summary>
        /// Clears rows and selection, because the old row objects are discarded, then creates one
        /// row per item in collection order. A row is not added explicitly; it is constructed with
        /// listView1.Lines and the item. Remove reads each row's Tag back as T to find the
        /// collection entry. An empty collection leaves the list blank.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        private void DisplayData()
        {
            listView1.Lines.Clear();
            listView1.SelectedLines.Clear();
            listView1.BeginInit();
            foreach (T t in _mCollection)
            {
                if (listView1 == null)
                {
                    throw new Exception("listView1");
                }
                // ReSharper disable UnusedVariable
                DalsaVio._Controls.ListViewLineEx lvi = new DalsaVio._Controls.ListViewLineEx(1, listView1.Lines, t);
                lvi.Items.Add(new DalsaVio._Controls.ListViewItemEx("Name", DalsaVio._Controls.eItemInfo.None, false));
                // ReSharper restore UnusedVariable
            }
            listView1.EndRefresh();
        }
        /// <summary>
        /// Public refresh that reports any error in a message box instead of throwing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RefreshItems()
        {

            try
            {
                DisplayData();

            }
            catch (Exception exception)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(exception, DalsaVio._Utils.Logger.eLogMode.eLogMessageBox, false);
            }
        }

        /// <summary>
        /// all picks every row, otherwise only selected rows. With nothing to remove it returns
        /// before asking. When silent is false, anything but Yes cancels. Each row's Tag item is
        /// removed from the collection, then the rows are rebuilt from it.
        /// </summary>
        protected void Remove(bool all, bool silent)
        {
            DalsaVio._Controls.ListViewLineCollectionEx collectionEx;
            if (all)
            {
                collectionEx = listView1.Lines;
            }
            else
            {
                collectionEx = listView1.SelectedLines;
            }

            if (collectionEx.Count <= 0)
            {
                return;
            }

            if (!silent)
            {
                if (DalsaVio._Utils.MessageBoxes.ShowQuestionYesNo(this, DalsaVio._Localization.Messages.GetString("Remove selected item(s) ?")) != DialogResult.Yes)
                {
                    return;
                }
            }
            foreach (DalsaVio._Controls.ListViewLineEx line in collectionEx)
            {
                T t = line.Tag as T;
                if (_mCollection != null)
                {
                    _mCollection.Remove(t);
                }
            }

            DisplayData();
        }
        /// <summary>
        /// Only AntivirusProcess and AntivirusFile lists are limited. Lengths are summed before the
        /// new item exists. For names of 2500, 2000 and 1600 characters the total is 6100, which is
        /// over 6000, so nothing is added. A total of exactly 6000 still allows the add. The count
        /// check refuses once the list already holds MaximumException items for that type. Other
        /// item types skip both checks.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void ToolBarExButtonAddClick(object sender, EventArgs e)
        {
            try
            {
                Type t = typeof(T);
                if (t == typeof(AntivirusProcess) || t == typeof(AntivirusFile))
                {
                    int length = 0;
                    foreach (AntivirusFile file in _mCollection)
                    {
                        length += file.Name.Length;
                    }

                    if (length > 6000)
                    {
                        DalsaVio._Utils.Logger.Instance.LogUserMessage(DalsaVio._Localization.Messages.GetString("__av_str_too_long__"), DalsaVio._Utils.eMessageSeverity.eUserInformation);
                        return;
                    }

                    if (t == typeof(AntivirusProcess))
                    {
                        if (_mCollection.Count >= AntivirusProcess.MaximumException)
                        {
                            DalsaVio._Utils.Logger.Instance.LogUserMessage(string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaVio._Localization.Messages.GetString("__av_lst_too_long__"), AntivirusProcess.MaximumException), DalsaVio._Utils.eMessageSeverity.eUserInformation);
                            return;
                        }
                    }
                    else
                    {
                        if (_mCollection.Count >= AntivirusFile.MaximumException)
                        {
                            DalsaVio._Utils.Logger.Instance.LogUserMessage(string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaVio._Localization.Messages.GetString("__av_lst_too_long__"), AntivirusFile.MaximumException), DalsaVio._Utils.eMessageSeverity.eUserInformation);
                            return;
                        }
                    }
                }


                // The handler is attached before the item joins the list, so its later renames are
                // validated like the rest.
                T t1 = new T();

                t1.PropertyChanged += ValueOnPropertyChanged;
                _mCollection.Add(t1);
                DisplayData();
            }
            catch (Exception exception)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(exception, DalsaVio._Utils.Logger.eLogMode.eLogMessageBox, false);
            }
        }


        /// <summary>
        /// Runs after an item's Name changes; other property names are ignored. The sum includes
        /// the renamed item, which is already in the collection. Three process names totalling 6001
        /// characters turn the just-edited name into "...".
        /// </summary>
        void ValueOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            AntivirusProcess ap = sender as AntivirusProcess;
            if (ap != null)
            {
                if (propertyChangedEventArgs.PropertyName == "Name")
                {
                    int length = 0;
                    foreach (AntivirusProcess process in _mCollection)
                    {
                        length += process.Name.Length;
                    }

                    if (length > 6000)
                    {
                        ap.Name = "...";
                        DalsaVio._Utils.Logger.Instance.LogUserMessage(DalsaVio._Localization.Messages.GetString("__av_str_too_long__"), DalsaVio._Utils.eMessageSeverity.eUserInformation);
                    }
                }
            }
            else
            {
                AntivirusFile af = sender as AntivirusFile;
                if (af != null)
                {
                    if (propertyChangedEventArgs.PropertyName == "Name")
                    {
                        // A name with a wildcard cannot be empty, so indexing its last character
                        // is in range. For example, C:\Temp\*\ contains * and ends with a
                        // backslash, so it is replaced by "...". s keeps the rejected text so the
                        // message can show it.
                        if (af.Name.Contains("*") || af.Name.Contains("?"))
                        {
                            if (af.Name[(af.Name.Length - 1)] == '\\')
                            {
                                string s = af.Name;
                                af.Name = "...";
                                DalsaVio._Utils.Logger.Instance.LogUserMessage(string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaVio._Localization.Messages.GetString("Invalid syntax : {0}"), s), DalsaVio._Utils.eMessageSeverity.eUserInformation);
                                return;
                            }
                        }


                        int length = 0;
                        System.Collections.Generic.Dictionary<string, int> drivesCount = new System.Collections.Generic.Dictionary<string, int>();
                        // The drive group takes the first match anywhere in the name: an uppercase
                        // drive such as C: or a \\host share prefix. Without IgnoreCase, a
                        // lowercase drive letter is not matched as a drive.
                        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(?<drive>[A-Z]:|\\\\[\w]+)(\\(\w|_|-|\(|\)|\s)+)*(\\|(\.\w*)?)?", System.Text.RegularExpressions.RegexOptions.None);
                        System.Collections.Generic.List<string> drivesErrors = new System.Collections.Generic.List<string>();
                        foreach (AntivirusFile file in _mCollection)
                        {
                            length += file.Name.Length;
                            System.Text.RegularExpressions.Group matchDriveLetter = regex.Match(file.Name).Groups["drive"];

                            if (matchDriveLetter != null)
                            {
                                string matchDriveLetterValue = matchDriveLetter.Value;
                                int count;
                                // The first entry on a drive stores 1 and later ones increment.
                                // The 21st entry on C: makes the count 21, and C: is then listed
                                // once in drivesErrors however many more follow.
                                if (drivesCount.TryGetValue(matchDriveLetterValue, out count))
                                {
                                    count++;
                                    drivesCount[matchDriveLetterValue] = count;
                                    if (count > 20)
                                    {
                                        if (!drivesErrors.Contains(matchDriveLetterValue))
                                        {
                                            drivesErrors.Add(matchDriveLetterValue);
                                        }
                                    }
                                }
                                else
                                {
                                    drivesCount.Add(matchDriveLetterValue, 1);
                                }
                            }
                        }

                        // The message is shown whenever any drive is over 20 entries. Only a
                        // renamed item on such a drive is reset. Its old length is swapped for the
                        // reset length, so the 6000 check below uses the current total.
                        if (drivesErrors.Count > 0)
                        {
                            DalsaVio._Utils.Logger.Instance.LogUserMessage(DalsaVio._Localization.Messages.GetString("__av_str_too_many__"), DalsaVio._Utils.eMessageSeverity.eUserInformation);
                            System.Text.RegularExpressions.Group matchDriveLetter = regex.Match(af.Name).Groups["drive"];
                            if (matchDriveLetter != null)
                            {
                                if (drivesErrors.Contains(matchDriveLetter.Value))
                                {
                                    length -= af.Name.Length;
                                    af.ResetName();
                                    length += af.Name.Length;
                                }
                            }
                        }
                        // Applied last, so a name that survived the drive check can still be
                        // replaced by "...".
                        if (length > 6000)
                        {
                            af.Name = "...";
                            DalsaVio._Utils.Logger.Instance.LogUserMessage(DalsaVio._Localization.Messages.GetString("__av_str_too_long__"), DalsaVio._Utils.eMessageSeverity.eUserInformation);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Removes only the selected rows, after a Yes/No confirmation; errors go to a message box.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void ToolBarExButtonRemoveClick(object sender, EventArgs e)
        {
            try
            {
                this.Remove(false, false);
            }
            catch (Exception exception)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(exception, DalsaVio._Utils.Logger.eLogMode.eLogMessageBox, false);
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

        /// <summary>
        /// listView1 is added to the group box before panel1, so the Top-docked toolbar panel takes
        /// its strip first and the Fill-docked list takes the rest. Both buttons share
        /// staticImageList1 and are wired here to the Add and Remove click handlers.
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
            this.listView1.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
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
            this.toolBarExButtonAdd.ImageId = DalsaVio._Controls.StaticImageList.eImages.ADD;
            this.toolBarExButtonAdd.Parent = this.toolBarEx1;
            this.toolBarExButtonAdd.Click += new System.EventHandler(this.ToolBarExButtonAddClick);
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(19, 0, 17, 19);
            this.toolBarExButtonRemove.ImageId = DalsaVio._Controls.StaticImageList.eImages.REMOVE;
            this.toolBarExButtonRemove.Parent = this.toolBarEx1;
            this.toolBarExButtonRemove.Click += new System.EventHandler(this.ToolBarExButtonRemoveClick);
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
    }


    /// <summary>
    /// A ListEditor using PropertyListView with a single localized name column and Delete-key
    /// removal.
    /// </summary>
    public class PropertyListEditorSingleColumn<T> : ListEditor<T, DalsaVio._Controls.PropertyListView> where T : EditorItem, new()
    {

        /// <summary>
        /// The only column; its header text is set after construction by DalsavioLoadComponent.
        /// </summary>
        private readonly DalsaVio._Controls.ListViewColumnEx _listViewColumnExName;

        /// <summary>
        /// The base constructor has already created ListView and, since TU is PropertyListView,
        /// left the toolbar visible. The column is added through Columns, which is the view's own
        /// collection.
        /// </summary>
        public PropertyListEditorSingleColumn()
        {
            this._listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
            this._listViewColumnExName.ImageId = DalsaVio._Controls.StaticImageList.eImages.FILE_OBJECT;
            ListView.KeyDown += this.ListView_KeyDown;
            Columns.AddRange(new[]
                                    {
                                        this._listViewColumnExName,
                                    }
            );

            DalsavioLoadComponent();
        }

        /// <summary>
        /// Does nothing while the view is Locked, which Enabled = false sets. Delete removes the
        /// selected rows after confirmation, and errors go to a message box.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (ListView.Locked)
                {
                    return;
                }
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        Remove(false, false);
                        break;
                }
            }
            catch (Exception exception)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(exception, DalsaVio._Utils.Logger.eLogMode.eLogMessageBox, false);
            }
        }

        /// <summary>
        /// The header text comes from the localized message table.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            _listViewColumnExName.Text = DalsaVio._Localization.Messages.GetString("__g_column_name__");
        }
    }
}
