/*
 * Runs the database side of a policy migration inside one transaction: optionally copies each
 * policy type from a source environment to a destination environment, then loads the destination's
 * policies into an XSLT converter, converts them and writes the results back. Environment guids
 * and the operation are read from the DbWizardData singleton when the object is created, and the
 * constructor points the static DatabaseMigration helper at the given connection, so the wizard
 * data must be filled in before construction. Process is the entry point; it commits only when
 * every step reports success and otherwise rolls back, reporting progress and log lines to the
 * supplied UI.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.IO;
using System.Xml;

using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.Utils.Tools;
using DalsaVio.Extensions;
using DalsaVio.VelraBex.Migration;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Xslt.Migration;

namespace DalsaVio.VelraBex.DBInstaller
{
    class PolicyMigration
    {
        #region Attributes and enums
        public const string MigrationLogSubfolder = @"migration\";
        public const string MigrationLogExtension = "log";

        IMigrateProgressUI ProgressUi;

        XsltGpoConverter converter = null;
        /// <summary>
        /// Field initializers run at construction, so later changes to the wizard's environments do
        /// not reach an existing instance.
        /// </summary>
        readonly Guid _destinationEnvironment = DbWizardData.Instance.Migration.DestinationEnvironment.Guid;
        readonly Guid _sourceEnvironment = DbWizardData.Instance.Migration.SourceEnvironment.Guid;

        /// <summary>
        /// Not readonly because Process replaces Undefined with the operation derived from the
        /// previous database version.
        /// </summary>
        EXsltConversionOperation _operation = DbWizardData.Instance.Migration.Operation;

        /// <summary>
        /// Handed to AddPolicyTypeToConverter; the conversion callbacks look policy names up here
        /// by guid.
        /// </summary>
        Dictionary<Guid, String> _gpoNames = new Dictionary<Guid, string>();

        /// <summary>
        /// Per-type settings: the migration procedure, an optional statement type passed with it,
        /// the displayed name, and the numeric type used when loading policies for conversion.
        /// </summary>
        private class GpoConversionInfo
        {
            public GpoConversionInfo(String LocalizationStringIn, String StoredProcedureNameIn, String StatementTypeIn, int policyTypeIn)
            {
                // The statement type may be null, as for the cipher and server entries; only the
                // procedure and localization key are required.
                if (String.IsNullOrEmpty(StoredProcedureNameIn))
                    throw new ArgumentNullException("StoredProcedureNameIn");

                if (String.IsNullOrEmpty(LocalizationStringIn))
                    throw new ArgumentNullException("LocalizationStringIn");

                // The name is resolved once, in the language active when the object is built.
                PolicyName = Messages.GetString(LocalizationStringIn, true);
                ProcedureName = StoredProcedureNameIn;
                StatementType = StatementTypeIn;
                PolicyType = policyTypeIn;
            }

            public String ProcedureName
            {
                get;
                private set;
            }

            public String StatementType
            {
                get;
                private set;
            }

            public String PolicyName
            {
                get;
                private set;
            }

            public int PolicyType
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Both MigratePolicies and ConvertPolicies walk this table and size their progress by its
        /// Count; the five statement-based types share one procedure and differ only by statement
        /// type code.
        /// </summary>
        Dictionary<MigratedPolicies, GpoConversionInfo> _conversionInfo = 
           new Dictionary<MigratedPolicies, GpoConversionInfo>()
           {
              { MigratedPolicies.ActionPolicyMigration, new GpoConversionInfo("__g_gpo_enum_Action__", "[sk_migrate_statement]", "A", (int)GpoType.Action) },
              { MigratedPolicies.AgentPolicyMigration, new GpoConversionInfo("__g_gpo_enum_AgentConfiguration__", "[sk_migrate_statement]", "C", (int)GpoType.AgentConfiguration) },
              { MigratedPolicies.CipherPolicyMigration, new GpoConversionInfo("__g_gpo_enum_Cipher__", "[sk_migrate_cipher]", null, (int)GpoType.Cipher) },
              { MigratedPolicies.ScriptPolicyMigration, new GpoConversionInfo("__g_gpo_enum_Script__", "[sk_migrate_statement]", "B", (int)GpoType.Script) },
              { MigratedPolicies.SecurityPolicyMigration, new GpoConversionInfo("__g_gpo_enum_SecurityPolicy__", "[sk_migrate_statement]", "PS", (int)GpoType.SecurityPolicy) },
              { MigratedPolicies.ServerPolicyMigration, new GpoConversionInfo("__g_gpo_enum_ServerConfiguration__", "[sk_migrate_master]", null, (int)GpoType.ServerConfiguration) },
              { MigratedPolicies.TestPolicyMigration, new GpoConversionInfo("__g_gpo_enum_Test__", "[sk_migrate_statement]", "T", (int)GpoType.Test) } 
           };
        #endregion // Attributes and enums

        #region Constructors
        /// <summary>
        /// Both arguments are required; the converter is bound to the destination environment and
        /// to the same connection the static helper uses.
        /// </summary>
        public PolicyMigration(IDatabaseClient connect, IMigrateProgressUI ui)
        {
            if (connect == null)
                throw new ArgumentNullException("connect");

            if (ui == null)
                throw new ArgumentNullException("ui");

            converter = new XsltGpoConverter(new XsltReportWriter(), 
                                             connect, 
                                             _destinationEnvironment);

            // DatabaseMigration is static, so these settings are shared with any other user of it
            // and stay set after this object is gone.
            DatabaseMigration.CreateIdentifierLinks = true;
            DatabaseMigration.Connection = connect;

            ProgressUi = ui;
        }
        #endregion

        #region Conversion / migration
        public bool Process()
        {
            bool retVal = false;

            // Three overall steps at most: one for migrating and two in ConvertPolicies for
            // loading and converting; without migration only the last two are taken.
            ProgressUi.OverallMaxProgress(3);

            // If the transaction cannot be started nothing runs and the result is false.
            if (DatabaseMigration.BeginTransaction())
            {
                try
                {
                    retVal = true;

                    // Undefined means the operation is derived from the version stored in the
                    // database; a missing version marks the run as failed, so it ends in a
                    // rollback.
                    if (_operation == EXsltConversionOperation.Undefined)
                    {
                        string prevVersionString = DatabaseMigration.GetPreviousVersion();
                        if (String.IsNullOrWhiteSpace(prevVersionString))
                            retVal = false;
                        else
                            _operation = XsltConverter.IsConversionNeeded(new Version(prevVersionString));
                    }
                    
                    // None copies policies from the source environment; any other operation
                    // instead records that operation on the destination environment.
                    if (_operation == EXsltConversionOperation.None)
                    {
                        retVal &= MigratePolicies();
                    }
                    else
                    {
                        retVal &= DatabaseMigration.SetConversionAttribute(_operation, _destinationEnvironment);
                    }
                    
                    // Conversion runs only when the earlier steps succeeded.
                    if (retVal)
                    {
                        retVal &= ConvertPolicies();
                    }

                    if (retVal)
                    {
                        // The migration version is updated just before the commit, and only on
                        // full success.
                        DatabaseMigration.UpdateMigrationVersion();
                        DatabaseMigration.Commit();
                    }
                    else
                    {
                        DatabaseMigration.Rollback();
                        ProgressUi.LogMessage(Messages.GetString("__db_policy_migration_rollback__", true));
                    }
                }
                catch (SqlException ex)
                {
                    // Only SqlException is caught here; it is logged, the transaction is rolled
                    // back and false is returned.
                    Logger.Instance.ShowException(ex, Logger.eLogMode.Failure, false);
                    DatabaseMigration.Rollback();
                    ProgressUi.LogMessage(Messages.GetString("__db_policy_migration_rollback__", true));
                    retVal = false;
                }
            }

            return retVal;
        }

        private bool MigratePolicies()
        {
            // One progress step per policy type, whether it succeeded or not.
            ProgressUi.OperationMaxProgress(_conversionInfo.Count);
            ProgressUi.OverallProgressStep(Messages.FormatString("__dbinstall_g_migrate_policies__", DbWizardData.Instance.Migration.SourceEnvironment.Name, DbWizardData.Instance.Migration.DestinationEnvironment.Name));
            foreach (KeyValuePair<MigratedPolicies, GpoConversionInfo> kvp in _conversionInfo)
            {
                // A failed type is logged and counted as a step but does not change the result;
                // this method returns true in every case, so only a thrown SqlException stops the
                // run here.
                if (DatabaseMigration.MigratePolicyType(_sourceEnvironment,
                                                        _destinationEnvironment,
                                                        kvp.Value.ProcedureName,
                                                        kvp.Value.StatementType))
                {
                    ProgressUi.OperationProgressStep(Messages.FormatString("__dbinstall_g_migrate_policies_step__", kvp.Value.PolicyName));
                    ProgressUi.LogMessage(Messages.GetString("operation completed.", true));
                }
                else
                {
                    ProgressUi.OperationProgressStep(Messages.FormatString("__dbinstall_g_migrate_policies_error__", kvp.Value.PolicyName));
                    ProgressUi.LogMessage(Messages.GetString("operation failed.", true));
                }
            }
            return true;
        }

        /// <summary>
        /// Callback from ConvertAll for a policy whose conversion completed; guids missing from
        /// _gpoNames are ignored.
        /// </summary>
        private void OnPolicyConverted(XsltConversion conversion, Int64 policyIndex, Int64 count)
        {
            if (conversion == null)
                throw new ArgumentNullException("conversion");

            if (_gpoNames.ContainsKey(conversion.PolicyGuid))
            {
                string gpoName = _gpoNames[conversion.PolicyGuid];
                // policyIndex is zero-based, so the first of 5 policies is shown as 1 of 5.
                ProgressUi.OperationProgressStep(Messages.FormatString("__dbinstall_g_convert_policies_step__", gpoName, (policyIndex + 1), count));

                // The converted XML is written back before the report is read; a non-empty report
                // means success with warnings, an empty one plain success.
                if (UpdatePolicyData(conversion))
                {
                    string report = converter.GenerateReport(conversion.PolicyGuid);
                    if (!String.IsNullOrEmpty(report))
                    {
                        ProgressUi.LogMessage(report);
                        ProgressUi.LogMessage(Messages.GetString("__g_xslt_conversion_succeeded_with_warning__", true));
                    }
                    else
                    {
                        ProgressUi.LogMessage(Messages.GetString("__g_xslt_conversion_succeeded__", true));
                    }
                }
                else
                {
                    // A failed write-back is reported like a failed conversion, together with the
                    // converter's report for that policy.
                    ProgressUi.OperationProgressStep(Messages.FormatString("__dbinstall_g_convert_policies_error__", gpoName));
                    ProgressUi.LogMessage(converter.GenerateReport(conversion.PolicyGuid));
                    ProgressUi.LogMessage(Messages.GetString("__g_xslt_conversion_failed__", true));
                }

                ProgressUi.LogMessage(Environment.NewLine);
            }
        }

        /// <summary>
        /// Callback for a policy that could not be converted: if its guid is in _gpoNames it is
        /// deleted from the database, and a delete error is logged and passed to AbortProcess.
        /// </summary>
        private void OnPolicyConversionFailure(Guid identifierIn, Int64 policyIndex, Int64 count)
        {
            if (_gpoNames.ContainsKey(identifierIn))
            {
                try
                {
                    // if migration is not possible don't convert
                    DatabaseMigration.DeletePolicyFromDatabase(identifierIn);
                }
                catch (SqlException ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.Failure, false);
                    ProgressUi.AbortProcess(ex.Message);
                }
            }
            ProgressUi.OperationProgressStep(Messages.FormatString("__dbinstall_g_convert_policies_error__", _gpoNames[identifierIn], (policyIndex + 1), count));
            ProgressUi.LogMessage(converter.GenerateReport(identifierIn));
            ProgressUi.LogMessage(Messages.GetString("__g_xslt_conversion_failed__", true));
            ProgressUi.LogMessage(Environment.NewLine);
        }

        /// <summary>
        /// Saves the whole owner document of the converted node, hashes the bytes with MD5 and
        /// passes bytes, length and digest to UpdatePolicyData for the destination environment.
        /// </summary>
        private bool UpdatePolicyData(XsltConversion conversion)
        {
            if (conversion == null)
                throw new ArgumentNullException("conversion");

            //convert policy from XmlNode to String
            XmlNode policyXml = conversion.XmlData as XmlNode;
            // A node with no owner document cannot be saved this way, so it is rejected.
            if (policyXml.OwnerDocument == null)
                throw new ArgumentException("Unexpected XML node");

            using (MemoryStream mem = new MemoryStream())
            {
                byte[] policy;
                try
                {
                    policyXml.OwnerDocument.Save(mem);
                    // Rewinds the stream so the Read below starts at the first saved byte.
                    mem.Position = 0;
                }
                catch (XmlException ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.Failure, false);
                    return false; // Update failed
                }
                // The buffer holds the whole stream; if Read returns fewer bytes the method
                // reports failure instead of storing a partial policy.
                policy = new byte[mem.Length];
                // read memory stream in buffer
                if (mem.Read(policy, 0, (int)mem.Length) == mem.Length)
                {
                    using (SKHash<MD5CryptoServiceProvider> hash = new SKHash<MD5CryptoServiceProvider>())
                    {
                        hash.AddBuffer(policy);
                        hash.FinalizeHash();

                        return DatabaseMigration.UpdatePolicyData(conversion.PolicyGuid, policy, (int)mem.Length, hash.GetDigest(), _destinationEnvironment);
                    }
                }
            }
            return false; // Update failed
        }

        private bool ConvertPolicies()
        {
            int policiesToConvert = 0;
            // Starts at the failure value that is checked for below.
            int nbPolicies = -1;

            ProgressUi.OperationMaxProgress(_conversionInfo.Count);
            ProgressUi.OverallProgressStep(Messages.GetString("__dbinstall_g_load_policies__", true));
            ProgressUi.OperationProgressReset();
            foreach (KeyValuePair<MigratedPolicies, GpoConversionInfo> kvp in _conversionInfo)
            {
                // Each call loads one policy type for the destination environment and returns how
                // many it added; for example 3 actions and 2 tests give a total of 5.
                nbPolicies = DatabaseMigration.AddPolicyTypeToConverter(converter, kvp.Value.PolicyType, _destinationEnvironment, _gpoNames);
                if (nbPolicies != -1)
                {
                    ProgressUi.OperationProgressStep(Messages.FormatString("__dbinstall_g_load_policies_step__", kvp.Value.PolicyName));
                    ProgressUi.LogMessage(Messages.GetString("operation completed.", true));
                    policiesToConvert += nbPolicies;
                }
                else
                {
                    ProgressUi.OperationProgressStep(Messages.FormatString("__dbinstall_g_load_policies_error__", kvp.Value.PolicyName));
                    ProgressUi.LogMessage(Messages.GetString("operation failed.", true));
                }
            }
            if (policiesToConvert > 0)
            {
                // With 5 policies loaded the operation maximum becomes 4; no maximum is set when
                // nothing was loaded.
                ProgressUi.OperationMaxProgress(policiesToConvert - 1);
            }
            ProgressUi.OperationProgressReset();
            ProgressUi.OverallProgressStep(Messages.GetString("__dbinstall_g_convert_policies__", true));
            // Both callbacks run during ConvertAll, which returns the number of converted
            // policies.
            int convertedPolicies = converter.ConvertAll(_operation, new OnPolicyConverted(OnPolicyConverted), new OnPolicyConversionFailure(OnPolicyConversionFailure));
            
            // Success needs every loaded policy converted: with 5 loaded and 4 converted the
            // result is false and Process rolls back.
            return convertedPolicies == policiesToConvert;
        }
        #endregion // Conversion / migration
    }
}
