/*
 * Shows a dialog whose property grid is bound to a ReconnectProperty instance, with localized
 * button texts and a header and message chosen by whether a console update is pending; the
 * designer gives Connect a DialogResult of OK and Cancel a DialogResult of Cancel.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Resources;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Console
{
    public partial class OptionsLoginForm : SkyForm
    {
        /// <summary>
        /// Created once in the constructor; the same instance is handed to the grid and returned by
        /// ReconnectProperty.
        /// </summary>
        ReconnectProperty _ReconnectProperty;

        public ReconnectProperty ReconnectProperty
        {
            get
            {
                return _ReconnectProperty;
            }
        }

        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);
            buttonExConnect.Text = Messages.GetString("__g_button_connect__", true);
            buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);
            // The form is also the console's login form: the update texts only when the console must be updated.
            bool update = Core.Instance.InstallUpdate != eUpdateResult.noUpdate;
            // With no update pending the label is emptied, but its fill-docked panel still takes
            // the space above the options grid.
            label1.Text = update ? Messages.GetString("__g_old_console_need_update__", true) : string.Empty;
            groupBoxMain.Label = Messages.GetString(update ? "update console information" : "__g_groupbox_login2__", true);
        }

        public OptionsLoginForm()
        {
            InitializeComponent();
            _ReconnectProperty = new ReconnectProperty();
            Visible = false;
        }

        private void OptionsLoginForm_Load(object sender, EventArgs e)
        {
            // Binding happens at Load rather than in the constructor, so the grid receives the
            // instance after InitializeComponent and the field assignment have both run.
            propertyGridView1.Object = _ReconnectProperty;
        }
    }
}
