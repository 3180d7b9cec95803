#region

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;

#endregion

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
    #region Click to expand (Outline)
    /// <summary>The SKBatch Base Class</summary>
    [ImageName("generic_action_undo")]
    public abstract class Action : SKStatement, IInvariantLabel
    {
        #region Click to expand (Outline)
        /// <summary>This class represent a <see cref="EActionDefinition">EActionDefinition</see> Batch object</summary>
        internal struct ActionDefinition
        {
            #region Click to expand (Outline)
            /// <summary>
            /// <c>"Applies a security policy. Enter policy in \"Name\"
            /// field and set \"Type\" to TEMPORARY or PERMANENT."</c>
            /// </summary>
            public const string sApplyPolicy =
                @"Applies a security policy. Enter policy in ""Name"" field and set ""Type"" to TEMPORARY or PERMANENT.";

            /// <summary>
            /// <c>"Restores the previous permanent security policy."</c>
            /// </summary>
            public const string sRestorePolicy = @"Restores the previous permanent security policy.";

            /// <summary>
            /// <c>"Reload the security policy according to agent configuration."</c>
            /// </summary>
            public const string sReloadPolicy = @"Reload the security policy according to agent configuration.";

            /// <summary>
            /// <c>"Enter configuration in \"Name\" field and set
            /// \"Type\" to TEMPORARY or PERMANENT."</c>
            /// </summary>
            public const string sApplyConfiguration =
                @"Enter configuration in ""Name"" field and set ""Type"" to TEMPORARY or PERMANENT.";

            /// <summary>
            /// <c>"This action restores the previous permanent configuration."</c>
            /// </summary>
            public const string sRestoreConfiguration = @"This action restores the previous permanent configuration.";

            /// <summary>
            /// <c>"This action reload the configuration according to agent configuration."</c>
            /// </summary>
            public const string sReloadConfiguration =
                @"This action reload the configuration according to agent configuration.";

            /// <summary>
            /// <c>"This action launches a process. Enter command and
            /// its arguments in \"Name\" field. If \"Wait For Execution\"
            /// is set to TRUE, script will not execute until process
            /// has ended, (process will run inbackground mode if process
            /// is still running after 10 minutes). If FALSE, script runs
            /// in background mode."</c>
            /// </summary>
            public const string sRunProcess =
                @"This action launches a process. Enter command and its arguments in ""Name"" field. If ""Wait For Execution"" is set to TRUE, script will not execute until process has ended, (process will run inbackground mode if process is still running after 10 minutes). If FALSE, script runs in background mode.";

            /// <summary> <c>"Runs a service. Enter service in \"Name\" field."</c> </summary>
            public const string sRunService = @"Runs a service. Enter service in ""Name"" field.";

            /// <summary>
            /// <c>
            /// "Deletes a file on agent's local filesystem.
            /// Enter path and filename in \"Name\" field."
            /// </c>
            /// </summary>
            public const string sDeleteFile =
                @"Deletes a file on agent's local filesystem. Enter path and filename in ""Name"" field.";

            /// <summary>
            /// <c>
            /// "Renames a file on the agent's local filesystem. Enter
            /// original path and filename in \"Name\" field and new
            /// path and filename in \"New Name\" field. Can also be
            /// used to move a file."
            /// </c>
            /// </summary>
            public const string sRenameFile =
                @"Renames a file on the agent's local filesystem. Enter original path and filename in ""Name"" field and new path and filename in ""New Name"" field. Can also be used to move a file.";

            /// <summary>
            /// <c>
            /// "Copies a file on the local filesystem of the agent.
            /// Enter original path and filename in \"Name\" field
            /// and new path and filename in \"New Name\" field. Can
            /// also be used to move a file."
            /// </c>
            /// </summary>
            public const string sCopyFile =
                @"Copies a file on the local filesystem of the agent. Enter original path and filename in ""Name"" field and new path and filename in ""New Name"" field. Can also be used to move a file.";

            /// <summary>
            /// <c>
            /// "Executes batch script. Enter batch name in \"Name\"
            /// field and the number of seconds to wait before script
            /// execution in the \"Wait (seconds)\" field."
            /// </c>
            /// </summary>
            public const string sReloadBatch =
                @"Executes batch script. Enter batch name in ""Name"" field and the number of seconds to wait before script execution in the ""Wait (seconds)"" field.";

            /// <summary>
            /// Sets the type of network enforcement.
            /// </summary>
            public const string sNetworkEnforcement = @"__description_action_networkenforcement__";

            /// <summary>
            /// Brings down the list of network interfaces.
            /// </summary>
            public const string sDownInterfaces = @"__description_action_downinterfaces__";

            /// <summary>
            /// Up the list of network interfaces.
            /// </summary>
            public const string sFlushInterfaces = @"__description_action_flushinterfaces__";

            /// <summary>
            /// Localization key for the lock encrypt file action description, used by helper key
            /// 22.
            /// </summary>
            public const string sLockEncryptFile = @"__description_action_lock_encrypt_file__";

            /// <summary>
            /// Localization key for the allow nepboot action description, used by helper key 23.
            /// </summary>
            public const string sAllowNepboot = @"__description_action_allow_nepboot__";

            /// <summary>
            /// <c>
            /// "Displays a notification message on the
            /// agent. Enter message text in the \"Message\" field."
            /// </c>
            /// </summary>
            public const string sMessage = @"Displays a notification message on the agent. Enter message text in the ""Message"" field.";

            /// <summary>
            /// <c>"__description_action_log__"</c>
            /// </summary>
            public const string sLog = @"__description_action_log__";

            /// <summary>
            /// <c>"__description_action_sleep__"</c>
            /// </summary>
            public const string sSleep = @"__description_action_sleep__";

            /// <summary>
            /// <c>"__description_action_avp_state__"</c>
            /// </summary>
            public const string sAvpState = @"__description_action_avp_state__";

            /// <summary>
            /// <c>"__description_action_avp_forceupdate__"</c>
            /// </summary>
            public const string sAvpForceUpdate = @"__description_action_avp_forceupdate__";

            /// <summary>
            /// <c>"__description_action_avp_startscan__"</c>
            /// </summary>
            public const string sAvpStartScan = @"__description_action_avp_startscan__";

            /// <summary>
            /// <c>"__description_action_avp_stopscan__"</c>
            /// </summary>
            public const string sAvpStopScan = @"__description_action_avp_stopscan__";
            #endregion
        }

        /// <summary>This class represent a <see cref="EActionKeyWord">EActionKeyWord</see> Batch object</summary>
        internal struct ActionKeyWord
        {
            #region Click to expand (Outline)
            /// <summary>
            /// <c>"__keyword_action_apply_policy__"</c>
            /// </summary>
            public const string sApplyPolicy = @"__keyword_action_apply_policy__";

            /// <summary>
            /// <c>
            /// "__keyword_action_restore_policy__"
            /// </c>
            /// </summary>
            public const string sRestorePolicy = @"__keyword_action_restore_policy__";

            /// <summary>
            /// <c>
            /// "__keyword_action_reload_policy__"
            /// </c>
            /// </summary>
            public const string sReloadPolicy = @"__keyword_action_reload_policy__";

            /// <summary>
            /// <c>
            /// "__keyword_action_apply_configuration__"
            /// </c>
            /// </summary>
            public const string sApplyConfiguration = @"__keyword_action_apply_configuration__";

            /// <summary>
            /// <c>
            /// "__keyword_action_restore_configuration__"
            /// </c>
            /// </summary>
            public const string sRestoreConfiguration = @"__keyword_action_restore_configuration__";

            /// <summary>
            /// <c>
            /// "__keyword_action_reload_configuration__"
            /// </c>
            /// </summary>
            public const string sReloadConfiguration = @"__keyword_action_reload_configuration__";

            /// <summary>
            /// <c>
            /// "__keyword_action_avp_state__"
            /// </c>
            /// </summary>
            public const string sAvpState = @"__keyword_action_avp_state__";

            /// <summary>
            /// <c>
            /// "__keyword_action_avp_forceupdate__"
            /// </c>
            /// </summary>
            public const string sAvpForceUpdate = @"__keyword_action_avp_forceupdate__";

            /// <summary>
            /// <c>
            /// "__keyword_action_avp_startscan__"
            /// </c>
            /// </summary>
            public const string sAvpStartScan = @"__keyword_action_avp_startscan__";

            /// <summary>
            /// <c>
            /// "__keyword_action_avp_stopscan__"
            /// </c>
            /// </summary>
            public const string sAvpStopScan = @"__keyword_action_avp_stopscan__";

            /// <summary> <c>"__keyword_action_run_process__"</c> </summary>
            public const string sRunProcess = @"__keyword_action_run_process__";

            /// <summary> <c>"__keyword_action_run_service__"</c> </summary>
            public const string sRunService = @"__keyword_action_run_service__";

            /// <summary> <c>"__keyword_action_reload_batch__"</c> </summary>
            public const string sReloadBatch = @"__keyword_action_reload_batch__";

            /// <summary> <c>"__keyword_action_file_copy__"</c> </summary>
            public const string sCopyFile = @"__keyword_action_file_copy__";

            /// <summary> <c>"__keyword_action_file_rename__"</c> </summary>
            public const string sRenameFile = @"__keyword_action_file_rename__";

            /// <summary> <c>"__keyword_action_file_delete__"</c> </summary>
            public const string sDeleteFile = @"__keyword_action_file_delete__";

            /// <summary> <c>"__keyword_action_networkenforcement__"</c> </summary>
            public const string sNetworkEnforcement = @"__keyword_action_networkenforcement__";

            /// <summary> <c>"__keyword_action_lock_encrypt_file__"</c> </summary>
            public const string sLockEncryptFile = @"__keyword_action_lock_encrypt_file__";

            /// <summary> <c>"__keyword_action_allow_nepboot__"</c> </summary>
            public const string sAllowNepboot = @"__keyword_action_allow_nepboot__";

            /// <summary> <c>"__keyword_action_downinterfaces__"</c> </summary>
            public const string sDownInterfaces = @"__keyword_action_downinterfaces__";

            /// <summary> <c>"__keyword_action_flushinterfaces__"</c> </summary>
            public const string sFlushInterfaces = @"__keyword_action_flushinterfaces__";

            /// <summary> <c>"__keyword_action_message__"</c> </summary>
            public const string sMessage = @"__keyword_action_message__";

            /// <summary> <c>"__keyword_action_log__"</c> </summary>
            public const string sLog = @"__keyword_action_log__";

            /// <summary> <c>"__keyword_action_sleep__"</c> </summary>
            public const string sSleep = @"__keyword_action_sleep__";
            #endregion
        }
        #endregion

        /// <summary> <c>"batch/"</c> </summary>
        public const string BatchPath = @"batch/";

        /// <summary> <c>"conf/"</c> </summary>
        public const string ConfPath = @"conf/";

        /// <summary> <c>"policies/"</c> </summary>
        public const string PoliciesPath = @"policies/";

        /// <summary>
        /// The declared action type.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected EAction _ActionType;

        /// <summary>
        /// Must stay above _Helpers because InitializeBatchHelpers adds to this collection while
        /// _Helpers is being initialized.
        /// </summary>
        static SKStatementCollection _BuiltInActions = new SKStatementCollection();
        static BatchHelperCollection _Helpers = InitializeBatchHelpers();

        #region Click to expand (Outline)
        /// <summary>
        /// Runs once from the static initializer of _Helpers, and also fills BuiltInActions, so
        /// _BuiltInActions must be declared above _Helpers. Static fields initialize in textual
        /// order, and swapping them would leave BuiltInActions null here.
        /// </summary>
        static BatchHelperCollection InitializeBatchHelpers()
        {
            #region Click to expand (Outline)
            // Build the helper collection
            BatchHelperCollection helpers = new BatchHelperCollection();
            // Each helper key is cast to EAction in BuildAction, so a key must equal the enum
            // value of its action. Keys 6 to 9 are left out, which matches the four avp keywords
            // sitting at positions 6 to 9 of the ActionType converter list.
            helpers.Add(new BatchHelper((int)EAction.Policy, ActionKeyWord.sApplyPolicy, ActionDefinition.sApplyPolicy,
                                        typeof(ConfPolicy.ActionPolicy)));
            helpers.Add(new BatchHelper((int)EAction.RestorePolicy, ActionKeyWord.sRestorePolicy, ActionDefinition.sRestorePolicy,
                                        typeof(ConfPolicy.ActionRestorePolicy)));
            helpers.Add(new BatchHelper((int)EAction.ReloadPolicy, ActionKeyWord.sReloadPolicy, ActionDefinition.sReloadPolicy,
                                        typeof(ConfPolicy.ActionReloadPolicy)));
            helpers.Add(new BatchHelper((int)EAction.Configuration, ActionKeyWord.sApplyConfiguration, ActionDefinition.sApplyConfiguration,
                                        typeof(ConfPolicy.ActionConfiguration)));
            helpers.Add(new BatchHelper((int)EAction.RestoreConfiguration, ActionKeyWord.sRestoreConfiguration,
                                        ActionDefinition.sRestoreConfiguration,
                                        typeof(ConfPolicy.ActionRestoreConfiguration)));
            helpers.Add(new BatchHelper((int)EAction.ReloadConfiguration, ActionKeyWord.sReloadConfiguration, ActionDefinition.sReloadConfiguration,
                                        typeof(ConfPolicy.ActionReloadConfiguration)));
            helpers.Add(new BatchHelper((int)EAction.RunProcess, ActionKeyWord.sRunProcess, ActionDefinition.sRunProcess,
                                        typeof(ActionRunProcess)));
            helpers.Add(new BatchHelper((int)EAction.RunService, ActionKeyWord.sRunService, ActionDefinition.sRunService,
                                        typeof(ActionRunService)));
            helpers.Add(new BatchHelper((int)EAction.ReloadBatch, ActionKeyWord.sReloadBatch, ActionDefinition.sReloadBatch,
                                        typeof(ActionReloadBatch)));
            helpers.Add(new BatchHelper((int)EAction.CopyFile, ActionKeyWord.sCopyFile, ActionDefinition.sCopyFile,
                                        typeof(File.ActionCopyFile)));
            helpers.Add(new BatchHelper((int)EAction.RenameFile, ActionKeyWord.sRenameFile, ActionDefinition.sRenameFile,
                                        typeof(File.ActionRenameFile)));
            helpers.Add(new BatchHelper((int)EAction.DeleteFile, ActionKeyWord.sDeleteFile, ActionDefinition.sDeleteFile,
                                        typeof(File.ActionDeleteFile)));
            helpers.Add(new BatchHelper((int)EAction.Message, ActionKeyWord.sMessage, ActionDefinition.sMessage,
                                        typeof(ActionMessage)));
            helpers.Add(new BatchHelper((int)EAction.Log, ActionKeyWord.sLog, ActionDefinition.sLog, typeof(ActionLog)));
            helpers.Add(new BatchHelper((int)EAction.Sleep, ActionKeyWord.sSleep, ActionDefinition.sSleep, typeof(ActionSleep)));
            helpers.Add(new BatchHelper((int)EAction.DownInterfaces, ActionKeyWord.sDownInterfaces,
                                        ActionDefinition.sDownInterfaces, typeof(ActionDownInterfaces)));
            helpers.Add(new BatchHelper((int)EAction.FlushDownInterfaces, ActionKeyWord.sFlushInterfaces,
                                        ActionDefinition.sFlushInterfaces, typeof(ActionFlushDownInterfaces)));
            helpers.Add(new BatchHelper((int)EAction.NetworkEnforcement, ActionKeyWord.sNetworkEnforcement,
                                        ActionDefinition.sNetworkEnforcement, typeof(ActionNetworkEnforcement)));
            helpers.Add(new BatchHelper((int)EAction.LockEncryptFiles, ActionKeyWord.sLockEncryptFile,
                                        ActionDefinition.sLockEncryptFile, typeof(Encryption.ActionLockEncryptFile)));
            helpers.Add(new BatchHelper((int)EAction.AllowNepBoot, ActionKeyWord.sAllowNepboot,
                                        ActionDefinition.sAllowNepboot, typeof(Encryption.ActionAllowNepBoot)));
            #endregion

            #region Click to expand (Outline)
            // Add StandAlone  Batch
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.Policy]));
            // The numbers used here are the helper keys given above, not a running count. Only 20
            // helpers exist, yet the largest number used is 23, and 6 to 9 are skipped because no
            // helper has those keys.
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.RestorePolicy]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.ReloadPolicy]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.Configuration]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.RestoreConfiguration]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.ReloadConfiguration]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.RunProcess]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.RunService]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.ReloadBatch]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.CopyFile]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.RenameFile]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.DeleteFile]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.Message]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.Log]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.Sleep]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.DownInterfaces]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.FlushDownInterfaces]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.NetworkEnforcement]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.LockEncryptFiles]));
            BuiltInActions.Add(BuildAction(helpers[(int)EAction.AllowNepBoot]));
            #endregion

            return helpers;
        }

        /// <summary>
        /// Builds an Action using helper member Type.
        /// </summary>
        /// <param name="helper">Helper object.</param>
        /// <returns>A <see cref="Action"/> Object.</returns>
        private static Action BuildAction(BatchHelper helper)
        {
            // A null helper yields a null action rather than an exception, so the BuiltInActions
            // entry for it would be null.
            if (helper != null)
            {
                // "as" gives null when BatchHelperType does not derive from Action. A type without
                // a public parameterless constructor makes CreateInstance throw instead.
                Action action = Activator.CreateInstance(helper.BatchHelperType) as Action;

                if (action == null)
                {
                    return null;
                }

                // Example: the helper with key 10 produces an action whose ActionType is
                // (EAction)10, the run process entry in the converter list.
                action.ActionType = (EAction) helper.Key;
                action.Name = helper.Name;

                return action;
            }

            return null;
        }
        #endregion

        #region Click to expand (Outline)
        #region Public properties
        /// <summary>
        /// Gets a collection of built in actions.
        /// This member is static, shared between all <see cref="Action">Action</see> objects.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "InActions")]
        [Browsable(false)]
        public static SKStatementCollection BuiltInActions
        {
            // One static collection shared by every Action and filled during type initialization.
            get { return _BuiltInActions; }
        }

        /// <summary>
        /// Batch helpers available to all instances.
        /// </summary>
        [Browsable(false)]
        public static BatchHelperCollection Helpers
        {
            get { return _Helpers; }
        }

        #endregion
        #endregion

        #region Click to expand (Outline)
        /// <summary>
        /// Initializes a new instance of the <see cref="Action"/> class.
        /// </summary>
        protected Action()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Action"/> class.
        /// </summary>
        /// <param name="action">Object to copy.</param>
        protected Action(Action action)
            : base(action)
        {
            // The base copy constructor has already run with the argument by this point, so the
            // null check only guards the line below.
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            _ActionType = action.ActionType;
        }

        #endregion

        #region Click to expand (Outline)
        #region Public properties
        /// <summary>
        /// Gets or Sets The declared <see cref="EAction"/> object.
        /// </summary>
        [Browsable(false)]
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableEnumTypeConverter(new[]
        {
            "__keyword_action_apply_policy__",
            "__keyword_action_restore_policy__",
            "__keyword_action_reload_policy__",
            "__keyword_action_apply_configuration__",
            "__keyword_action_restore_configuration__",
            "__keyword_action_reload_configuration__",
            "__keyword_action_avp_state__",
            "__keyword_action_avp_forceupdate__",
            "__keyword_action_avp_startscan__",
            "__keyword_action_avp_stopscan__",
            "__keyword_action_run_process__",
            "__keyword_action_run_service__",
            "__keyword_action_reload_batch__",
            "__keyword_action_file_copy__",
            "__keyword_action_file_rename__",
            "__keyword_action_file_delete__",
            "__keyword_action_message__",
            "__keyword_action_log__",
            "__keyword_action_sleep__",
            "__keyword_action_downinterfaces__",
            "__keyword_action_flushinterfaces__",
            "__keyword_action_networkenforcement__",
            "__keyword_action_lock_encrypt_file__",
            "__keyword_action_allow_nepboot__"
        }, typeof (EAction), typeof (GenericEnumTypeConverter))]
        [LocalizableName("Action")]
        [Rank(0)]
        public virtual EAction ActionType
        {
            get { return _ActionType; }
            set { _ActionType = value; }
        }

        /// <summary>
        /// Gets the label parameters (Eg: "label param")
        /// </summary>
        [Browsable(false)]
        [VelraBex.Types.SkyDiffBrowsable(false)]
        public virtual string ToLabelParameters
        {
            get { return string.Empty; }
        }
        #endregion
        #endregion

        #region Click to expand (Outline)
        #region Public properties
        [Browsable(false)]
        [VelraBex.Types.SkyDiffBrowsable(false)]
        public string InvariantLabel
        {
            get
            {
                // The lookup may return null, in which case the enum member name is used as the
                // label.
                BatchHelper helper = Helpers[(int)_ActionType];
                return helper != null ? helper.InvariantLabel : _ActionType.ToString();
            }
        }

        /// <summary>
        /// Gets a label with readable action name
        /// for treeview usage
        /// </summary>
        [Browsable(false)]
        [VelraBex.Types.SkyDiffBrowsable(false)]
        public override string Label
        {
            get
            {
                // Try to get the Label from the Helper Object.
                BatchHelper helper = Helpers[(int)_ActionType];

                // Actions with no parameters show only the helper name. Otherwise the label reads,
                // for example, "Name : Whitelist:2 ..." with the parameters after " : ".
                if (string.IsNullOrWhiteSpace(ToLabelParameters))
                    return helper != null ? helper.Name : _ActionType.ToString();

                return string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} : {1}",
                    helper != null ? helper.Name : _ActionType.ToString(),
                    ToLabelParameters);
            }
        }

        /// <summary>
        /// Gets <see cref="EBatchType.Action"/>.
        /// </summary>
        [Browsable(false)]
        public override EBatchType EnumType
        {
            // Every action reports the same batch type; subclasses tell themselves apart through
            // ActionType.
            get { return EBatchType.Action; }
        }

        /// <summary>
        /// Gets <b>A</b>.
        /// </summary>
        [Browsable(false)]
        [VelraBex.Types.SkyDiffBrowsable(false)]
        public override string DBType
        {
            // Fixed one-letter type code for all actions.
            get { return @"A"; }
        }
        #endregion
        #endregion

        #region Public methods

        /// <summary>
        /// Saves the
        /// <see cref="Action"/> object to disk.
        /// </summary>
        /// <param name="sender">Sender Object.</param>
        /// <param name="w"><see cref="XmlTextWriter">XmlTextWriter</see> object where data has to be written into.</param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // call base class code
            base.ToXmlCallBack(sender, w);

            // Now write whatever you need
            XmlUtils.WriteAttribute(this, "ActionType", ActionType, w);
        }
        #endregion
    }
    #endregion
}
