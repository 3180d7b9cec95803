/*
 * Holds up to five challenge Guids plus a limit version, and moves them between the object, XML
 * and database data. SKTemporaryActions owns a TemporaryActionsConfiguration. Its FromXml fills
 * its own properties from a node and then lets the configuration read that same node. Its
 * ToXmlCallBack writes its header attributes before the configuration writes the slots.
 * LimitVersion is kept in public form and written in internal form, and ListAllDependencies
 * reports each set slot as a Script dependency.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TemporaryScriptsConfiguration
{
    [ImageName("policy_settings_static_policy")]
    public class SKTemporaryActions : SKGpo, IDependenciesManagedStatement, IGuidIdentifiable
    {
        /// <summary>
        /// Created by the constructor, so a newly built instance has a configuration; the setter
        /// accepts any value, including null.
        /// </summary>
        private TemporaryActionsConfiguration _temporaryActions;
        /// <summary>
        /// The initial "0" is assigned to the field directly, so unlike values set through
        /// LimitVersion it does not pass through VersionConverter.
        /// </summary>
        private string _limitVersion = "0";

        public Guid TemporaryActionsGuid { get; set; }

        [LocalizableCategory("__g_groupbox_challenges__", 0, "generic_action_settings")]
        [Rank(0)]
        public TemporaryActionsConfiguration TemporaryActions
        {
            get { return _temporaryActions; }
            set { _temporaryActions = value; }
        }
        [LocalizableCategory("__g_groupbox_update__", 1, "generic_action_settings")]
        [TypeConverter(typeof(AgentVersionConverter))]
        [Rank(1)]
        [LocalizableName("__g_agent_label_patch_limit__")]
        public string LimitVersion
        {
            get { return _limitVersion; }
            // The object holds the public form; ToXmlCallBack converts it back with
            // PublicToInternal, so the XML carries the internal form.
            set { _limitVersion = VersionConverter.InternalToPublicSafe(value); }
        }

        public override GpoType GpoType
        {
            get { return GpoType.TemporaryActions; }
        }

        public override SKGpo CreateGpoFromDatabaseInformation()
        {
            SKTemporaryActions actions = new SKTemporaryActions();
            // The copy takes this object's state first, then the database data is loaded over it.
            // UpdateMD5 runs last so it works on the loaded values rather than the cloned ones.
            actions.Clone(this);
            XmlUtils.LoadConfiguration(actions, GetDatabaseData());
            actions.UpdateMD5();
            return actions;
        }

        public SKTemporaryActions()
        {
            _temporaryActions = new TemporaryActionsConfiguration();
        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // The same node feeds this object's attributes and then the nested configuration;
            // base.FromXml is not called here.
            XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(TemporaryActions, node);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Version", Version.ToString(DateTimeFormatInfo.InvariantInfo), w);
            // Date is the current local date at write time in yyyyMMdd form, not a stored value,
            // so writing the same object on different days gives different output.
            XmlUtils.WriteAttribute(this, "Date", DateTime.Now.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo), w);
            XmlUtils.WriteAttribute(this, "Name", Name, w);
            XmlUtils.WriteAttribute(this, "TemporaryActionsGuid", TemporaryActionsGuid, w);
            XmlUtils.WriteAttribute(this, "LimitVersion", VersionConverter.PublicToInternal(LimitVersion), w);
            TemporaryActions.ToXml(w);
        }

        /// <summary>
        /// Collects the non-empty challenge Guids in slot order, each typed as a Script dependency.
        /// Challenge1 needs no duplicate check because the list is still empty. Later slots use
        /// List.Contains, which compares through StatementDependency's Equals, so whether a
        /// repeated Guid is dropped depends on that type. Example: slots A, empty, B, empty, empty
        /// give two entries, A then B.
        /// </summary>
        public ICollection<StatementDependency> ListAllDependencies()
        {
            List<StatementDependency> listStatements = new List<StatementDependency>();
            StatementDependency statement1 = new StatementDependency(TemporaryActions.Challenge1, GpoType.Script);
            if (TemporaryActions.Challenge1 != Guid.Empty)
                listStatements.Add(statement1);
            StatementDependency statement2 = new StatementDependency(TemporaryActions.Challenge2, GpoType.Script);
            if (TemporaryActions.Challenge2 != Guid.Empty && (!listStatements.Contains(statement2)))
                listStatements.Add(statement2);
            StatementDependency statement3 = new StatementDependency(TemporaryActions.Challenge3, GpoType.Script);
            if (TemporaryActions.Challenge3 != Guid.Empty && (!listStatements.Contains(statement3)))
                listStatements.Add(statement3);
            StatementDependency statement4 = new StatementDependency(TemporaryActions.Challenge4, GpoType.Script);
            if (TemporaryActions.Challenge4 != Guid.Empty && (!listStatements.Contains(statement4)))
                listStatements.Add(statement4);
            StatementDependency statement5 = new StatementDependency(TemporaryActions.Challenge5, GpoType.Script);
            if (TemporaryActions.Challenge5 != Guid.Empty && (!listStatements.Contains(statement5)))
                listStatements.Add(statement5);
            return listStatements;
        }
    }

    public class TemporaryActionsConfiguration : SKObject
    {
        /// <summary>
        /// Number of challenge slots; it matches the five fields and the indexer cases 1 to 5.
        /// </summary>
        public const int Count = 5;

        private Guid _challenge1 = Guid.Empty;
        private Guid _challenge2 = Guid.Empty;
        private Guid _challenge3 = Guid.Empty;
        private Guid _challenge4 = Guid.Empty;
        private Guid _challenge5 = Guid.Empty;

        [EnumDisplayControl(new string[] {"policy_script_script"}, typeof(EnumDisplayControl), true, false, false, false)]
        [TypeConverter(typeof(SKChallengeBatchConverter))]
        [LocalizableName("__g_challenge_1__")]
        [Rank(1)]
        public Guid Challenge1
        {
            get { return _challenge1; }
            set { _challenge1 = value; }
        }

        [EnumDisplayControl(new string[] {"policy_script_script"}, typeof(EnumDisplayControl), true, false, false, false)]
        [TypeConverter(typeof(SKChallengeBatchConverter))]
        [LocalizableName("__g_challenge_2__")]
        [Rank(2)]
        public Guid Challenge2
        {
            get { return _challenge2; }
            set { _challenge2 = value; }
        }
        
        [EnumDisplayControl(new string[] {"policy_script_script"}, typeof(EnumDisplayControl), true, false, false, false)]
        [TypeConverter(typeof(SKChallengeBatchConverter))]
        [LocalizableName("__g_challenge_3__")]
        [Rank(3)]
        public Guid Challenge3
        {
            get { return _challenge3; }
            set { _challenge3 = value; }
        }
        
        [EnumDisplayControl(new string[] {"policy_script_script"}, typeof(EnumDisplayControl), true, false, false, false)]
        [TypeConverter(typeof(SKChallengeBatchConverter))]
        [LocalizableName("__g_challenge_4__")]
        [Rank(4)]
        public Guid Challenge4
        {
            get { return _challenge4; }
            set { _challenge4 = value; }
        }
        
        [EnumDisplayControl(new string[] {"policy_script_script"}, typeof(EnumDisplayControl), true, false, false, false)]
        [TypeConverter(typeof(SKChallengeBatchConverter))]
        [LocalizableName("__g_challenge_5__")]
        [Rank(5)]
        public Guid Challenge5
        {
            get { return _challenge5; }
            set { _challenge5 = value; }
        }

        /// <summary>
        /// One-based access to the slots: indexes 1 to 5 map to Challenge1 to Challenge5. Reading
        /// any other index, such as 0 or 6, returns Guid.Empty, and writing one is ignored without
        /// error.
        /// </summary>
        [Browsable(false)]
        public Guid this[int index]
        {
            get
            {
                if (index < 1)
                    return Guid.Empty;

                switch (index)
                {
                    case 1:
                        return _challenge1;

                    case 2:
                        return _challenge2;

                    case 3:
                        return _challenge3;

                    case 4:
                        return _challenge4;

                    case 5:
                        return _challenge5;

                    default:
                        return Guid.Empty;
                }
            }
            set
            {
                if (index < 1)
                    return;
                
                switch (index)
                {
                    case 1:
                        _challenge1 = value;
                        break;
                    case 2:
                        _challenge2 = value;
                        break;
                    case 3:
                        _challenge3 = value;
                        break;
                    case 4:
                        _challenge4 = value;
                        break;
                    case 5:
                        _challenge5 = value;
                        break;
                }
            }
        }

        public TemporaryActionsConfiguration()
        {
        }

        /// <summary>
        /// Copies all five slots; a null source leaves every slot at Guid.Empty.
        /// </summary>
        public TemporaryActionsConfiguration(TemporaryActionsConfiguration from)
        {
            if (from == null)
                return;

            _challenge1 = from._challenge1;
            _challenge2 = from._challenge2;
            _challenge3 = from._challenge3;
            _challenge4 = from._challenge4;
            _challenge5 = from._challenge5;
        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // All slots are cleared before the base load because ToXmlCallBack omits empty slots.
            // An attribute missing from the node must therefore leave its slot empty rather than
            // keep the value from before the load.
            _challenge1 = Guid.Empty;
            _challenge2 = Guid.Empty;
            _challenge3 = Guid.Empty;
            _challenge4 = Guid.Empty;
            _challenge5 = Guid.Empty;
            base.FromXml(node, ev);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Only set slots are written, in the default Guid string format; the reset in FromXml
            // depends on this to treat absent attributes as empty.
            if (Challenge1 != Guid.Empty)
                XmlUtils.WriteAttribute(this, "Challenge1", Challenge1.ToString(), w);
            if (Challenge2 != Guid.Empty)
                XmlUtils.WriteAttribute(this, "Challenge2", Challenge2.ToString(), w);
            if (Challenge3 != Guid.Empty)
                XmlUtils.WriteAttribute(this, "Challenge3", Challenge3.ToString(), w);
            if (Challenge4 != Guid.Empty)
                XmlUtils.WriteAttribute(this, "Challenge4", Challenge4.ToString(), w);
            if (Challenge5 != Guid.Empty)
                XmlUtils.WriteAttribute(this, "Challenge5", Challenge5.ToString(), w);
        }
    }
}
