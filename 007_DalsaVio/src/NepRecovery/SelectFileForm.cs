/*
 * Shows the window where the user picks an encrypted .srr recovery file, types its password and
 * can change the keyboard layout before opening it. Construction sets the UI culture from the
 * available language files, and Load fills the localized texts, preselects the newest .srr file
 * and lists installed input languages. The OK button stays disabled until the file exists and the
 * password is non-empty and limited to an allowed character set. Opening hands the NepRecoveryFile
 * to SelectDiskForm, and if the open reports an invalid password it also retries numbered variants
 * of the file name. After a successful run, the form clears the password and closes.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using System.IO;
using System.Threading;
using System.Globalization;
using System.Reflection;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;
using GroupBox = System.Windows.Forms.GroupBox;

namespace NepRecovery
{
    /*
     * Form to select the recovery file to choose the keyboard layout just
     * in case of an european keyboard layout
     */
    internal class SelectFileForm : SkyForm
    {
        /// <summary>
        /// Regex-escaped list of the allowed special characters, kept only for display in the error
        /// message; the escapes are removed before it is shown.
        /// </summary>
        private const string c_validSpecialChars = "&`~!@#$%^&*()_\\-+={}\\[\\]\\\\|:;\"\'<>,.?\\/ ";
        /// <summary>
        /// Matches any run of characters outside ASCII letters, digits and the specials above, so
        /// one such character (for example "é") makes the password invalid.
        /// </summary>
        private const string c_invalidPassword = "[^a-zA-Z0-9&`~!@#$%^&*()_\\-+={}\\[\\]\\\\|:;\"\'<>,.?\\/ ]+";

        static private Regex s_invalidPasswordRegex = new Regex(c_invalidPassword, RegexOptions.Compiled);

        /// <summary>
        /// From the -manual switch; only passed on to SelectDiskForm.
        /// </summary>
        private bool m_allowManualMode;

        public SelectFileForm(IEnumerable<string> availableLanguages, bool allowManualMode)
        {
            m_allowManualMode = allowManualMode;

            // Runs before InitializeComponent so Messages uses the chosen culture; the designer's
            // placeholder texts are replaced in the Load handler.
            SetMessageCultureInfo(availableLanguages);
            InitializeComponent();
        }

        /// <summary>
        /// Takes the folder name of each language path as a culture name. The first one is kept
        /// unless it is "en", in which case a later entry replaces it.
        /// </summary>
        static private void SetMessageCultureInfo(IEnumerable<string> availableLanguages)
        {
            var languageDirectory = String.Empty;
            foreach (var item in availableLanguages)
            {
                var itemDirectory = Path.GetDirectoryName(item);
                // Example: [de, en, fr] keeps "de"; [en, fr] ends with "fr"; [en] keeps "en".
                if (String.IsNullOrEmpty(languageDirectory))
                {
                    languageDirectory = itemDirectory;
                }
                else if (String.Compare(languageDirectory, "en", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    languageDirectory = itemDirectory;
                }
            }

            // An empty sequence leaves the name empty, which CultureInfo treats as the invariant
            // culture.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(languageDirectory);
            Messages.CultureInfo = Thread.CurrentThread.CurrentUICulture;
            StringPreloader.PreloadStrings();
        }
        
        /// <summary>
        /// Runs once the controls exist, so the localized texts overwrite the designer placeholders
        /// here.
        /// </summary>
        private void selectFileForm_Load(object sender, EventArgs e)
        {
            Text = Messages.FormatString("__g_nep_recovery_title__");
            selectRecoveryFileGroupBox.Text = Messages.FormatString("__g_nep_recovery_location__");

            showPasswordCheckBox.Text = Messages.FormatString("__g_nep_show_password__");
            enterPasswordGroupBox.Text = Messages.FormatString("__g_label_password__");
            okButton.Text = Messages.FormatString("__g_button_open__");
            cancelButton.Text = Messages.FormatString("__g_button_cancel__");

            recoveryFileTextBox.Text = SelectLastWrittenSrrFile("*.srr");

            FillKeyboardLanguages();
        }
        
        /// <summary>
        /// Searches the current directory first and falls back to the executable's folder; it
        /// returns an empty string when neither has a match.
        /// </summary>
        static private string SelectLastWrittenSrrFile(string fileFilter)
        {
            string result = SelectLastWrittenSrrFile(Directory.GetCurrentDirectory(), fileFilter);
            if (!String.IsNullOrEmpty(result))
            {
                return result;
            }

            result = SelectLastWrittenSrrFile(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileFilter);
            if (!String.IsNullOrEmpty(result))
            {
                return result;
            }
            
            return String.Empty;
        }

        /// <summary>
        /// Picks the file with the latest UTC write time among top-level matches. The strict
        /// comparison keeps the first file found when times tie, and files older than the fixed
        /// starting baseline are never chosen.
        /// </summary>
        static private string SelectLastWrittenSrrFile(string path, string fileFilter)
        {
            if (String.IsNullOrEmpty(fileFilter))
            {
                fileFilter = "*.*";
            }

            IEnumerable<string> files = Directory.EnumerateFiles(path, fileFilter, SearchOption.TopDirectoryOnly);
            var result = String.Empty;
            var lastDate = new DateTime(1900, 1, 1);
            foreach (var file in files)
            {
                DateTime currentDate = File.GetLastWriteTimeUtc(file);
                if (lastDate < currentDate)
                {
                    lastDate = currentDate;
                    result = file;
                }
            }

            return result;
        }

        /// <summary>
        /// Each menu item's Tag carries its InputLanguage, which the click handler reads back to
        /// switch the layout.
        /// </summary>
        private void FillKeyboardLanguages()
        {
            foreach (InputLanguage item in InputLanguage.InstalledInputLanguages)
            {
                var menuItem = keyboardLanguageDropDownButton.DropDownItems.Add(item.LayoutName);
                menuItem.Tag = item;
            }

            UpdateLanguageDescription();
            // Subscribing keeps the status text in step when the layout changes from the menu or
            // elsewhere.
            InputLanguageChanged += selectFileForm_InputLanguageChanged;
        }

        private void UpdateLanguageDescription()
        {
            keyboardLanguageDropDownButton.Text = Messages.FormatString("__g_nep_current_keyboard_layout__", InputLanguage.CurrentInputLanguage.LayoutName);
        }

        private void selectFileForm_InputLanguageChanged(object sender, InputLanguageChangedEventArgs e)
        {
            UpdateLanguageDescription();
        }

        private void keyboardLanguageDropDownButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            InputLanguage.CurrentInputLanguage = e.ClickedItem.Tag as InputLanguage;
        }

        /// <summary>
        /// The path in the text box is replaced only when the list dialog returns OK.
        /// </summary>
        private void browseForRecoveryFile_Click(object sender, EventArgs e)
        {
            using (var listForm = new SelectFileInListForm())
            {                                
                listForm.FileName = recoveryFileTextBox.Text;
                listForm.Filter = "*.srr";

                if (listForm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                recoveryFileTextBox.Text = listForm.FileName;
            }
        }

        private void recoveryFileTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateOkButton();
        }

        /// <summary>
        /// Shows or clears the error marker on each edit, then re-evaluates the OK button with the
        /// same regex.
        /// </summary>
        private void passwordTextBox_TextChanged(object sender, EventArgs e)
        {
            var _Password = passwordTextBox.Text;

            if (!String.IsNullOrEmpty(_Password) && s_invalidPasswordRegex.IsMatch(_Password))
            {
                // The escaped list holds "\\" for a real backslash and "\" before other escaped
                // characters; the code swaps "\\" for "{bs}", strips the remaining backslashes and
                // turns "{bs}" back into "\", so "\-" shows as "-" and "\\" as "\".
                errorProvider.SetErrorAndPadding(passwordTextBox, Messages.FormatString("__g_nep_invalid_caracters_in_password__", c_validSpecialChars.Replace("\\\\", "{bs}").Replace("\\", "").Replace("{bs}", "\\")));
            }
            else
            {
                errorProvider.SetErrorAndPadding(passwordTextBox, "");
            }

            UpdateOkButton();
        }

        private void showPasswordCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            passwordTextBox.UseSystemPasswordChar = !showPasswordCheckBox.Checked;
        }

        /// <summary>
        /// The same three conditions gate SelectNextControl, so pressing Enter and clicking OK
        /// require the same valid input.
        /// </summary>
        private void UpdateOkButton()
        {
            okButton.Enabled = File.Exists(recoveryFileTextBox.Text)
                            && !String.IsNullOrEmpty(passwordTextBox.Text)
                            && !s_invalidPasswordRegex.IsMatch(passwordTextBox.Text);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The loop repeats only when the file opened and reported an invalid password. Each repeat
        /// rewrites the path with a growing number and opens that file with the same password.
        /// </summary>
        private void OpenAction()
        {
            bool invalidPassword;
            int suffixe = 0;
            do
            {
                invalidPassword = false;
                // Example: "a.srr" becomes "a.srr1", then "a.srr2" up to "a.srr10" by swapping the
                // last digit, and from 11 on the two-digit suffix is replaced.
                if (suffixe != 0)
                {
                    if (suffixe > 10)
                    {
                        recoveryFileTextBox.Text = recoveryFileTextBox.Text.Remove(recoveryFileTextBox.Text.Length - 2, 2) + suffixe.ToString(); 
                    }
                    else if (suffixe > 1)
                    {
                        recoveryFileTextBox.Text = recoveryFileTextBox.Text.Remove(recoveryFileTextBox.Text.Length - 1, 1) + suffixe.ToString();
                    }
                    else
                    {
                        recoveryFileTextBox.Text += suffixe.ToString();
                    }
                }

                using (var recoveryFile = new NepRecoveryFile())
                {
                    bool openResult = recoveryFile.Open(recoveryFileTextBox.Text, passwordTextBox.Text, out invalidPassword);

                    // On a numbered attempt that is not flagged invalid, the loop stops without
                    // showing the disk form.
                    if (!invalidPassword && suffixe != 0)
                    {
                        passwordTextBox.Text = string.Empty;
                        break;
                    }
                    if (!openResult)
                    {
                        MessageBoxes.ShowErrorOK_NoTranslate(this, Messages.FormatString("__g_nep_invalid_password_or_corrupted_file__"));
                        // Clearing the password first means SelectNextControl only moves focus to
                        // the password box and does not call OpenAction again.
                        passwordTextBox.Text = string.Empty;
                        SelectNextControl();
                        return;
                    }

                    // The form is hidden while the disk form runs with it as owner, and the loop
                    // ends by closing it.
                    Visible = false;
                    using (QwertyKeyBoardLayoutManager keyboardLayoutManager = new QwertyKeyBoardLayoutManager())
                    {
                        using (var selectDiskForm = new SelectDiskForm(recoveryFile, m_allowManualMode, keyboardLayoutManager))
                        {
                            // The layout is saved and restored afterwards, and an
                            // InvalidOperationException from the dialog is absorbed, so the
                            // restore still runs.
                            var inputLanguage = InputLanguage.CurrentInputLanguage;
                            try
                            {
                                selectDiskForm.ShowDialog(this);
                            }
                            catch (InvalidOperationException)
                            {

                            }
                            InputLanguage.CurrentInputLanguage = inputLanguage;
                        }
                    }
                }

                suffixe++;
            } while (invalidPassword);

            passwordTextBox.Text = string.Empty;
            Close();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            OpenAction();
        }

        /// <summary>
        /// Shared Enter-key handler target: it focuses the first field that still blocks opening,
        /// or starts the open when everything is valid.
        /// </summary>
        private void SelectNextControl()
        {
            if (!File.Exists(recoveryFileTextBox.Text))
            {
                recoveryFileTextBox.Focus();
                return;
            }

            if (String.IsNullOrEmpty(passwordTextBox.Text) || s_invalidPasswordRegex.IsMatch(passwordTextBox.Text))
            {
                passwordTextBox.Focus();
                return;
            }

            if (okButton.Enabled)
            {
                OpenAction();
            }
        }

        /// <summary>
        /// Also wired to the password box, so Enter in either field advances the same way.
        /// </summary>
        private void recoveryFileTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl();
            }
        }

        /// <summary>
        /// Runs on every close, including Cancel and the close at the end of OpenAction.
        /// </summary>
        private void selectFileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MessageBox.Show(this, Messages.FormatString("__g_nep_recovery_closing_message__"), Messages.FormatString("__g_nep_recovery_title__"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #region Designer code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the ErrorProvider, so disposing it releases that provider.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.selectRecoveryFileGroupBox = new System.Windows.Forms.GroupBox();
            this.browseForRecoveryFile = new DalsaVio._Controls.ButtonEx();
            this.recoveryFileTextBox = new System.Windows.Forms.TextBox();
            this.enterPasswordGroupBox = new System.Windows.Forms.GroupBox();
            this.showPasswordCheckBox = new System.Windows.Forms.CheckBox();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.cancelButton = new DalsaVio._Controls.ButtonEx();
            this.okButton = new DalsaVio._Controls.ButtonEx();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.keyboardLanguageDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.selectRecoveryFileGroupBox.SuspendLayout();
            this.enterPasswordGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // selectRecoveryFileGroupBox
            // 
            this.selectRecoveryFileGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectRecoveryFileGroupBox.Controls.Add(this.browseForRecoveryFile);
            this.selectRecoveryFileGroupBox.Controls.Add(this.recoveryFileTextBox);
            this.selectRecoveryFileGroupBox.Location = new System.Drawing.Point(12, 12);
            this.selectRecoveryFileGroupBox.Name = "selectRecoveryFileGroupBox";
            this.selectRecoveryFileGroupBox.Size = new System.Drawing.Size(608, 66);
            this.selectRecoveryFileGroupBox.TabIndex = 0;
            this.selectRecoveryFileGroupBox.TabStop = false;
            this.selectRecoveryFileGroupBox.Text = "__select_recovery_file__";
            // 
            // browseForRecoveryFile
            // 
            this.browseForRecoveryFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseForRecoveryFile.Location = new System.Drawing.Point(561, 26);
            this.browseForRecoveryFile.Name = "browseForRecoveryFile";
            this.browseForRecoveryFile.Size = new System.Drawing.Size(35, 25);
            this.browseForRecoveryFile.TabIndex = 1;
            this.browseForRecoveryFile.Text = "...";
            this.browseForRecoveryFile.UseVisualStyleBackColor = true;
            this.browseForRecoveryFile.Click += new System.EventHandler(this.browseForRecoveryFile_Click);
            // 
            // recoveryFileTextBox
            // 
            this.recoveryFileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.recoveryFileTextBox.Location = new System.Drawing.Point(13, 27);
            this.recoveryFileTextBox.Name = "recoveryFileTextBox";
            this.recoveryFileTextBox.Size = new System.Drawing.Size(542, 23);
            this.recoveryFileTextBox.TabIndex = 0;
            this.recoveryFileTextBox.TextChanged += new System.EventHandler(this.recoveryFileTextBox_TextChanged);
            this.recoveryFileTextBox.KeyDown += recoveryFileTextBox_KeyDown;
            // 
            // enterPasswordGroupBox
            // 
            this.enterPasswordGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.enterPasswordGroupBox.Controls.Add(this.showPasswordCheckBox);
            this.enterPasswordGroupBox.Controls.Add(this.passwordTextBox);
            this.enterPasswordGroupBox.Location = new System.Drawing.Point(12, 85);
            this.enterPasswordGroupBox.Name = "enterPasswordGroupBox";
            this.enterPasswordGroupBox.Size = new System.Drawing.Size(608, 85);
            this.enterPasswordGroupBox.TabIndex = 1;
            this.enterPasswordGroupBox.TabStop = false;
            this.enterPasswordGroupBox.Text = "__enter_password__";
            // 
            // showPasswordCheckBox
            // 
            this.showPasswordCheckBox.AutoSize = true;
            this.showPasswordCheckBox.Location = new System.Drawing.Point(13, 56);
            this.showPasswordCheckBox.Name = "showPasswordCheckBox";
            this.showPasswordCheckBox.Size = new System.Drawing.Size(129, 19);
            this.showPasswordCheckBox.TabIndex = 1;
            this.showPasswordCheckBox.Text = "__show_password__";
            this.showPasswordCheckBox.UseVisualStyleBackColor = true;
            this.showPasswordCheckBox.CheckedChanged += new System.EventHandler(this.showPasswordCheckBox_CheckedChanged);
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.passwordTextBox.Location = new System.Drawing.Point(13, 26);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(583, 23);
            this.passwordTextBox.TabIndex = 0;
            this.passwordTextBox.UseSystemPasswordChar = true;
            this.passwordTextBox.TextChanged += new System.EventHandler(this.passwordTextBox_TextChanged);
            this.passwordTextBox.KeyDown += recoveryFileTextBox_KeyDown;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(545, 178);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 26);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(464, 178);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 26);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // statusStrip
            //
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.keyboardLanguageDropDownButton});
            this.statusStrip.Location = new System.Drawing.Point(0, 212);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(632, 22);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 5;
            this.statusStrip.Text = "statusStrip1";
            // 
            // keyboardLanguageDropDownButton
            // 
            this.keyboardLanguageDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.keyboardLanguageDropDownButton.Image = global::DalsaVio._Resources.Shared.generic_action_configuration;
            this.keyboardLanguageDropDownButton.Name = "keyboardLanguageDropDownButton";
            this.keyboardLanguageDropDownButton.Size = new System.Drawing.Size(143, 20);
            this.keyboardLanguageDropDownButton.Text = "__keyboard_language__";
            this.keyboardLanguageDropDownButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.keyboardLanguageDropDownButton_DropDownItemClicked);
            // 
            // SelectFileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(632, 234);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.enterPasswordGroupBox);
            this.Controls.Add(this.selectRecoveryFileGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 210);
            this.Name = "SelectFileForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.selectFileForm_FormClosing);
            this.Load += new System.EventHandler(this.selectFileForm_Load);
            this.selectRecoveryFileGroupBox.ResumeLayout(false);
            this.selectRecoveryFileGroupBox.PerformLayout();
            this.enterPasswordGroupBox.ResumeLayout(false);
            this.enterPasswordGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Created and laid out in InitializeComponent; the texts shown to the user come from the
        /// Load handler.
        /// </summary>
        private GroupBox selectRecoveryFileGroupBox;
        private TextBox recoveryFileTextBox;
        private ButtonEx browseForRecoveryFile;
        private GroupBox enterPasswordGroupBox;
        private TextBox passwordTextBox;
        private ButtonEx cancelButton;
        private ButtonEx okButton;
        private ErrorProvider errorProvider;
        private StatusStrip statusStrip;
        private CheckBox showPasswordCheckBox;
        private ToolStripDropDownButton keyboardLanguageDropDownButton;
        #endregion
    }
}
