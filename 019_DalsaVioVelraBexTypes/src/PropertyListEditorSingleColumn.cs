/*
 * Specializes ListEditor to a PropertyListView with one localized name column and lets the Delete
 * key remove the selected lines.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;

#endregion

namespace DalsaVio.VelraBex.Types
{
    public class PropertyListEditorSingleColumn<T> : ListEditor<T, PropertyListView> where T : EditorItem, new()
    {
        #region Declarations

        private readonly ListViewColumnEx _listViewColumnExName;

        #endregion

        #region Constructors

        public PropertyListEditorSingleColumn()
        {
            this._listViewColumnExName = new ListViewColumnEx();
            this._listViewColumnExName.ImageName = "policy_application_path";

            // The handler and column are set up first, and DalsavioLoadComponent runs last because
            // it sets the text of the column created just above.
            ListView.KeyDown += ListView_KeyDown;
            Columns.AddRange(new ListViewColumnEx[] { _listViewColumnExName });
            DalsavioLoadComponent();
        }

        #endregion

        #region Private Members

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void ListView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // A locked list, as set through Enabled = false, ignores keys; Delete removes the
                // selection after the same confirmation as the Remove button, and any failure is
                // shown through Logger rather than thrown out of the event.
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
                Logger.Instance.ShowException(ex);
            }
        }

        #endregion

        #region Localization

        private void DalsavioLoadComponent()
        {
            this._listViewColumnExName.Text = Messages.GetString("__g_column_name__");
        }

        #endregion
    }
}
