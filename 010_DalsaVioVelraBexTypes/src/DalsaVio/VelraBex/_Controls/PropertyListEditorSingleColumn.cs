/*
 * Supplies a list editor over a PropertyListView that shows one localized name column and removes
 * items when Delete is pressed.
 */
using System;
using System.Resources;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Controls
{
    public class PropertyListEditorSingleColumn<T> : DalsaVio.VelraBex._Controls.ListEditor<T, DalsaVio._Controls.PropertyListView> where T : DalsaVio.VelraBex._Types.ObjListItem, new()
    {
        ListViewColumnEx listViewColumnExName;

        public PropertyListEditorSingleColumn() : base()
        {
            listViewColumnExName = new ListViewColumnEx();
            listViewColumnExName.ImageIndex = (int)DalsaVio._Controls.StaticImageList.eImages.dot;

            // The handler is attached to the inherited list view, so it only sees keys while that
            // control has focus.
            ListView.KeyDown += new KeyEventHandler(ListView_KeyDown);

            this.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
						this.listViewColumnExName});

            // The header text is set after the column has been added, and it comes from a
            // localized resource key.
            DalsavioLoadComponent();
        }
        private void ListView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // A locked list ignores every key, so nothing is removed while it is locked.
                if (ListView.Locked)
                {
                    return;
                }
                if (e.KeyCode == Keys.Delete)
                {
                    Remove(false, false);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported through the logger instead of leaving the WinForms event
                // handler.
                Logger.Instance.ShowException(ex);
            }
        }

        private void DalsavioLoadComponent()
        {
            // 
            // listViewColumnExName
            // 
            this.listViewColumnExName.Text = Messages.GetString("__g_column_name__");
        }
    }

}
