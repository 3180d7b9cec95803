/*
 * A modal OK/Cancel panel that edits a ProxyConfiguration in place. The public constructor copies
 * the object's fields into the controls and syncs the enabled state of the field panel. Pressing
 * OK writes every field back into that same instance and returns DialogResult.OK.
 */
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using System;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
    public partial class ProxyConfigurationEditor : DalsaVio.VelraBex._Types.BasePanelOkCancel
    {
        /// <summary>
        /// The instance being edited; OK mutates it directly instead of producing a copy.
        /// </summary>
        ProxyConfiguration _tag = null;

        private ProxyConfigurationEditor()
        {
            // Must run before DalsavioLoadComponent, which sets text on the controls created here.
            InitializeComponent();
            DalsavioLoadComponent();

            _tag = new ProxyConfiguration();
        }

        public ProxyConfigurationEditor(ProxyConfiguration info)
            : this()
        {
            // This check runs after this() has already built the controls.
            if (info == null) throw new ArgumentNullException("info");

            _tag = info;
            radioButtonEnabled.Checked = (_tag.State == EProxyState.Enabled);
            radioButtonDisabled.Checked = !radioButtonEnabled.Checked;
            textBoxProxy.Text = _tag.ProxyAddress;
            textBoxUserName.Text = _tag.UserName;
            textBoxPassword.Text = _tag.Password.PasswordString;
            textBoxPort.Text = _tag.ProxyPort.ToString(System.Globalization.CultureInfo.CurrentCulture);

            // Called directly because assigning a radio the Checked value it already has raises no
            // CheckedChanged, so panel1 would otherwise not match a Disabled state.
            radioButtonDisabled_CheckedChanged(null, null);
        }

        private void DalsavioLoadComponent()
        {
            Image = Shared.generic_action_settings;
            GroupBoxLabel = Messages.GetString("__g_desc_proxyeditor__", true);
            radioButtonDisabled.Text = Messages.GetString("__g_rbutton_noproxy__", true);
            radioButtonEnabled.Text = Messages.GetString("__g_rbutton_manualconfiguration__", true);
            labelProxy.Text = Messages.GetString("__g_label_proxy__", true);
            labelPort.Text = Messages.GetString("__g_column_port__", true);
            labelUserName.Text = Messages.GetString("__g_label_login__", true);
            labelPassword.Text = Messages.GetString("__g_label_password__", true);
        }

        /// <summary>
        /// Both radio buttons share this handler.
        /// </summary>
        private void radioButtonDisabled_CheckedChanged(object sender, EventArgs e)
        {
            panel1.Enabled = radioButtonEnabled.Checked;
        }

        protected override void buttonExOk_Click(object sender, EventArgs e)
        {
            _tag.ProxyAddress = textBoxProxy.Text;
            try
            {
                // When the text is not a number, for example empty, the FormatException is
                // swallowed and the previous ProxyPort is kept.
                _tag.ProxyPort = ushort.Parse(textBoxPort.Text, System.Globalization.CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
            }
            // The address, user and password are saved even when "No proxy" is chosen.
            _tag.UserName = textBoxUserName.Text;
            _tag.Password.PasswordString = textBoxPassword.Text;
            _tag.State = radioButtonEnabled.Checked ? EProxyState.Enabled : EProxyState.Disabled;

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
