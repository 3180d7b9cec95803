/*
 * Edits one AgentGroupIPEntry as a single IPv4 address, an address range, or a subnet with mask,
 * plus an optional description. Only the checked mode's boxes are enabled. A helper per box,
 * indexed by EditorTextBoxType, records whether the box shows a grey placeholder and keeps typed
 * text while the box is disabled. TextChanged validators put each mode's errors on one box
 * (textBoxIP, textBoxRangeTo, textBoxMask), and UpdateOkStatus reads those errors and the
 * placeholder flags to enable OK. On OK the entry is rewritten in place from the active mode. When
 * uniqueness is required, it is rolled back if the collection already contains it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using DalsaVio._Controls;
using DalsaVio._Utils;

#pragma warning disable 1591 // missing summary

namespace DalsaVio.VelraBex.Types.AgentGroupConfiguration.Editors
{
    public partial class AgentGroupIPHostDialog : SkyForm
    {
        /// <summary>
        /// The entry being edited. It is set once by the constructor and changed in place by
        /// buttonOk_Click, so the caller sees the new Value and Description through the same
        /// object.
        /// </summary>
        public AgentGroupIPEntry Entry
        {
            get;
            private set;
        }

        /// <summary>
        /// Collection searched for duplicates when CheckUniqueEntry is true; if it is null the
        /// duplicate check is skipped.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public CsvEntryCollection<AgentGroupEntry> EntryCollection
        {
            get;
            set;
        }

        /// <summary>
        /// When true, OK refuses an entry that EntryCollection already contains, keeps the dialog
        /// open and restores the entry's previous value and description.
        /// </summary>
        public bool CheckUniqueEntry
        {
            get;
            set;
        }

        /// <summary>
        /// The labels must exist before their fonts are set, so InitializeComponent runs first. A
        /// null entry throws ArgumentException naming the "entry" parameter.
        /// </summary>
        public AgentGroupIPHostDialog(AgentGroupIPEntry entry)
        {
            InitializeComponent();
            labelSubnetSep.Font = Drawing.Fonts.MediumItalic;
            labelRangeSep.Font = Drawing.Fonts.VeryBig;

            if (entry == null)
                throw new ArgumentException("entry cannot be a null reference", "entry");
            this.Entry = entry;
        }

        /// <summary>
        /// Localizes the captions and builds the six placeholder helpers. It then selects the radio
        /// button matching the entry's type and loads that mode's values; an Undefined type opens
        /// in IP mode.
        /// </summary>
        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);

            radioButtonIP.Text = DalsaVio._Localization.Messages.GetString("__g_ip_host_type__", true);
            radioButtonRange.Text = DalsaVio._Localization.Messages.GetString("__g_range_host_type__", true);
            radioButtonSubnet.Text = DalsaVio._Localization.Messages.GetString("__g_subnet_host_type__", true);
            groupBoxEditor.Label = DalsaVio._Localization.Messages.GetString("__g_groupbox_hosteditor1__", true);
            groupBoxHelper.Label = DalsaVio._Localization.Messages.GetString("__g_groupbox_hosteditor2__", true);
            buttonOk.Text = _Localization.Messages.GetString("__g_button_ok__", true);
            buttonCancel.Text = _Localization.Messages.GetString("__g_button_cancel__", true);

            // Create local editors
            _editorHelpers = new EditorTextBoxHelper[] {
                new EditorTextBoxHelper(DalsaVio._Localization.Messages.GetString("__g_textbox_ip_address__", true)),
                new EditorTextBoxHelper(DalsaVio._Localization.Messages.GetString("__g_textbox_range_start__", true)),
                new EditorTextBoxHelper(DalsaVio._Localization.Messages.GetString("__g_textbox_range_end__", true)),
                new EditorTextBoxHelper(DalsaVio._Localization.Messages.GetString("__g_textbox_subnet__", true)),
                new EditorTextBoxHelper(DalsaVio._Localization.Messages.GetString("__g_textbox_mask__", true)),
                new EditorTextBoxHelper(DalsaVio._Localization.Messages.GetString("__g_textbox_description__", true))
            };

            // IP
            radioButtonIP.Checked = (Entry.IPEntryType == AgentGroupIPEntry.EIPEntryType.IP)
                                    || (Entry.IPEntryType == AgentGroupIPEntry.EIPEntryType.Undefined);
            // Setting Checked above already fired the CheckedChanged handler, which reads
            // _editorHelpers, so the helpers must be built first. At that moment the helper had no
            // saved text yet, so the value is stored with InitWithValue and the box is refreshed
            // by the explicit call below.
            if (radioButtonIP.Checked)
                InitWithValue(EditorTextBoxType.IP, Entry.ComputeIP());
            // Runs whether or not the mode is checked. Unchecked, it disables and empties the box;
            // checked, it shows the saved value or the placeholder and recomputes OK.
            UpdateTextBoxAfterRadioCheckChanged(textBoxIP, EditorTextBoxType.IP, radioButtonIP.Checked);
            if (radioButtonIP.Checked)
                textBoxIP.Select();

            // Range
            radioButtonRange.Checked = (Entry.IPEntryType == AgentGroupIPEntry.EIPEntryType.IPRange);
            // Both range ends are loaded before either box is refreshed.
            if (radioButtonRange.Checked)
            {
                InitWithValue(EditorTextBoxType.RangeFrom, Entry.ComputeRangeFrom());
                InitWithValue(EditorTextBoxType.RangeTo, Entry.ComputeRangeTo());
            }
            UpdateTextBoxAfterRadioCheckChanged(textBoxRangeFrom, EditorTextBoxType.RangeFrom, radioButtonRange.Checked);
            UpdateTextBoxAfterRadioCheckChanged(textBoxRangeTo, EditorTextBoxType.RangeTo, radioButtonRange.Checked);
            if (radioButtonRange.Checked)
                textBoxRangeFrom.Select();

            // Subnet
            radioButtonSubnet.Checked = (Entry.IPEntryType == AgentGroupIPEntry.EIPEntryType.Subnet);
            if (radioButtonSubnet.Checked)
            {
                InitWithValue(EditorTextBoxType.Subnet, Entry.ComputeSubnet());
                InitWithValue(EditorTextBoxType.Mask, Entry.ComputeMaskIP());
            }
            UpdateTextBoxAfterRadioCheckChanged(textBoxSubnet, EditorTextBoxType.Subnet, radioButtonSubnet.Checked);
            UpdateTextBoxAfterRadioCheckChanged(textBoxMask, EditorTextBoxType.Mask, radioButtonSubnet.Checked);
            if (radioButtonSubnet.Checked)
                textBoxSubnet.Select();

            // Description
            InitWithValue(EditorTextBoxType.Desc, Entry.Description);
            textBoxDesc.Text = Entry.Description;                    // Direct init because textbox enabling is always true
            TextBoxLeave(textBoxDesc, EditorTextBoxType.Desc);// Init empty mode (if need)
        }

        /// <summary>
        /// Seeds a helper with a starting value. A null or empty value leaves the box in empty
        /// mode, so it will show its placeholder.
        /// </summary>
        private void InitWithValue(EditorTextBoxType EditorType, string value)
        {
            _editorHelpers[(int)EditorType].SavedText = value;
            _editorHelpers[(int)EditorType].EmptyMode = string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Succeeds only for a non-null box whose text passes NetworkUtils.IsValidIp, parses with
        /// IPAddress.TryParse, and is IPv4; IPv6 text fails the address-family test. Callers use
        /// address only when this returns true.
        /// </summary>
        private static bool TryParseIPAddress(TextBox textBox, out IPAddress address)
        {
            address = IPAddress.None;
            return (textBox != null) && (NetworkUtils.IsValidIp(textBox.Text) && IPAddress.TryParse(textBox.Text, out address) && address.AddressFamily == AddressFamily.InterNetwork);
        }

        private static bool MatchIPAddress(TextBox textBox)
        {
            IPAddress address;
            return TryParseIPAddress(textBox, out address);
        }

        /// <summary>
        /// Accepts a dotted IPv4 mask whose one-bits form a single unbroken run from the top.
        /// </summary>
        private static bool MatchIPMask(TextBox textBox)
        {
            if (textBox == null)
                return false;

            // Try Parsing the address
            IPAddress address;
            if (!TryParseIPAddress(textBox, out address))
                return false;

            // Reverse the bits (to be able to check from the smallest)
            byte[] bytes = address.GetAddressBytes();
            Array.Reverse(bytes);

            // Check each bit
            bool startBit = false;
            foreach (bool bit in new BitArray(bytes))
            {
                if (!startBit & bit)
                    startBit = true;
                else if (startBit && !bit)
                    return false;
            }

            return true;
        }

        private static bool TryParseMaskLength(string text, out int maskLen)
        {
            maskLen = -1;
            if (!int.TryParse((text[0] == '/') ? text.Remove(0, 1) : text, out maskLen))
                return false; // text is not a valid length ?? perhaps a mask ?
            return true;
        }

        /// <summary>
        /// Accepts either a prefix length from 0 to 32 or a dotted mask with contiguous bits. Text
        /// that parses as a number is judged only as a length, so "33" is rejected without trying
        /// the dotted form.
        /// </summary>
        private static bool MatchSubnetMask(TextBox textBox)
        {
            int maskLen;
            if (TryParseMaskLength(textBox.Text, out maskLen)) // check 0-32
            {
                if (maskLen < 0 || maskLen > 32)
                    return false;
            }
            else if (!MatchIPMask(textBox)) // Not 0-32 try match ip
                return false;
            return true;
        }

        /// <summary>
        /// Shared by load and by the CheckedChanged handlers to switch one box on or off for its
        /// mode.
        /// </summary>
        private void UpdateTextBoxAfterRadioCheckChanged(TextBox textBox, EditorTextBoxType EditorType, bool enable)
        {
            if (textBox == null)
                return;
            if (enable)
            {
                textBox.Enabled = true;
                textBox.BackColor = Drawing.Colors.Window;
                // The placeholder is shown when the helper is in empty mode or has nothing saved.
                // Setting Text here fires the box's TextChanged validator.
                if (_editorHelpers[(int)EditorType].EmptyMode || string.IsNullOrEmpty(_editorHelpers[(int)EditorType].SavedText))
                {
                    SetEmptyStyle(textBox);
                    textBox.Text = _editorHelpers[(int)EditorType].EmptyText;
                }
                else
                {
                    SetEditStyle(textBox);
                    textBox.Text = _editorHelpers[(int)EditorType].SavedText;
                }

                // Enabling a mode changes which fields UpdateOkStatus inspects, so OK is
                // recomputed here.
                UpdateOkStatus();
            }
            else
            {
                // Typed text is kept in SavedText so that switching back to this mode restores it;
                // a placeholder is not saved. Clearing Text fires TextChanged, and once all of the
                // mode's boxes are empty the validators clear its error.
                if (!_editorHelpers[(int)EditorType].EmptyMode)
                    _editorHelpers[(int)EditorType].SavedText = textBox.Text;
                textBox.Text = string.Empty;
                textBox.Enabled = false;
                textBox.BackColor = Drawing.Colors.Control;
            }

            // Refreshes the help text for whichever mode is now checked.
            DisplayHelp(false);
        }

        private static void SetEmptyStyle(TextBox textBox)
        {
            textBox.Font = Drawing.Fonts.MediumItalic;
            textBox.ForeColor = Drawing.Colors.ControlDark;
        }

        private static void SetEditStyle(TextBox textBox)
        {
            textBox.Font = Drawing.Fonts.Medium;
            textBox.ForeColor = Drawing.Colors.WindowText;
        }

        /// <summary>
        /// On focus, a placeholder is removed so the user types into an empty box. EmptyMode is
        /// cleared before Text is emptied, so the resulting TextChanged sees real, empty input and
        /// shows no error.
        /// </summary>
        private void TextBoxEnter(object sender, EditorTextBoxType EditorType)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
                return;

            if (_editorHelpers[(int)EditorType].EmptyMode)
            {
                SetEditStyle(textBox);
                _editorHelpers[(int)EditorType].EmptyMode = false;
                textBox.Text = string.Empty;
            }

            // Help is blank while the description box has focus; otherwise it shows the current
            // mode's example.
            DisplayHelp(EditorType == EditorTextBoxType.Desc);
        }

        /// <summary>
        /// On leaving an empty box, the placeholder comes back. EmptyMode is set before Text, so
        /// the TextChanged validator ignores the placeholder text instead of reporting it as an
        /// invalid address.
        /// </summary>
        private void TextBoxLeave(object sender, EditorTextBoxType EditorType)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
                return;

            if (string.IsNullOrEmpty(textBox.Text))
            {
                SetEmptyStyle(textBox);
                _editorHelpers[(int)EditorType].EmptyMode = true;
                textBox.Text = _editorHelpers[(int)EditorType].EmptyText;
            }
        }

        /// <summary>
        /// The error is replaced only if it differs. OK is always recomputed, because the
        /// empty-mode flags may have changed as well.
        /// </summary>
        private void SetErrorAndValidate(Control control, string msg)
        {
            if (errorProvider.GetError(control) != msg)
                errorProvider.SetErrorAndPadding(control, msg);
            UpdateOkStatus();
        }

        /// <summary>
        /// Each mode checks that its boxes hold real input and that its error-carrying box has no
        /// error: textBoxIP for IP, textBoxRangeTo for range, textBoxMask for subnet. The range and
        /// subnet validators put all of that mode's messages on those single boxes, which is why
        /// only one error is read per mode. With no radio checked, OK stays disabled.
        /// </summary>
        private void UpdateOkStatus()
        {
            if (radioButtonIP.Checked)
            {
                // IP is not empty and not error
                buttonOk.Enabled = (!_editorHelpers[(int)EditorTextBoxType.IP].EmptyMode && !string.IsNullOrEmpty(textBoxIP.Text) && (string.IsNullOrEmpty(errorProvider.GetError(textBoxIP))));
            }
            else if (radioButtonRange.Checked)
            {
                // Range is not empty and not error
                buttonOk.Enabled = (!_editorHelpers[(int)EditorTextBoxType.RangeFrom].EmptyMode && !string.IsNullOrEmpty(textBoxRangeFrom.Text)
                                        && !_editorHelpers[(int)EditorTextBoxType.RangeTo].EmptyMode && !string.IsNullOrEmpty(textBoxRangeTo.Text)
                                            && (string.IsNullOrEmpty(errorProvider.GetError(textBoxRangeTo))));
            }
            else if (radioButtonSubnet.Checked)
            {
                // Subnet is not empty and not error
                buttonOk.Enabled = (!_editorHelpers[(int)EditorTextBoxType.Subnet].EmptyMode && !string.IsNullOrEmpty(textBoxSubnet.Text)
                                        && !_editorHelpers[(int)EditorTextBoxType.Mask].EmptyMode && !string.IsNullOrEmpty(textBoxMask.Text)
                                            && (string.IsNullOrEmpty(errorProvider.GetError(textBoxMask))));
            }
            else
                buttonOk.Enabled = false;
        }

        /// <summary>
        /// Appends msg on its own line. Starting from null, adding "A" and then "B" gives "A", then
        /// "A\r\nB".
        /// </summary>
        private static void AddErrorMsg(ref string errorMsg, string msg)
        {
            errorMsg += ((string.IsNullOrEmpty(errorMsg)) ? string.Empty : "\r\n") + msg;
        }
        /// <summary>
        /// Always clears first. With onDescription true nothing is added, so the help pane stays
        /// blank while the description is being typed.
        /// </summary>
        private void DisplayHelp(bool onDescription)
        {
            richTextBoxHelper.Clear();
         
            if (!onDescription)
            {
                if (radioButtonIP.Checked)
                    richTextBoxHelper.AppendText(DalsaVio._Localization.Messages.GetString("IP Address Example :\\r\\n\\t192.168.0.38\\r\\n", true));
                else if (radioButtonRange.Checked)
                    richTextBoxHelper.AppendText(DalsaVio._Localization.Messages.GetString("IP Address Range Example :\\r\\n\\t192.168.0.38-192.168.0.138\\r\\n", true));
                else if (radioButtonSubnet.Checked)
                    richTextBoxHelper.AppendText(DalsaVio._Localization.Messages.GetString("Subnet Address Example :\\r\\n\\t192.168.0.38\\r\\nSubnet Mask Example :\\r\\n\\t255.255.255.254 or /31 or 31\\r\\n", true));
            }
        }

        #region Build Values
        /// <summary>
        /// The three builders turn the active mode's text into the entry's stored value through
        /// AgentGroupIPEntry.
        /// </summary>
        private string GetIPValue()
        {
            return AgentGroupIPEntry.BuildIPValue(textBoxIP.Text);
        }

        private string GetRangeValue()
        {
            return AgentGroupIPEntry.BuildRangeValue(textBoxRangeFrom.Text, textBoxRangeTo.Text);
        }

        /// <summary>
        /// A numeric mask such as "/24" uses the length overload; dotted text uses the string
        /// overload.
        /// </summary>
        private string GetSubnetValue()
        {
            int maskLen;
            if (TryParseMaskLength(textBoxMask.Text, out maskLen))
                return AgentGroupIPEntry.BuildSubnetValue(textBoxSubnet.Text, maskLen);
            return AgentGroupIPEntry.BuildSubnetValue(textBoxSubnet.Text, textBoxMask.Text);
        }
        #endregion

        #region RadioButton events
        /// <summary>
        /// Radio buttons sharing a parent are mutually exclusive. Checking one therefore also fires
        /// its handler on the previously checked button with Checked false, which saves any typed
        /// text and disables that mode's boxes.
        /// </summary>
        private void radioButtonIP_CheckedChanged(object sender, EventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (radioButton == null)
                return;
            if (radioButton.Checked)
                textBoxIP.Focus();
            UpdateTextBoxAfterRadioCheckChanged(textBoxIP, EditorTextBoxType.IP, radioButton.Checked);
        }

        /// <summary>
        /// Both range boxes switch on or off together.
        /// </summary>
        private void radioButtonRange_CheckedChanged(object sender, EventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (radioButton == null)
                return;
            if (radioButton.Checked)
                textBoxRangeFrom.Focus();
            UpdateTextBoxAfterRadioCheckChanged(textBoxRangeFrom, EditorTextBoxType.RangeFrom, radioButton.Checked);
            UpdateTextBoxAfterRadioCheckChanged(textBoxRangeTo, EditorTextBoxType.RangeTo, radioButton.Checked);
        }

        private void radioButtonSubnet_CheckedChanged(object sender, EventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (radioButton == null)
                return;
            if (radioButton.Checked)
                textBoxSubnet.Focus();
            UpdateTextBoxAfterRadioCheckChanged(textBoxSubnet, EditorTextBoxType.Subnet, radioButton.Checked);
            UpdateTextBoxAfterRadioCheckChanged(textBoxMask, EditorTextBoxType.Mask, radioButton.Checked);
        }
        #endregion

        #region ValueTextBox Events
        /// <summary>
        /// A placeholder or empty text never produces an error; otherwise the text must be an IPv4
        /// address. SetErrorAndValidate also recomputes OK.
        /// </summary>
        private void textBoxIP_TextChanged(object sender, EventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
                return;

            if (!_editorHelpers[(int)EditorTextBoxType.IP].EmptyMode && !string.IsNullOrEmpty(textBox.Text))
            {
                if (!MatchIPAddress(textBox))
                    SetErrorAndValidate(textBox, DalsaVio._Localization.Messages.GetString("__g_invalid_ip_address__", true));
                else
                    SetErrorAndValidate(textBox, null);

                return;
            }

            SetErrorAndValidate(textBox, null); // Empty will never trigger error
        }

        private void textBoxIP_Enter(object sender, EventArgs e)
        {
            TextBoxEnter(sender, EditorTextBoxType.IP);
        }

        private void textBoxIP_Leave(object sender, EventArgs e)
        {
            TextBoxLeave(sender, EditorTextBoxType.IP);
        }

        /// <summary>
        /// Handles TextChanged of both range boxes and rechecks both ends every time. Editing
        /// either end therefore updates one combined message on textBoxRangeTo.
        /// </summary>
        private void textBoxRange_TextChanged(object sender, EventArgs e)
        {
            var textbox = sender as TextBox;
            if (textbox == null)
                return;

            string errorMsg = null;
            IPAddress ipRangeFrom = IPAddress.None;
            // An empty or placeholder end is not an error by itself; instead, the missing end
            // keeps OK disabled through UpdateOkStatus.
            if (!_editorHelpers[(int)EditorTextBoxType.RangeFrom].EmptyMode && !string.IsNullOrEmpty(textBoxRangeFrom.Text))
            {
                if (!TryParseIPAddress(textBoxRangeFrom, out ipRangeFrom))
                    AddErrorMsg(ref errorMsg, DalsaVio._Localization.Messages.GetString("__g_start_ip_address_is_invalid__", true));
            }

            IPAddress ipRangeTo = IPAddress.None;
            if (!_editorHelpers[(int)EditorTextBoxType.RangeTo].EmptyMode && !string.IsNullOrEmpty(textBoxRangeTo.Text))
            {
                if (!TryParseIPAddress(textBoxRangeTo, out ipRangeTo))
                    AddErrorMsg(ref errorMsg, DalsaVio._Localization.Messages.GetString("__g_end_ip_address_is_invalid__", true));
            }

            // AgentGroupIPEntry.ValidateIPRange is asked only when both ends are filled and both
            // parsed, so it never receives an unparsed address.
            if (!_editorHelpers[(int)EditorTextBoxType.RangeFrom].EmptyMode && !string.IsNullOrEmpty(textBoxRangeFrom.Text)
                && !_editorHelpers[(int)EditorTextBoxType.RangeTo].EmptyMode && !string.IsNullOrEmpty(textBoxRangeTo.Text))
            {
                if (string.IsNullOrEmpty(errorMsg) && !AgentGroupIPEntry.ValidateIPRange(ipRangeFrom, ipRangeTo))
                    AddErrorMsg(ref errorMsg, DalsaVio._Localization.Messages.GetString("__g_invalid_range__", true));
            }
            SetErrorAndValidate(textBoxRangeTo, errorMsg);
        }

        private void textBoxRangeFrom_Enter(object sender, EventArgs e)
        {
            TextBoxEnter(sender, EditorTextBoxType.RangeFrom);
        }

        private void textBoxRangeFrom_Leave(object sender, EventArgs e)
        {
            TextBoxLeave(sender, EditorTextBoxType.RangeFrom);
        }

        private void textBoxRangeTo_Enter(object sender, EventArgs e)
        {
            TextBoxEnter(sender, EditorTextBoxType.RangeTo);
        }

        private void textBoxRangeTo_Leave(object sender, EventArgs e)
        {
            TextBoxLeave(sender, EditorTextBoxType.RangeTo);
        }

        /// <summary>
        /// Handles TextChanged of both the subnet box and the mask box. All messages go on
        /// textBoxMask, which is the box UpdateOkStatus reads in subnet mode.
        /// </summary>
        private void textBoxSubnet_TextChanged(object sender, EventArgs e)
        {
            var textbox = sender as TextBox;
            if (textbox == null)
                return;

            string errorMsg = null;
            if (!_editorHelpers[(int)EditorTextBoxType.Subnet].EmptyMode && !string.IsNullOrEmpty(textBoxSubnet.Text))
            {
                if (!MatchIPAddress(textBoxSubnet))
                    AddErrorMsg(ref errorMsg, DalsaVio._Localization.Messages.GetString("__g_invalid_subnet_address__", true));
            }

            // The mask may be either a prefix length or a dotted mask; MatchSubnetMask accepts
            // both.
            if (!_editorHelpers[(int)EditorTextBoxType.Mask].EmptyMode && !string.IsNullOrEmpty(textBoxMask.Text))
            {
                if (!MatchSubnetMask(textBoxMask))
                    AddErrorMsg(ref errorMsg, DalsaVio._Localization.Messages.GetString("__g_invalid_subnet_mask__", true));
            }

            if (!_editorHelpers[(int)EditorTextBoxType.Subnet].EmptyMode && !string.IsNullOrEmpty(textBoxSubnet.Text)
                && !_editorHelpers[(int)EditorTextBoxType.Mask].EmptyMode && !string.IsNullOrEmpty(textBoxMask.Text))
            {
                // Once both parts are valid on their own, the combined value from GetSubnetValue
                // must also pass NetworkUtils.IsValidIpMask.
                if (string.IsNullOrEmpty(errorMsg) && !NetworkUtils.IsValidIpMask(this.GetSubnetValue()))
                    AddErrorMsg(ref errorMsg, DalsaVio._Localization.Messages.GetString("__g_invalid_subnet_mask_match__", true));
            }

            SetErrorAndValidate(textBoxMask, errorMsg);
        }

        private void textBoxSubnet_Enter(object sender, EventArgs e)
        {
            TextBoxEnter(sender, EditorTextBoxType.Subnet);
        }

        private void textBoxSubnet_Leave(object sender, EventArgs e)
        {
            TextBoxLeave(sender, EditorTextBoxType.Subnet);
        }

        private void textBoxMask_Enter(object sender, EventArgs e)
        {
            TextBoxEnter(sender, EditorTextBoxType.Mask);
        }

        /// <summary>
        /// TextBoxLeave runs first, so an empty box is already back in empty mode. That keeps
        /// TryParseMaskLength away from empty text, whose first character it cannot read.
        /// </summary>
        private void textBoxMask_Leave(object sender, EventArgs e)
        {
            TextBoxLeave(sender, EditorTextBoxType.Mask);

            var textbox = sender as TextBox;
            if (textbox == null)
                return;

            // if valid (extern if due to case empty or no empty but not valid (single if cause no match 0-32 and no match ip format XXX.XXX.XXX.XXX)
            int maskLen;
            // A length typed as "24" or "/24" is replaced with the result of
            // NetworkUtils.SlashToIP(maskLen). The new Text fires TextChanged, so the mask is
            // revalidated. The Enabled test skips a box that was cleared by switching modes.
            if (textbox.Enabled && !_editorHelpers[(int)EditorTextBoxType.Mask].EmptyMode && TryParseMaskLength(textbox.Text, out maskLen))
                textbox.Text = NetworkUtils.SlashToIP(maskLen);
        }
        #endregion

        #region Description Events
        private void textBoxDesc_Enter(object sender, EventArgs e)
        {
            TextBoxEnter(sender, EditorTextBoxType.Desc);
        }

        private void textBoxDesc_Leave(object sender, EventArgs e)
        {
            TextBoxLeave(sender, EditorTextBoxType.Desc);
        }
        #endregion

        #region Form Events
        /// <summary>
        /// The OK button carries DialogResult.OK, so the dialog closes after this handler unless
        /// DialogResult is reset. The entry is overwritten from the checked mode before any check,
        /// which is why its previous value and description are saved first.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            string previousValue = Entry.Value;
            string previousDescription = Entry.Description;

            // Set Entry Value
            if (this.radioButtonIP.Checked)
                Entry.Value = GetIPValue();
            else if (this.radioButtonRange.Checked)
                Entry.Value = GetRangeValue();
            else if (this.radioButtonSubnet.Checked)
                Entry.Value = GetSubnetValue();

            // Set Entry Description
            if (!_editorHelpers[(int)EditorTextBoxType.Desc].EmptyMode)
                Entry.Description = textBoxDesc.Text;
            else
                Entry.Description = string.Empty;

            // Check Entry
            if (!Entry.IsValid())
                return;

            // On a duplicate, the old value and description are restored and DialogResult is set
            // to None so the dialog stays open. The duplicate message then goes on the mode's
            // error-carrying box, which also disables OK.
            if (this.CheckUniqueEntry)
            {
                // Check Unique
                if ((this.EntryCollection != null) && this.EntryCollection.Contains(Entry))
                {
                    DialogResult = DialogResult.None;
                    Entry.Value = previousValue;
                    Entry.Description = previousDescription;
                    if (radioButtonIP.Checked)
                        SetErrorAndValidate(textBoxIP, DalsaVio._Localization.Messages.GetString("__g_duplicate_group_ip__", true));
                    else if (radioButtonRange.Checked)
                        SetErrorAndValidate(textBoxRangeTo, DalsaVio._Localization.Messages.GetString("__g_duplicate_group_range__", true));
                    else if (radioButtonSubnet.Checked)
                        SetErrorAndValidate(textBoxMask, DalsaVio._Localization.Messages.GetString("__g_duplicate_group_subnet__", true));
                    return;
                }
            }
        }
        #endregion

        #region Tab Pressed Events
        /// <summary>
        /// TabTextBox raises TabPressed because AcceptsTab is set. An empty IP box moves to range
        /// mode, an empty range moves to subnet, and an empty subnet moves back to IP, cycling
        /// through the modes. A filled mode jumps to the description.
        /// </summary>
        private void textBoxIP_TabPressed(object sender, EventArgs e)
        {
            if (_editorHelpers[(int)EditorTextBoxType.IP].EmptyMode || string.IsNullOrEmpty(textBoxIP.Text))
            {
                radioButtonRange.Focus();
                radioButtonRange.Checked = true;
                return;
            }

            textBoxDesc.Focus();
        }

        private void textBoxRangeFrom_TabPressed(object sender, EventArgs e)
        {
            textBoxRangeTo.Focus();
        }

        /// <summary>
        /// The mode changes only when both range ends are empty; if either end is filled, focus
        /// goes to the description.
        /// </summary>
        private void textBoxRangeTo_TabPressed(object sender, EventArgs e)
        {
            if (_editorHelpers[(int)EditorTextBoxType.RangeFrom].EmptyMode || string.IsNullOrEmpty(textBoxRangeFrom.Text))
            {
                if (_editorHelpers[(int)EditorTextBoxType.RangeTo].EmptyMode || string.IsNullOrEmpty(textBoxRangeTo.Text))
                {
                    radioButtonSubnet.Focus();
                    radioButtonSubnet.Checked = true;
                    return;
                }
            }

            textBoxDesc.Focus();
        }

        private void textBoxSubnet_TabPressed(object sender, EventArgs e)
        {
            textBoxMask.Focus();
        }

        private void textBoxMask_TabPressed(object sender, EventArgs e)
        {
            if (_editorHelpers[(int)EditorTextBoxType.Subnet].EmptyMode || string.IsNullOrEmpty(textBoxSubnet.Text))
            {
                if (_editorHelpers[(int)EditorTextBoxType.Mask].EmptyMode || string.IsNullOrEmpty(textBoxMask.Text))
                {
                    radioButtonIP.Focus();
                    radioButtonIP.Checked = true;
                    return;
                }
            }

            textBoxDesc.Focus();
        }

        /// <summary>
        /// Leaves the description for OK when it is enabled, otherwise for Cancel.
        /// </summary>
        private void textBoxDesc_TabPressed(object sender, EventArgs e)
        {
            if (buttonOk.Enabled)
                buttonOk.Focus();
            else
                buttonCancel.Focus();
        }
        #endregion

        #region Clean up
        /// <summary>
        /// components owns the error provider created in InitializeComponent, so disposing the
        /// container releases it as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region UI Designer objects
        private System.ComponentModel.IContainer components;
        private GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBoxEditor;
        private System.Windows.Forms.RadioButton radioButtonSubnet;
        private System.Windows.Forms.RadioButton radioButtonRange;
        private System.Windows.Forms.RadioButton radioButtonIP;
        private TabTextBox textBoxDesc;
        private Label labelSubnetSep;
        private Label labelRangeSep;
        private TabTextBox textBoxMask;
        private TabTextBox textBoxRangeTo;
        private TabTextBox textBoxSubnet;
        private TabTextBox textBoxRangeFrom;
        private TabTextBox textBoxIP;
        private ErrorProvider errorProvider;
        private Label labelDesc;
        private GroupBoxContainer groupBoxContainer2;
        private DalsaVio._Controls.GroupBox groupBoxHelper;
        private ButtonEx buttonCancel;
        private ButtonEx buttonOk;
        private RichTextBox richTextBoxHelper;
        #endregion
        /// <summary>
        /// These values index _editorHelpers, so their order must match the order in which the
        /// helpers are built in DalsavioLoadComponent.
        /// </summary>
        internal enum EditorTextBoxType
        {
            IP = 0,
            RangeFrom = 1,
            RangeTo = 2,
            Subnet = 3,
            Mask = 4,
            Desc = 5
        }

        /// <summary>
        /// Per-box state. EmptyMode true means the box shows EmptyText as a grey placeholder, which
        /// validators, the OK check and description saving treat as no input. SavedText holds the
        /// value to show the next time the box is enabled.
        /// </summary>
        internal class EditorTextBoxHelper
        {
            public bool EmptyMode
            {
                get;
                set;
            }

            public string SavedText
            {
                get;
                set;
            }

            public string EmptyText
            {
                get;
                private set;
            }

            /// <summary>
            /// Starts in empty mode with nothing saved, so a box shows its placeholder until
            /// InitWithValue or user input changes that.
            /// </summary>
            public EditorTextBoxHelper(string emptyText)
            {
                this.SavedText = string.Empty;
                this.EmptyMode = true;
                this.EmptyText = emptyText;
            }
        }

        /// <summary>
        /// One helper per EditorTextBoxType value, created in DalsavioLoadComponent. It must exist
        /// before any radio button's Checked changes, since every CheckedChanged handler indexes
        /// it.
        /// </summary>
        internal EditorTextBoxHelper[] _editorHelpers;
    }
}
