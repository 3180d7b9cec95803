/*
 * Wizard page where the user picks computers to search for, either as a From/To IPv4 range or as a
 * semicolon-separated address list, and picks the agent options (PRO, plus SECURE when a label for
 * it was loaded). Edits are checked as they happen, with messages shown through an ErrorProvider.
 * CheckForm copies the range, the address list and the agent label into the shared Configuration
 * and reports whether the page is complete. The wizard base calls ComputeAction to choose the next
 * step. ShowForm and HideForm both call SetValues, which builds the installer URL from the server
 * address, the port and the agent name looked up from the checked options.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using DalsaVio._Utils;
using DalsaVio._Controls;

namespace pelvoTro.Forms
{
    public partial class FormAgentParameter : WizardControl
    {
        /// <summary>
        /// Miscelaneous must load the agent-type data before the two agent radio buttons read their
        /// value, label and default check from it, so that call has to stay ahead of those reads.
        /// SECURE is hidden when no label was loaded, but its Tag still holds the numeric value
        /// that GetAgentType adds up.
        /// </summary>
        public FormAgentParameter ()
            : base()
        {
            InitializeComponent();
            Text = Localization.Instance.GetString("_formAgentParams_title");
            BackColor = DalsaVio._Controls.Drawing.Colors.Control;
            // The ErrorProvider is created here, not in InitializeComponent. It starts with
            // NeverBlink; the text-box handlers switch it to BlinkIfDifferentError only while the
            // From address is greater than the To address.
            _errorProvider = new ErrorProvider();
            _errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            labelTitle.Text = Localization.Instance.GetString("_wizard_title");
            groupBoxSearchComputer.Text = Localization.Instance.GetString("_search_computer");
            groupBoxTypeOfAgent.Text = Localization.Instance.GetString("_type_of_agent");
            radioButton1.Text = Localization.Instance.GetString("ip_addr_range");
            radioButton2.Text = Localization.Instance.GetString("ip_addrs");
            labelFrom.Text = Localization.Instance.GetString("_from");
            labelTo.Text = Localization.Instance.GetString("_to");

            Miscelaneous.DeserializeCgiSrxAndSetAgentTypesLabels();

            radioButtonPro.Visible = true;
            radioButtonPro.Tag  = Miscelaneous.ProType.Value;
            radioButtonPro.Text = Miscelaneous.ProType.Label;
            radioButtonPro.Checked = Miscelaneous.ProType.Check;

            radioButtonSecure.Visible = Miscelaneous.SecureType.Label != null;
            radioButtonSecure.Tag = Miscelaneous.SecureType.Value;
            radioButtonSecure.Text = Miscelaneous.SecureType.Label;
            radioButtonSecure.Checked = Miscelaneous.SecureType.Check;

            labelIpAddrDesc.Text = Localization.Instance.GetString("ip_addrs_desc");
        }

        /// <summary>
        /// Puts a tooltip with 20 ms show and reshow delays on the PRO option only.
        /// </summary>
        private void SetToolTips ()
        {
            var toolTips = new ToolTip ();
            toolTips.InitialDelay = 20;
            toolTips.ReshowDelay = 20;
            toolTips.ShowAlways = true;
            toolTips.SetToolTip(radioButtonPro, Localization.Instance.GetString("_esa_tooltip"));
        }

        /// <summary>
        /// Writes the page state into Configuration first and validates afterwards. While a
        /// deployment runs, the page is disabled and counts as valid. In list mode IpStart and
        /// IpEnd are both set to 0.
        /// </summary>
        private bool CheckForm ()
        {
            Enabled = !Miscelaneous.IsDeploying;
            if (!Enabled)
            {
                return true;
            }

            // update Configuration
            try
            {
                if (radioButton1.Checked)
                {
                    Configuration.IpStart = (uint)NetworkUtils.IPStringToInt(textBoxFrom.Text);
                    Configuration.IpEnd = (uint)NetworkUtils.IPStringToInt(textBoxTo.Text);
                }
                else
                {
                    Configuration.IpStart = 0;
                    Configuration.IpEnd = 0;
                }
                
                // Each checked label is added with " - " after it, then the text is cut at the
                // last '-'. With PRO and SECURE checked this gives "PRO - SECURE " and with PRO
                // alone "PRO ", keeping the trailing space.
                Configuration.AgentType = string.Empty;

                if (radioButtonPro.Checked)
                {
                    Configuration.AgentType = Configuration.AgentType + radioButtonPro.Text + " - ";
                }
                if (radioButtonSecure.Checked)
                {
                    Configuration.AgentType = Configuration.AgentType + radioButtonSecure.Text + " - ";
                }
                var cutPos = Configuration.AgentType.LastIndexOf("-");
                if (cutPos != -1)
                {
                    Configuration.AgentType = Configuration.AgentType.Remove(cutPos);
                }
                
            }
            catch (Exception) {}

            // The checked agent options must match a known agent before the address fields are
            // checked.
            if (GetAgentType() == null)
            {
                return false;
            }

            if (radioButton1.Checked)
            {
                if (!NetworkUtils.IsValidIp(textBoxFrom.Text) ||
                    !NetworkUtils.IsValidIp(textBoxTo.Text) ||
                    !IsValidIpRange (textBoxFrom.Text, textBoxTo.Text))
                {
                    return false;
                }
            }

            // Check the IP/IPs field
            if (radioButton2.Checked)
            {
                // Besides validating, CheckAdresses rebuilds Configuration.IpAddresses as a side
                // effect.
                if (!CheckAdresses())
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Both parsed values are cast to uint before comparing, so values with the top bit set are
        /// not treated as negative. Equal endpoints count as a valid range.
        /// </summary>
        private bool IsValidIpRange (string ipFrom, string ipTo)
        {
            if (!NetworkUtils.IsValidIp(ipFrom) || !NetworkUtils.IsValidIp(ipFrom))
            {
                return false;
            }

            int from = NetworkUtils.IPStringToInt (ipFrom);
            uint to = (uint) NetworkUtils.IPStringToInt (ipTo);

            return ((uint) from <= to);
        }

        /// <summary>
        /// Adds up the numeric Tags of the checked options into one key and looks that key up in
        /// Miscelaneous.Agents. If the tags were 1 and 2 with both checked, the key would be 3.
        /// Returns null when the key has no entry or a conversion throws.
        /// </summary>
        private string GetAgentType ()
        {
            try
            {
                long ProAgentType = Convert.ToInt64(radioButtonPro.Tag, CultureInfo.InvariantCulture);
                long SecureAgentType = Convert.ToInt64(radioButtonSecure.Tag, CultureInfo.InvariantCulture);
                long agentType = 0;

                if (radioButtonPro.Checked)
                {
                    agentType += ProAgentType;
                }
                if (radioButtonSecure.Checked)
                {
                    agentType += SecureAgentType;
                }

                string agent;
                if (!Miscelaneous.Agents.TryGetValue(agentType, out agent))
                {
                    return null;
                }
                return agent;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void FormAgentParameter_VisibleChanged (object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Marks the From box by its own validity, then checks the pair. When both addresses parse
        /// but From is greater than To, the error goes on the To box and blinks; otherwise the To
        /// box's error is cleared.
        /// </summary>
        private void textBoxFrom_TextChanged (object sender, EventArgs e)
        {
            if (NetworkUtils.IsValidIp(textBoxFrom.Text))
            {
                _errorProvider.SetErrorAndPadding (textBoxFrom, string.Empty);
            }
            else
            {
                _errorProvider.SetErrorAndPadding (textBoxFrom, Localization.Instance.GetString("_srdeployment_bad_ip_addr"));
            }

            if (NetworkUtils.IsValidIp(textBoxFrom.Text) && NetworkUtils.IsValidIp(textBoxTo.Text) &&
                !IsValidIpRange (textBoxFrom.Text, textBoxTo.Text))
            {
                _errorProvider.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
                _errorProvider.SetErrorAndPadding(textBoxTo, Localization.Instance.GetString("_srdeployment_bad_ip_addr"));
            }
            else
            {
                _errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                _errorProvider.SetErrorAndPadding(textBoxTo, string.Empty);
            }
        }

        /// <summary>
        /// Mirror of the From handler: To is marked by its own validity, and an inverted range puts
        /// the blinking error on the From box.
        /// </summary>
        private void textBoxTo_TextChanged (object sender, EventArgs e)
        {
            if (NetworkUtils.IsValidIp(textBoxTo.Text))
            {
                _errorProvider.SetErrorAndPadding (textBoxTo, string.Empty);
            }
            else
            {
                _errorProvider.SetErrorAndPadding (textBoxTo, Localization.Instance.GetString("_srdeployment_bad_ip_addr"));
            }

            if (NetworkUtils.IsValidIp(textBoxTo.Text) && NetworkUtils.IsValidIp(textBoxFrom.Text) &&
                !IsValidIpRange (textBoxFrom.Text, textBoxTo.Text))
            {
                _errorProvider.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
                _errorProvider.SetErrorAndPadding(textBoxFrom, Localization.Instance.GetString("_srdeployment_bad_ip_addr"));
            }
            else
            {
                _errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                _errorProvider.SetErrorAndPadding(textBoxFrom, string.Empty);
            }
        }

        /// <summary>
        /// Selecting the existing text on entry lets typing replace the whole address.
        /// </summary>
        private void textBox_Enter (object sender, EventArgs e)
        {
            var tb = sender as TextBox;
            if (tb != null)
            {
                tb.SelectAll ();
            }
        }

        private void radioButton1_CheckedChanged (object sender, EventArgs e)
        {
            textBoxAddrs.Visible = false;
            panelIpRange.Visible = true;
        }

        /// <summary>
        /// Focusing the list box also raises its Enter event, which shows the format description
        /// label.
        /// </summary>
        private void radioButton2_CheckedChanged (object sender, EventArgs e)
        {
            panelIpRange.Visible = false;
            textBoxAddrs.Visible = true;
            textBoxAddrs.Focus ();
        }

        private void textBoxAddrs_TextChanged (object sender, EventArgs e)
        {
            if (CheckAdresses())
            {
                _errorProvider.SetErrorAndPadding(textBoxAddrs, string.Empty);
            }
            else
            {
                _errorProvider.SetErrorAndPadding(textBoxAddrs, Localization.Instance.GetString("_srdeployment_bad_ip_addr"));
            }
        }

        /// <summary>
        /// Rebuilds Configuration.IpAddresses on every call. If the whole text passes
        /// CheckIpValidity, it is stored as one entry. Otherwise the text is split on ';', every
        /// piece must pass, and duplicates are dropped, so pieces A;B;A give A and B. The first
        /// invalid piece returns false and leaves the list partly filled; empty pieces from a
        /// trailing ';' are checked like any other piece.
        /// </summary>
        private bool CheckAdresses ()
        {
            Configuration.IpAddresses = new List<string>();
            if (Miscelaneous.CheckIpValidity(textBoxAddrs.Text))
            {
                Configuration.IpAddresses.Add (textBoxAddrs.Text);
                return true;
            }
            else
            {
                var ips = textBoxAddrs.Text.Split(';');
                foreach (var ip in ips)
                {
                    if (!Miscelaneous.CheckIpValidity(ip))
                    {
                        return false;
                    }
                    if (!Configuration.IpAddresses.Contains(ip)) {
                        Configuration.IpAddresses.Add (ip);
                    }
                }
                return true;
            }
        }

        private void textBoxAddrs_Enter (object sender, EventArgs e)
        {
            labelIpAddrDesc.Visible = true;
        }

        private void textBoxAddrs_Leave (object sender, EventArgs e)
        {
            labelIpAddrDesc.Visible = false;
        }

        /// <summary>
        /// Returns Next when CheckForm passes and Go otherwise. Because CheckForm writes to
        /// Configuration, each call here also refreshes the shared settings.
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            if (CheckForm())
            {
                return eWizardAction.Next;
            }
            else
            {
                return eWizardAction.Go;
            }
        }

        protected override void HideForm(object sender, WizardFormArgs args)
        {
            SetValues();
        }

        /// <summary>
        /// Each control that affects validity also notifies the wizard through _UpdateFormState, in
        /// addition to the designer handlers, so the wizard can re-check the page after any change.
        /// </summary>
        protected override void InitializeCallback()
        {
            radioButton1.CheckedChanged += _UpdateFormState.Invoke;
            radioButton2.CheckedChanged += _UpdateFormState.Invoke;
            radioButtonSecure.CheckedChanged += _UpdateFormState.Invoke;
            radioButtonPro.CheckedChanged += _UpdateFormState.Invoke;
            textBoxAddrs.TextChanged += _UpdateFormState.Invoke;
            textBoxFrom.TextChanged += _UpdateFormState.Invoke;
            textBoxTo.TextChanged += _UpdateFormState.Invoke;
        }

        /// <summary>
        /// textBoxFrom lies inside panelIpRange, so its visibility tells which address mode is
        /// active and which box should get focus.
        /// </summary>
        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            if (textBoxFrom.Visible)
            {
                textBoxFrom.Focus();
            }
            else
            {
                textBoxAddrs.Focus();
            }
            SetValues();
        }

        private void SetValues()
        {
            if (CheckForm())
            {
                Configuration.SetValue(Configuration.SKENV_RPCEXEC_URL_LABEL, "http://" + Configuration.ServerAddress + ":" + Configuration.Port + "/" + GetAgentType() + ".msi");
            }
        }

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base class release the
        /// control.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }
    }
}
