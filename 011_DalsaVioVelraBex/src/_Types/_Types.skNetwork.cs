/*
 * Defines a network group that holds challenge, cipher, antivirus and version-limit settings, plus
 * three ordered lists of links (configuration, policy and batch), each naming a context test.
 * Before check-in, CheckValidityBeforeCheckIn rejects any list in which two live links share a
 * context. ToConfXml turns the group into agent configuration for each host listed by its
 * identifiers. For each host it writes at most one script entry pointing at the start of a link
 * chain, followed by the challenge, cipher, antivirus and version entries. It then renders each
 * chain as numbered batch files whose true and false branches reload the next file or the next
 * chain. Chain files are hashed with MD5, versioned through the database connection and cached in
 * the shared skStatement.Dependencies map. Static name parts and per-instance chain indexes carry
 * state between these steps, so the batch chain must be built before the policy chain, and the
 * policy chain before the configuration chain.
 */
namespace DalsaVio.VelraBex._Types
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Data;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Security.Cryptography;

    using DalsaVio._Localization;
    using DalsaVio._Utils;
    using DalsaVio.VelraBex;
    using DalsaVio.VelraBex._Utils;
    using DalsaVio.VelraBex.Plugins;

    /// <summary>
    /// Besides its persisted settings, an instance keeps scratch state for one ToConfXml run: the
    /// three chain indexes and the _DependsOn set. The chain name parts _pattern and _name are
    /// static and therefore shared by every instance.
    /// </summary>
    public sealed class skNetwork : skEntity
    {
        #region DEFAULT_NETWORK_NAME

        public const string DEFAULT_ALL_NETWORK_NAME = "All";

        public const string DEFAULT_ALL_EXT_XP_NETWORK_NAME = "Lost And Found";


        /// <summary>
        /// Null until set; while it is null, DisplayName falls back to the entity Name.
        /// </summary>
        private string _DisplayName = null;

        #endregion

        #region Properties

        public string DisplayName
        {
            get
            {
                // Only null falls back to Name; an empty string set through the setter is returned
                // as it is.
                return this._DisplayName?? this.Name;
            }
            set
            {
                this._DisplayName = value;
            }
        }

        #region RISK LEVEL PROPERTIES

        /// <summary>
        /// Created non-null so that WriteChallenges and Clone can read the challenge slots and call
        /// Clone on a fresh network without a null check.
        /// </summary>
        private NetworkChallengeConfiguration _challenges = new NetworkChallengeConfiguration();

        /// <summary>
        /// Get or set the challenges.
        /// </summary>
        [LocalizableCategoryAttribute("__g_groupbox_challenges__", 2, 213)]
        [ModuleAttribute(63L)]
        public NetworkChallengeConfiguration Challenges
        {
            get
            {
                return this._challenges;
            }
            set
            {
                this._challenges = value;
            }
        }

        #endregion

        #region ANTIVIRUS PROPERTIES

        /// <summary>
        /// Created non-null because Option_2, Clone and WriteAntivirusPolicy read AntivirusGuid on
        /// it directly.
        /// </summary>
        private NetworkAntivirusConfiguration _AntivirusConfiguration = new NetworkAntivirusConfiguration();

        /// <summary>
        /// Get or set the antivirus configuration.
        /// </summary>
        [LocalizableCategoryAttribute("__g_groupbox_antiviruspanel__", 1, 238)]
        [ModuleAttribute(256L)]
        public NetworkAntivirusConfiguration AntivirusConfiguration
        {
            get
            {
                return this._AntivirusConfiguration;
            }
            set
            {
                this._AntivirusConfiguration = value;
            }
        }

        /// <remarks>
        /// For correctly serializable in file (.conf and .srz)
        /// </remarks>
        [Browsable(false)]
        public override object Option_2
        {
            // Flattens the antivirus policy reference to its Guid text, so it can be stored as a
            // plain option value.
            get
            {
                return this.AntivirusConfiguration.AntivirusGuid.ToString();
            }
            set
            {
                // Only a string is parsed back; null or any other type resets the reference to
                // Guid.Empty. A string that is not a valid Guid makes the Guid constructor throw a
                // FormatException, and the previous value stays in place.
                if (value is string)
                {
                    this.AntivirusConfiguration.AntivirusGuid = new Guid((string)value);
                }
                else
                {
                    this.AntivirusConfiguration.AntivirusGuid = Guid.Empty;
                }
            }
        }

        #endregion

        #region CIPHER PROPERTIES

        /// <summary>
        /// Created non-null because Option_1, Clone and WriteCipherPolicy read CipherPolicyGuid on
        /// it directly.
        /// </summary>
        private NetworkCipherConfiguration _CipherConfiguration = new NetworkCipherConfiguration();

        /// <summary>
        /// Get or set the cipher configuration.
        /// </summary>
        [ModuleAttribute(64L)]
        [LocalizableCategoryAttribute("__g_groupbox_cipherpanel__", 0, 226)]
        public NetworkCipherConfiguration CipherConfiguration
        {
            get
            {
                return this._CipherConfiguration;
            }
            set
            {
                this._CipherConfiguration = value;
            }
        }

        /// <remarks>
        /// For correctly serializable in file (.conf and .srz)
        /// </remarks>
        [Browsable(false)]
        public override string Option_1
        {
            get
            {
                // Mirrors Option_2 for the cipher policy: the Guid travels as its string form.
                string valueReturned = this.CipherConfiguration.CipherPolicyGuid.ToString();
                return (valueReturned);
            }
            set
            {
                // Null resets the reference to Guid.Empty. Any other text goes through the Guid
                // constructor, which throws a FormatException on malformed input.
                if (value != null)
                {
                    this.CipherConfiguration.CipherPolicyGuid = new Guid(value);
                }
                else
                {
                    this.CipherConfiguration.CipherPolicyGuid = Guid.Empty;
                }
            }
        }

        #endregion

        #region GENERAL PROPERTIES

        /// <summary>
        /// Empty means no network-level limit; in that case WriteOptions uses the limit carried by
        /// the event arguments.
        /// </summary>
        private string _limitVersion = string.Empty;

        [LocalizableCategoryAttribute("__g_groupbox_update__", 5, 110)]
        [LocalizableNameAttribute("__g_agent_label_patch_limit__")]
        [RankAttribute(1)]
        [TypeConverter(typeof(AgentVersionConverter))]
        public string LimitVersion
        {
            get
            {
                return this._limitVersion;
            }
            set
            {
                this._limitVersion = value;
            }
        }

        [Browsable(false)]
        public DalsaVio.VelraBex.Plugins.skStatement PoliciesBatch
        {
            get
            {
                return this._PoliciesBatch;
            }
            set
            {
                this._PoliciesBatch = value;
            }
        }

        [Browsable(false)]
        public DalsaVio.VelraBex.Plugins.skStatement EnforcementsBatch
        {
            get
            {
                return this._EnforcementsBatch;
            }
            set
            {
                this._EnforcementsBatch = value;
            }
        }

        /// <summary>
        /// The three link lists are created with their typed collections, so each reports its own
        /// element type. CheckValidityBeforeCheckIn casts the items of each list to the matching
        /// link type.
        /// </summary>
        private XmlGenerableCollection _policiesCollection = new PolicyLinkCollection();
        private XmlGenerableCollection _enforcementCollection = new ConfigurationLinkCollection();
        private XmlGenerableCollection _batchCollection = new BatchLinkCollection();

        [Browsable(false)]
        [LocalizableCategoryAttribute("__g_groupbox_networkpanel1__", 0, 118)]
        public XmlGenerableCollection policiesCollection
        {
            get
            {
                return this._policiesCollection;
            }
            set
            {
                this._policiesCollection = value;
            }
        }

        [Browsable(false)]
        [LocalizableCategoryAttribute("__g_groupbox_networkpanel2__", 0, 211)]
        public XmlGenerableCollection enforcementCollection
        {
            get
            {
                return this._enforcementCollection;
            }
            set
            {
                this._enforcementCollection = value;
            }
        }

        [Browsable(false)]
        [LocalizableCategoryAttribute("__g_tab_scripts__", 0, 213)]
        public XmlGenerableCollection batchCollection
        {
            get
            {
                return this._batchCollection;
            }
            set
            {
                this._batchCollection = value;
            }
        }

        /// <summary>
        /// Holds the Identifier list whose hosts receive entries in ToConfXml; an empty list makes
        /// ToConfXml write nothing at all.
        /// </summary>
        private WivizerConfiguration _WanWiviserConfiguration = new WivizerConfiguration();

        [LocalizableCategoryAttribute("__g_node_grp_agents__", 0, 192)]
        [Browsable(false)]
        public WivizerConfiguration WanWiviserConfiguration
        {
            get
            {
                return this._WanWiviserConfiguration;
            }
            set
            {
                this._WanWiviserConfiguration = value;
            }
        }

        #endregion

        #endregion

        #region Method
      

        #region Network

        /// <summary>
        ///     Check that no policy, configuration or batch link
        ///     of the network is defined twice for the same context.
        /// </summary>
        public override string CheckValidityBeforeCheckIn()
        {
            //Check policy links
            List<Guid> _done = new List<Guid>();

            // Each list is checked on its own with a fresh set, so the same context may appear
            // once in the policy list and once in the configuration list. Links marked
            // STATE_DELETE are skipped, so a deleted link never clashes with a live one.
            foreach (NetworkPolicyLink item in this._policiesCollection)
            {
                if (item.State == eState.STATE_DELETE)
                {
                    continue;
                }

                // Example: live policy links with contexts A, B, A return
                // "__incoherence_policy_link__" on the third item. The first clash ends the whole
                // check, so the later lists are not examined.
                if (_done.Exists(delegate(Guid it2) { return it2.Equals(item.contextGuid); }))
                {
                    return "__incoherence_policy_link__";
                }
                else
                {
                    _done.Add(item.contextGuid);
                }
            }

            //Check Configuration links
            _done.Clear();

            foreach (NetworkConfigurationLink item in this._enforcementCollection)
            {
                if (item.State == eState.STATE_DELETE)
                {
                    continue;
                }

                if (_done.Exists(delegate(Guid it2) { return it2.Equals(item.contextGuid); }))
                {
                    return "__incoherence_configuration_link__";
                }
                else
                {
                    _done.Add(item.contextGuid);
                }
            }

            //Check Batch links
            _done.Clear();

            foreach (NetworkBatchLink item in this._batchCollection)
            {
                if (item.State == eState.STATE_DELETE)
                {
                    continue;
                }

                if (_done.Exists(delegate(Guid it2) { return it2.Equals(item.contextGuid); }))
                {
                    return "__incoherence_batch_link__";
                }
                else
                {
                    _done.Add(item.contextGuid);
                }
            }

            //Set generation for id to check
            this.WanWiviserConfiguration.Identifier.CheckDoublon = true;

            // Reaching this point means all three lists passed, which is the only path that sets
            // Identifier.CheckDoublon above. The empty string is the success value; a failure
            // returns one of the localization keys instead.
            return string.Empty;
        }

        #endregion

        #region Constructors / Destructor

        /// <summary>
        /// Every configuration field starts from its initializer.
        /// </summary>
        public skNetwork()
        {
        }

        public skNetwork(skNetwork network)
        {
            // Copies through Clone, so the new network gets the base entity data and cloned
            // challenge, cipher and antivirus settings.
            this.Clone(network);
        }

        public override void Clone(skEntity network)
        {
            skNetwork tmp = network as skNetwork;
            // The base copy runs first and for any skEntity; the network-specific fields below are
            // copied only when the source is itself an skNetwork.
            base.Clone(network);
            if (tmp != null)
            {
                this.LimitVersion = tmp.LimitVersion;
                // The three setting objects are cloned rather than shared, so editing the copy's
                // challenges, cipher or antivirus settings leaves the source untouched.
                // LimitVersion is a string and is simply assigned.
                this.Challenges = tmp.Challenges.Clone();
                this.CipherConfiguration = tmp.CipherConfiguration.Clone();
                this.AntivirusConfiguration = tmp.AntivirusConfiguration.Clone();
            }
        }

        #endregion

        #region IXmlGenerable Membres

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // Attributes
            XmlUtils.FillObjectFromXml(this, node);

            // The link lists and the WAN configuration are filled after the attributes, each
            // reading its own part of the same node.
            XmlUtils.CallFromXmlFor(policiesCollection, node);
            XmlUtils.CallFromXmlFor(enforcementCollection, node);
            XmlUtils.CallFromXmlFor(WanWiviserConfiguration, node);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Attributes
            XmlUtils.WriteAttribute(this, "LimitVersion", this.LimitVersion, w);
            // LimitVersion and the base attributes are written before any child element, because
            // XmlTextWriter only accepts attributes while the start tag is still open.
            base.ToXmlCallBack(this, w);

            this.policiesCollection.ToXml(w);
            this.enforcementCollection.ToXml(w);
            this.WanWiviserConfiguration.ToXml(w);
        }

        #endregion

        #region MasterConfigurationEventHandler

        /// <summary>
        /// Write the configuration entries of the network and generate its batchs.
        /// </summary>
        public void ToConfXml(XmlTextWriter writer, object connection, MasterConfigurationEventArgs e)
        {
            // Every failure is logged and not rethrown, so a network that fails part way does not
            // stop the caller.
            try
            {
                // Without a writer or a database connection there is nowhere to write and no way
                // to version the chain files, so nothing is done.
                if (writer == null || connection == null)
                {
                    return;
                }

                if (this.WanWiviserConfiguration.Identifier.Count <= 0)
                {
                    Logger.Instance.LogUserMessage(
                        string.Format(Messages.GetString("No configuration for group : {0}"), this.Name), 
                        eMessageSeverity.TRACE_MESSAGE);

                    return;
                }

                //get name for all scripts
                _name = this.Guid.ToString();

                //Initialize indexes
                this.policy_index = -1;
                // -1 marks a chain not yet rendered in this run. WriteDependencies,
                // WriteResultTrue and ChildBatchToStream test these indexes with > 0 to decide
                // whether a later chain exists to jump to.
                this.configuration_index = -1;
                this.batch_index = -1;

                foreach (NetworkIdentifier item in this.WanWiviserConfiguration.Identifier)
                {
                    // Identifiers without an address list are skipped. Each host in a list gets
                    // its own set of entries, with its context written by WriteContext.
                    if (item != null && item.IPAddress != null)
                    {
                        string stypestring = item.IPAddress.ToStringWithoutType();
                        foreach (Host host in item.IPAddress)
                        {
                            //Write
                            _pattern = skStatement.sConfigurationPattern;
                            // Only the first list with a live link gets a script entry for this
                            // host: configuration links first, then policy links, then batch
                            // links. _pattern is set before each attempt because the file name
                            // that WriteChild writes is built from that static field.
                            if (!this.WriteChild(writer, host, this._enforcementCollection))
                            {
                                _pattern = skStatement.sPolicyPattern;
                                if (!this.WriteChild(writer, host, this._policiesCollection))
                                {
                                    _pattern = "batch_";
                                    this.WriteChild(writer, host, this._batchCollection);
                                }
                            }

                            // These entries are written for every host whether or not a link list
                            // produced a script entry. Each method checks its own licence or input
                            // and may write nothing.
                            this.WriteChallenges(writer, host);
                            this.WriteCipherPolicy( writer, host);
                            this.WriteAntivirusPolicy(writer, host);
                            this.WriteOptions(writer, host, e);
                        }
                    }
                }

                //Children management
                if (this._batchCollection.Count > 0)
                {
                    // Chains are rendered batch first, then policy, then configuration, because
                    // rendering a chain reads the indexes of the chains it falls through to.
                    // Policy files need batch_index; configuration files need policy_index and
                    // batch_index. _pattern is switched before each call since every chain file
                    // name is built from it.
                    _pattern = "batch_";
                    this.batch_index = this.WriteChildBatchs(0, this._batchCollection, connection);
                }

                if (this._policiesCollection.Count > 0)
                {
                    _pattern = skStatement.sPolicyPattern;
                    this.policy_index = this.WriteChildBatchs(0, this._policiesCollection, connection);
                }

                if (this._enforcementCollection.Count > 0)
                {
                    _pattern = skStatement.sConfigurationPattern;
                    this.configuration_index = this.WriteChildBatchs(0, this._enforcementCollection, connection);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged for display, and nothing is rolled back: the indexes
                // keep whatever values they had reached.
                Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Writes one script entry for a challenge slot and makes sure the referenced user batch is
        /// generated. A slot whose Guid does not resolve to an skStatement is skipped entirely.
        /// </summary>
        private void WriteChallenge(XmlTextWriter writer, Host host, skStatement statement, int rank)
        {
            if (statement == null || host == null)
                return;
            writer.WriteStartElement(skStatement.sScript);
            writer.WriteAttributeString("id", this.Guid.ToString());
            try
            {
                skNetwork.WriteContext(writer, host);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
            // The file name is the statement Guid followed by skStatement.sExt, placed under
            // skStatement.sBatchPath in the value attribute.
            string buildBatchFileName = statement.Guid.ToString() + skStatement.sExt;
            if (buildBatchFileName != null && buildBatchFileName.Length > 0)
            {
                try
                {
                    writer.WriteAttributeString("value", skStatement.sBatchPath + buildBatchFileName);
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                }
            }
            // rank is the slot number, 1 to 5, passed by WriteChallenges.
            writer.WriteAttributeString("challenge", rank.ToString());
            writer.WriteEndElement();
            // The batch is generated only when the shared skStatement.Dependencies map has no
            // entry for this file name. Generation happens after the element is closed, so an
            // exception from GenerateBatch is logged with the element already complete.
            if (skStatement.Dependencies[buildBatchFileName] == null)
            {
                try
                {
                    statement.GenerateBatch();
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                }
            }
        }

        /// <summary>
        /// Writes up to five challenge entries for a host, one per slot, looking each Guid up among
        /// the user-defined batches.
        /// </summary>
        private void WriteChallenges(XmlTextWriter writer, Host host)
        {
            try
            {
                // Without the HCS licence, no challenge entry is written at all.
                if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.VELRABEX_VERSION_HCS))
                    return;
                this.WriteChallenge(writer, host, skEntityGuidTypeConverter.GetEntity(this.Challenges.Challenge1, (skEntityCollection)TypeCore.Instance.UserDefinedBatchs) as skStatement, 1);
                this.WriteChallenge(writer, host, skEntityGuidTypeConverter.GetEntity(this.Challenges.Challenge2, (skEntityCollection)TypeCore.Instance.UserDefinedBatchs) as skStatement, 2);
                this.WriteChallenge(writer, host, skEntityGuidTypeConverter.GetEntity(this.Challenges.Challenge3, (skEntityCollection)TypeCore.Instance.UserDefinedBatchs) as skStatement, 3);
                this.WriteChallenge(writer, host, skEntityGuidTypeConverter.GetEntity(this.Challenges.Challenge4, (skEntityCollection)TypeCore.Instance.UserDefinedBatchs) as skStatement, 4);
                this.WriteChallenge(writer, host, skEntityGuidTypeConverter.GetEntity(this.Challenges.Challenge5, (skEntityCollection)TypeCore.Instance.UserDefinedBatchs) as skStatement, 5);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Writes one static entry with objectid "fde" for the host. Its value is the cipher policy
        /// file under the cipher/ folder, named from CipherPolicyGuid plus skStatement.sExt.
        /// </summary>
        private void WriteCipherPolicy(XmlTextWriter writer, Host host)
        {
            // The licence is checked before anything else, so without it the host gets no cipher
            // entry.
            if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.VELRABEX_VERSION_FDE))
                return;
            try
            {
                if (writer == null || host == null)
                    return;
                writer.WriteStartElement("static");
                writer.WriteAttributeString("objectid", "fde");
                try
                {
                    skNetwork.WriteContext(writer, host);
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                }
                string strBuildFileName = this.CipherConfiguration.CipherPolicyGuid.ToString() + skStatement.sExt;
                if (strBuildFileName != null && strBuildFileName.Length > 0)
                {
                    try
                    {
                        writer.WriteAttributeString("value", "cipher/" + strBuildFileName);
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                }
                writer.WriteEndElement();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Same shape as WriteCipherPolicy, but with objectid "av", the av/ folder and
        /// AntivirusGuid, and gated by the antivirus licence.
        /// </summary>
        private void WriteAntivirusPolicy(XmlTextWriter writer, Host host)
        {
            if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.VELRABEX_VERSION_ANTIVIRUS))
                return;
            try
            {
                if (writer == null || host == null)
                    return;
                writer.WriteStartElement("static");
                writer.WriteAttributeString("objectid", "av");
                try
                {
                    skNetwork.WriteContext(writer, host);
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                }
                string strBuildFileName = this.AntivirusConfiguration.AntivirusGuid.ToString() + skStatement.sExt;
                if (strBuildFileName != null && strBuildFileName.Length > 0)
                {
                    try
                    {
                        writer.WriteAttributeString("value", "av/" + strBuildFileName);
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                }
                writer.WriteEndElement();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        private void WriteOptions(XmlTextWriter writer, Host host, MasterConfigurationEventArgs e)
        {
            try
            {
                if (writer == null || host == null || e == null)
                {
                    return;
                }

                // The network's own limit wins. For example, an empty network limit with a
                // non-empty event limit writes the event limit.
                string version = string.IsNullOrEmpty(this._limitVersion) ?
                                    e.LimitVersion :
                                    this._limitVersion;

                // With neither limit set, no limit_version entry is written.
                if (string.IsNullOrEmpty(version))
                {
                    return;
                }

                writer.WriteStartElement("static");
                writer.WriteAttributeString("objectid", "limit_version");
                try
                {
                    skNetwork.WriteContext(writer, host);
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_DISPLAY);
                }
                writer.WriteAttributeString("value", version);
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Adds the attribute that says which agents an entry applies to, chosen by host type. It
        /// must run while the caller's start tag is still open. Host types other than the five
        /// handled here add no attribute.
        /// </summary>
        private static void WriteContext(XmlTextWriter writer, Host host)
        {
            try
            {
                if (writer == null || host == null)
                    return;

                switch (host.Type)
                {
                    case eHostType.HOST_ALL:
                        {
                            try
                            {
                                // HOST_ALL is written as the full IPv4 range, in the same min-max
                                // form used for masks.
                                writer.WriteAttributeString("ip", "0.0.0.0-255.255.255.255");
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_DISPLAY);
                            }
                        }
                        break;
                    case eHostType.HOST_RANGE:
                        {
                            try
                            {
                                // A range host already holds its text in the form written out, so
                                // it is copied unchanged.
                                writer.WriteAttributeString("ip", host.strHost);
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_DISPLAY);
                            }
                        }
                        break;
                    case eHostType.HOST_MASK:
                        {
                            // A mask host must be "address/prefix". Text that does not split into
                            // exactly two parts, or that fails NetworkUtils.IsValidIpMask, leaves
                            // the element with no context attribute.
                            string[] host_mask = host.strHost.Split("/".ToCharArray());
                            if (host_mask == null || host_mask.Length != 2)
                                break;
                            if (NetworkUtils.IsValidIpMask(host.strHost))
                            {
                                try
                                {
                                    // The prefix is parsed and turned into a mask by
                                    // NetworkUtils.MaskToInt, and the lowest and highest addresses
                                    // of that block are written as "min-max". A non-numeric prefix
                                    // makes int.Parse throw; the exception is logged and no
                                    // attribute is written.
                                    int sub_mask = NetworkUtils.MaskToInt(int.Parse(host_mask[1]));
                                    writer.WriteAttributeString("ip", String.Format("{0}-{1}", NetworkUtils.IPstringMinForMask(host_mask[0], sub_mask), NetworkUtils.IPstringMaxForMask(host_mask[0], sub_mask)));
                                }
                                catch (Exception ex)
                                {
                                    Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_DISPLAY);
                                }
                            }
                        }
                        break;
                    case eHostType.HOST_HOSTS:
                        {
                            try
                            {
                                // Host-name and directory entries use their own attribute names,
                                // hostname and adname, instead of ip.
                                writer.WriteAttributeString("hostname", host.strHost);
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_DISPLAY);
                            }
                        }
                        break;
                    case eHostType.HOST_AD:
                        {
                            try
                            {
                                writer.WriteAttributeString("adname", host.strHost);
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_DISPLAY);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Adds one depends_of element naming a file under skStatement.sBatchPath, at most once per
        /// name within the current chain file.
        /// </summary>
        private void WriteDependsOn(XmlTextWriter writer, string name)
        {
            try
            {
                if (writer == null || name == null || name.Length <= 0)
                    return;
                // WriteDependencies clears _DependsOn at the start of each file, so this check
                // only removes repeats inside one file.
                if (this._DependsOn[name] == null)
                {
                    this._DependsOn[name] = name;
                    writer.WriteStartElement("depends_of");
                    try
                    {
                        writer.WriteAttributeString("value", skStatement.sBatchPath + name);
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                    writer.WriteEndElement();
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Guid.Empty is ignored. Any other Guid becomes the file name Guid plus skStatement.sExt
        /// and goes through the string overload.
        /// </summary>
        private void WriteDependsOn(XmlTextWriter writer, Guid guid)
        {
            try
            {
                if (writer == null || guid == System.Guid.Empty)
                    return;
                this.WriteDependsOn(writer, guid.ToString() + skStatement.sExt);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Adds a dependency on a policy or configuration file, named from the path chosen by
        /// ispolicy, the Guid and skStatement.sExt. It also records the name in the shared
        /// PolicyDependencies or ConfDependencies map.
        /// </summary>
        private void WriteConfigurationDependsOn(XmlTextWriter writer, Guid guid, bool ispolicy)
        {
            try
            {
                if (writer == null || guid == System.Guid.Empty)
                    return;
                string name = (ispolicy ? skStatement.sPolicyPath : skStatement.sConfigurationPath) + guid.ToString() + skStatement.sExt;
                if (name != null && name.Length > 0 && this._DependsOn[name] == null)
                {
                    this._DependsOn[name] = name;
                    // The static maps keep the first Guid stored for each name, and are filled
                    // only when this file has not already listed the name.
                    if (ispolicy && skStatement.PolicyDependencies[name] == null)
                        skStatement.PolicyDependencies[name] = guid;
                    if (!ispolicy && skStatement.ConfDependencies[name] == null)
                        skStatement.ConfDependencies[name] = guid;
                    writer.WriteStartElement(skStatement.sConfigurationDependsOn);
                    try
                    {
                        writer.WriteAttributeString("value", name);
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                    writer.WriteEndElement();
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Writes every depends_of entry of one chain file. A negative index or a null current link
        /// writes nothing.
        /// </summary>
        private void WriteDependencies(XmlTextWriter writer, NetworkLink current, NetworkLink next, int index)
        {
            try
            {
                if (writer == null || current == null || index < 0)
                    return;
                // The per-file set is reset here, so each chain file lists its own dependencies
                // even when an earlier file already listed the same names.
                this._DependsOn.Clear();
                // Each link type depends on its own target file and on file 0 of the chain it
                // falls through to. Policy links fall to the batch chain; configuration links fall
                // to the policy chain or, if there is none, the batch chain. Batch links have no
                // fallback chain.
                if (current is NetworkPolicyLink)
                {
                    NetworkPolicyLink networkPolicyLink = current as NetworkPolicyLink;
                    if (networkPolicyLink != null)
                    {
                        this.WriteConfigurationDependsOn(writer, networkPolicyLink.policyGuid, true);
                        if (this.batch_index > 0)
                            this.WriteDependsOn(writer, skNetwork.BuildBatchFileName(0, "batch_", this.Guid.ToString()));
                    }
                }
                else if (current is NetworkConfigurationLink)
                {
                    NetworkConfigurationLink configurationLink = current as NetworkConfigurationLink;
                    if (configurationLink != null)
                    {
                        this.WriteConfigurationDependsOn(writer, configurationLink.configurationGuid, false);
                        if (this.policy_index > 0)
                            this.WriteDependsOn(writer, skNetwork.BuildBatchFileName(0, skStatement.sPolicyPattern, this.Guid.ToString()));
                        else if (this.batch_index > 0)
                            this.WriteDependsOn(writer, skNetwork.BuildBatchFileName(0, "batch_", this.Guid.ToString()));
                    }
                }
                else if (current is NetworkBatchLink)
                {
                    NetworkBatchLink networkBatchLink = current as NetworkBatchLink;
                    if (networkBatchLink != null)
                        this.WriteDependsOn(writer, networkBatchLink.enforcementGuid);
                }
                // A following live link adds the next file of this chain. For example, file 0 with
                // a next link depends on file 1, whose name is built from the current static
                // _pattern and _name.
                if (next != null)
                    this.WriteDependsOn(writer, skNetwork.BuildBatchFileName(index + 1));
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Writes the action that applies a policy file. Its value is skStatement.sConfiguration,
        /// and its parameter is the policy path, the policy Guid, skStatement.sExt and a ":0"
        /// suffix.
        /// </summary>
        private static void WritePoliciesLink(XmlTextWriter writer, NetworkPolicyLink link)
        {
            try
            {
                if (writer == null || link == null)
                    return;
                writer.WriteStartElement(skStatement.sAction);
                try
                {
                    try
                    {
                        writer.WriteAttributeString("value", skStatement.sConfiguration);
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                    try
                    {
                        writer.WriteAttributeString(skStatement.sParam, skStatement.sPolicyPath + link.policyGuid.ToString() + skStatement.sExt + ":0");
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                }
                writer.WriteEndElement();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Writes a reload action for the user batch that the link names. When the Guid does not
        /// resolve, the action element is still written but carries no attributes.
        /// </summary>
        private static void WriteBatchLink(XmlTextWriter writer, NetworkBatchLink link, bool generate)
        {
            try
            {
                if (writer == null || link == null)
                    return;
                writer.WriteStartElement(skStatement.sAction);
                try
                {
                    skStatement entity = skEntityGuidTypeConverter.GetEntity(link.enforcementGuid, (skEntityCollection)TypeCore.Instance.UserDefinedBatchs) as skStatement;
                    if (entity != null)
                    {
                        try
                        {
                            writer.WriteAttributeString("value", skStatement.sReloadBatch);
                        }
                        catch (Exception e)
                        {
                            Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                        }
                        try
                        {
                            writer.WriteAttributeString(skStatement.sParam, skStatement.sBatchPath + entity.Guid.ToString() + skStatement.sExt + ":0");
                        }
                        catch (Exception e)
                        {
                            Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                        }
                        // generate is true only on the final rendering in WriteChildBatch, so the
                        // batch is generated for a cached chain file and not during the hash-only
                        // first pass.
                        if (generate)
                        {
                            try
                            {
                                entity.GenerateBatch();
                            }
                            catch (Exception e)
                            {
                                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                }
                writer.WriteEndElement();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Same as WritePoliciesLink, but for configuration files, using
        /// skStatement.sConfigurationPath and the link's configurationGuid.
        /// </summary>
        private static void WriteConfigurationsLink(XmlTextWriter writer, NetworkConfigurationLink link)
        {
            try
            {
                if (writer == null || link == null)
                    return;
                writer.WriteStartElement(skStatement.sAction);
                try
                {
                    try
                    {
                        writer.WriteAttributeString("value", skStatement.sConfiguration);
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                    try
                    {
                        writer.WriteAttributeString(skStatement.sParam, skStatement.sConfigurationPath + link.configurationGuid.ToString() + skStatement.sExt + ":0");
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                }
                writer.WriteEndElement();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Writes a reload action whose parameter is filename under skStatement.sBatchPath with the
        /// ":0" suffix. It is used to jump to file 0 of another chain.
        /// </summary>
        private void WriteActionDepend(XmlTextWriter writer, string filename)
        {
            try
            {
                writer.WriteStartElement(skStatement.sAction);
                try
                {
                    try
                    {
                        writer.WriteAttributeString("value", skStatement.sReloadBatch);
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                    try
                    {
                        writer.WriteAttributeString(skStatement.sParam, (skStatement.sBatchPath + filename) + ":0");
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                }
                writer.WriteEndElement();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Writes the result-true branch of a chain file: apply the link's target, then, for policy
        /// and configuration links, jump to file 0 of the fallback chain when one was rendered.
        /// </summary>
        private void WriteResultTrue(XmlTextWriter writer, NetworkLink link, int index, bool generate)
        {
            try
            {
                if (writer == null || index < 0 || link == null)
                    return;
                writer.WriteStartElement(skStatement.sResultTrue);
                try
                {
                    if (link is NetworkPolicyLink)
                    {
                        skNetwork.WritePoliciesLink(writer, (link as NetworkPolicyLink));
                        if (this.batch_index > 0)
                            this.WriteActionDepend(writer, skNetwork.BuildBatchFileName(0, "batch_", this.Guid.ToString()));
                    }
                    else if (link is NetworkConfigurationLink)
                    {
                        skNetwork.WriteConfigurationsLink(writer, (link as NetworkConfigurationLink));
                        if (this.policy_index > 0)
                            this.WriteActionDepend(writer, skNetwork.BuildBatchFileName(0, skStatement.sPolicyPattern, this.Guid.ToString()));
                        else if (this.batch_index > 0)
                            this.WriteActionDepend(writer, skNetwork.BuildBatchFileName(0, "batch_", this.Guid.ToString()));
                    }
                    else if (link is NetworkBatchLink)
                        skNetwork.WriteBatchLink(writer, (link as NetworkBatchLink), generate);
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                }
                writer.WriteEndElement();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Writes the result-false branch. index is the number of the next file (the caller passes
        /// current index + 1), and link is the next live link, or null at the chain's end.
        /// </summary>
        private void WriteResultFalse(XmlTextWriter writer, NetworkLink link, int index, string pattern)
        {
            try
            {
                if (writer == null || index < 0)
                    return;
                // At the chain's end, the branch jumps to file 0 of the fallback chain named by
                // pattern. With an empty pattern, such as the last file of the batch chain, no
                // result-false element is written.
                if (link == null)
                {
                    if (string.IsNullOrEmpty(pattern))
                        return;
                    writer.WriteStartElement(skStatement.sResultFalse);
                    this.WriteActionDepend(writer, skNetwork.BuildBatchFileName(0, pattern, this.Guid.ToString()));
                    writer.WriteEndElement();
                    return;
                }
                writer.WriteStartElement(skStatement.sResultFalse);
                try
                {
                    writer.WriteStartElement(skStatement.sAction);
                    try
                    {
                        try
                        {
                            writer.WriteAttributeString("value", skStatement.sReloadBatch);
                        }
                        catch (Exception e)
                        {
                            Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                        }
                        // Example: when the caller passes index 2, the branch reloads file _2 of
                        // the same chain, whose name comes from the static _pattern and _name.
                        string strBuildFileName = skNetwork.BuildBatchFileName(index);
                        if (strBuildFileName != null && strBuildFileName.Length > 0)
                        {
                            try
                            {
                                writer.WriteAttributeString(skStatement.sParam, skStatement.sBatchPath + strBuildFileName + ":0");
                            }
                            catch (Exception e)
                            {
                                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                    writer.WriteEndElement();
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                }
                writer.WriteEndElement();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Joins pattern, name, "_", index and skStatement.sExt without touching the static fields.
        /// For example, index 0, pattern "batch_" and network Guid G give "batch_G_0" plus the
        /// extension. A negative index gives an empty string.
        /// </summary>
        private static string BuildBatchFileName(int index, string pattern, string name)
        {
            try
            {
                if (index < 0)
                    return string.Empty;
                return String.Format("{0}{1}_{2}{3}", pattern, name, index, skStatement.sExt);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
            return string.Empty;
        }

        /// <summary>
        /// Same format as the three-argument overload, but reads the static _pattern and _name, so
        /// ToConfXml must have set both for the chain being written. A negative index gives an
        /// empty string, which callers treat as nothing to write.
        /// </summary>
        private static string BuildBatchFileName(int index)
        {
            try
            {
                if (index < 0)
                    return string.Empty;
                return skNetwork._pattern + skNetwork._name + "_" + index + skStatement.sExt;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes the host's script entry for one link list and reports whether the list had a live
        /// link.
        /// </summary>
        private bool WriteChild(XmlTextWriter writer, Host host, DalsaVio._Utils.DalsaVioCollectionBase collection)
        {
            try
            {
                bool flag = false;
                if (collection == null || collection.Count <= 0 || writer == null)
                    return flag;
                int num = 0;
                // Null and deleted links are passed over. At the first live link, one script
                // element is written and the loop returns true right away, so a host gets one
                // entry per chain however many links the list holds. A list with no live link
                // returns false, letting ToConfXml try the next list.
                foreach (NetworkLink networkLink in collection)
                {
                    try
                    {
                        if (networkLink == null || networkLink.State == eState.STATE_DELETE)
                        {
                            ++num;
                            continue;
                        }

                        flag = true;

                        writer.WriteStartElement(skStatement.sScript);
                        writer.WriteAttributeString("id", this.Guid.ToString());
                        try
                        {
                            skNetwork.WriteContext(writer, host);
                        }
                        catch (Exception e)
                        {
                            Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                        }
                        // File 0 is the first live link's file, because WriteChildBatchs numbers
                        // only live links, starting from 0.
                        string strBuildFileName = skNetwork.BuildBatchFileName(0);
                        if (strBuildFileName != null && strBuildFileName.Length > 0)
                        {
                            try
                            {
                                writer.WriteAttributeString("value", skStatement.sBatchPath + strBuildFileName);
                            }
                            catch (Exception e)
                            {
                                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                            }
                        }
                        writer.WriteEndElement();
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                    return flag;
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
            return false;
        }

        /// <summary>
        /// Renders one chain file into a new memory stream: a batch element with version and date
        /// attributes, the dependencies, the test statement's own output, then the true and false
        /// branches. Returns null when there is no statement or the rendering throws outside the
        /// inner handlers.
        /// </summary>
        private MemoryStream ChildBatchToStream(skStatement statement, NetworkLink current, NetworkLink next, int index, bool generate)
        {
            try
            {
                if (statement == null)
                    return (MemoryStream)null;
                MemoryStream memoryStream = new MemoryStream();
                XmlTextWriter writer = new XmlTextWriter((Stream)memoryStream, System.Text.Encoding.UTF8);
                writer.Formatting = skStatement.Formating;
                writer.WriteStartElement(skStatement.sBatch);
                try
                {
                    try
                    {
                        // The version comes from UncheckedVersion, which WriteChildBatch sets to 0
                        // for the hashing pass and to the stored version for the final pass.
                        writer.WriteAttributeString(skStatement.sVersion, this.UncheckedVersion.ToString());
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                    try
                    {
                        // The date uses the invariant format yyyyMMdd, so the output does not
                        // depend on the current culture.
                        writer.WriteAttributeString(skStatement.sDate, this.UpdateDate.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo));
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                    try
                    {
                        this.WriteDependencies(writer, current, next, index);
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                    // The statement writes its own test content between the dependencies and the
                    // branches; the branches decide what runs after that test.
                    statement.ToConfXml(writer);
                    this.WriteResultTrue(writer, current, index, generate);
                    // The fallback pattern mirrors WriteResultTrue: policy files fall to the batch
                    // chain, and configuration files to the policy chain or else the batch chain.
                    // For example, the last file of a configuration chain, with a policy chain
                    // rendered, gets a false branch that reloads file 0 of the policy chain.
                    string pattern = string.Empty;
                    if (current is NetworkPolicyLink && this.batch_index > 0)
                        pattern = "batch_";
                    else if (current is NetworkConfigurationLink)
                    {
                        if (this.policy_index > 0)
                            pattern = skStatement.sPolicyPattern;
                        else if (this.batch_index > 0)
                            pattern = "batch_";
                    }
                    this.WriteResultFalse(writer, next, index + 1, pattern);
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                }
                // The writer is flushed but not closed, since closing an XmlTextWriter also closes
                // the memory stream being returned. The stream is then rewound so readers start at
                // the first byte.
                writer.WriteEndElement();
                writer.Flush();
                memoryStream.Seek(0L, SeekOrigin.Begin);
                return memoryStream;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
            return (MemoryStream)null;
        }

        /// <summary>
        /// Produces and caches one chain file. Names already present in the shared
        /// skStatement.Dependencies map are skipped, so a cached file is not built again in the
        /// same run.
        /// </summary>
        private void WriteChildBatch(skStatement statement, NetworkLink current, NetworkLink next, int index, object connection)
        {
            try
            {
                if (statement == null || index < 0 || connection == null)
                    return;
                string strBuildFileName = skNetwork.BuildBatchFileName(index);
                if (strBuildFileName == null || strBuildFileName.Length <= 0 || skStatement.Dependencies[strBuildFileName] != null)
                    return;
                // The current version is saved and set to 0, so the first rendering carries no
                // real version and its hash reflects content and date only. Every path below
                // restores the saved value.
                long uncheckedVersion = this.UncheckedVersion;
                this.UncheckedVersion = 0L;
                try
                {
                    // generate is false here, so no user batch is generated during the hash pass.
                    MemoryStream stream = this.ChildBatchToStream(statement, current, next, index, false);
                    if (stream == null)
                    {
                        this.UncheckedVersion = uncheckedVersion;
                        return;
                    }

                    using (MD5 mD5 = new MD5CryptoServiceProvider())
                    {
                        byte[] hash = mD5.ComputeHash(stream);
                        // The MD5 of the first rendering is sent with the file name to
                        // StoredProcedures.GetConfigSendVersion.
                        long configSendVersion = StoredProcedures.GetConfigSendVersion(connection as IDatabaseClient, strBuildFileName, hash, eTableType.version);
                        // Only a positive version leads to the final rendering, which is stamped
                        // with that version, generates referenced user batches and is cached under
                        // the file name. Otherwise nothing is cached, and a later call for the
                        // same name would try again.
                        if (configSendVersion > 0L)
                        {
                            this.UncheckedVersion = configSendVersion;
                            MemoryStream memoryStream = this.ChildBatchToStream(statement, current, next, index, true);
                            if (memoryStream != null)
                                skStatement.Dependencies[strBuildFileName] = (object)memoryStream;
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                }
                this.UncheckedVersion = uncheckedVersion;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
        }

        /// <summary>
        /// Renders every live link of a list as numbered chain files, using the static _pattern set
        /// by the caller.
        /// </summary>
        private int WriteChildBatchs(int begin_index, DalsaVio._Utils.DalsaVioCollectionBase collection, object connection)
        {
            bool result = false;
            try
            {
                // All callers in ToConfXml pass 0; invalid arguments return begin_index unchanged.
                if (begin_index < 0 || collection == null || collection.Count <= 0 || connection == null)
                    return begin_index;
                int index = 0;
                while (begin_index < collection.Count)
                {
                    try
                    {
                        NetworkLink networkLink = collection[begin_index] as NetworkLink;
                        if (networkLink != null && networkLink.State != eState.STATE_DELETE)
                        {
                            result = true;
                            // The file number comes from index, not begin_index, so deleted links
                            // leave no gaps. For example, links [A, deleted, B] give files _0 and
                            // _1. The next link passed along is the first non-deleted link after
                            // this one in the collection.
                            this.WriteChildBatch(skEntityGuidTypeConverter.GetEntity(networkLink.contextGuid, (skEntityCollection)TypeCore.Instance.UserDefinedTests) as skStatement, networkLink, skNetwork.NextLiveLink(collection, begin_index + 1), index++, connection);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
                    }
                    begin_index++;
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.LOG_DISPLAY);
            }
            // Returns the list's Count when at least one live link was found, and 0 otherwise; for
            // example, three links with one live give 3. Callers only test the result against 0,
            // so both 0 and the initial -1 mean no chain.
            if (result)
                return begin_index;
            return 0;
        }

        /// <summary>
        /// Returns the first non-null, non-deleted link at or after from, or null when there is
        /// none, which marks the current link as the chain's last.
        /// </summary>
        private static NetworkLink NextLiveLink(DalsaVio._Utils.DalsaVioCollectionBase collection, int from)
        {
            for (int i = from; i < collection.Count; i++)
            {
                NetworkLink link = collection[i] as NetworkLink;
                if (link != null && link.State != eState.STATE_DELETE)
                    return link;
            }
            return (NetworkLink)null;
        }

        #endregion

        #endregion

        #region Attributes

        /// <summary>
        /// _pattern and _name are static and therefore shared by all networks. ToConfXml sets _name
        /// to its own Guid and switches _pattern per chain, and BuildBatchFileName(int) reads both,
        /// so one network's run must finish before another network's run begins.
        /// </summary>
        private static string _pattern = "pattern_";
        private static string _name = "name";
        private DalsaVio.VelraBex.Plugins.skStatement _PoliciesBatch;
        private DalsaVio.VelraBex.Plugins.skStatement _EnforcementsBatch;
        /// <summary>
        /// Each index stays -1 until its chain has been rendered in the current run, then becomes
        /// the list's Count or 0.
        /// </summary>
        private int policy_index = -1;
        private int configuration_index = -1;
        private int batch_index = -1;
        /// <summary>
        /// Holds the names already written as depends_of in the chain file being built;
        /// WriteDependencies clears it at the start of each file.
        /// </summary>
        private IDictionary _DependsOn = (IDictionary)new Hashtable();

        #endregion

        #region PolicyLinkCollection

        /// <summary>
        /// Typed list of policy links, matched by context for diffing.
        /// </summary>
        public class PolicyLinkCollection : XmlGenerableCollection, IDiffCollection<NetworkPolicyLink>
        {
            #region Properties

            [Browsable(false)]
            public override System.Type Type
            {
                get
                {
                    // Reports the element type of the list.
                    return typeof(NetworkPolicyLink);
                }
            }

            #endregion

            #region IDiffCollection Membres

            /// <summary>
            /// Nothing needs preparing, since GetElementByValue scans the list on every call.
            /// </summary>
            public void PrepareDiffComparison()
            {
            }

            /// <summary>
            /// Returns the first item with the same contextGuid as obj, deleted links included, or
            /// null if none matches. obj must not be null, since its contextGuid is read.
            /// </summary>
            public NetworkPolicyLink GetElementByValue(NetworkPolicyLink obj)
            {
                foreach (NetworkPolicyLink item in this)
                {
                    if (item.contextGuid.Equals(obj.contextGuid))
                        return item;
                }
                return null;
            }

            #endregion
        }

        #endregion

        #region ConfigurationLinkCollection

        /// <summary>
        /// Same as PolicyLinkCollection, for configuration links.
        /// </summary>
        public class ConfigurationLinkCollection : XmlGenerableCollection, IDiffCollection<NetworkConfigurationLink>
        {
            #region Properties

            [Browsable(false)]
            public override System.Type Type
            {
                get
                {
                    return typeof(NetworkConfigurationLink);
                }
            }

            #endregion

            #region IDiffCollection Membres

            public void PrepareDiffComparison()
            {
            }

            public NetworkConfigurationLink GetElementByValue(NetworkConfigurationLink obj)
            {
                foreach (NetworkConfigurationLink item in this)
                {
                    if (item.contextGuid.Equals(obj.contextGuid))
                        return item;
                }
                return null;
            }

            #endregion
        }

        #endregion

        #region BatchLinkCollection

        /// <summary>
        /// Same as PolicyLinkCollection, for batch links.
        /// </summary>
        public class BatchLinkCollection : XmlGenerableCollection, IDiffCollection<NetworkBatchLink>
        {
            #region Properties

            [Browsable(false)]
            public override System.Type Type
            {
                get
                {
                    return typeof(NetworkBatchLink);
                }
            }

            #endregion

            #region IDiffCollection Membres

            public void PrepareDiffComparison()
            {
            }

            public NetworkBatchLink GetElementByValue(NetworkBatchLink obj)
            {
                foreach (NetworkBatchLink item in this)
                {
                    if (item.contextGuid.Equals(obj.contextGuid))
                        return item;
                }
                return null;
            }

            #endregion
        }

        #endregion
    }
}
