/*
 * Abstract base for batch statements, together with the shared vocabulary they use: action and
 * check enums, folder prefixes, a file extension and XML tag names. Every string, dependency table
 * and the Stack are static, so all statements in the process read and write the same instances.
 * The nested Stack holds Guid and name pairs with no repeated Guid, and DisplayStack joins those
 * names into one warning that is logged once per distinct text. Subclasses supply Label, enumType
 * and DBType and must override ToConfXml, while FromXml fills properties through XmlUtils.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Xml;
using DalsaVio;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using _Types = DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// The debugger shows each instance as its Name followed by its enumType.
    /// </summary>
    [DebuggerDisplay(@"{Name} ** {enumType}")]
    public abstract class skStatement : skEntity, IConfXmlable
    {
        #region static
        /// <summary>
        /// Guid and name pair stored by Stack, set by the constructor and exposed read-only.
        /// </summary>
        public class StackInfo
        {
            protected Guid _guid = Guid.Empty;
            protected string _name = string.Empty;

            public StackInfo(Guid guid, string name)
            {
                _guid = guid;
                _name = name;
            }

            public Guid Guid { get { return _guid; } }
            public string Name { get { return _name; } }
        }

        /// <summary>
        /// Ordered list of StackInfo entries in which each Guid appears at most once, as long as
        /// entries are added only through Push.
        /// </summary>
        public class Stack : DalsaVioCollectionBase
        {
            /// <summary>
            /// Messages already logged by DisplayStack, keyed by their full text; the presence of a
            /// key is what suppresses a repeat.
            /// </summary>
            private Hashtable _WarningMessage = new Hashtable();
            protected bool _WarningMode = false;

            [Browsable(false)]
            public Hashtable WarningMessage { get { return _WarningMessage; } set { _WarningMessage = value; } }
            public bool WarningMode { get { return _WarningMode; } set { _WarningMode = value; } }

            /// <summary>
            /// Linear scan by Guid that skips null entries; any exception is logged and reported as
            /// not found.
            /// </summary>
            public bool Exists(Guid guid)
            {
                try {
                    foreach (StackInfo info in List) {
                        if (info != null && info.Guid == guid) {
                            return true;
                        }
                    }
                } catch (Exception e) { Logger.Instance.ShowException(e); }
                return false;
            }

            /// <summary>
            /// Appends only when the Guid is absent. False means the Guid was already present or an
            /// exception was logged.
            /// </summary>
            public bool Push(Guid guid, string name)
            {
                try {
                    if (!Exists(guid)) {
                        List.Add(new StackInfo(guid, name));
                        return true;
                    }
                } catch (Exception e) { Logger.Instance.ShowException(e); }
                return false;
            }

            /// <summary>
            /// Removes the most recently pushed entry; an empty stack is left as it is instead of
            /// throwing.
            /// </summary>
            public void Pop()
            {
                try {
                    if (List.Count > 0) {
                        List.RemoveAt(List.Count - 1);
                    }
                } catch (Exception e) { Logger.Instance.ShowException(e);}
            }

            /// <summary>
            /// Returns without logging when the stack is empty or when the message or the reference
            /// is null or empty.
            /// </summary>
            public void DisplayStack(string warning_message, eMessageSeverity warning_level, string reference)
            {
                try {
                    if (List == null || List.Count <= 0 || warning_message == null || warning_message.Length <= 0 || reference == null || reference.Length <= 0) {
                        return;
                    }
                    // The text is the message, then each name followed by ' >> ', then the
                    // reference: message 'Loop: ', names A and B and reference C give 'Loop: A >>
                    // B >> C'.
                    StringBuilder sb = new StringBuilder();
                    sb.Append(warning_message);
                    foreach (StackInfo info in List) {
                        if (info != null) {
                            sb.Append(info.Name);
                            sb.Append(@" >> ");
                        }
                    }
                    sb.Append(reference);
                    // The whole text is the dedup key, so the same trail logs only once until
                    // WarningMessage is cleared or replaced, while a different reference or order
                    // of names logs again.
                    if (_WarningMessage[sb.ToString()] == null) {
                        _WarningMessage[sb.ToString()] = true;
                        Logger.Instance.LogUserMessage(sb.ToString(), warning_level);
                    }
                } catch (Exception e) { Logger.Instance.ShowException(e);}
            }
        }
        #endregion

        #region Enums
        /// <summary>
        /// Member names double as text, as _reload_batch shows, so renaming a member changes that
        /// string as well.
        /// </summary>
        public enum eAction
        {
            policy,
            restore_policy,
            configuration,
            restore_configuration,
            av_set_mode,
            av_force_update,
            av_launch_scan,
            av_stop_scan,
            run_process,
            run_service,
            reload_batch,
            copy_file,
            rename_file,
            delete_file,
            message,
            log,
            sleep,
            down_interfaces,
            flush_down_interfaces,
            network_enforcement,
            lock_encrypt_files,
            allow_nepboot,
        }

        /// <summary>
        /// Distinct from eAction even where names match, such as run_process.
        /// </summary>
        public enum eCheck
        {
            file,
            file_date,
            file_size,
            file_content,
            reg,
            reg_content,
            service,
            service_status,
            service_type,
            check_ip,
            check_default_ip,
            check_ip_gate,
            check_ip_dns,
            check_netif_ids,
            check_connection,
            check_name_dns,
            user_ad,
            group_ad,
            av_get_current_state,
            av_check_signature_version,
            av_scan_finished,
            process,
            run_process,
            check_hostname,
            check_network_enforcement,
            check_true,
            check_false,
            Other
        }
        #endregion

        #region Members
        /// <summary>
        /// Shared by every statement and exposed through Dependency as an ICollection, so callers
        /// can add and remove entries directly.
        /// </summary>
        protected static List<sStatementDependency> _dependency = new List<sStatementDependency>();

        protected static string _configuration_depends_on = @"configuration_depends_of";
        protected static string _configuration_pattern = @"configuration_";
        protected static string _configuration_path_wos = @"conf";
        /// <summary>
        /// Evaluates to 'conf/'; the _wos fields hold the same folder names without the trailing
        /// slash.
        /// </summary>
        protected static string _configuration_path = _configuration_path_wos + @"/";
        protected static string _policy_pattern = @"policy_";
        protected static string _policy_path_wos = @"policies";
        /// <summary>
        /// Evaluates to 'policies/'.
        /// </summary>
        protected static string _policy_path = _policy_path_wos + @"/";
        protected static string _batch_path = @"batch/";
        protected static string _ext = @".srx";
        public const string PolicyExportExtension = @"scep";
        protected static string _date = @"date";
        protected static string _reload_true = @"reload_true";
        protected static string _reload_false = @"reload_false";
        protected static string _result_true = @"result_true";
        protected static string _result_false = @"result_false";
        protected static string _param = @"param";
        protected static string _version = @"version";
        protected static string _batch = @"batch";
        protected static string _script = @"script";
        protected static string _check = @"check";
        protected static Formatting _Formating = Formatting.Indented;
        protected static string _action = @"action";
        protected static string _configuration = @"configuration";
        protected static string _restore_configuration = @"restore_conf";
        /// <summary>
        /// Evaluates to 'reload_batch', taken from the enum member name so the two stay in step.
        /// </summary>
        protected static string _reload_batch = eAction.reload_batch.ToString();
        protected static string _true = @"true";
        protected static string _false = @"false";
        [Browsable(false)]
        public const string sDependsOn = @"depends_of";
        [Browsable(false)]
        public const string sBatchPattern = @"batch_";
        [Browsable(false)]
        public const string sValue = @"value";
        [Browsable(false)]
        public const string sStatic = @"static";
        [Browsable(false)]
        public const string sObjectId = @"objectid";

        [Browsable(false)]
        public const string sAntivirus = @"av";
        /// <summary>
        /// Evaluates to 'av/', built from sAntivirus so both names stay consistent.
        /// </summary>
        [Browsable(false)]
        public const string sANTIVIRUS_PATH = sAntivirus + @"/";
        [Browsable(false)]
        public const string sANTIVIRUS_PATH_WOS = sAntivirus;

        [Browsable(false)]
        public const string sCRYPT_PATH = @"cipher/";
        [Browsable(false)]
        public const string sCRYPT_PATH_WOS = @"cipher";

        [Browsable(false)]
        public const string sFDE = @"fde";
        [Browsable(false)]
        public const string sChallenge = @"challenge";
        [Browsable(false)]
        public const string sID = "id";

        [Browsable(false)]
        public const string sLimitVersion = "limit_version";

        /// <summary>
        /// Process-wide tables reached through Dependencies, PolicyDependencies and
        /// ConfDependencies; entries stay until removed and are seen by every statement.
        /// </summary>
        protected static Hashtable _Dependencies = new Hashtable();
        protected static Hashtable _PolicyDependencies = new Hashtable();
        protected static Hashtable _ConfDependencies = new Hashtable();
        /// <summary>
        /// Single shared Stack exposed as BatchStack; an entry that is never popped keeps its Guid
        /// blocked, so later Push calls for that Guid return false.
        /// </summary>
        protected static Stack _Stack = new Stack();
        #endregion

        #region Properties
        public static System.Collections.Generic.ICollection<sStatementDependency> Dependency {
            get { return _dependency;} 
        }

        [Browsable(false)]
        public static string sConfigurationDependsOn { get { return _configuration_depends_on; } }

        [Browsable(false)]
        public static string sConfigurationPattern { get { return _configuration_pattern; } }

        [Browsable(false)]
        public static string sConfigurationPathWOS { get { return _configuration_path_wos; } }

        [Browsable(false)]
        public static string sConfigurationPath { get { return _configuration_path; } }

        [Browsable(false)]
        public static string sPolicyPattern { get { return _policy_pattern; } }

        [Browsable(false)]
        public static string sPolicyPathWOS { get { return _policy_path_wos; } }

        [Browsable(false)]
        public static string sPolicyPath { get { return _policy_path; } }

        [Browsable(false)]
        public static string sBatchPath { get { return _batch_path; } }

        [Browsable(false)]
        public static string sExt { get { return _ext; } }

        [Browsable(false)]
        public static string sDate { get { return _date; } }

        [Browsable(false)]
        public static string sReloadTrue { get { return _reload_true; } }

        [Browsable(false)]
        public static string sReloadFalse { get { return _reload_false; } }

        [Browsable(false)]
        public static string sResultTrue { get { return _result_true; } }

        [Browsable(false)]
        public static string sResultFalse { get { return _result_false; } }

        [Browsable(false)]
        public static string sParam { get { return _param; } }

        [Browsable(false)]
        public static string sVersion { get { return _version; } }

        [Browsable(false)]
        public static string sBatch { get { return _batch; } }

        [Browsable(false)]
        public static string sScript { get { return _script; } }

        [Browsable(false)]
        public static string sCheck { get { return _check; } }

        [Browsable(false)]
        public static Formatting Formating { get { return _Formating; } }

        [Browsable(false)]
        public static string sAction { get { return _action; } }

        [Browsable(false)]
        public static string sConfiguration { get { return _configuration; } }

        [Browsable(false)]
        public static string sRestoreConfiguration { get { return _restore_configuration; } }

        [Browsable(false)]
        public static string sReloadBatch { get { return _reload_batch; } }

        [Browsable(false)]
        public static string sTrue { get { return _true; } }

        [Browsable(false)]
        public static string sFalse { get { return _false; } }

        [Browsable(false)]
        public static Hashtable Dependencies { get { return _Dependencies; } } 

        [Browsable(false)]
        public static Hashtable PolicyDependencies { get { return _PolicyDependencies; } }

        [Browsable(false)]
        public static Hashtable ConfDependencies { get { return _ConfDependencies; } }

        public static Stack BatchStack { get { return _Stack; } }
        [Browsable(false)]        
        public abstract string Label { get; }

        [Browsable(false)]
        public abstract eBatchType enumType { get; }

        public abstract string DBType { get;}

        /// <summary>
        /// Overridden only to attach the display attribute; it reads and writes the same _DBState
        /// field as skEntity.
        /// </summary>
        [Browsable(false)]
        [EnumDisplayControlAttribute(new object[]{ -1, StaticImageList.eImages.tokey, StaticImageList.eImages.lock11 }, typeof(skEntity.eDBState), typeof(EnumDisplayControl), false, false, true, false)]
        public override skEntity.eDBState DBState {
            get { return _DBState; }
            set { _DBState = value; }
        }
        #endregion
        
        /// <summary>
        /// Orders by Name with string.CompareTo, which is culture-sensitive; a null argument
        /// returns -1, placing this statement before it.
        /// </summary>
        public int CompareTo(skStatement statement) {
            if (statement == null) {
                return -1;
            }
            return Name.CompareTo(statement.Name);
        }
        
        public bool loop = false;
        /// <summary>
        /// Does nothing unless overridden.
        /// </summary>
        public virtual void GenerateBatch() {}

        protected skStatement()
        {
        }

        /// <summary>
        /// Copies only Name; the new object keeps the fresh Guid from skEntity's field initializer
        /// and default values for everything else.
        /// </summary>
        protected skStatement(skStatement statement) : this()
        {
            Name = statement.Name;
        }

        /// <summary>
        /// Fills properties from the node through XmlUtils; the event argument is not used here.
        /// </summary>
        public override void FromXml(System.Xml.XmlNode n, XmlGenerableEvent ev)
        {
            XmlUtils.FillObjectFromXml(this, n);
        }

        /// <summary>
        /// The base always throws, so each statement type that is written to configuration XML must
        /// override this.
        /// </summary>
        public virtual void ToConfXml(System.Xml.XmlTextWriter writer)
        {
            throw new NotImplementedException(Messages.GetString(@"Not Implemented, call Inherited methods instead"));
        }
    }
}
