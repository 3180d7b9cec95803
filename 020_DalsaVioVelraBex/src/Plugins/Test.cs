/*
 * Defines the base statement for agent-side checks and a static registry of every built-in check
 * kind. The static constructor registers one BatchHelper per check. Each helper pairs an eCheck
 * value with a keyword, a description and the Test subclass to create. BuildTest then creates one
 * prototype of each into BuiltInTests. Each instance carries its check kind in Type, and Label and
 * ToConfXml combine the helper name or enum name with the subclass's ToLabelParameters or
 * ToConfParameters. Parameter strings use a three-character separator that ParametersToArray
 * splits on and GetConfParameters turns into single colons, after doubling any colon already
 * present.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio;
using DalsaVio.VelraBex;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins {

    // Test ...
    [ImageIndex((int)StaticImageList.eImages.List_Display_Type)]
    public class Test : Statement, IParentStatement {
        
        // members ...
        private static skStatementCollection _BuiltInTests = new skStatementCollection();
        /// <summary>
        /// Shared by every instance: Label looks it up by the integer value of _Type, so each check
        /// kind an instance can hold needs a registered helper or the label falls back to the raw
        /// enum name.
        /// </summary>
        protected static BatchHelperCollection _Helpers = new BatchHelperCollection();
        /// <summary>
        /// Defaults to Other, which is not among the kinds registered in the static constructor, so
        /// an instance made with the parameterless constructor has no matching helper until Type is
        /// set.
        /// </summary>
        protected skStatement.eCheck _Type = skStatement.eCheck.Other;

        #region STATIC

        // static tests

        internal struct TestKeyword
        {
            /// <summary>
            /// Display names for each check: the static constructor passes them as helper names,
            /// BuildTest copies them into Name, and the Type property's converter lists them.
            /// Values wrapped in double underscores are passed on unchanged like the plain-text
            /// ones; this class does no lookup on them.
            /// </summary>
            public const string sAgentVersion = "Agent Version";
            public const string sFile = "__keyword_test_file__";
            public const string sFileDate = "__keyword_test_file_date__";
            public const string sFileSize = "__keyword_test_file_size__";
            public const string sFileContent = "__keyword_test_file_content__";
            public const string sRegistry = "__keyword_test_registrykey__";
            public const string sRegistryContent = "__keyword_test_registrykey_content__";
            public const string sService = "__keyword_test_service__";
            public const string sServiceStatus = "__keyword_test_service_status__";
            public const string sServiceType = "__keyword_test_service_type__";
            public const string sCheckIP = "__keyword_test_network_ip__";
            public const string sCheckDefaultIP = "__keyword_test_network_defaultip__";
            public const string sCheckIPGate = "__keyword_test_network_defaultgate__";
            public const string sCheckIPDNS = "__keyword_test_network_dnsip__";
            public const string sCheckInterface = "__keyword_test_network_activeinterface__";
            public const string sCheckConnection = "__keyword_test_network_connected__";
            public const string sCheckNameDNS = "__keyword_test_domain_name__";
            public const string sUserAD = "__keyword_test_domain_user__";
            public const string sGroupAD = "__keyword_test_domain_group__";
            public const string sAvpState = "__keyword_test_avp_state__";
            public const string sAvpSigVersion = "__keyword_test_avp_sigversion__";
            public const string sAvpEndScan = "__keyword_test_avp_endscan__";
            public const string sProcess = "Process"; // not localized
            public const string sRunProcess = "Run Process"; // not localized
            public const string sCheckHostname = "Hostname"; // not localized
            public const string sCheckNetEnforct = "__keyword_action_networkenforcement__";
            public const string sCheckTrue    = "Return True"; // not localized
            public const string sCheckFalse   = "Return False"; // not localized
        }

        /// <summary>
        /// Descriptions handed to each BatchHelper as its third constructor argument; nothing in
        /// this class reads them back afterward.
        /// </summary>
        internal struct TestDefinition
        {
            public const string sAgentVersion = ""; // not localized
            public const string sFile = "Checks for presence of named file on agent system. Returns TRUE if file is present. Otherwise returns FALSE.";
            public const string sFileDate = "Checks modification date of named file on agent system. Returns FALSE if file's last modification + time defined date are older than current date, or if file is not present. Otherwise, returns TRUE.";
            public const string sFileSize = "Checks size of named file on agent system. Returns TRUE if the file size is greater than or equal to the specified size. Otherwise returns FALSE. If file is not present returns FALSE.";
            public const string sFileContent = "Checks content of named file. Returns TRUE if the file contains character string specified, or if file is not present. If character string is not found, file doesn't exists or is bigger than 5MB, returns FALSE.";
            public const string sRegistry = "Checks for presence of registry key in registry database. Returns TRUE if registry key is present. Otherwise returns FALSE.";
            public const string sRegistryContent = "Checks content of named registry key in the registry database. Returns TRUE if key contains character string specified. Otherwise returns FALSE.";
            public const string sProcess = "Checks for presence of a process running. Returns true if process is running. Otherwise returns FALSE."; // not localized
            public const string sRunProcess = "Launches and checks execution of a process. If wait for execution is set to TRUE, the script will wait for the end of process execution before continuing with other actions. If the process execution continues for more than 10 minutes, the script will run in parallel. If wait for execution is set to FALSE, the script continues in parallel. Returns TRUE if process terminates properly. Otherwise returns FALSE."; // not localized
            public const string sService = "Checks for presence of a service. Returns TRUE if service is present. Otherwise returns FALSE.";
            public const string sServiceStatus = "Checks status of a service. Returns true if the service status corresponds with the specified properties. Otherwise returns FALSE.";
            public const string sServiceType = "Checks type of service. Returns true if the service type corresponds with the specified properties. Otherwise returns FALSE.";
            public const string sCheckIP = "Checks for specified network IP address. Returns TRUE if the IP address is present on one of the computer's network interfaces. Otherwise returns FALSE.";
            public const string sCheckDefaultIP = "Checks default IP address. Returns TRUE if the computer's default IP address corresponds with the defined value. Otherwise returns FALSE.";
            public const string sCheckIPGate = "Checks default gateway IP address. Returns TRUE if the gateway IP address corresponds with the defined value. Otherwise returns FALSE.";
            public const string sCheckIPDNS = "Checks DNS server IP address. Returns TRUE if the DNS IP address corresponds with the defined value. Otherwise returns FALSE.";
            public const string sCheckNameDNS = "Checks the default domain name. Returns TRUE if the computer's default domain name corresponds with the defined value. Otherwise returns FALSE.";
            public const string sCheckHostname = "Check for specified HostName. Returns TRUE if the HostName matches. Otherwise returns FALSE."; // not localized
            public const string sCheckNetEnforct = "__desc_test_checknetworkenforcement__";
            public const string sCheckInterface = "__desc_test_checkinterface__";
            public const string sUserAD = "Checks Active Directory user. Returns TRUE if the user logged on the current interactive session corresponds with the one specified, otherwise returns FALSE.";
            public const string sGroupAD = "__desc_test_groupad__";
            public const string sAvpState = "__desc_test_avp_state__";
            public const string sAvpSigVersion = "__desc_test_avp_sigversion__";
            public const string sAvpEndScan = "__desc_test_avp_endscan__";
            public const string sCheckConnection = "Check for connection between agent and server. If the agent is connected return TRUE, else return FALSE."; // not localized
            public const string sCheckTrue    = "Always returns TRUE."; // not localized
            public const string sCheckFalse   = "Always returns FALSE."; // not localized
        }

        // init static tests
        static Test()
        {
            // Registers 27 helpers, one per check, each keyed by the integer value of its eCheck
            // member and naming the Test subclass that BuildTest will create. The static fields
            // _Helpers and _BuiltInTests are already initialized when this body runs, as are
            // _escapesc and _escapes declared further down.
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.file, TestKeyword.sFile, TestDefinition.sFile, typeof(TestFile)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.file_date, TestKeyword.sFileDate, TestDefinition.sFileDate, typeof(TestFileDate)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.file_size, TestKeyword.sFileSize, TestDefinition.sFileSize, typeof(TestFileSize)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.file_content, TestKeyword.sFileContent, TestDefinition.sFileContent, typeof(TestFileContent)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.reg, TestKeyword.sRegistry, TestDefinition.sRegistry, typeof(TestReg)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.reg_content, TestKeyword.sRegistryContent, TestDefinition.sRegistryContent, typeof(TestRegContent)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.service, TestKeyword.sService, TestDefinition.sService, typeof(TestService)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.service_status, TestKeyword.sServiceStatus, TestDefinition.sServiceStatus, typeof(TestServiceState)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.service_type, TestKeyword.sServiceType, TestDefinition.sServiceType, typeof(TestServiceType)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.check_ip, TestKeyword.sCheckIP, TestDefinition.sCheckIP, typeof(TestIP)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.check_default_ip, TestKeyword.sCheckDefaultIP, TestDefinition.sCheckDefaultIP, typeof(TestIPDefault)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.check_ip_gate, TestKeyword.sCheckIPGate, TestDefinition.sCheckIPGate, typeof(TestIPGate)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.check_ip_dns, TestKeyword.sCheckIPDNS, TestDefinition.sCheckIPDNS, typeof(TestIPDns)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.check_netif_ids, TestKeyword.sCheckInterface, TestDefinition.sCheckInterface, typeof(TestInterface)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.check_connection, TestKeyword.sCheckConnection, TestDefinition.sCheckConnection, typeof(TestConnection)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.check_name_dns, TestKeyword.sCheckNameDNS, TestDefinition.sCheckNameDNS, typeof(TestNameDns)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.user_ad, TestKeyword.sUserAD, TestDefinition.sUserAD, typeof(TestUserAD)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.group_ad, TestKeyword.sGroupAD, TestDefinition.sGroupAD, typeof(TestGroupAD)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.av_get_current_state, TestKeyword.sAvpState, TestDefinition.sAvpState, typeof(TestAntivirusState)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.av_check_signature_version, TestKeyword.sAvpSigVersion, TestDefinition.sAvpSigVersion, typeof(TestAntivirusSignature)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.av_scan_finished, TestKeyword.sAvpEndScan, TestDefinition.sAvpEndScan, typeof(TestAntivirusEndScan)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.process, TestKeyword.sProcess, TestDefinition.sProcess, typeof(TestProcess)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.run_process, TestKeyword.sRunProcess, TestDefinition.sRunProcess, typeof(TestRunProcess)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.check_hostname, TestKeyword.sCheckHostname, TestDefinition.sCheckHostname, typeof(TestHostname)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.check_network_enforcement, TestKeyword.sCheckNetEnforct, TestDefinition.sCheckNetEnforct, typeof(TestNetworkEnforcement)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.check_true, TestKeyword.sCheckTrue, TestDefinition.sCheckTrue, typeof(TestTrue)));
            _Helpers.Add(new BatchHelper((int)skStatement.eCheck.check_false, TestKeyword.sCheckFalse, TestDefinition.sCheckFalse, typeof(TestFalse)));

            // Builds one prototype per helper, fetching each through the collection indexer with
            // the same integer key used at registration, so this block must follow all the Add
            // calls above. A helper whose type cannot be created yields null, which is passed to
            // Add as it is.
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.file]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.file_date]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.file_size]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.file_content]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.reg]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.reg_content]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.service]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.service_status]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.service_type]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.check_ip]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.check_default_ip]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.check_ip_gate]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.check_ip_dns]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.check_netif_ids]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.check_connection]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.check_name_dns]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.user_ad]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.group_ad]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.av_get_current_state]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.av_check_signature_version]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.av_scan_finished]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.process]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.run_process]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.check_hostname]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.check_network_enforcement]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.check_true]));
            _BuiltInTests.Add(BuildTest(_Helpers[(int)skStatement.eCheck.check_false]));
        }

        /// <summary>
        /// Creates helper.Type through its public parameterless constructor and stamps Type and
        /// Name from the helper. Returns null when helper is null, when the created object is not a
        /// Test, or when construction throws. The exception is logged rather than rethrown, because
        /// an exception escaping the static constructor would surface as a
        /// TypeInitializationException and leave the whole Test class unusable.
        /// </summary>
        private static Test BuildTest(BatchHelper helper)
        {
            try
            {
                if (helper != null)
                {
                    // The as cast turns a type that does not derive from Test into null instead of
                    // an InvalidCastException.
                    Test tst = System.Activator.CreateInstance(helper.Type) as Test;
                    if (tst != null)
                    {
                        // The helper key is an int, so it is cast back to the enum. Setting it
                        // through the virtual property lets a subclass override see the
                        // assignment.
                        tst.Type = (skStatement.eCheck)(helper.Key);
                        tst.Name = helper.Name;
                        return tst;
                    }
                }
            }
            catch (Exception exc)
            {
                // Logged exceptions fall through to the null return below.
                Logger.Instance.ShowException(exc);
            }
            return null;
        }

        // static properties ...
        [Browsable(false)]
        public static skStatementCollection BuiltInTests
        {
            // Returns the same collection instance on every call, so any change a caller makes to
            // it is seen by all other users.
            get { return _BuiltInTests; }
        }

        [Browsable(false)]
        public static BatchHelperCollection Helpers
        {
            get { return _Helpers; }
        }

        #endregion

        // construction ...
        public Test()
        {
        }

        /// <summary>
        /// base(test) copies the Statement state; Type is copied separately because _Type belongs
        /// to this class.
        /// </summary>
        public Test(Test test) : base(test)
        {
            this.Type = test.Type;
        }

        // public methods ...
        [EnumDisplayControl(new object[] {StaticImageList.eImages.Function,StaticImageList.eImages.Function,StaticImageList.eImages.Function,StaticImageList.eImages.Function,StaticImageList.eImages.Key16x16,StaticImageList.eImages.Key16x16,StaticImageList.eImages.TableIcon,StaticImageList.eImages.TableIcon,StaticImageList.eImages.TableIcon,StaticImageList.eImages.Computer,StaticImageList.eImages.Computer,StaticImageList.eImages.Computer,StaticImageList.eImages.Computer,StaticImageList.eImages.Computer,StaticImageList.eImages.Computer,StaticImageList.eImages.Network,StaticImageList.eImages.Network,StaticImageList.eImages.Network,StaticImageList.eImages.AuthenticationGateway,StaticImageList.eImages.AuthenticationGateway,StaticImageList.eImages.AuthenticationGateway,StaticImageList.eImages.ModifAgent16x16,StaticImageList.eImages.ModifAgent16x16,StaticImageList.eImages.Hostname,StaticImageList.eImages.Computer,StaticImageList.eImages.TaskList24X24,StaticImageList.eImages.StartProcess}, typeof(skStatement.eCheck), typeof(EnumDisplayControl), true)]
        [LocalizableCategory("Properties", 0, 37), LocalizableName("Check"), Rank(0), LocalizableEnumTypeConverter(new string[] {TestKeyword.sFile, TestKeyword.sFileDate, TestKeyword.sFileSize, TestKeyword.sFileContent, TestKeyword.sRegistry, TestKeyword.sRegistryContent, TestKeyword.sService, TestKeyword.sServiceStatus, TestKeyword.sServiceType, TestKeyword.sCheckIP, TestKeyword.sCheckDefaultIP, TestKeyword.sCheckIPGate, TestKeyword.sCheckIPDNS, TestKeyword.sCheckInterface, TestKeyword.sCheckConnection, TestKeyword.sCheckNameDNS, TestKeyword.sUserAD, TestKeyword.sGroupAD, TestKeyword.sAvpState, TestKeyword.sAvpSigVersion, TestKeyword.sAvpEndScan, TestKeyword.sProcess, TestKeyword.sRunProcess, TestKeyword.sCheckHostname, TestKeyword.sCheckNetEnforct, TestKeyword.sCheckTrue, TestKeyword.sCheckFalse}, typeof(skStatement.eCheck), typeof(GenericEnumTypeConverter))]
        public virtual skStatement.eCheck Type
        {
            // The display attributes above list 27 images and 27 keywords in the same order as the
            // helper registrations in the static constructor. Adding a check means extending both
            // arrays alongside a new registration.
            get { return _Type; }
            set { _Type = value; }
        }

        internal static string[] ParametersToArray(string parameters)
        {
            if ((parameters == null) || (parameters.Length <= 0))
            {
                return null;
            }
            return parameters.Replace(_escapes, new string('\u00A0', 1)).Split('\u00A0');
        }

        /// <summary>
        /// Converts a separator-joined parameter string into the conf form, leaving single colons
        /// only at field boundaries and doubled colons for literal ones. Example: "C:\app" +
        /// _escapes + "5" becomes "C::\app" + _escapes + "5" and then "C::\app:5".
        /// </summary>
        public static string GetConfParameters(string parameters)
        {
            try
            {
                // Null or empty input gives string.Empty, and any exception is logged and also
                // gives string.Empty, so callers always receive a non-null string.
                if ((parameters == null) || (parameters.Length <= 0))
                {
                    return string.Empty;
                }
                // Doubling has to happen before the separator replacement; in the other order, the
                // colons produced for separators would be doubled as well.
                parameters = parameters.Replace(":", "::");
                return parameters.Replace(_escapes, ":");
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception);
                return string.Empty;
            }
        }

        [Browsable(false), SkyDiffBrowsable(false)]
        public virtual string ToConfParameters
        {
            // Subclasses override this with their own parameters. The base value is a fixed string
            // that ToConfXml writes as the param attribute for any subclass that does not override
            // it.
            get { return "________yuyu_conf________"; }
        }

        [Browsable(false), SkyDiffBrowsable(false)]
        public virtual string ToLabelParameters
        {
            // Same pattern for the text after " : " in Label; subclasses return their own
            // formatted parameters.
            get { return "________yuyu_label________"; }
        }

        /// <summary>
        /// Parameter separator: NBSP, comma, NBSP. _escapes is built from this array by a static
        /// initializer, and static initializers run in text order, so this array must stay declared
        /// first. A null array would make _escapes empty, and String.Replace rejects an empty
        /// search string.
        /// </summary>
        internal static char[] _escapesc = {'\U000000A0' , ',', '\U000000A0'};
        internal static string _escapes = new string(_escapesc);

        // implementation of IStatement ...
        [Browsable(false), SkyDiffBrowsable(false)]
        public override string Label
        {
            get
            {
                // Uses the helper's name when one is registered for _Type, otherwise the enum
                // member name, giving "<name> : <label parameters>". For a TestAntivirusState this
                // is its keyword followed by " : " and nothing, since its label parameters are
                // empty.
                BatchHelper helper = _Helpers[(int)_Type];
                return string.Format("{0} : {1}", (helper == null) ? _Type.ToString() : helper.Name, ToLabelParameters);
            }
        }

        [Browsable(false), SkyDiffBrowsable(false)]
        public override eBatchType enumType
        {
            // Both this and DBType are constants shared by every Test subclass shown here, since
            // none override them.
            get { return eBatchType.Test; }
        }

        [Browsable(false), SkyDiffBrowsable(false)]
        public override string DBType
        {
            get { return "T"; }
        }

        // overrides ...
        public override void FromXml(XmlNode n, XmlGenerableEvent ev)
        {
            // TestGroupAD, UserDefinedTest and their subclasses load regardless of licence.
            // Because || short-circuits, the licence is only queried for other test types, which
            // load only when TypeCore permits the Advanced level.
            if ((this is TestGroupAD) || (this is UserDefinedTest) || TypeCore.Instance.isPermitLicenceAccess(eVersion.Advanced))
            {
                base.FromXml(n, ev);
            }
            else
            {
                // base.FromXml is not called, so none of the node's attributes are read into this
                // instance; cancellation is reported through ev instead.
                ev.Cancel = true;
            }
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Writes only Type and DiffId. Subclasses call this first and then append their own
            // attributes, as TestAntivirusSignature and TestNetworkEnforcement do.
            XmlUtils.WriteAttribute(this, "Type", this.Type, w);
            XmlUtils.WriteAttribute(this, "DiffId", this.DiffId, w);
        }

        public override void ToConfXml(XmlTextWriter writer)
        {
            try
            {
                // A null writer returns without output and without logging.
                if (writer == null)
                {
                    return;
                }
                writer.WriteStartElement(skStatement.sCheck);
                // The inner try lets WriteEndElement still run when writing an attribute fails, so
                // the element opened above is closed and the XML stays balanced.
                try
                {
                    // value holds the enum member name, not its number. param holds the subclass's
                    // ToConfParameters, usually colon-joined fields produced by GetConfParameters.
                    writer.WriteAttributeString("value", this.Type.ToString());
                    writer.WriteAttributeString(skStatement.sParam, ToConfParameters);
                }
                catch (Exception exception)
                {
                    Logger.Instance.ShowException(exception);
                }
                writer.WriteEndElement();
            }
            catch (Exception exception)
            {
                // Failures from WriteStartElement or WriteEndElement are logged and do not
                // propagate to the caller.
                Logger.Instance.ShowException(exception);
            }
        }
    }
}
