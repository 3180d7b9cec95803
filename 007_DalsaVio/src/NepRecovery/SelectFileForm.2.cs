/*
 * Lets the user pick a recovery file (*.srr) and type its password, opens it with NepRecoveryFile
 * and hands it to SelectDiskForm. The constructor sets the thread's UI culture before building the
 * controls. Load localizes the texts, preselects the newest .srr file and lists the installed
 * keyboard layouts. OK is enabled only while the file exists and the password is non-empty with
 * only allowed characters, and Enter in either box walks the same checks. Every close shows a
 * warning.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DalsaVio._Controls;
using _Localization = DalsaVio._Localization;

namespace NepRecovery
{
    internal class selectFileForm : Form
    {
        #region Private Constants
        /// <summary>
        /// Regex-escaped because it is pasted inside the character class below; the error message
        /// strips the escapes before showing it.
        /// </summary>
        private const string c_validSpecialChars = "&`~!@#$%^&*()_\\-+={}\\[\\]\\\\|:;\"'<>,.?\\/ ";
        /// <summary>
        /// Negated class: IsMatch is true when the text holds any character that is not an ASCII
        /// letter, a digit or a listed special, so "p@ss word" passes and "passé" fails on é.
        /// </summary>
        private const string c_invalidPassword = "[^a-zA-Z0-9" + c_validSpecialChars + "]+";
        private static Regex s_invalidPasswordRegex = new Regex(c_invalidPassword, RegexOptions.Compiled);
        #endregion

        #region Private Variables
        private Boolean m_allowManualMode;
        #endregion

        #region Designer Variables
        private System.ComponentModel.IContainer components;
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

        #region Constructors
        public selectFileForm(IEnumerable<string> availableLanguages, Boolean allowManualMode)
        {
            // Runs before InitializeComponent so that resources loaded while building the controls
            // use the chosen culture.
            m_allowManualMode = allowManualMode;
            SetMessageCultureInfo(availableLanguages);
            this.InitializeComponent();
        }
        #endregion

        #region Form Functions
        /// <summary>
        /// Uses each entry's folder part as the culture name. The first entry wins unless it is
        /// "en", which the next entry replaces, so en/x, fr/x gives fr and fr/x, en/x keeps fr.
        /// With no entries the name stays empty, which gives the invariant culture.
        /// </summary>
        private static void SetMessageCultureInfo(IEnumerable<string> availableLanguages)
        {
            string language = string.Empty;
            foreach (string availableLanguage in availableLanguages)
            {
                string lang = Path.GetDirectoryName(availableLanguage);
                if (string.IsNullOrEmpty(language))
                {
                    language = lang;
                }
                else if (string.Compare(language, "en", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    language = lang;
                }
            }

            // Sets the culture for this thread only; the localization class and the string preload
            // follow it in that order.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            _Localization.Messages.CultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;

            StringPreloader.PreloadStrings();
        }

        /// <summary>
        /// Setting recoveryFileTextBox.Text fires TextChanged, which runs UpdateOkButton for the
        /// preselected file.
        /// </summary>
        private void selectFileForm_Load(object sender, EventArgs e)
        {
            Text = _Localization.Messages.FormatString("__g_nep_recovery_title__");
            selectRecoveryFileGroupBox.Text = _Localization.Messages.FormatString("__g_nep_recovery_location__");
            showPasswordCheckBox.Text = _Localization.Messages.FormatString("__g_nep_show_password__");
            enterPasswordGroupBox.Text = _Localization.Messages.FormatString("__g_label_password__");

            okButton.Text = _Localization.Messages.FormatString("__g_button_open__");
            cancelButton.Text = _Localization.Messages.FormatString("__g_button_cancel__");

            recoveryFileTextBox.Text = SelectLastWrittenSrrFile("*.srr");
            FillKeyboardLanguages();
        }

        /// <summary>
        /// Searches the working directory first and the executable's folder only when that finds
        /// nothing; returns an empty string if neither search finds a file.
        /// </summary>
        private static string SelectLastWrittenSrrFile(string fileFilter)
        {
            string file = SelectLastWrittenSrrFile(Directory.GetCurrentDirectory(), fileFilter);
            if (!string.IsNullOrEmpty(file))
            {
                return file;
            }
            file = SelectLastWrittenSrrFile(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileFilter);
            if (!string.IsNullOrEmpty(file))
            {
                return file;
            }

            return string.Empty;
        }

        /// <summary>
        /// Keeps the top-level file with the latest UTC write time. Only strictly newer times
        /// replace the pick, so on a tie the first file enumerated wins, and no match returns an
        /// empty string.
        /// </summary>
        private static string SelectLastWrittenSrrFile(string path, string fileFilter)
        {
            if (string.IsNullOrEmpty(fileFilter))
            {
                fileFilter = "*.*";
            }

            IEnumerable<string> files = Directory.EnumerateFiles(path, fileFilter, SearchOption.TopDirectoryOnly);
            string result = string.Empty;
            DateTime lastWrite = new DateTime(1900, 1, 1);
            foreach (string file in files)
            {
                DateTime tempDate = File.GetLastWriteTimeUtc(file);
                if (lastWrite < tempDate)
                {
                    lastWrite = tempDate;
                    result = file;
                }
            }

            return result;
        }

        #endregion

        #region controls
        /// <summary>
        /// Each item keeps its InputLanguage in Tag for the click handler; the InputLanguageChanged
        /// subscription keeps the button text current.
        /// </summary>
        private void FillKeyboardLanguages()
        {
            foreach (InputLanguage lang in System.Windows.Forms.InputLanguage.InstalledInputLanguages)
            {
                keyboardLanguageDropDownButton.DropDownItems.Add(lang.LayoutName).Tag = lang;
            }

            UpdateLanguageDescription();

            InputLanguageChanged += new InputLanguageChangedEventHandler(selectFileForm_InputLanguageChanged);
        }

        private void UpdateLanguageDescription()
        {
            this.keyboardLanguageDropDownButton.Text = _Localization.Messages.FormatString("__g_nep_current_keyboard_layout__", InputLanguage.CurrentInputLanguage.LayoutName);
        }

        private void selectFileForm_InputLanguageChanged(object sender, InputLanguageChangedEventArgs e)
        {
            UpdateLanguageDescription();
        }

        private void keyboardLanguageDropDownButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            InputLanguage.CurrentInputLanguage = e.ClickedItem.Tag as InputLanguage;
        }

        private void browseForRecoveryFile_Click(object sender, EventArgs e)
        {
            // The text box changes only on OK, which then re-runs UpdateOkButton through
            // TextChanged.
            using (SelectFileInListForm form = new SelectFileInListForm())
            {
                form.FileName = this.recoveryFileTextBox.Text;
                form.Filter = "*.srr";
                if (form.ShowDialog() != DialogResult.OK)
                    return;

                this.recoveryFileTextBox.Text = form.FileName;
            }
        }

        private void recoveryFileTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateOkButton();
        }

        private void passwordTextBox_TextChanged(object sender, EventArgs e)
        {
            string text = this.passwordTextBox.Text;
            if (!string.IsNullOrEmpty(text) && s_invalidPasswordRegex.IsMatch(text))
            {
                // Pairs of backslashes are first parked as {bs}, the remaining backslashes are
                // dropped, then {bs} becomes one backslash, so the user sees [ ] - / and \ without
                // escapes.
                this.errorProvider.SetError(passwordTextBox, _Localization.Messages.FormatString("__g_nep_invalid_caracters_in_password__", c_validSpecialChars.Replace("\\\\", "{bs}").Replace("\\", string.Empty).Replace("{bs}", "\\")));
            }
            else
            {
                this.errorProvider.SetError(passwordTextBox, string.Empty);
            }
            UpdateOkButton();
        }

        private void showPasswordCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.showPasswordCheckBox.Checked)
            {
                this.passwordTextBox.PasswordChar = '\0';
            }
            else
            {
                this.passwordTextBox.PasswordChar = '*';
            }
        }

        private void UpdateOkButton()
        {
            // The same three checks as SelectNextControl: the file exists, the password is
            // non-empty, and it has no disallowed character.
            this.okButton.Enabled = File.Exists(this.recoveryFileTextBox.Text) && !String.IsNullOrEmpty(this.passwordTextBox.Text) && !s_invalidPasswordRegex.IsMatch(this.passwordTextBox.Text);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Opens the file and shows SelectDiskForm with this form hidden. While Open sets again,
        /// the loop repeats on a numbered name: pass 1 appends 1, passes 2 to 10 replace the last
        /// character, and later passes replace the last two. So a.srr goes to a.srr1, a.srr2, ...,
        /// a.srr9, a.srr10, a.srr11.
        /// </summary>
        private void OpenAction()
        {
            bool again = true;
            int i = 0;
            do
            {
                again = false;
                if (i != 0)
                {
                    if (i > 10)
                        this.recoveryFileTextBox.Text = this.recoveryFileTextBox.Text.Remove(this.recoveryFileTextBox.Text.Length - 2, 2) + i.ToString();
                    else if (i > 1)
                        this.recoveryFileTextBox.Text = this.recoveryFileTextBox.Text.Remove(this.recoveryFileTextBox.Text.Length - 1, 1) + i.ToString();
                    else
                        this.recoveryFileTextBox.Text += i.ToString();
                }
                using (NepRecoveryFile file = new NepRecoveryFile())
                {
                    bool ok = file.Open(this.recoveryFileTextBox.Text, this.passwordTextBox.Text, out again);
                    // On a numbered pass, again being false ends the loop at once, whether or not
                    // that Open succeeded.
                    if (!again && i != 0)
                    {
                        this.passwordTextBox.Text = string.Empty;
                        break;
                    }
                    // A failed open clears the password and returns without closing;
                    // SelectNextControl then finds the password empty and only moves focus, so it
                    // cannot re-enter OpenAction.
                    if (!ok)
                    {
                        MessageBox.Show(_Localization.Messages.FormatString("__g_nep_invalid_password_or_corrupted_file__"));
                        this.passwordTextBox.Text = string.Empty;
                        SelectNextControl();
                        return;
                    }
                    Visible = false;
                    using (QwertyKeyBoardLayoutManager keyboardLayoutManager = new QwertyKeyBoardLayoutManager())
                    {
                        using (SelectDiskForm diskForm = new SelectDiskForm(file, m_allowManualMode, keyboardLayoutManager))
                        {
                            // Saves the input language and restores it after the dialog, including
                            // when the dialog throws InvalidOperationException.
                            InputLanguage lang = InputLanguage.CurrentInputLanguage;
                            try
                            {
                                diskForm.ShowDialog(this);
                            }
                            catch (InvalidOperationException) // Handled, "repeated actions made the application crash"
                            {
                                // Nothing to do
                            }
                            InputLanguage.CurrentInputLanguage = lang;
                        }
                    }
                    i++;
                }
            } while (again);
            this.passwordTextBox.Text = string.Empty;
            this.Close();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            OpenAction();
        }

        /// <summary>
        /// Runs on Enter in either text box and after a failed open. It focuses the first field
        /// that fails UpdateOkButton's checks, and otherwise opens the file if OK is enabled.
        /// </summary>
        private void SelectNextControl()
        {
            if (!File.Exists(this.recoveryFileTextBox.Text))
            {
                this.recoveryFileTextBox.Focus();
                return;
            }
            if (string.IsNullOrEmpty(this.passwordTextBox.Text) || s_invalidPasswordRegex.IsMatch(this.passwordTextBox.Text))
            {
                this.passwordTextBox.Focus();
                return;
            }
            if (this.okButton.Enabled)
            {
                OpenAction();
            }
        }

        private void recoveryFileTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                SelectNextControl();
            }
        }

        #endregion

        #region Form closing        

        /// <summary>
        /// Shown on every close, whether from Cancel, Escape, OpenAction or the window frame; this
        /// handler does not cancel the close.
        /// </summary>
        private void selectFileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MessageBox.Show(this, _Localization.Messages.FormatString("__g_nep_recovery_closing_message__"), _Localization.Messages.FormatString("__g_nep_recovery_title__"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cancel has DialogResult.Cancel and is the form's CancelButton, so Escape closes the
        /// form; OK has no DialogResult and leaves closing to OpenAction. Both text boxes share one
        /// KeyDown handler, and the bracketed texts are placeholders replaced at run time.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(selectFileForm));
            this.selectRecoveryFileGroupBox = new GroupBox();
            this.browseForRecoveryFile = new ButtonEx();
            this.recoveryFileTextBox = new TextBox();
            this.enterPasswordGroupBox = new GroupBox();
            this.showPasswordCheckBox = new CheckBox();
            this.passwordTextBox = new TextBox();
            this.cancelButton = new ButtonEx();
            this.okButton = new ButtonEx();
            this.errorProvider = new ErrorProvider(this.components);
            this.statusStrip = new StatusStrip();
            this.keyboardLanguageDropDownButton = new ToolStripDropDownButton();
            this.selectRecoveryFileGroupBox.SuspendLayout();
            this.enterPasswordGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // selectRecoveryFileGroupBox
            // 
            this.selectRecoveryFileGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.selectRecoveryFileGroupBox.Controls.Add(this.browseForRecoveryFile);
            this.selectRecoveryFileGroupBox.Controls.Add(this.recoveryFileTextBox);
            this.selectRecoveryFileGroupBox.Location = new System.Drawing.Point(12, 12);
            this.selectRecoveryFileGroupBox.Name = "selectRecoveryFileGroupBox";
            this.selectRecoveryFileGroupBox.Size = new System.Drawing.Size(608, 51);
            this.selectRecoveryFileGroupBox.TabIndex = 3;
            this.selectRecoveryFileGroupBox.TabStop = false;
            this.selectRecoveryFileGroupBox.Text = "__select_recovery_file__";
            // 
            // browseForRecoveryFile
            // 
            this.browseForRecoveryFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.browseForRecoveryFile.Location = new System.Drawing.Point(541, 18);
            this.browseForRecoveryFile.Name = "browseForRecoveryFile";
            this.browseForRecoveryFile.Size = new System.Drawing.Size(61, 23);
            this.browseForRecoveryFile.TabIndex = 1;
            this.browseForRecoveryFile.Text = "...";
            this.browseForRecoveryFile.UseVisualStyleBackColor = true;
            this.browseForRecoveryFile.Click += new EventHandler(this.browseForRecoveryFile_Click);
            // 
            // recoveryFileTextBox
            // 
            this.recoveryFileTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.recoveryFileTextBox.Location = new System.Drawing.Point(7, 20);
            this.recoveryFileTextBox.Name = "recoveryFileTextBox";
            this.recoveryFileTextBox.Size = new System.Drawing.Size(528, 20);
            this.recoveryFileTextBox.TabIndex = 0;
            this.recoveryFileTextBox.TextChanged += new EventHandler(this.recoveryFileTextBox_TextChanged);
            this.recoveryFileTextBox.KeyDown += new KeyEventHandler(this.recoveryFileTextBox_KeyDown);
            // 
            // enterPasswordGroupBox
            // 
            this.enterPasswordGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.enterPasswordGroupBox.Controls.Add(this.showPasswordCheckBox);
            this.enterPasswordGroupBox.Controls.Add(this.passwordTextBox);
            this.enterPasswordGroupBox.Location = new System.Drawing.Point(12, 69);
            this.enterPasswordGroupBox.Name = "enterPasswordGroupBox";
            this.enterPasswordGroupBox.Size = new System.Drawing.Size(608, 71);
            this.enterPasswordGroupBox.TabIndex = 0;
            this.enterPasswordGroupBox.TabStop = false;
            this.enterPasswordGroupBox.Text = "__enter_password__";
            // 
            // showPasswordCheckBox
            // 
            this.showPasswordCheckBox.AutoSize = true;
            this.showPasswordCheckBox.Location = new System.Drawing.Point(7, 19);
            this.showPasswordCheckBox.Name = "showPasswordCheckBox";
            this.showPasswordCheckBox.Size = new System.Drawing.Size(126, 17);
            this.showPasswordCheckBox.TabIndex = 1;
            this.showPasswordCheckBox.Text = "__show_password__";
            this.showPasswordCheckBox.UseVisualStyleBackColor = true;
            this.showPasswordCheckBox.CheckedChanged += new EventHandler(this.showPasswordCheckBox_CheckedChanged);
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.passwordTextBox.Location = new System.Drawing.Point(6, 42);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new System.Drawing.Size(569, 20);
            this.passwordTextBox.TabIndex = 0;
            this.passwordTextBox.TextChanged += new EventHandler(this.passwordTextBox_TextChanged);
            this.passwordTextBox.KeyDown += new KeyEventHandler(this.recoveryFileTextBox_KeyDown);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(545, 146);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "__cancel__";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.Location = new System.Drawing.Point(464, 146);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "__ok__";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.keyboardLanguageDropDownButton });
            this.statusStrip.Location = new System.Drawing.Point(0, 178);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(632, 22);
            this.statusStrip.TabIndex = 5;
            this.statusStrip.Text = "statusStrip1";
            // 
            // keyboardLanguageDropDownButton
            // 
            this.keyboardLanguageDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.keyboardLanguageDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("keyboardLanguageDropDownButton.Image")));
            this.keyboardLanguageDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.keyboardLanguageDropDownButton.Name = "keyboardLanguageDropDownButton";
            this.keyboardLanguageDropDownButton.Size = new System.Drawing.Size(143, 20);
            this.keyboardLanguageDropDownButton.Text = "__keyboard_language__";
            this.keyboardLanguageDropDownButton.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.keyboardLanguageDropDownButton_DropDownItemClicked);
            // 
            // selectFileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(632, 200);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.enterPasswordGroupBox);
            this.Controls.Add(this.selectRecoveryFileGroupBox);
            this.MinimumSize = new System.Drawing.Size(320, 210);
            this.Name = "selectFileForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "__title__";
            this.FormClosing += new FormClosingEventHandler(this.selectFileForm_FormClosing);
            this.Load += new EventHandler(this.selectFileForm_Load);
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
    }
}
