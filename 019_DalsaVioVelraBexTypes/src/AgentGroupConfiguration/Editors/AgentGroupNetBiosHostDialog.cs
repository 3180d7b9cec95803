/*
 * A dialog that edits the name value and description of one AgentGroupNetBiosEntry, writing
 * straight into the caller's object held in Entry. Each text box has an EditorTextBoxHelper,
 * indexed by EditorTextBoxType, that records whether the box shows its localized placeholder
 * (EmptyMode) instead of user text. Entering a box clears the placeholder and leaving an empty box
 * restores it. Every name change is checked with IsNetBiosValid, and errors go to the
 * ErrorProvider. OK is enabled only for a real, non-empty, error-free name, and pressing it copies
 * the boxes into Entry, rolling back and staying open on a duplicate when CheckUniqueEntry is set.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Types.AgentGroupConfiguration.Editors
{
    public class AgentGroupNetBiosHostDialog : SkyForm
    {
        #region EntryCollection public property

        /// <summary>
        /// Collection searched for duplicates when OK is pressed; when it is null the duplicate
        /// check is skipped.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public CsvEntryCollection<AgentGroupEntry> EntryCollection
        {
            get;
            set;
        }
        #endregion

        #region Entry public property

        /// <summary>
        /// The caller's entry, set only by the constructor and modified by buttonOk_Click.
        /// </summary>
        public AgentGroupNetBiosEntry Entry
        {
            get;
            private set;
        }
        #endregion

        #region CheckUniqueEntry public property

        /// <summary>
        /// Defaults to false, so duplicates are accepted unless the caller turns this on.
        /// </summary>
        public bool CheckUniqueEntry
        {
            get;
            set;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Throws on a null entry; the helpers and the text box contents are not set up until the
        /// load handler runs.
        /// </summary>
        public AgentGroupNetBiosHostDialog(AgentGroupNetBiosEntry entry)
        {
            InitializeComponent();
            if (entry == null)
            {
                throw new ArgumentException("entry cannot be a null reference", "entry");
            }

            this.Entry = entry;
        }

        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);

            //-----------------
            // Init help text
            //-----------------
            richTextBoxHelper.Text = DalsaVio._Localization.Messages.GetString("__g_netbios_help_text__", true);
            labelNetBios.Text = DalsaVio._Localization.Messages.GetString("__g_netbios_label_text__", true);
            groupBoxEditor.Label = DalsaVio._Localization.Messages.GetString("__g_groupbox_hosteditor1__", true);
            groupBoxHelper.Label = DalsaVio._Localization.Messages.GetString("__g_groupbox_hosteditor2__", true);

            buttonOk.Text = DalsaVio._Localization.Messages.GetString("__g_button_ok__", true);
            buttonCancel.Text = DalsaVio._Localization.Messages.GetString("__g_button_cancel__", true);

            // Array order must match EditorTextBoxType (0 is the name box, 1 the description),
            // since UpdateOkStatus and buttonOk_Click index it with literal 0 and 1.
            this._editorHelpers = new EditorTextBoxHelper[2] 
                {   new EditorTextBoxHelper(
                        DalsaVio._Localization.Messages.GetString("__g_textbox_netbios_name__", true)), 
                    new EditorTextBoxHelper(
                        DalsaVio._Localization.Messages.GetString("__g_textbox_description__", true)) 
                };

            this.InitWithValue(EditorTextBoxType.NetBios, this.Entry.Value);
            this.UpdateTextBox(textBoxNetBios, EditorTextBoxType.NetBios);

            // The description box is filled directly and then passed through TextBoxLeave, which
            // swaps in the placeholder only when the description is empty.
            this.InitWithValue(EditorTextBoxType.Desc, this.Entry.Description);
            textBoxDesc.Text = this.Entry.Description;
            this.TextBoxLeave(textBoxDesc, EditorTextBoxType.Desc);

            // Clears the name placeholder, if shown, before focusing, so the caret lands in an
            // empty box rather than in placeholder text.
            TextBoxEnter(textBoxNetBios, EditorTextBoxType.NetBios);
            textBoxNetBios.Select();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A null or empty value puts the box in placeholder mode; SavedText keeps the value as
        /// given.
        /// </summary>
        private void InitWithValue(EditorTextBoxType EditorType, string value)
        {
            this._editorHelpers[(int)EditorType].SavedText = value;
            this._editorHelpers[(int)EditorType].EmptyMode = string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Shows either the placeholder in the italic dimmed style or the saved text in the normal
        /// style. For the name box, assigning Text raises TextChanged, so validation runs, and OK
        /// is refreshed afterwards either way.
        /// </summary>
        private void UpdateTextBox(TextBox textBox, EditorTextBoxType EditorType)
        {
            if (textBox == null)
            {
                return;
            }

            textBox.Enabled = true;
            textBox.BackColor = DalsaVio._Controls.Drawing.Colors.Window;

            if (this._editorHelpers[(int)EditorType].EmptyMode ||
                string.IsNullOrEmpty(this._editorHelpers[(int)EditorType].SavedText))
            {
                SetEmptyStyle(textBox);
                textBox.Text = this._editorHelpers[(int)EditorType].EmptyText;
            }
            else
            {
                DalsaVio.VelraBex.Types.AgentGroupConfiguration.Editors.AgentGroupNetBiosHostDialog.SetEditStyle(textBox);
                textBox.Text = this._editorHelpers[(int)EditorType].SavedText;
            }

            this.UpdateOkStatus();
        }

        private static void SetEmptyStyle(TextBox textBox)
        {
            textBox.Font = DalsaVio._Controls.Drawing.Fonts.MediumItalic;
            textBox.ForeColor = DalsaVio._Controls.Drawing.Colors.ControlDark;
        }

        private static void SetEditStyle(TextBox textBox)
        {
            textBox.Font = DalsaVio._Controls.Drawing.Fonts.Medium;
            textBox.ForeColor = DalsaVio._Controls.Drawing.Colors.WindowText;
        }

        /// <summary>
        /// Acts only while the placeholder is shown. EmptyMode is cleared before Text is emptied,
        /// so the name TextChanged handler sees empty user text, clears any error and leaves OK
        /// disabled.
        /// </summary>
        private void TextBoxEnter(object sender, EditorTextBoxType EditorType)
        {
            TextBox tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }

            if (this._editorHelpers[(int)EditorType].EmptyMode)
            {
                SetEditStyle(tb);

                this._editorHelpers[(int)EditorType].EmptyMode = false;
                tb.Text = string.Empty;
            }
        }

        /// <summary>
        /// EmptyMode is set before the placeholder is assigned, so the name TextChanged handler
        /// skips validating the placeholder string and UpdateOkStatus keeps OK disabled.
        /// </summary>
        private void TextBoxLeave(object sender, EditorTextBoxType EditorType)
        {
            TextBox tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(tb.Text))
            {
                SetEmptyStyle(tb);

                this._editorHelpers[(int)EditorType].EmptyMode = true;
                tb.Text = this._editorHelpers[(int)EditorType].EmptyText;
            }
        }

        /// <summary>
        /// Writes the error only when it differs from the current one (null clears it), then always
        /// re-evaluates OK.
        /// </summary>
        private void SetErrorAndValidate(Control control, string msg)
        {
            if (this.errorProvider.GetError(control) != msg)
            {
                this.errorProvider.SetErrorAndPadding(control, msg);
            }
            this.UpdateOkStatus();
        }

        /// <summary>
        /// OK needs all three: the name box is not in placeholder mode, its text is non-empty, and
        /// the ErrorProvider holds no error for it.
        /// </summary>
        private void UpdateOkStatus()
        {
            this.buttonOk.Enabled =
                !this._editorHelpers[0].EmptyMode &&
                !(string.IsNullOrEmpty(this.textBoxNetBios.Text)) &&
                string.IsNullOrEmpty(this.errorProvider.GetError(this.textBoxNetBios));
        }

        #endregion

        #region Events Handlers

        private void textBoxNetBios_TextChanged(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }

            // Placeholder or empty text clears the error instead of being validated, so only real
            // user input can raise the invalid-name message.
            if (!this._editorHelpers[0].EmptyMode &&
                !string.IsNullOrEmpty(tb.Text) &&
                !AgentGroupNetBiosEntry.IsNetBiosValid(tb.Text, false))
            {
                this.SetErrorAndValidate(tb, DalsaVio._Localization.Messages.GetString("__g_invalid_netbios_name__", true));
            }
            else
            {
                this.SetErrorAndValidate(tb, null);
            }
        }

        private void textBoxNetBios_Enter(object sender, EventArgs e)
        {
            TextBoxEnter(sender, EditorTextBoxType.NetBios);
        }

        private void textBoxNetBios_Leave(object sender, EventArgs e)
        {
            TextBoxLeave(sender, EditorTextBoxType.NetBios);
        }

        private void textBoxDesc_Enter(object sender, EventArgs e)
        {
            TextBoxEnter(sender, EditorTextBoxType.Desc);
        }

        private void textBoxDesc_Leave(object sender, EventArgs e)
        {
            TextBoxLeave(sender, EditorTextBoxType.Desc);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The entry is written before the validity and duplicate checks; a duplicate puts the
            // previous values back, so a later Cancel leaves the caller's object as it was.
            string previousValue = this.Entry.Value;
            string previousDescription = this.Entry.Description;
            this.Entry.Value = this.textBoxNetBios.Text;
            // The placeholder text must never become the description; placeholder mode stores an
            // empty string instead.
            if (!this._editorHelpers[1].EmptyMode)
            {
                this.Entry.Description = this.textBoxDesc.Text;
            }
            else
            {
                this.Entry.Description = string.Empty;
            }

            // An invalid entry returns here without restoring the previous values.
            if (!this.Entry.IsValid())
            {
                return;
            }

            if (CheckUniqueEntry &&
                null != this.EntryCollection &&
                this.EntryCollection.Contains(this.Entry))
            {
                // Setting None cancels the close that the OK button's DialogResult of OK would
                // otherwise cause, keeping the dialog open to show the error.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                this.Entry.Value = previousValue;
                this.Entry.Description = previousDescription;
                this.SetErrorAndValidate(textBoxNetBios, DalsaVio._Localization.Messages.GetString("__g_duplicated_netbios_name__", true));
            }
        }

        /// <summary>
        /// Tab from the name box moves to the description box.
        /// </summary>
        private void textBoxNetBios_TabPressed(object sender, EventArgs e)
        {
            textBoxDesc.Focus();
        }

        /// <summary>
        /// Tab from the description moves to OK when it is enabled, otherwise to Cancel, so focus
        /// never lands on a disabled button.
        /// </summary>
        private void textBoxDesc_TabPressed(object sender, EventArgs e)
        {
            if (this.buttonOk.Enabled)
            {
                this.buttonOk.Focus();
            }
            else
            {
                this.buttonCancel.Focus();
            }
        }
        #endregion

        /// <summary>
        /// Disposes the designer container, which owns the ErrorProvider.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form designer generated code

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.GroupBox.set_Label(System.String)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBoxEditor = new DalsaVio._Controls.GroupBox();
            this.labelDesc = new System.Windows.Forms.Label();
            this.textBoxDesc = new DalsaVio._Controls.TabTextBox();
            this.textBoxNetBios = new DalsaVio._Controls.TabTextBox();
            this.labelNetBios = new System.Windows.Forms.Label();
            this.groupBoxContainer2 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBoxHelper = new DalsaVio._Controls.GroupBox();
            this.richTextBoxHelper = new System.Windows.Forms.RichTextBox();
            this.buttonCancel = new DalsaVio._Controls.ButtonEx();
            this.buttonOk = new DalsaVio._Controls.ButtonEx();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxContainer1.SuspendLayout();
            this.groupBoxEditor.SuspendLayout();
            this.groupBoxContainer2.SuspendLayout();
            this.groupBoxHelper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxContainer1.Controls.Add(this.groupBoxEditor);
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBoxEditor});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(350, 111);
            this.groupBoxContainer1.TabIndex = 0;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupBoxEditor
            // 
            this.groupBoxEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxEditor.Controls.Add(this.labelDesc);
            this.groupBoxEditor.Controls.Add(this.textBoxDesc);
            this.groupBoxEditor.Controls.Add(this.textBoxNetBios);
            this.groupBoxEditor.Controls.Add(this.labelNetBios);
            this.groupBoxEditor.Image = global::DalsaVio._Resources.Shared.generic_network_network_large;
            this.groupBoxEditor.Label = "Editor";
            this.groupBoxEditor.Location = new System.Drawing.Point(0, 0);
            this.groupBoxEditor.Name = "groupBoxEditor";
            this.groupBoxEditor.Size = new System.Drawing.Size(350, 111);
            this.groupBoxEditor.TabIndex = 0;
            this.groupBoxEditor.TabStop = false;
            // 
            // labelDesc
            // 
            this.labelDesc.AutoSize = true;
            this.labelDesc.Location = new System.Drawing.Point(14, 72);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new System.Drawing.Size(73, 15);
            this.labelDesc.TabIndex = 1;
            this.labelDesc.Text = "Description :";
            // 
            // textBoxDesc
            // 
            this.textBoxDesc.AcceptsTab = true;
            this.textBoxDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxDesc.Location = new System.Drawing.Point(114, 70);
            this.textBoxDesc.Name = "textBoxDesc";
            this.textBoxDesc.Size = new System.Drawing.Size(216, 23);
            this.textBoxDesc.TabIndex = 1;
            this.textBoxDesc.TabPressed += new System.EventHandler(this.textBoxDesc_TabPressed);
            this.textBoxDesc.Enter += new System.EventHandler(this.textBoxDesc_Enter);
            this.textBoxDesc.Leave += new System.EventHandler(this.textBoxDesc_Leave);
            // 
            // textBoxNetBios
            // 
            this.textBoxNetBios.AcceptsTab = true;
            this.textBoxNetBios.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxNetBios.Location = new System.Drawing.Point(114, 38);
            this.textBoxNetBios.MaxLength = 15;
            this.textBoxNetBios.Name = "textBoxNetBios";
            this.textBoxNetBios.Size = new System.Drawing.Size(216, 23);
            this.textBoxNetBios.TabIndex = 0;
            this.textBoxNetBios.TabPressed += new System.EventHandler(this.textBoxNetBios_TabPressed);
            this.textBoxNetBios.TextChanged += new System.EventHandler(this.textBoxNetBios_TextChanged);
            this.textBoxNetBios.Enter += new System.EventHandler(this.textBoxNetBios_Enter);
            this.textBoxNetBios.Leave += new System.EventHandler(this.textBoxNetBios_Leave);
            // 
            // labelNetBios
            // 
            this.labelNetBios.AutoSize = true;
            this.labelNetBios.Location = new System.Drawing.Point(14, 40);
            this.labelNetBios.Name = "labelNetBios";
            this.labelNetBios.Size = new System.Drawing.Size(48, 15);
            this.labelNetBios.TabIndex = 0;
            this.labelNetBios.Text = "NetBios";
            // 
            // groupBoxContainer2
            // 
            this.groupBoxContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxContainer2.Controls.Add(this.groupBoxHelper);
            this.groupBoxContainer2.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBoxHelper});
            this.groupBoxContainer2.Location = new System.Drawing.Point(0, 117);
            this.groupBoxContainer2.Name = "groupBoxContainer2";
            this.groupBoxContainer2.Size = new System.Drawing.Size(350, 146);
            this.groupBoxContainer2.TabIndex = 1;
            this.groupBoxContainer2.Text = "groupBoxContainer2";
            // 
            // groupBoxHelper
            // 
            this.groupBoxHelper.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxHelper.Control = this.richTextBoxHelper;
            this.groupBoxHelper.Controls.Add(this.richTextBoxHelper);
            this.groupBoxHelper.Image = global::DalsaVio._Resources.Shared.generic_notification_circled_information;
            this.groupBoxHelper.Label = "Help";
            this.groupBoxHelper.Location = new System.Drawing.Point(0, 0);
            this.groupBoxHelper.Name = "groupBoxHelper";
            this.groupBoxHelper.Padding = new System.Windows.Forms.Padding(3);
            this.groupBoxHelper.Size = new System.Drawing.Size(350, 146);
            this.groupBoxHelper.TabIndex = 0;
            this.groupBoxHelper.TabStop = false;
            // 
            // richTextBoxHelper
            // 
            this.richTextBoxHelper.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBoxHelper.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxHelper.Location = new System.Drawing.Point(10, 35);
            this.richTextBoxHelper.Name = "richTextBoxHelper";
            this.richTextBoxHelper.ReadOnly = true;
            this.richTextBoxHelper.Size = new System.Drawing.Size(331, 109);
            this.richTextBoxHelper.TabIndex = 0;
            this.richTextBoxHelper.TabStop = false;
            this.richTextBoxHelper.Text = "";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(263, 266);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(182, 266);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // AgentGroupNetBiosHostDialog
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(350, 296);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBoxContainer2);
            this.Controls.Add(this.groupBoxContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AgentGroupNetBiosHostDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBoxEditor.ResumeLayout(false);
            this.groupBoxEditor.PerformLayout();
            this.groupBoxContainer2.ResumeLayout(false);
            this.groupBoxHelper.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Fields

        /// <summary>
        /// Values are used as indices into _editorHelpers.
        /// </summary>
        internal enum EditorTextBoxType
        {
            NetBios,
            Desc
        }

        /// <summary>
        /// Starts in placeholder mode with empty SavedText; EmptyText is fixed at construction.
        /// </summary>
        internal class EditorTextBoxHelper
        {
            public bool EmptyMode { get; set; }
            public string SavedText { get; set; }
            public string EmptyText { get; private set; }

            public EditorTextBoxHelper(string emptyText)
            {
                this.SavedText = string.Empty;
                this.EmptyMode = true;
                this.EmptyText = emptyText;
            }
        };
        
        /// <summary>
        /// Created in DalsavioLoadComponent, so the methods that index it depend on the load
        /// handler having run.
        /// </summary>
        internal EditorTextBoxHelper[] _editorHelpers;

        private System.ComponentModel.IContainer components;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBoxEditor;
        private System.Windows.Forms.Label labelDesc;
        private DalsaVio._Controls.TabTextBox textBoxDesc;
        /// <summary>
        /// Limited to 15 characters by MaxLength in InitializeComponent.
        /// </summary>
        private DalsaVio._Controls.TabTextBox textBoxNetBios;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer2;
        private DalsaVio._Controls.GroupBox groupBoxHelper;
        private DalsaVio._Controls.ButtonEx buttonCancel;
        private DalsaVio._Controls.ButtonEx buttonOk;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.RichTextBox richTextBoxHelper;
        private System.Windows.Forms.Label labelNetBios;
        #endregion
    }
}
