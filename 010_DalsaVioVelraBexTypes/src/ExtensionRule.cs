/*
 * Models a rule tied to one file extension. It has a log id, a collection of applications, and
 * shows in a list view and an XML file. Both rulename and ExtensionName read and write the
 * inherited Name, so they are always equal. FromXml and ToXmlCallBack read and write the rule's
 * own XML form. ToConfXml writes a protection rule element with the extension, normalized to start
 * with a dot, and one resource element per application that is not disabled. The nested eColumn
 * value, carried in a search filter's Params, decides which fields a text search checks.
 */
using System;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Controls;
using System.ComponentModel;

namespace DalsaVio.VelraBex._Types
{
    public sealed class ExtensionRule : Rule
    {
        #region Members

        private ExtensionApplicationCollection _Applications;

        #endregion

        #region Properties

        #region Properties Override
        /// <summary>
        /// Shares its storage with ExtensionName, so editing either one renames the rule.
        /// </summary>
        [TypeConverter(typeof(ExtensionTypeConverter))]
        public override string rulename
        {
            get
            {
                return Name;
            }
            set 
            { 
                Name = value; 
            }
        }
        #endregion

        [RankAttribute(5)]
        [LocalizableName("__g_column_log__")]
        [TypeConverter(typeof(RuleLIDTypeConverter))]
        #region Atypical Properties
        [Editor(typeof(RuleLIDTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public RuleLID Lid
        {
            get
            {
                return _Lid;
            }
            set
            {
                _Lid = value;
            }
        }
        #endregion

        [RankAttribute(2)]
        [LocalizableName("__g_column_extension__")]
        [TypeConverter(typeof(ExtensionTypeConverter))]
        #region Atypical Properties
        public string ExtensionName
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }
        #endregion

        [RankAttribute(3)]
        [LocalizableName("__g_column_application__")]
        [SkyDiffKey(SkyDiffKeyAttribute.eDiffProperty.convertible)]
        [TypeConverter(typeof(ExtensionApplicationCollectionTypeConverter))]
        #region Atypical Properties
        [Editor(typeof(ExtensionApplicationCollectionUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ExtensionApplicationCollection Applications
        {
            get
            {
                return _Applications;
            }
            set
            {
                _Applications = value;
            }
        }
        #endregion

        /// <summary>
        /// Reaches the extension groups through the owning collection's parent policy, so it needs
        /// _ParentCollection and its ParentPolicy to be set.
        /// </summary>
        protected override RuleGroupCollection ParentpolicyGroupCollection
        {
            get
            {
                return _ParentCollection.ParentPolicy.ExtensionGroups;
            }
        }

        #endregion

        #region Constructors

        public ExtensionRule() : base() 
        {

        }

        /// <summary>
        /// The application collection is created with this rule as its owner before the extension
        /// name is assigned.
        /// </summary>
        public ExtensionRule(string extensionName, RuleGroup parent, string description) : base(parent, description)
        {
            _Applications = new ExtensionApplicationCollection(this);
            ExtensionName = extensionName;
        }

        /// <summary>
        /// Copies the name and builds a new application collection from the source rule's
        /// collection, instead of sharing the same reference.
        /// </summary>
        public ExtensionRule(ExtensionRule rule) : base(rule)
        {
            ExtensionName = rule.ExtensionName;
            _Applications = new ExtensionApplicationCollection(rule._Applications);
        }

        #endregion

        #region filter
        /// <summary>
        /// An empty filter matches every rule. Otherwise the eColumn in Params picks which fields
        /// are tested, and "all" tests the extension name, the description and the applications in
        /// that order, stopping at the first match. For example, a filter set to extension matches
        /// only on rulename.
        /// </summary>
        private bool ContainString(TextBoxSearchArgs filter)
        {
            if (filter.IsNullOrEmpty)
                return true;

            eColumn column = (eColumn)filter.Params;
            if (column == eColumn.all || column == eColumn.extension)
            {
                if (filter.Matching(rulename)) return true;
            }
            if (column == eColumn.all || column == eColumn.description)
            {
                if (filter.Matching(_Description)) return true;
            }
            
            if (column == eColumn.all || column == eColumn.application)
            {
                if (Applications.ContainString(filter)) return true;
            }
  
            return false;
        }
        #endregion

        #region Methods Override

        /// <summary>
        /// Rules that fail the filter are skipped. Each item names the property that the cell
        /// shows. Only the rank item is a Controler, and the rest are NotRHSEditable.
        /// </summary>
        public override void DisplayRule(ListViewEx list, TextBoxSearchArgs filter)
        {
            if (!ContainString(filter)) return;

            ListViewLineEx line = new ListViewLineEx(6, list.Lines, this, new System.Drawing.Rectangle(0,0,0,20));
            line.Items.Add(new ListViewItemEx("Rank", eItemInfo.Controler));
            line.Items.Add(new ListViewItemEx("State", eItemInfo.NotRHSEditable));
            line.Items.Add(new ListViewItemEx("rulename", eItemInfo.NotRHSEditable));
            line.Items.Add(new ListViewItemEx("Applications", eItemInfo.NotRHSEditable));
            line.Items.Add(new ListViewItemEx("Lid", eItemInfo.NotRHSEditable));
            line.Items.Add(new ListViewItemEx("Description", eItemInfo.NotRHSEditable));
            line.Items.Add(new ListViewItemEx("GroupName", eItemInfo.NotRHSEditable));

            // A rule whose group is disabled is drawn in italics. A rule with no parent group is
            // drawn normally.
            if (ParentRuleGroup != null && ParentRuleGroup.State == eState.Disabled)
            {
                line.Italic = true;
            }
        }

        #endregion

        #region Xml

        /// <summary>
        /// Properties are filled from the node's attributes first. Applications is then replaced
        /// with an empty collection owned by this rule, before the node is passed to Lid and
        /// Applications.
        /// </summary>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            XmlUtils.FillObjectFromXml(this, node);
            Applications = new ExtensionApplicationCollection(this);

            XmlUtils.CallFromXmlFor(Lid, node);
            XmlUtils.CallFromXmlFor(Applications, node);
        }

        /// <summary>
        /// Writes the extension, description, state, group and rule id as attributes, then the log
        /// id and the applications as nested XML.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "ExtensionName", ExtensionName, w);
            XmlUtils.WriteAttribute(this, "Description", Description, w);
            XmlUtils.WriteAttribute(this, "State", State, w);
            XmlUtils.WriteAttribute(this, "GroupName", GroupName, w);
            XmlUtils.WriteAttribute(this, "Rid", Rid, w);
            Lid.ToXml(w);
            Applications.ToXml(w);
        }

        private bool ShouldOutput()
        {
            if (_Applications.Count == 0) return true;

            foreach (ExtensionApplication item in _Applications)
            {
                if (item.State == eState.Enabled) return true;
            }

            return true;
        }

        /// <summary>
        /// Adds a leading dot only when it is missing, so "txt" and ".txt" both give ".txt".
        /// </summary>
        private string GetFormattedExtension()
        {
            if (ExtensionName.StartsWith(".")) return ExtensionName;
            return "." + ExtensionName;
        }

        /// <summary>
        /// Builds default arguments (Allowed, 0, null) and hands the work to the overload below.
        /// </summary>
        public override void ToConfXml(XmlTextWriter writer)
        {
            SystemConfigurationArgs args = new SystemConfigurationArgs(eInstallsoft.Allowed, 0, null);
            ToConfXml(writer, args);
        }

        public override void ToConfXml(XmlTextWriter writer, SystemConfigurationArgs args)
        {
            bool found = true;

            if (!ShouldOutput()) 
                return;

            writer.WriteStartElement("rule");
            writer.WriteAttributeString("", "type", "", "protection");

            writer.WriteStartElement("ext");
            writer.WriteAttributeString("", "value", "", GetFormattedExtension());
            writer.WriteEndElement();

            // found is cleared as soon as one application that is not disabled writes a resource.
            foreach (ExtensionApplication application in _Applications)
            {
                if (application.State != eState.Disabled)
                {
                    found = false;
                    writeResource(writer, application.ApplicationName.ApplicationRealFilename);
                }
            }
            // If no resource was written, because there are no applications or all of them are
            // disabled, a single resource with the value "\" is written, so the rule element still
            // holds one resource. For example, two applications with one disabled give one
            // resource, and zero applications give the "\" resource.
            if (found)
            {
                writeResource(writer, "\\");
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Every resource carries the same right "o" and this rule's Rid and Lid, and only the
        /// value attribute changes between calls.
        /// </summary>
        private void writeResource(XmlTextWriter writer, string application)
        {
            writer.WriteStartElement("resource");

            writer.WriteAttributeString("", "value", "", application);
            writer.WriteAttributeString("", "right", "", "o");
            writer.WriteAttributeString("", "rid", "", Rid.ToString());
            writer.WriteAttributeString("", "lid", "", Lid.Lid.ToString());

            writer.WriteEndElement();
        }

        #endregion

        #region Inner

        [FlagsAttribute]
        public enum eColumn
        {
            all = 0,
            extension = 1<<0,
            application = 1<<1,
            description = 3
        }

        #endregion
    }
}
