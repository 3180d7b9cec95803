using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;
using System.Data.SqlClient;
using System.Security.Cryptography;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

using DalsaVio.Utils.Tools;
using DalsaVio.VelraBex.DBInstaller.Properties;
using DalsaVio.Extensions;
using DalsaVio.VelraBex.Types.Parameters;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Migration;

using DalsaVio.VelraBex.Xslt.Migration;

namespace DalsaVio.VelraBex.DBInstaller
{
    /// <summary>
    /// First page of the uninstallation: the databases to remove are chosen here, as the install
    /// pages choose those to create; it always moves on.
    /// </summary>
    public class DBWizard11 : BaseForm
    {
        #region Constructors
        // ------------------------------------------------------------------ Constructors

        /// <summary>
        /// Wizard constructor
        /// </summary>
        public DBWizard11(string label)
            : base(label)   // mandatory construction
        {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        /// <summary>
        /// Cleanup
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

        #region Added code

        private void DalsavioLoadComponent()
        {
            // Shares its title key with the other informational page; only the body text differs.
            this.Text = Messages.GetString("__dbinstall__g_desc_wizard1__", true);
            this.Label2.Text = Messages.GetString("__dbinstall__g_label_wizard11_info__", true);
            this.checkBoxMain.Text = Messages.GetString("Uninstall Main Database", true);
            this.checkBoxAlert.Text = Messages.GetString("Uninstall Alert Database", true);
            this.checkBoxKey.Text = Messages.GetString("Uninstall encryption key database", true);
        }

        /// <summary>
        /// Stored on every Next, as the install pages do, so the following pages see the choice.
        /// </summary>
        protected override void HideForm(object sender, WizardFormArgs args)
        {
            if (args.IsNextButton)
            {
                DbWizardData.Instance.DoConfiguration = this.checkBoxMain.Checked;
                DbWizardData.Instance.DoAlert = this.checkBoxAlert.Checked;
                DbWizardData.Instance.DoDbKey = this.checkBoxKey.Checked;
            }
        }

        /// <summary>
        /// Called upon standard calculation of wizard showing or hiding, after action button sequence
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            return eWizardAction.MoveNext;
        }
        #endregion // Added code

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private CheckBox checkBoxMain;
        private CheckBox checkBoxAlert;
        private CheckBox checkBoxKey;

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxMain = new CheckBox();
            this.checkBoxAlert = new CheckBox();
            this.checkBoxKey = new CheckBox();
            this.SuspendLayout();
            CheckBox[] boxes = { this.checkBoxMain, this.checkBoxAlert, this.checkBoxKey };
            string[] names = { "checkBoxMain", "checkBoxAlert", "checkBoxKey" };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Checked = true;
                boxes[i].Location = new System.Drawing.Point(0x2a, 0x76 + i * 0x1c);
                boxes[i].Name = names[i];
                boxes[i].Size = new System.Drawing.Size(0x1b0, 0x1c);
                boxes[i].TabIndex = 0x17 + i;
                this.Controls.Add(boxes[i]);
            }
            // 
            // DBWizard11
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Name = "DBWizard11";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
