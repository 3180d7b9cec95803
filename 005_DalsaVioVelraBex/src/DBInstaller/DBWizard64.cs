/*
 * Shows a read-only summary before migration: the source and destination environment names from
 * the shared wizard data and a list of the policy categories to be migrated. The text is rebuilt
 * each time the page is shown, and showing it sets the verified flag that the constructor resets.
 * The page never blocks Next and is flagged skippable whenever the migration operation is above
 * zero.
 */
using System;
using System.Collections.Generic;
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
    /// Migrate Policies
    /// </summary>
    public class DBWizard64 : BaseForm
    {
        /// <summary>
        /// The values are localization keys; ShowForm resolves each one and prints it on its own
        /// line, so the keys themselves are never displayed.
        /// </summary>
        Dictionary<MigratedPolicies, string> _policyMask =

            new Dictionary<MigratedPolicies, string>()
            {
               { MigratedPolicies.ActionPolicyMigration,    "__g_gpo_enum_AgentConfiguration__"},
               { MigratedPolicies.AgentPolicyMigration,     "__g_gpo_enum_Action__"},
               { MigratedPolicies.CipherPolicyMigration,    "__g_gpo_enum_Cipher__"},
               { MigratedPolicies.ScriptPolicyMigration,    "__g_gpo_enum_Script__"},
               { MigratedPolicies.SecurityPolicyMigration,  "__g_gpo_enum_SecurityPolicy__"},
               { MigratedPolicies.ServerPolicyMigration,    "__g_gpo_enum_ServerConfiguration__"},
               { MigratedPolicies.TestPolicyMigration,      "__g_gpo_enum_Test__" }
            };

        #region Constructors

        // ------------------------------------------------------------------ Constructors
        /// <summary>
        /// Wizard constructor
        /// </summary>
        public DBWizard64(string label)
            : base(label)   // mandatory construction
        {
            InitializeComponent();
            DalsavioLoadComponent();
            // Reset here so the flag only becomes true once ShowForm has run for this page.
            DbWizardData.Instance.verified = false;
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
            this.Text = Messages.GetString("__dbinstall__g_step_wizard64__", true);
            this.Label2.Text = Messages.GetString("__dbinstall__g_label_wizard64__", true);

            this.envInformationLabel.Text = Messages.GetString("__dbinstall__g_env_overview__", true);
            // Both heading labels get the shared medium bold font so they stand apart from the
            // data labels under them.
            envInformationLabel.Font = DalsaVio._Controls.Drawing.Fonts.MediumBold;

            this.migratedPoliciesLabel.Text = Messages.GetString("__dbinstall__g_policy_overview__", true);
            migratedPoliciesLabel.Font = DalsaVio._Controls.Drawing.Fonts.MediumBold;
        }

        /// <summary>
        /// Called upon standard calculation of wizard showing or hiding, before action button sequence
        /// </summary>
        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            // Cleared first because the text is built by appending, and the page can be shown
            // again after Back.
            MigratedPoliciesInfo.Text = string.Empty;
            foreach (KeyValuePair<MigratedPolicies, string> kvp in _policyMask)
            {
                // Each entry adds one line ending in CR LF; with the seven entries the label shows
                // seven lines.
                MigratedPoliciesInfo.Text += Messages.GetString(kvp.Value, true) + "\r\n";
            }
            // The format string gets the source name as its first argument and the destination
            // name as its second.
            EnvInfoLabel.Text = Messages.FormatString("__dbinstall__g_env_overview_label__", 
                new object[] 
                {
                    DbWizardData.Instance.Migration.SourceEnvironment.Name,
                    DbWizardData.Instance.Migration.DestinationEnvironment.Name
                });
            EnvInfoLabel.Focus();
            DbWizardData.Instance.verified = true;
        }

        /// <summary>
        /// Called upon standard calculation of wizard showing or hiding, after action button sequence
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            if (args == null)
                throw new ArgumentNullException("args");

            // Skip only flags the page for the wizard; the return is MoveNext in every case.
            args.Skip = DbWizardData.Instance.Migration.Operation > 0;
            return eWizardAction.MoveNext;
        }

        #endregion // Added code

        #region Windows Form Designer generated code
        private System.Windows.Forms.Label MigratedPoliciesInfo;
        private System.Windows.Forms.Label migratedPoliciesLabel;
        private System.Windows.Forms.Label EnvInfoLabel;
        private System.Windows.Forms.Label envInformationLabel;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.MigratedPoliciesInfo = new System.Windows.Forms.Label();
            this.migratedPoliciesLabel = new System.Windows.Forms.Label();
            this.EnvInfoLabel = new System.Windows.Forms.Label();
            this.envInformationLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // MigratedPoliciesInfo
            // 
            this.MigratedPoliciesInfo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.MigratedPoliciesInfo.Location = new System.Drawing.Point(56, 211);
            this.MigratedPoliciesInfo.Name = "MigratedPoliciesInfo";
            this.MigratedPoliciesInfo.Size = new System.Drawing.Size(448, 119);
            this.MigratedPoliciesInfo.TabIndex = 5;
            // 
            // migratedPoliciesLabel
            // 
            this.migratedPoliciesLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.migratedPoliciesLabel.Location = new System.Drawing.Point(21, 186);
            this.migratedPoliciesLabel.Name = "migratedPoliciesLabel";
            this.migratedPoliciesLabel.Size = new System.Drawing.Size(262, 15);
            this.migratedPoliciesLabel.TabIndex = 4;
            this.migratedPoliciesLabel.Text = "##Policies to migrate:";
            // 
            // EnvInfoLabel
            // 
            this.EnvInfoLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.EnvInfoLabel.Location = new System.Drawing.Point(21, 144);
            this.EnvInfoLabel.Name = "EnvInfoLabel";
            this.EnvInfoLabel.Size = new System.Drawing.Size(483, 31);
            this.EnvInfoLabel.TabIndex = 7;
            this.EnvInfoLabel.Text = "##Environment 1 to Environment1 #####";
            // 
            // envInformationLabel
            // 
            this.envInformationLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.envInformationLabel.Location = new System.Drawing.Point(21, 119);
            this.envInformationLabel.Name = "envInformationLabel";
            this.envInformationLabel.Size = new System.Drawing.Size(262, 15);
            this.envInformationLabel.TabIndex = 6;
            this.envInformationLabel.Text = "##Environment information:";
            // 
            // DBWizard64
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.envInformationLabel);
            this.Controls.Add(this.MigratedPoliciesInfo);
            this.Controls.Add(this.migratedPoliciesLabel);
            this.Controls.Add(this.EnvInfoLabel);
            this.Name = "DBWizard64";
            this.Size = new System.Drawing.Size(541, 338);
            this.Controls.SetChildIndex(this.EnvInfoLabel, 0);
            this.Controls.SetChildIndex(this.migratedPoliciesLabel, 0);
            this.Controls.SetChildIndex(this.MigratedPoliciesInfo, 0);
            this.Controls.SetChildIndex(this.envInformationLabel, 0);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
