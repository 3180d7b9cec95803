/*
 * A dialog panel for editing a list of items of type T in place. The constructor keeps the
 * caller's list and binds it to a single-column list editor, and the group-box caption is picked
 * from T's exact type. On OK, the list is sorted by ToString and neighbouring duplicates are
 * removed before the base OK handler runs. The sort and the removals act on the caller's list
 * object itself.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Controls;
using DalsaVio._Localization;
using Message = DalsaVio._Localization.Messages;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters
{
    public class AntivirusExtensionEditor<T> : DalsaVio.VelraBex._Types.BasePanelOkCancel where T : AVExclusionItems.EditorItem, new()
    {
        /// <summary>
        /// The caller's list, held by reference, so the sorting and duplicate removal on OK change
        /// the list the caller passed in.
        /// </summary>
        private readonly AVExclusionItems.EditorItemList<T> _mItem;
        private IContainer components;
        private PropertyListEditorSingleColumn<T> extensionListEditor1;
        private System.Windows.Forms.Panel panel1;

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public AntivirusExtensionEditor(AVExclusionItems.EditorItemList<T> from)
        {
            // InitializeComponent must run first, because DalsavioLoadComponent uses
            // extensionListEditor1, which InitializeComponent creates.
            InitializeComponent();
            _mItem = from;
            DalsavioLoadComponent();
        }

        public AntivirusExtensionEditor()
        {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent()
        {
            // The checks compare exact types, so a subclass of one of these item types matches
            // none of them, and GroupBoxLabel then keeps whatever the base panel set.
            if (typeof(T) == typeof(AVExclusionItems.AntivirusProcess))
            {
                GroupBoxLabel = Message.GetString("__av_processestoexclude__", true);
            }
            else if (typeof(T) == typeof(AVExclusionItems.AntivirusExtension))
            {
                GroupBoxLabel = Message.GetString("__av_exttoexclude__", true);
            }
            else if (typeof(T) == typeof(AVExclusionItems.AntivirusFolder))
            {
                GroupBoxLabel = Message.GetString("__av_paths_scan__", true);
            }
            else if (typeof(T) == typeof(AVExclusionItems.AntivirusVolume))
            {
                GroupBoxLabel = Message.GetString("__av_volumes_scan__", true);
            }
            else if (typeof(T) == typeof(AVExclusionItems.AntivirusBootSector))
            {
                GroupBoxLabel = Message.GetString("__av_bootsectors_scan__", true);
            }
            else if (typeof(T) == typeof(AVExclusionItems.AntivirusFile))
            {
                GroupBoxLabel = Message.GetString("__av_scan_files_and_folders_to_exclude__", true);
            }
            // Binding happens after the label is chosen; the same _mItem instance is what
            // buttonExOk_Click later sorts and trims.
            extensionListEditor1.SetCollection(_mItem);
        }

        protected override void buttonExOk_Click(object sender, System.EventArgs e)
        {
            int i = 0;
            // Sorting brings equal strings next to each other, which the loop below needs because
            // it only compares neighbours.
            _mItem.Sort(CompareString);

            // The bound is Count - 1 so that _mItem[i + 1] stays in range, and an empty list gives
            // -1 and skips the loop. Example: [b, a, b] sorts to [a, b, b]; i=0 compares a with b
            // and advances; i=1 finds b equal to b and removes index 1, leaving [a, b]; now i=1 is
            // not below 1, so the loop stops.
            while (i < _mItem.Count - 1)
            {
                // i is only advanced when nothing is removed, because RemoveAt shifts the next
                // item down into index i and that item must be compared again.
                if (_mItem[i].ToString() == _mItem[i + 1].ToString())
                    _mItem.RemoveAt(i);
                else
                    i++;
            }

            base.buttonExOk_Click(sender, e);
        }

        /// <summary>
        /// An ordinal comparison is case-sensitive, so "EXE" and "exe" sort apart and both survive
        /// the duplicate removal.
        /// </summary>
        private int CompareString(T item1, T item2)
        {
            return string.Compare(item1.ToString(), item2.ToString(), System.StringComparison.Ordinal);
        }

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

        /// <summary>
        /// Designer-style layout: the list editor fills panel1, and panel1 becomes the base panel's
        /// GroupBoxControl, so the list appears inside the group box.
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new System.Windows.Forms.Panel();
            extensionListEditor1 = new PropertyListEditorSingleColumn<T>();
            panel1.SuspendLayout();
            SuspendLayout();
            panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel1.Controls.Add(extensionListEditor1);
            panel1.Location = new System.Drawing.Point(3, 23);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(377, 360);
            panel1.TabIndex = 2;
            extensionListEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            extensionListEditor1.Location = new System.Drawing.Point(0, 0);
            extensionListEditor1.Name = "extensionListEditor1";
            extensionListEditor1.Size = new System.Drawing.Size(377, 360);
            extensionListEditor1.TabIndex = 1;
            base.ClientSize = new System.Drawing.Size(383, 410);
            base.GroupBoxControl = panel1;
            base.Name = "AntivirusExtensionEditor";
            panel1.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
