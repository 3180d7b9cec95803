using System;
using System.IO;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;

namespace NepRecovery
{
    /// <summary>
    /// Lists the folders and the files matching Filter of one drive folder at a time; Windows PE
    /// has no common file dialog. Double-click opens a folder or picks a file.
    /// </summary>
    internal class SelectFileInListForm : SkyForm
    {
        /// <summary>
        /// One line of the list; Folder is false for a file.
        /// </summary>
        private sealed class Entry
        {
            public string Path;
            public bool Folder;
            public string Text;

            public override string ToString()
            {
                return Text;
            }
        }

        private string m_folder;

        public SelectFileInListForm()
        {
            // Set before the designer code runs, so every file is listed unless the caller narrows
            // it.
            Filter = "*.*";
            InitializeComponent();
        }

        /// <summary>
        /// Set before showing to start in the file's folder; holds the picked file after OK.
        /// </summary>
        public string FileName { get; set; }

        public string Filter { get; set; }

        private void SelectFileInListForm_Load(object sender, EventArgs e)
        {
            Text = Messages.FormatString("__g_nep_recovery_location__");
            okButton.Text = Messages.FormatString("__g_button_open__");
            cancelButton.Text = Messages.FormatString("__g_button_cancel__");

            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                // Drives that are not ready are left out of the list.
                if (drive.IsReady)
                    driveComboBox.Items.Add(drive.RootDirectory.FullName);
            }

            // A relative FileName resolves against the current directory, which is also the
            // fallback when FileName is empty or its folder is gone.
            string folder = String.IsNullOrEmpty(FileName) ? null : Path.GetDirectoryName(Path.GetFullPath(FileName));
            ShowFolder(folder != null && Directory.Exists(folder) ? folder : Directory.GetCurrentDirectory());
        }

        private void ShowFolder(string folder)
        {
            m_folder = folder;
            folderLabel.Text = folder;
            fileListBox.BeginUpdate();
            fileListBox.Items.Clear();
            try
            {
                DirectoryInfo parent = Directory.GetParent(folder);
                if (parent != null)
                    fileListBox.Items.Add(new Entry { Path = parent.FullName, Folder = true, Text = "[..]" });
                foreach (string directory in Directory.GetDirectories(folder))
                    fileListBox.Items.Add(new Entry { Path = directory, Folder = true, Text = "[" + Path.GetFileName(directory) + "]" });
                foreach (string file in Directory.GetFiles(folder, Filter))
                {
                    fileListBox.Items.Add(new Entry { Path = file, Folder = false, Text = Path.GetFileName(file) });
                    // Preselects the given file. The comparison is against full paths and ignores
                    // case, so a relative FileName never matches.
                    if (String.Compare(file, FileName, StringComparison.OrdinalIgnoreCase) == 0)
                        fileListBox.SelectedIndex = fileListBox.Items.Count - 1;
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            // Entries added before an unreadable folder threw are kept, such as "[..]", so the
            // user can still move up.
            fileListBox.EndUpdate();
            UpdateOkButton();
        }

        private void UpdateOkButton()
        {
            var entry = fileListBox.SelectedItem as Entry;
            // OK is enabled only for a file; folders are opened by double-click.
            okButton.Enabled = entry != null && !entry.Folder;
        }

        private void driveComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items are root paths such as "C:\", so the selected item is a folder path.
            ShowFolder((string)driveComboBox.SelectedItem);
        }

        private void fileListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateOkButton();
        }

        private void fileListBox_DoubleClick(object sender, EventArgs e)
        {
            var entry = fileListBox.SelectedItem as Entry;
            if (entry == null)
                return;
            if (entry.Folder)
                ShowFolder(entry.Path);
            else
                okButton_Click(sender, e);
        }

        private void fileListBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter behaves like a double-click.
            if (e.KeyCode == Keys.Return)
                fileListBox_DoubleClick(sender, e);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Only reached with a file selected: the button is enabled only for files, and the
            // double-click path checks Folder first.
            FileName = ((Entry)fileListBox.SelectedItem).Path;
            // The OK button has no DialogResult of its own, so FileName is stored before this
            // assignment closes the form.
            DialogResult = DialogResult.OK;
        }

        #region Designer code

        private void InitializeComponent()
        {
            this.driveComboBox = new ComboBox();
            this.folderLabel = new Label();
            this.fileListBox = new ListBox();
            this.okButton = new ButtonEx();
            this.cancelButton = new ButtonEx();
            this.SuspendLayout();
            // 
            // driveComboBox
            // 
            this.driveComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.driveComboBox.Location = new System.Drawing.Point(12, 12);
            this.driveComboBox.Name = "driveComboBox";
            this.driveComboBox.Size = new System.Drawing.Size(120, 23);
            this.driveComboBox.TabIndex = 0;
            this.driveComboBox.SelectedIndexChanged += new System.EventHandler(this.driveComboBox_SelectedIndexChanged);
            // 
            // folderLabel
            // 
            this.folderLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.folderLabel.AutoEllipsis = true;
            this.folderLabel.Location = new System.Drawing.Point(140, 15);
            this.folderLabel.Name = "folderLabel";
            this.folderLabel.Size = new System.Drawing.Size(380, 20);
            // 
            // fileListBox
            // 
            this.fileListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.fileListBox.IntegralHeight = false;
            this.fileListBox.Location = new System.Drawing.Point(12, 41);
            this.fileListBox.Name = "fileListBox";
            this.fileListBox.Size = new System.Drawing.Size(508, 260);
            this.fileListBox.TabIndex = 1;
            this.fileListBox.SelectedIndexChanged += new System.EventHandler(this.fileListBox_SelectedIndexChanged);
            this.fileListBox.DoubleClick += new System.EventHandler(this.fileListBox_DoubleClick);
            this.fileListBox.KeyDown += new KeyEventHandler(this.fileListBox_KeyDown);
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.Location = new System.Drawing.Point(364, 309);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 26);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(445, 309);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 26);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            // 
            // SelectFileInListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(532, 347);
            this.Controls.Add(this.driveComboBox);
            this.Controls.Add(this.folderLabel);
            this.Controls.Add(this.fileListBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.MinimizeBox = false;
            this.Name = "SelectFileInListForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.SelectFileInListForm_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private ComboBox driveComboBox;
        private Label folderLabel;
        private ListBox fileListBox;
        private ButtonEx okButton;
        private ButtonEx cancelButton;
    }
}
