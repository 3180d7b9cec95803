/*
 * Defines the abstract base for script tests and the static catalogue in which every concrete test
 * kind is registered. When the type is first initialized, static initialization builds a
 * BatchHelperCollection that maps each ECheck value to a keyword, a description and a concrete
 * Test subclass. In the same pass it creates one sample of each kind into the BuiltInTests
 * collection. Instances here carry only their ECheck value; subclasses add parameters and expose
 * them through ToLabelParameters, which Label combines with the helper name. The Generate methods
 * assemble ready-made user-defined tests that wrap a single check in a keyword node.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Drawing.Design;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Keywords;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
	/// <summary>
	/// Base of every test statement. It stores which ECheck kind it is and resolves its display and
	/// invariant labels by looking that kind up in the shared helper catalogue. When the lookup
	/// gives null, it falls back to the enum member name.
	/// </summary>
	[ImageName("policy_script_test")]
	public abstract class Test : SKStatement, IInvariantLabel
	{
		/// <summary>
		/// Description texts per test kind. Each one that has a registered check matches the
		/// description passed to InitializeBatchHelpers for that check.
		/// </summary>
		internal struct TestDefinition
		{
            // Agent Version
            public const string sAgentVersion = "";
            // Check file
            public const string sFile = "Checks for presence of named file on agent system. Returns TRUE if file is present. Otherwise returns FALSE.";
            // Check file date
            public const string sFileDate = "Checks modification date of named file on agent system. Returns FALSE if file's last modification + time defined date are older than current date, or if file is not present. Otherwise, returns TRUE.";
            // Check file size
            public const string sFileSize = "Checks size of named file on agent system. Returns TRUE if the file size is greater than or equal to the specified size. Otherwise returns FALSE. If file is not present returns FALSE.";
            // Check file content
            public const string sFileContent = "Checks content of named file. Returns TRUE if the file contains character string specified, or if file is not present. If character string is not found, file doesn't exists or is bigger than 5MB, returns FALSE.";
            // Test Registry key
            public const string sRegistry = "__g_script_test_registrykey_description__";
            // Test Registry key content
            public const string sRegistryContent = "__g_script_test_registrykey_content_description__";
            // Check process
            public const string sProcess = "Checks for presence of a process running. Returns true if process is running. Otherwise returns FALSE.";
            // Run process
            public const string sRunProcess = "Launches and checks execution of a process. If wait for execution is set to TRUE, the script will wait for the end of process execution before continuing with other actions. If the process execution continues for more than 10 minutes, the script will run in parallel. If wait for execution is set to FALSE, the script continues in parallel. Returns TRUE if process terminates properly. Otherwise returns FALSE.";
            // Check service
            public const string sService = "Checks for presence of a service. Returns TRUE if service is present. Otherwise returns FALSE.";
            // Check service status
            public const string sServiceStatus = "Checks status of a service. Returns true if the service status corresponds with the specified properties. Otherwise returns FALSE.";
            // Check service type
            public const string sServiceType = "Checks type of service. Returns true if the service type corresponds with the specified properties. Otherwise returns FALSE.";
            // Check network IP
            public const string sCheckIP = "Checks for specified network IP address. Returns TRUE if the IP address is present on one of the computer's network interfaces. Otherwise returns FALSE.";
            // Check Default IP
            public const string sCheckDefaultIP = "Checks default IP address. Returns TRUE if the computer's default IP address corresponds with the defined value. Otherwise returns FALSE.";
            // Check Default Gateway
            public const string sCheckIPGate = "Checks default gateway IP address. Returns TRUE if the gateway IP address corresponds with the defined value. Otherwise returns FALSE.";
            // Check DNS server
            public const string sCheckIPDNS = "Checks DNS server IP address. Returns TRUE if the DNS IP address corresponds with the defined value. Otherwise returns FALSE.";
            // Check Domain Name
            public const string sCheckNameDNS = "Checks the default domain name. Returns TRUE if the computer's default domain name corresponds with the defined value. Otherwise returns FALSE.";
            // Check HostName
            public const string sCheckHostname = "Check for specified HostName. Returns TRUE if the HostName matches. Otherwise returns FALSE.";
            // Check Network Enforcement
            public const string sCheckNetEnforct = "__desc_test_checknetworkenforcement__";
            // Check active interface
            public const string sCheckInterface = "__desc_test_checkinterface__";
            // Check Active Directory User
            public const string sUserAD = "Checks Active Directory user. Returns TRUE if the user logged on the current interactive session corresponds with the one specified, otherwise returns FALSE.";
            // Check Active Directory Group
            public const string sGroupAD = "__desc_test_groupad__";
            // Check Antivirus State
            public const string sAvpState = "__desc_test_avp_state__";
            // Check Antivirus Signature File Version
            public const string sAvpSigVersion = "__desc_test_avp_sigversion__";
            // Check Antivirus Last Signature Update
            public const string sAvpEndScan = "__desc_test_avp_endscan__";
            // Check Connection
            public const string sCheckConnection = "Check for connection between agent and server. If the agent is connected return TRUE, else return FALSE.";
            // TRUE
            public const string sCheckTrue = "Always returns TRUE.";
            // FALSE
            public const string sCheckFalse = "Always returns FALSE.";
		}

		/// <summary>
		/// Keyword names per test kind, equal to the names InitializeBatchHelpers registers for the
		/// corresponding checks. sAgentVersion has no registered helper.
		/// </summary>
		internal struct TestKeyword
		{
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
            public const string sProcess = "Process";
            public const string sRunProcess = "Run Process";
            public const string sCheckHostname = "Hostname";
            public const string sCheckNetEnforct = "__keyword_action_networkenforcement__";
            public const string sCheckTrue = "Return True";
            public const string sCheckFalse = "Return False";
		}

		/// <summary>
		/// Which check this instance performs. It selects the helper used by Label and
		/// InvariantLabel, and it is the value written as the TestType XML attribute.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
		private ECheck _TestType;
        /// <summary>
        /// Separator sequence (space, comma, space) that GetConfParameters turns into a single
        /// colon.
        /// </summary>
        internal static string _escapes = " , ";

        /// <summary>
        /// Builds the always-true user test: an IfAnd keyword holding one TestTrue, named "(true)"
        /// and identified by SKDefinedGuids.TrueTest.
        /// </summary>
        public static UserDefinedTest GenerateDefaultTest()
        {
            UserDefinedTest test = new UserDefinedTest();
            Keyword key = new Keyword(EKeyword.IfAnd);
            test.Children.Add(new Keyword(EKeyword.IfAnd));
            TestTrue testTrue = new TestTrue();
            // Setting the type explicitly makes Label and InvariantLabel resolve through the
            // CheckTrue helper.
            testTrue.TestType = ECheck.CheckTrue;
            test.Children.Add(key);
            key.Children.Add(testTrue);
            test.Name = "(true)";
            test.Guid = SKDefinedGuids.TrueTest;
            return test;
        }

        /// <summary>
        /// Same shape as the default test, but the keyword holds a TestConnection instead of a
        /// TestTrue, and the test carries the ConnectedTest guid.
        /// </summary>
        public static UserDefinedTest GenerateConnectedTest()
        {
            UserDefinedTest test = new UserDefinedTest();
            Keyword key = new Keyword(EKeyword.IfAnd);
            test.Children.Add(new Keyword(EKeyword.IfAnd));
            TestConnection testC = new TestConnection();
            testC.TestType = ECheck.CheckConnection;
            key.KeywordType = EKeyword.IfAnd;
            test.Children.Add(key);
            key.Children.Add(testC);
            test.Name = "(connected)";
            test.Guid = SKDefinedGuids.ConnectedTest;
            return test;
        }

        /// <summary>
        /// Mirror of GenerateConnectedTest: the keyword around the same connection check is
        /// switched to IfNot, giving the "(disconnected)" test with the DisconnectedTest guid.
        /// </summary>
        public static UserDefinedTest GenerateDisconnectedTest()
        {
            UserDefinedTest test = new UserDefinedTest();
            Keyword key = new Keyword(EKeyword.IfAnd);
            test.Children.Add(new Keyword(EKeyword.IfAnd));
            TestConnection testC = new TestConnection();
            testC.TestType = ECheck.CheckConnection;
            // Apart from the name and guid, this assignment is the only difference from
            // GenerateConnectedTest.
            key.KeywordType = EKeyword.IfNot;
            test.Children.Add(key);
            key.Children.Add(testC);
            test.Name = "(disconnected)";
            test.Guid = SKDefinedGuids.DisconnectedTest;
            return test;
        }

        /// <summary>
        /// Must stay declared before _helpers. Static field initializers run in textual order, and
        /// InitializeBatchHelpers adds to this collection, so moving it below _helpers would leave
        /// it null during that call.
        /// </summary>
        private static SKStatementCollection _BuiltInTests = new SKStatementCollection();
        /// <summary>
        /// Filled once by InitializeBatchHelpers when the type is first initialized. Every
        /// (int)ECheck lookup in Label and InvariantLabel reads from here.
        /// </summary>
        private static BatchHelperCollection _helpers = InitializeBatchHelpers();

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private static BatchHelperCollection InitializeBatchHelpers()
        {
            BatchHelperCollection l_helpers = new BatchHelperCollection();
            l_helpers.Add(new BatchHelper((int)ECheck.File, "__keyword_test_file__",
                "Checks for presence of named file on agent system. Returns TRUE if file is present. Otherwise returns FALSE."
                , typeof(TestTypes.File.TestFile)));
            l_helpers.Add(new BatchHelper((int)ECheck.FileDate, "__keyword_test_file_date__",
                "Checks modification date of named file on agent system. Returns FALSE if file's last modification + time defined date are older than current date, or if file is not present. Otherwise, returns TRUE.",
                typeof(TestTypes.File.TestFileDate)));
            l_helpers.Add(new BatchHelper((int)ECheck.FileSize, "__keyword_test_file_size__",
                "Checks size of named file on agent system. Returns TRUE if the file size is greater than or equal to the specified size. Otherwise returns FALSE. If file is not present returns FALSE.",
                typeof(TestTypes.File.TestFileSize)));
            l_helpers.Add(new BatchHelper((int)ECheck.FileContent, "__keyword_test_file_content__",
                "Checks content of named file. Returns TRUE if the file contains character string specified, or if file is not present. If character string is not found, file doesn't exists or is bigger than 5MB, returns FALSE.",
                typeof(TestTypes.File.TestFileContent)));
            l_helpers.Add(new BatchHelper((int)ECheck.Reg, "__keyword_test_registrykey__", "__g_script_test_registrykey_description__", typeof(TestTypes.Registry.TestReg)));
            l_helpers.Add(new BatchHelper((int)ECheck.RegContent, "__keyword_test_registrykey_content__", "__g_script_test_registrykey_content_description__", typeof(TestTypes.Registry.TestRegContent)));
            l_helpers.Add(new BatchHelper((int)ECheck.Service, "__keyword_test_service__",
                "Checks for presence of a service. Returns TRUE if service is present. Otherwise returns FALSE.",
                typeof(TestTypes.Service.TestService)));
            l_helpers.Add(new BatchHelper((int)ECheck.ServiceStatus, "__keyword_test_service_status__",
                "Checks status of a service. Returns true if the service status corresponds with the specified properties. Otherwise returns FALSE.",
                typeof(TestTypes.Service.TestServiceState)));
            l_helpers.Add(new BatchHelper((int)ECheck.ServiceType, "__keyword_test_service_type__",
                "Checks type of service. Returns true if the service type corresponds with the specified properties. Otherwise returns FALSE.",
                typeof(TestTypes.Service.TestServiceType)));
            l_helpers.Add(new BatchHelper((int)ECheck.CheckIP, "__keyword_test_network_ip__",
                "Checks for specified network IP address. Returns TRUE if the IP address is present on one of the computer's network interfaces. Otherwise returns FALSE.",
                typeof(TestTypes.Network.TestIP)));
            l_helpers.Add(new BatchHelper((int)ECheck.CheckDefaultIP, "__keyword_test_network_defaultip__",
                "Checks default IP address. Returns TRUE if the computer's default IP address corresponds with the defined value. Otherwise returns FALSE.",
                typeof(TestTypes.Network.TestIPDefault)));
            l_helpers.Add(new BatchHelper((int)ECheck.CheckIPGate, "__keyword_test_network_defaultgate__",
                "Checks default gateway IP address. Returns TRUE if the gateway IP address corresponds with the defined value. Otherwise returns FALSE.",
                typeof(TestTypes.Network.TestIPGate)));
            l_helpers.Add(new BatchHelper((int)ECheck.CheckIPDns, "__keyword_test_network_dnsip__",
                "Checks DNS server IP address. Returns TRUE if the DNS IP address corresponds with the defined value. Otherwise returns FALSE.",
                typeof(TestTypes.Network.TestIPDns)));
            l_helpers.Add(new BatchHelper((int)ECheck.CheckNetIfIds, "__keyword_test_network_activeinterface__",
                "__desc_test_checkinterface__",
                typeof(TestTypes.Network.TestInterface)));
            l_helpers.Add(new BatchHelper((int)ECheck.CheckConnection, "__keyword_test_network_connected__", "Check for connection between agent and server. If the agent is connected return TRUE, else return FALSE.", typeof(TestTypes.Network.TestConnection)));
            l_helpers.Add(new BatchHelper((int)ECheck.CheckNameDns, "__keyword_test_domain_name__",
                "Checks the default domain name. Returns TRUE if the computer's default domain name corresponds with the defined value. Otherwise returns FALSE.",
                typeof(TestTypes.Network.TestNameDns)));
            l_helpers.Add(new BatchHelper((int)ECheck.UserAD, "__keyword_test_domain_user__",
                "Checks Active Directory user. Returns TRUE if the user logged on the current interactive session corresponds with the one specified, otherwise returns FALSE.",
                typeof(TestUserAD)));
            l_helpers.Add(new BatchHelper((int)ECheck.GroupAD, "__keyword_test_domain_group__", "__desc_test_groupad__", typeof(TestGroupAD)));

            l_helpers.Add(new BatchHelper((int)ECheck.Process, "Process", "Checks for presence of a process running. Returns true if process is running. Otherwise returns FALSE.", typeof(TestProcess)));
            l_helpers.Add(new BatchHelper((int)ECheck.RunProcess, "Run Process",
                "Launches and checks execution of a process. If wait for execution is set to TRUE, the script will wait for the end of process execution before continuing with other actions. If the process execution continues for more than 10 minutes, the script will run in parallel. If wait for execution is set to FALSE, the script continues in parallel. Returns TRUE if process terminates properly. Otherwise returns FALSE.",
                typeof(TestRunProcess)));
            l_helpers.Add(new BatchHelper((int)ECheck.CheckHostName, "Hostname",
                "Check for specified HostName. Returns TRUE if the HostName matches. Otherwise returns FALSE.",
                typeof(TestHostName)));
            l_helpers.Add(new BatchHelper((int)ECheck.CheckNetworkEnforcement, "__keyword_action_networkenforcement__",
                "__desc_test_checknetworkenforcement__", typeof(TestNetworkEnforcement)));
            l_helpers.Add(new BatchHelper((int)ECheck.CheckTrue, "Return True",
                "Always returns TRUE.",
                typeof(TestTrue)));
            l_helpers.Add(new BatchHelper((int)ECheck.CheckFalse, "Return False",
                "Always returns FALSE.",
                typeof(TestFalse)));

            // Lookups use the ECheck value cast to int, matching the keys registered above. The
            // order of these lines is the order in which BuiltInTests exposes the samples.
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.File]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.FileDate]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.FileSize]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.FileContent]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.Reg]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.RegContent]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.Service]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.ServiceStatus]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.ServiceType]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.CheckIP]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.CheckDefaultIP]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.CheckIPGate]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.CheckIPDns]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.CheckNetIfIds]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.CheckConnection]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.CheckNameDns]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.UserAD]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.GroupAD]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.Process]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.RunProcess]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.CheckHostName]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.CheckNetworkEnforcement]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.CheckTrue]));
            _BuiltInTests.Add(BuildTest(l_helpers[(int)ECheck.CheckFalse]));

            return l_helpers;
        }

        /// <summary>
        /// Creates a fresh instance of the helper's class and stamps it with the helper's key as
        /// TestType and the helper's name as Name. Returns null when the helper is null or the
        /// created object is not a Test.
        /// </summary>
        private static Test BuildTest(BatchHelper helper)
        {
            if (helper != null)
            {
                // The "as" cast gives null rather than an exception when the registered type does
                // not derive from Test.
                Test test = Activator.CreateInstance(helper.BatchHelperType) as Test;
                if (test != null)
                {
                    test.TestType = (ECheck)helper.Key;
                    test.Name = helper.Name;

                    return test;
                }
            }
            return null;
        }

        /// <summary>
        /// Shared sample instances, one per registered check. Callers receive the same collection
        /// object on every call.
        /// </summary>
        [Browsable(false)]
        public static SKStatementCollection BuiltInTests
        {
            get { return _BuiltInTests; }
        }

        /// <summary>
        /// The catalogue shared by every instance's Label and InvariantLabel.
        /// </summary>
        [Browsable(false)]
        public static BatchHelperCollection Helpers
        {
            get { return _helpers; }
        }

        /// <summary>
        /// Protected constructors mean only subclasses create instances. This one leaves TestType
        /// at the enum's default value.
        /// </summary>
        protected Test()
        {
        }

        /// <summary>
        /// Copy constructor that copies only the check kind. Subclasses copy their own parameters
        /// after calling it, and it already rejects a null source with ArgumentNullException.
        /// </summary>
        protected Test(Test test)
        {
            if (test == null)
                throw new ArgumentNullException("test");

            _TestType = test.TestType;
        }

        [Browsable(false)]
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Check")]
        [Rank(0)]
        public virtual ECheck TestType
        {
            get { return _TestType; }
            set { _TestType = value; }
        }

        /// <summary>
        /// Null or empty input gives an empty string. Otherwise every existing colon is doubled
        /// first, and then each " , " becomes one colon: "a:b , c" becomes "a::b , c" and then
        /// "a::b:c". Swapping the two steps would also double the colons that stand for separators.
        /// </summary>
        internal static string GetConfParameters(string parameters)
        {
            if (parameters == null || parameters.Length <= 0)
                return string.Empty;

            parameters = parameters.Replace(":", "::");

            return parameters.Replace(_escapes, ":");
        }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public virtual string ToLabelParameters
        {
            get { return string.Empty; }
        }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public virtual string InvariantLabel
        {
            get
            {
                BatchHelper helper = _helpers[(int)_TestType];
                if (helper != null)
                    return helper.InvariantLabel;

                return _TestType.ToString();
            }
        }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override string Label
        {
            // With null, empty or whitespace parameter text, the label is the helper name alone;
            // otherwise it is "name : parameters". For a TestGroupAD with domain "corp" and group
            // "admins" it is "<helper name> : corp:admins". With both names empty the parameters
            // are ":", which is not whitespace, so the label ends in " : :".
            get
            {
                BatchHelper helper = _helpers[(int)_TestType];
                if (string.IsNullOrWhiteSpace(ToLabelParameters))
                {
                    if (helper != null)
                        return helper.Name;

                    return _TestType.ToString();
                }
                else
                {
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} : {1}",
                        helper == null ? _TestType.ToString() : helper.Name,
                        ToLabelParameters);
                }
            }
        }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override EBatchType EnumType
        {
            get { return EBatchType.Test; }
        }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public override string DBType
        {
            get { return "T"; }
        }

        /// <summary>
        /// Rejects a null event argument before delegating, so the base reader never receives one.
        /// This override reads nothing beyond what the base reads.
        /// </summary>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            if (ev == null)
                throw new ArgumentNullException("ev");
            base.FromXml(node, ev);
        }

        /// <summary>
        /// Base attributes are written first and TestType after them. Subclasses follow the same
        /// pattern, appending their own attributes after calling this.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            XmlUtils.WriteAttribute(this, "TestType", TestType, w);
        }
	}
}
