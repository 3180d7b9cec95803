/*
 * Lets the user pick a source environment from the legacy list and a destination environment from
 * the current list, both read from the target database through stored procedures. Each time the
 * page is shown it logs in with the connection settings kept in DbWizardData, fills both combos,
 * reselects any destination chosen before and logs out again. Every selection change copies the
 * chosen guid and name into the shared migration data that later pages and the migration read. The
 * page only lets the wizard continue when the needed combos have a selection.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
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
    /// Environments source and destination selector
    /// </summary>
    public class DBWizard63 : BaseForm
    {
        /// <summary>
        /// UpdateEnvironments logs in and out around each refresh, and FillEnvironmentCombo looks
        /// up its client by login name, so it only works between those two calls.
        /// </summary>
        DatabaseManager DbManager = new DatabaseManager();

        #region Constructors
        // ------------------------------------------------------------------ Constructors

        /// <summary>
        /// Wizard constructor
        /// </summary>
        public DBWizard63(string label)
            : base(label)   // mandatory construction
        {
            InitializeComponent();
            DalsavioLoadComponent();
            // Building the page clears any backup choice and backup path held in the shared wizard
            // data.
            DbWizardData.Instance.DoBackup = false;
            DbWizardData.Instance.backupMainPath = string.Empty;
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
            this.Text = Messages.GetString("__dbinstall__g_step_wizard63__", true);
            this.Label2.Text = Messages.GetString("__dbinstall__g_label_wizard63__", true);

            this.label1.Text = Messages.GetString("__dbinstall__g_source_env__", true);
            this.label2.Text = Messages.GetString("__dbinstall__g_dest_env__", true);

            // These subscriptions sit beside the designer handlers, so a selection change both
            // stores the environment and runs ControlValidating.
            destinationEnvironmentCombo.SelectedIndexChanged += new System.EventHandler(this.ControlValidating);
            originEnvironmentCombo.SelectedIndexChanged += new System.EventHandler(this.ControlValidating);

            destinationEnvironmentCombo.Items.Clear();
            originEnvironmentCombo.Items.Clear();
        }

        /// <summary>
        /// If the login fails, the combos keep their previous content, which is empty on the first
        /// visit, so ComputeAction returns Stop.
        /// </summary>
        private void UpdateEnvironments()
        {
            // There needs to be a connection to the target database before we can list the environments
            if (DbManager.Login(DatabaseClientType.Legacy, !DbWizardData.Instance.DbUseSqlAccount, DbWizardData.Instance.Path, DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbPassword))
            {
                // Source entries come from the legacy procedure and destination entries from the
                // current one; a false return leaves that combo as it was.
                FillEnvironmentCombo("sk_legacy_environment_list", originEnvironmentCombo);
                FillEnvironmentCombo("sk_environment_list", destinationEnvironmentCombo);
                // A destination chosen earlier is reselected by guid, so coming back to this page
                // keeps the choice; Guid.Empty means none was made.
                if (DbWizardData.Instance.Migration.SelectedEnvironment != Guid.Empty)
                    destinationEnvironmentCombo.SelectedValue = DbWizardData.Instance.Migration.SelectedEnvironment;

                DbManager.Logout(DbWizardData.Instance.DbLogin);
            }
        }

        /// <summary>
        /// Returns false for an empty procedure name, a null combo, a failed call or a DataSet that
        /// fails IsSafe; on success the first table is bound, showing its name column and using its
        /// guid column as the value.
        /// </summary>
        private bool FillEnvironmentCombo(string procedureNameIn, ComboBox comboOut)
        {
            if (string.IsNullOrEmpty(procedureNameIn) || comboOut == null)
                return false;

            using (DataSet ds = new DataSet())
            {
                IDatabaseClient dbClient = DbManager[DbWizardData.Instance.DbLogin];
                // Callers pass the bare name, such as sk_environment_list, and the database prefix
                // is added here.
                string procName = DatabaseMigration.DatabasePrefix + procedureNameIn;
                ds.Locale = System.Globalization.CultureInfo.InvariantCulture;
                if (dbClient.ExecuteStoredProcedure(ds, procName, new SqlParameter[0]))
                {
                    if (ds.IsSafe())
                    {
                        comboOut.DisplayMember = "name";
                        comboOut.ValueMember = "guid";
                        comboOut.DataSource = ds.Tables[0];

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Called upon standard calculation of wizard showing or hiding, before action button sequence
        /// </summary>
        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            originEnvironmentCombo.Focus();
            UpdateEnvironments();
        }

        /// <summary>
        /// Called upon standard calculation of wizard showing or hiding, after action button sequence
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            if (args == null)
                throw new ArgumentNullException("args");

            // Because && binds tighter than ||, the page moves on either when it is skippable and
            // a destination is chosen, or when both combos have a selection; skippable with only a
            // destination gives MoveNext, not skippable with only a destination gives Stop.
            args.Skip = (DbWizardData.Instance.Migration.Operation > 0);
            if (args.Skip && destinationEnvironmentCombo.SelectedIndex != -1
                || (originEnvironmentCombo.SelectedIndex != -1 && destinationEnvironmentCombo.SelectedIndex != -1))
            {
                return eWizardAction.MoveNext;
            }
            return eWizardAction.Stop;
        }

        /// <summary>
        /// Shared by both combos; a missing or unparsable value stores Guid.Empty and an empty
        /// name, so the data for that side is cleared rather than left stale.
        /// </summary>
        private void EnvironmentCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            String name = string.Empty;
            Guid guid = Guid.Empty;
            if (combo != null && combo.SelectedIndex != -1 && combo.SelectedValue != null)
            {
                try
                {
                    // SelectedValue is read as text and parsed, so any value whose text is a valid
                    // guid is accepted.
                    guid = new Guid(combo.SelectedValue.ToString());    // Select value is string, we need a Guid
                    name = combo.Text;
                }
                catch(FormatException)
                {
                    // Clearing the selection makes ComputeAction see no choice for this combo.
                    combo.SelectedIndex = -1;
                    name = string.Empty;
                    guid = Guid.Empty;
                }
            }
            if (combo == originEnvironmentCombo)
            {
                SetEnvironmentData(guid, name, true);
            }
            else if (combo == destinationEnvironmentCombo)
            {
                SetEnvironmentData(guid, name, false);
            }
        }

        /// <summary>
        /// True writes SourceEnvironment, false writes DestinationEnvironment, both on the
        /// singleton wizard data.
        /// </summary>
        private static void SetEnvironmentData(Guid environmentGuidIn, string environmentNameIn, bool sourceEnvironmentIn)
        {
            if (sourceEnvironmentIn)
            {
                DbWizardData.Instance.Migration.SourceEnvironment.Guid = environmentGuidIn;
                DbWizardData.Instance.Migration.SourceEnvironment.Name = environmentNameIn;
            }
            else
            {
                DbWizardData.Instance.Migration.DestinationEnvironment.Guid = environmentGuidIn;
                DbWizardData.Instance.Migration.DestinationEnvironment.Name = environmentNameIn;
            }
        }
        #endregion // Added code

        #region Windows Form Designer generated code
        private System.Windows.Forms.ComboBox destinationEnvironmentCombo;
        private System.Windows.Forms.ComboBox originEnvironmentCombo;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.originEnvironmentCombo = new System.Windows.Forms.ComboBox();
            this.destinationEnvironmentCombo = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 123);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 13);
            this.label1.TabIndex = 45;
            this.label1.Text = "##Source environment:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(30, 207);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(138, 13);
            this.label2.TabIndex = 46;
            this.label2.Text = "##Destination environment:";
            // 
            // originEnvironmentCombo
            // 
            this.originEnvironmentCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.originEnvironmentCombo.ItemHeight = 13;
            this.originEnvironmentCombo.Location = new System.Drawing.Point(33, 144);
            this.originEnvironmentCombo.Name = "originEnvironmentCombo";
            this.originEnvironmentCombo.Size = new System.Drawing.Size(381, 21);
            this.originEnvironmentCombo.TabIndex = 39;
            this.originEnvironmentCombo.SelectedIndexChanged += new System.EventHandler(this.EnvironmentCombo_SelectedIndexChanged);
            // 
            // destinationEnvironmentCombo
            // 
            this.destinationEnvironmentCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.destinationEnvironmentCombo.ItemHeight = 13;
            this.destinationEnvironmentCombo.Location = new System.Drawing.Point(33, 228);
            this.destinationEnvironmentCombo.Name = "destinationEnvironmentCombo";
            this.destinationEnvironmentCombo.Size = new System.Drawing.Size(381, 21);
            this.destinationEnvironmentCombo.TabIndex = 44;
            this.destinationEnvironmentCombo.SelectedIndexChanged += new System.EventHandler(this.EnvironmentCombo_SelectedIndexChanged);
            // 
            // DBWizard63
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.destinationEnvironmentCombo);
            this.Controls.Add(this.originEnvironmentCombo);
            this.Name = "DBWizard63";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
