using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.DBInstaller
{
    /// <summary>
    /// Browses the folders of the SQL Server host through the wizard's connection (backup files
    /// are written and read by the server): for a backup the user picks a folder and types a file
    /// name, for a restore he picks an existing file.
    /// </summary>
    public class DBDirectoryBrowser : Form
    {
        private readonly bool _backup;
        private readonly TreeView _tree = new TreeView();
        private readonly TextBox _fileTextBox = new TextBox();
        private readonly Button _okButton = new Button();
        private readonly Button _cancelButton = new Button();

        public DBDirectoryBrowser(bool backup)
        {
            this._backup = backup;
            this.Text = Messages.GetString(backup ? "Select the backup file" : "Select the file to restore", true);
            this.ClientSize = new Size(420, 400);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.MaximizeBox = false;
            this._tree.SetBounds(8, 8, 404, 318);
            this._tree.BeforeExpand += this.tree_BeforeExpand;
            this._tree.AfterSelect += this.tree_AfterSelect;
            this._fileTextBox.SetBounds(8, 334, 404, 23);
            // For a restore the name comes from the selected file, so it cannot be typed.
            this._fileTextBox.ReadOnly = !backup;
            this._okButton.SetBounds(252, 366, 75, 25);
            this._okButton.Text = Messages.GetString("OK", true);
            this._okButton.DialogResult = DialogResult.OK;
            this._cancelButton.SetBounds(337, 366, 75, 25);
            this._cancelButton.Text = Messages.GetString("Cancel", true);
            this._cancelButton.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this._okButton;
            this.CancelButton = this._cancelButton;
            this.Controls.AddRange(new Control[] { this._tree, this._fileTextBox, this._okButton, this._cancelButton });

            // Each xp_fixeddrives row has the drive letter in its first column. The roots are the
            // server's drives, not the local ones.
            foreach (DataRow row in this.Query("master.dbo.xp_fixeddrives"))
            {
                this.AddNode(this._tree.Nodes, row[0] + @":\", false);
            }
        }

        /// <summary>
        /// The chosen path on the server.
        /// </summary>
        public string Result
        {
            get
            {
                TreeNode node = this._tree.SelectedNode;
                if (node == null)
                {
                    return this._fileTextBox.Text;
                }
                // A file node's Name is already its full path. A folder is combined with the typed
                // name: "D:\Bak" and "db.bak" give "D:\Bak\db.bak". With nothing selected, only
                // the typed text is returned.
                return (node.Tag is bool && (bool)node.Tag) ? node.Name : Path.Combine(node.Name, this._fileTextBox.Text);
            }
        }

        /// <summary>
        /// Rows of an extended procedure of the server, none when there is no connection or it fails.
        /// </summary>
        private DataRowCollection Query(string procedure, params SqlParameter[] parameters)
        {
            using (DataSet data = new DataSet())
            {
                if (DbWizardData.Instance.Connection != null)
                {
                    DbWizardData.Instance.Connection.ExecuteStoredProcedure(data, procedure, parameters);
                }
                // When no table comes back, the rows of an empty table are returned, so callers
                // can always enumerate.
                return data.Tables.Count > 0 ? data.Tables[0].Rows : new DataTable().Rows;
            }
        }

        private void AddNode(TreeNodeCollection nodes, string path, bool file)
        {
            // The key is the full path, later read back as Name. A root shows its whole path,
            // because Path.GetFileName("C:\") is empty.
            TreeNode node = nodes.Add(path, file ? Path.GetFileName(path) : (nodes == this._tree.Nodes ? path : Path.GetFileName(path)));
            node.Tag = file;
            if (!file)
            {
                // This empty-named placeholder gives folders an expand sign. BeforeExpand replaces
                // it on the first expansion.
                node.Nodes.Add(string.Empty);
            }
        }

        private void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Anything other than the lone placeholder means the children are already loaded, so
            // the server is not queried again.
            if (e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Name.Length != 0)
            {
                return;
            }
            e.Node.Nodes.Clear();
            // Depth 1 lists only direct children. @file = 1 adds a "file" column that holds 1 for
            // files.
            foreach (DataRow row in this.Query("master.dbo.xp_dirtree", new SqlParameter("@directory", e.Node.Name), new SqlParameter("@depth", 1), new SqlParameter("@file", 1)))
            {
                bool file = Convert.ToInt32(row["file"]) == 1;
                // A backup lists only folders, since its file name is typed.
                if (!file || !this._backup)
                {
                    this.AddNode(e.Node.Nodes, Path.Combine(e.Node.Name, row["subdirectory"].ToString()), file);
                }
            }
        }

        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selecting a folder keeps the typed name.
            if (e.Node.Tag is bool && (bool)e.Node.Tag)
            {
                this._fileTextBox.Text = e.Node.Text;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A restore needs a file, a backup a folder and a file name.
            if (this.DialogResult == DialogResult.OK && (this._tree.SelectedNode == null
                || (!this._backup && !(bool)this._tree.SelectedNode.Tag)
                || (this._backup && this._fileTextBox.Text.Length == 0)))
            {
                // The close is not cancelled, so the caller sees Retry instead of OK.
                this.DialogResult = DialogResult.Retry;
            }
            base.OnFormClosing(e);
        }
    }
}
