/*
 * Presents an editor panel for a list of IP:port entries. The constructor builds the layout, sets
 * the localized group-box caption, and then hands the caller's list to a nested list editor. That
 * nested editor shows a single column with its own localized header. It removes entries when
 * Delete is pressed, unless its list view is locked.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters;

namespace DalsaVio.VelraBex.Types.AgentConfiguration
{
    public class IPPortListEditor : DalsaVio.VelraBex._Types.BasePanelOkCancel
    {
        private readonly EditorItemList<IPPortItem> _collection;
        private IContainer components;
        private Panel panelFill;
        private MyListEditor _myList;

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public IPPortListEditor(EditorItemList<IPPortItem> from)
        {
            // InitializeComponent has to run first because it creates _myList, which both the
            // caption setup and SetCollection rely on.
            InitializeComponent();
            DalsavioLoadComponent();

            // Keeps the caller's list object itself rather than building a new one.
            _collection = from;
            _myList.SetCollection(_collection);
        }

        private void DalsavioLoadComponent()
        {
            GroupBoxLabel = Messages.GetString("__g_combo_servers__", true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panelFill = new Panel();
            _myList = new MyListEditor();
            panelFill.SuspendLayout();
            SuspendLayout();
            // 
            // panelFill
            // 
            panelFill.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right;
            panelFill.Controls.Add(_myList);
            panelFill.Location = new System.Drawing.Point(3, 23);
            panelFill.Name = "panelFill";
            panelFill.Size = new System.Drawing.Size(321, 228);
            panelFill.TabIndex = 2;
            // 
            // _myList
            // 
            _myList.Dock = DockStyle.Fill;
            _myList.Location = new System.Drawing.Point(0, 0);
            _myList.Name = "_myList";
            _myList.Size = new System.Drawing.Size(321, 228);
            _myList.TabIndex = 0;
            // 
            // IPPortListEditor
            // 
            ClientSize = new System.Drawing.Size(327, 278);
            GroupBoxControl = panelFill;
            ImageId = StaticImageList.eImages.LocalConnection;
            Name = "IPPortListEditor";
            panelFill.ResumeLayout(false);
            ResumeLayout(false);

        }

        internal sealed class MyListEditor : ListEditor<IPPortItem, PropertyListView>
        {
            private readonly ListViewColumnEx _listViewColumnExName;

            public MyListEditor()
            {
                _listViewColumnExName = new ListViewColumnEx
                {
                    ImageId = StaticImageList.eImages.ServerNetwork
                };

                // The handler is attached in the constructor, so Delete handling is active for the
                // editor's whole life.
                ListView.KeyDown += ListView_KeyDown;

                Columns.AddRange(new[] {
                    _listViewColumnExName
                });

                DalsavioLoadComponent();
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            private void ListView_KeyDown(object sender, KeyEventArgs e)
            {
                try
                {
                    // A locked list view ignores the key, so nothing can be deleted while editing
                    // is blocked.
                    if (ListView.Locked)
                        return;

                    if (e.KeyCode == Keys.Delete)
                    {
                        Remove(false, false);
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure is shown through the logger instead of escaping from the key
                    // event handler.
                    Logger.Instance.ShowException(ex);
                }
            }

            private void DalsavioLoadComponent()
            {
                // Runs after the column is created in the constructor, so the header text is set
                // on an existing object.
                _listViewColumnExName.Text = Messages.GetString("__g_column_ip:port__", true);
            }
        }
    }
}
