/*
 * Builds a server object for the caller from one of three sources: an Active Directory entry found
 * through AdSearchForm, a typed IPv4 address, or a host name resolved through DNS. The radio
 * buttons choose the source, and each validator sets the shared _Server field, which
 * UpdateResultLabels uses to fill the result labels and to enable OK. Any edit to the inputs or
 * any change of radio button sets _Server and _AdObject back to null, so OK must again wait for a
 * new validation. FillServerFieldsByAutoInstall drives the same controls from a configuration
 * object, and buttonOK_Click gives the final check before the dialog returns OK.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using DalsaVio.VelraBex.Directory.Forms;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Types.ServersObjects;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.VelraBexServersManager
{
    public partial class ExternalServerAddEditor : DalsaVio._Controls.SkyForm
    {
        /// <summary>
        /// Directory entry picked in the search dialog and read by ValidateServerFromAD; the text,
        /// IP and radio handlers reset it to null.
        /// </summary>
        DirectoryObject _AdObject = null;

        /// <summary>
        /// Result the caller reads after the dialog closes; it is null while nothing has been
        /// validated.
        /// </summary>
        public SKServerObject Server => _Server;

        /// <summary>
        /// The initial instance does not survive construction: checking radioButtonAD in
        /// DalsavioLoadComponent fires radioButtonADExternal_CheckedChanged, which sets this to
        /// null.
        /// </summary>
        SKServerObject _Server = new SKServerObject();

        public ExternalServerAddEditor()
        {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        /// <summary>
        /// A null configuration changes nothing. Each branch sets the radio buttons first and the
        /// text afterwards, because the CheckedChanged handlers call ClearTextBoxes and would wipe
        /// any value written earlier.
        /// </summary>
        public void FillServerFieldsByAutoInstall(Plugins.x_EnvironmentWizard.AutoInstall.FormEnvironmentConfConfigClass FormEnvironmentConfConfig)
        {
            if (FormEnvironmentConfConfig == null)
            {
                return;
            }

            switch (FormEnvironmentConfConfig.ServerType)
            {
                case Plugins.x_EnvironmentWizard.AutoInstall.EServerType.ActiveDirectoryName:
                    // When there is no directory connection the AD request is ignored and the
                    // dialog keeps its current state. Only the result text box is filled here;
                    // _AdObject stays null, so a later validation through the AD path still fails.
                    if (groupBoxAd.Enabled)
                    {
                        this.radioButtonAD.Checked = true;
                        this.radioButtonExternal.Checked = false;
                        this.radioButtonIP.Checked = false;
                        this.radioButtonHostName.Checked = false;
                        this.textboxAdResult.Text = FormEnvironmentConfConfig.ServerLocation;
                    }
                    return;

                case Plugins.x_EnvironmentWizard.AutoInstall.EServerType.SpecificIP:
                    this.radioButtonAD.Checked = false;
                    this.radioButtonExternal.Checked = true;
                    this.radioButtonIP.Checked = true;
                    this.radioButtonHostName.Checked = false;

                    // Fill IP
                    string[] ip = FormEnvironmentConfConfig.ServerLocation.Split('.');
                    if (ip.Length != 4)
                    {
                        return;
                    }

                    this.textBoxIP1.Text = ip[0];
                    this.textBoxIP2.Text = ip[1];
                    this.textBoxIP3.Text = ip[2];
                    this.textBoxIP4.Text = ip[3];
                    // Runs after the four boxes are filled, because each box's TextChanged handler
                    // sets _Server back to null.
                    this.buttonRefresh_Click(null, null);
                    break;

                case Plugins.x_EnvironmentWizard.AutoInstall.EServerType.SpecificHostname:
                    this.radioButtonAD.Checked = false;
                    this.radioButtonExternal.Checked = true;
                    this.radioButtonHostName.Checked = true;
                    // Writing the text invalidates _Server through textboxServer_TextChanged, and
                    // the validation on the next line rebuilds it.
                    this.textboxServer.Text = FormEnvironmentConfConfig.ServerLocation;
                    this.buttonRefresh_Click(null, null);
                    break;
            }
        }

        private void DalsavioLoadComponent()
        {
            buttonOK.Text = Messages.GetString("__g_button_ok__", true);
            ButtonCancel.Text = Messages.GetString("__g_button_cancel__", true);
            radioButtonIP.Text = Messages.GetString("ip address:", true);
            radioButtonHostName.Text = Messages.GetString("__g_server_name__", true);
            radioButtonAD.Text = Messages.GetString("__g_rbutton_ad__", true);
            radioButtonExternal.Text = Messages.GetString("__g_velrabex_servers__", true);
            groupBoxAd.Text = Messages.GetString("__g_rbutton_ad__", true);
            groupBoxExternal.Text = Messages.GetString("__g_velrabex_servers__", true);
            labelDescription.Text = Messages.GetString("__server_add_desc__", true);
            buttonRefresh.Text = Messages.GetString("__g_validate__", true);
            labelNameKey.Text = Messages.GetString("__g_server_name__", true);
            labelIPKey.Text = Messages.GetString("ip address:", true);
            buttonSearch.Text = Messages.GetString("__g_button_enroll_directorysearch", true);
            Text = Messages.GetString("__server_add_title__", true);
            adConnectionWarning.Text = string.Empty;
            labelError.Text = string.Empty;

            // Checking AD fires radioButtonADExternal_CheckedChanged. Checking IP while host name
            // is already unchecked fires no handler, since only radioButtonHostName is wired, so
            // the next line disables the server-name box by hand.
            this.radioButtonAD.Checked = true;
            this.radioButtonIP.Checked = true;
            this.textboxServer.Enabled = false;

            // May switch the dialog to the external servers group when no directory connection
            // exists, which decides where focus goes below.
            CheckActiveDirectoryConnection();

            // Enabled reads false while the parent group box is disabled, so this picks whichever
            // input group is active.
            if (this.textBoxIP1.Enabled)
            {
                this.textBoxIP1.Focus();
                return;
            }

            this.textboxServer.Focus();
        }

        /// <summary>
        /// The only place that ties the OK button to _Server: it is enabled just while a validated
        /// object exists.
        /// </summary>
        private void UpdateResultLabels()
        {
            if (_Server != null)
            {
                labelNameValue.Text = _Server.Name;
                labelIPValue.Text = _Server.ConsoleIPSync;
                this.buttonOK.Enabled = true;
            }
            else
            {
                labelNameValue.Text = Messages.GetString("not set", true);
                labelIPValue.Text = Messages.GetString("not set", true);
                this.buttonOK.Enabled = false;
            }
        }

        /// <summary>
        /// Leaves the radio buttons and _Server as they are; callers reset _Server and the labels
        /// themselves.
        /// </summary>
        private void ClearTextBoxes()
        {
            buttonOK.Enabled = false;
            labelError.Text = string.Empty;
            textboxAdResult.Clear();
            textBoxIP1.Clear();
            textBoxIP2.Clear();
            textBoxIP3.Clear();
            textBoxIP4.Clear();
            textboxServer.Clear();
        }

        private bool ValidateServerFromIP()
        {
            _Server = null;
            labelError.Text = string.Empty;

            // Prepare IP address from textbox content
            string sIPAddr = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", textBoxIP1.Text, textBoxIP2.Text, textBoxIP3.Text, textBoxIP4.Text);

            // Check before sending; use the DalsaVio function
            if (NetworkUtils.IsValidIp(sIPAddr) && sIPAddr != "0.0.0.0" && sIPAddr != "255.255.255.255")
            {
                // Lookup for the host from the IP
                try
                {
                    // Reverse lookup supplies the server name; the typed address is stored as the
                    // console IP either way.
                    IPHostEntry hostEntry = Dns.GetHostEntry(sIPAddr);

                    _Server = new SKServerObject()
                    {
                        Guid = Guid.NewGuid(),
                        Name = hostEntry.HostName,
                        ConsoleIPSync = sIPAddr,
                        AgentIPSync = string.Empty,
                        GpoGuid = Guid.Empty
                    };
                }
                catch (SocketException)
                {
                    // A failed reverse lookup still counts as success: the IP itself becomes the
                    // name, and the message only warns.
                    labelError.Text = Messages.GetString("__g_add_server_cannot_get_host_entry_from_ip__", true);

                    _Server = new SKServerObject()
                    {
                        Guid = Guid.NewGuid(),
                        Name = sIPAddr,
                        ConsoleIPSync = sIPAddr,
                        AgentIPSync = string.Empty,
                        GpoGuid = Guid.Empty
                    };
                }
            }
            else
            {
                // Invalid IP
                labelError.Text = Messages.GetString("invalid ip address", true);
            }

            return _Server != null;
        }

        /// <summary>
        /// An empty box returns false without any message. The name stored is the typed text, not a
        /// DNS form of it.
        /// </summary>
        private bool ValidateServerFromHostName()
        {
            _Server = null;
            labelError.Text = string.Empty;

            if (!string.IsNullOrEmpty(textboxServer.Text))
            {
                // Lookup for the host name
                try
                {
                    IPAddress[] addresses = Dns.GetHostAddresses(textboxServer.Text);
                    if (addresses.Length > 0)
                    {
                        IPAddress ip = null;
                        // Takes the first IPv4 address whose reverse lookup also succeeds; IPv6
                        // addresses are skipped, and a failed reverse lookup moves on to the next
                        // candidate.
                        foreach (IPAddress addr in addresses)
                        {
                            if (addr.AddressFamily == AddressFamily.InterNetwork)
                            {
                                try
                                {
                                    // After resolving the address, check it's valid so that the agent can connect to the console
                                    IPHostEntry hostEntry = Dns.GetHostEntry(addr);
                                    ip = addr;
                                    break;
                                }
                                catch (SocketException)
                                {
                                    // Just try with next IP found
                                }
                            }
                        }

                        // No IPv4 address with a working reverse lookup means no server object and
                        // an error message. An empty address array gives neither an object nor a
                        // message.
                        if (ip != null)
                        {
                            _Server = new SKServerObject()
                            {
                                Guid = Guid.NewGuid(),
                                ConsoleIPSync = ip.ToString(),
                                AgentIPSync = string.Empty,
                                Name = textboxServer.Text,
                                GpoGuid = Guid.Empty
                            };
                        }
                        else
                        {
                            labelError.Text = Messages.GetString("__g_add_server_cannot_get_host_entry_from_hostname__", true);
                        }
                    }
                }
                catch (SocketException)
                {
                    labelError.Text = Messages.GetString("__g_add_server_cannot_get_host_entry_from_hostname__", true);
                }
            }

            return _Server != null;
        }

        /// <summary>
        /// Returns false at once when no directory entry has been picked. Otherwise it shows the
        /// entry as DOMAIN\Name and uses its name for the server.
        /// </summary>
        private bool ValidateServerFromAD()
        {
            _Server = null;
            labelError.Text = string.Empty;

            if (_AdObject != null)
            {
                this.textboxAdResult.Text = _AdObject.DomainShortName + @"\" + _AdObject.Name;

                try
                {
                    // Resolve server name to IP
                    IPAddress[] addresses;
                    string ip = string.Empty;

                    // Resolves by the short name first and falls back to the DNS host name. A
                    // failure of the fallback reaches the outer catch and shows the AD error.
                    try
                    {
                        addresses = Dns.GetHostAddresses(_AdObject.Name);
                    }
                    catch (SocketException)
                    {
                        addresses = Dns.GetHostAddresses(_AdObject.DnsHostName);
                    }

                    // The first IPv4 address wins. If there is none, ip stays empty and the method
                    // returns false with no message.
                    foreach (IPAddress addr in addresses)
                    {
                        if (addr.AddressFamily == AddressFamily.InterNetwork)
                        {
                            // We've got it!
                            ip = addr.ToString();
                            break;
                        }
                    }
                    if (!string.IsNullOrEmpty(ip))
                    {
                        // Unlike the IP and host name paths, the GUID comes from the directory
                        // entry instead of a new one.
                        _Server = new SKServerObject()
                        {
                            Guid = _AdObject.Guid,
                            ConsoleIPSync = ip,
                            AgentIPSync = string.Empty,
                            Name = this.textboxAdResult.Text,
                            GpoGuid = Guid.Empty
                        };
                    }
                }
                catch (SocketException)
                {
                    labelError.Text = Messages.GetString("__g_add_server_cannot_get_host_entry_from_adname__", true);
                }
            }

            return _Server != null;
        }

        /// <summary>
        /// When _Server is already set, returning leaves the button's designer DialogResult of OK
        /// in place and the dialog closes. Otherwise the result is set to None so the dialog stays
        /// open unless the chosen validator succeeds.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (_Server != null)
            {
                return;
            }

            this.DialogResult = DialogResult.None;

            // depending on selected radio button, build server object
            if (radioButtonAD.Checked)
            {
                // Search in active directory
                if (ValidateServerFromAD())
                {
                    this.DialogResult = DialogResult.OK;
                }

                return;
            }

            if (radioButtonExternal.Checked)
            {
                // Specified by console server name or ip address
                if (radioButtonIP.Checked)
                {
                    // From IP address
                    if (ValidateServerFromIP())
                    {
                        this.DialogResult = DialogResult.OK;
                    }

                    return;
                }

                if (radioButtonHostName.Checked)
                {
                    if (ValidateServerFromHostName())
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                }
            }
        }

        /// <summary>
        /// Every keystroke invalidates the current result and disables OK.
        /// </summary>
        private void textBoxIP_TextChanged(object sender, EventArgs e)
        {
            TextBox senderBox = sender as TextBox;

            _Server = null;
            _AdObject = null;
            this.UpdateResultLabels();

            // validate content
            if (senderBox.Text.Length > 0)
            {
                // Only the last character is checked; a non-digit there is cut off, and setting
                // Text fires this handler again with the shorter value. For example "19a" becomes
                // "19".
                if (senderBox.Text[senderBox.Text.Length - 1] < '0' || senderBox.Text[senderBox.Text.Length - 1] > '9')
                {
                    senderBox.Text = senderBox.Text.Substring(0, senderBox.Text.Length - 1);
                }
            }

            // On text box validated, move to next one
            if (senderBox.Text.Length == 3
                && (senderBox == textBoxIP1 || senderBox == textBoxIP2 || senderBox == textBoxIP3))
            {
                this.SelectNextControl(senderBox, true, true, true, false);
            }
        }

        /// <summary>
        /// Wired only to radioButtonHostName, but it still runs on each switch between IP and host
        /// name, because that button's state changes both ways.
        /// </summary>
        private void radioButtonHostNameIP_CheckedChanged(object sender, EventArgs e)
        {
            _Server = null;
            _AdObject = null;
            this.UpdateResultLabels();
            // clear texboxes
            this.ClearTextBoxes();

            this.panelIP.Enabled = radioButtonIP.Checked;
            this.textboxServer.Enabled = radioButtonHostName.Checked;

            if (this.radioButtonHostName.Checked)
            {
                this.textboxServer.Focus();
            }
            else
            {
                this.textBoxIP1.Focus();
            }
        }

        /// <summary>
        /// Wired only to radioButtonAD. It enables the group that matches the selection and clears
        /// every input, so a value typed under one source never carries over to another.
        /// </summary>
        private void radioButtonADExternal_CheckedChanged(object sender, EventArgs e)
        {
            _Server = null;
            _AdObject = null;
            this.UpdateResultLabels();
            //clear texboxes
            this.ClearTextBoxes();

            this.groupBoxAd.Enabled = radioButtonAD.Checked;
            this.groupBoxExternal.Enabled = radioButtonExternal.Checked;

            if (this.textBoxIP1.Enabled)
            {
                this.textBoxIP1.Focus();
            }
            else
            {
                this.textboxServer.Focus();
            }
        }

        /// <summary>
        /// Called at load and before each search. It moves the dialog to the external group when
        /// Core reports no directory connection. In the connected case it only unchecks
        /// radioButtonExternal and does not check AD itself.
        /// </summary>
        private bool CheckActiveDirectoryConnection()
        {
            if (Core.Instance.DirectoryConnection != null)
            {
                adConnectionWarning.Text = string.Empty;
                radioButtonAD.Enabled = true;
                groupBoxAd.Enabled = true;
                radioButtonExternal.Checked = false;
                groupBoxExternal.Enabled = false;
                return true;
            }

            adConnectionWarning.Text = Messages.GetString("__directory_warn_no_connection__", true);
            radioButtonAD.Enabled = false;
            groupBoxAd.Enabled = false;
            radioButtonExternal.Checked = true;
            groupBoxExternal.Enabled = true;

            return false;
        }

        /// <summary>
        /// Validation runs even when the search is cancelled, so the earlier _AdObject, or null,
        /// decides the result.
        /// </summary>
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            if (CheckActiveDirectoryConnection())
            {
                using (AdSearchForm searchForm = new AdSearchForm())
                {
                    if (searchForm.ShowDialog(this) == DialogResult.OK)
                    {
                        _AdObject = searchForm.SearchResult;
                    }
                }
                ValidateServerFromAD();
                UpdateResultLabels();
            }
        }

        /// <summary>
        /// Runs the validator that matches the current radio state and then refreshes the labels
        /// and the OK button. FillServerFieldsByAutoInstall also calls it, with null sender and
        /// arguments.
        /// </summary>
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            if (radioButtonAD.Checked)
            {
                ValidateServerFromAD();
            }
            else if (radioButtonExternal.Checked)
            {
                if (radioButtonIP.Checked)
                {
                    ValidateServerFromIP();
                }
                else if (radioButtonHostName.Checked)
                {
                    ValidateServerFromHostName();
                }
            }

            UpdateResultLabels();
        }

        /// <summary>
        /// Editing the name only invalidates the result; a new lookup waits for Validate or OK.
        /// </summary>
        private void textboxServer_TextChanged(object sender, EventArgs e)
        {
            _Server = null;
            _AdObject = null;
            this.UpdateResultLabels();
        }
    }
}
