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
    /// Informational page with no input; it always moves on.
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

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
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
