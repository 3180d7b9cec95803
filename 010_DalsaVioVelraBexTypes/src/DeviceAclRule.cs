/*
 * Models a named device access rule with a rights level, plus the collection that holds such
 * rules. The same rights field is shown either as a full eDeviceAccess value or, when the shared
 * static family is cd_dvd, as a two-state denied/authorized view mapped onto that field. Rules
 * serialize in two ways: ToXmlCallBack writes attributes through XmlUtils, while ToConfXml writes
 * a "rule" element only when the rule differs from a given default right and is not disabled.
 * Before writing, the collection's ToXml removes later rules whose names repeat an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;

using DalsaVio._Utils;
using DalsaVio._Controls;
using System.Drawing;

namespace DalsaVio.VelraBex._Types
{
    public class DeviceAclRule : ApplicationConfBase, IEquatable<DeviceAclRule>
    {
        #region Champs

        private string _RuleName = String.Empty;
        private eDeviceAccess _Rights;
        /// <summary>
        /// Static, so one value is shared by every instance; AddLine reads it to pick the rights
        /// column, so it must be set before rows are built.
        /// </summary>
        public static eDeviceFamily _familly;
        #endregion

        #region Proprietes
        [SkyDiffKey]
        [LocalizableName("__g_column_extension__")]
        [TypeConverter(typeof(ExtensionTypeConverter))]
        [RankAttribute(2)]
        public string RuleName
        {
            get { return _RuleName; }
            set
            {
                _RuleName = value;
            }
        }

        [LocalizableName("__g_column_rights__")]
        [LocalizableEnumTypeConverter(new string[] { "__enum_denied__", "__enum_read__", "__enum_write__" }, typeof(eDeviceAccess), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new object[] { }, typeof(eDeviceAccess), typeof(EnumDisplayControl))]
        [RankAttribute(3)]
        public eDeviceAccess Rights
        {
            get { return _Rights; }
            set
            {
                _Rights = value;
            }
        }

        [EnumDisplayControl(new object[] { }, typeof(eDeviceAccess), typeof(EnumDisplayControl))]
        [LocalizableEnumTypeConverter(new string[] { "__enum_denied__", "__enum_authorized__" }, typeof(eDeniedAuthorized), typeof(GenericEnumTypeConverter))]
        public eDeniedAuthorized CDVDRights
        {
            // Disabled maps to Denied, and every other access value maps to
            // eDeniedAuthorized.Read, so a Write right reads back the same as Read.
            get
            {
                switch (_Rights)
                {
                    case eDeviceAccess.Disabled: return eDeniedAuthorized.Denied;
                    default: return eDeniedAuthorized.Read;
                }
            }
            // Denied stores Disabled and any other value stores Read, so assigning through this
            // view turns an existing Write right into Read.
            set
            {
                switch (value)
                {
                    case eDeniedAuthorized.Denied: _Rights = eDeviceAccess.Disabled; break;
                    default: _Rights = eDeviceAccess.Read; break;
                }
            }
        }

        #endregion

        #region Construction

        public DeviceAclRule()
        {
        }

        public DeviceAclRule(string name, ApplicationConfBaseCollection collection, Rule parentRule)
            : base(parentRule as ApplicationRule, collection)
        {
            this.RuleName = name;
        }
        
        /// <summary>
        /// Copies the name and rights here; everything else is copied by the base constructor,
        /// which also attaches the copy to the given collection.
        /// </summary>
        public DeviceAclRule(DeviceAclRule from, ApplicationConfBaseCollection collection)
            : base(from, collection)
        {
            this.RuleName = from.RuleName;
            this._Rights = from._Rights;
        }

        #endregion Construction

        public override void AddLine(ListViewEx list, TextBoxSearchArgs filter)
        {
            // Builds a four-cell row of state, name, rights and description; the rights cell binds
            // to CDVDRights for the cd_dvd family and to Rights otherwise.
            ListViewLineEx line = new ListViewLineEx(4, list.Lines, this, new Rectangle(0, 0, 0, 20));
            line.Items.Add(new ListViewItemEx("State", eItemInfo.ReadonlyUnslaved));
            line.Items.Add(new ListViewItemEx("RuleName", eItemInfo.ReadonlyUnslaved));

            if (_familly == eDeviceFamily.cd_dvd)
                line.Items.Add(new ListViewItemEx("CDVDRights", eItemInfo.ReadonlyUnslaved));
            else
                line.Items.Add(new ListViewItemEx("Rights", eItemInfo.ReadonlyUnslaved));

            line.Items.Add(new ListViewItemEx("Description", eItemInfo.ReadonlyUnslaved));
        }

        #region XML

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "RuleName", RuleName, w);
            XmlUtils.WriteAttribute(this, "State", State, w);
            XmlUtils.WriteAttribute(this, "Rights", Rights, w);
            XmlUtils.WriteAttribute(this, "Description", Description, w);
        }

        /// <summary>
        /// Writes the name exactly as given and the right as its integer value.
        /// </summary>
        public static void ToConfXml(XmlTextWriter w, string name, eDeviceAccess right)
        {
            w.WriteStartElement("rule");

            w.WriteAttributeString("value", name);
            w.WriteAttributeString("right", ((int)right).ToString());

            w.WriteEndElement();
        }

        #endregion

        #region IConfable

        /// <summary>
        /// Emits nothing when the rule's right equals the default or the rule is disabled.
        /// Otherwise the name is turned into a wildcard pattern: RuleName "exe" is written as value
        /// "*.exe".
        /// </summary>
        public void ToConfXml(XmlTextWriter w, eDeviceAccess defaultright)
        {
            if (defaultright == _Rights || State == eState.Disabled)
                return;
            w.WriteStartElement("rule");
            w.WriteAttributeString("value", "*." + RuleName);
            w.WriteAttributeString("right", ((int)_Rights).ToString());

            w.WriteEndElement();

        }

        #endregion IConfable

        #region Interfaces

        #region IEquatable

        /// <summary>
        /// Equality uses RuleName only, with a case-sensitive ordinal string comparison, so "EXE"
        /// and "exe" are different rules. Rights are ignored.
        /// </summary>
        public bool Equals(DeviceAclRule other)
        {
            if (other == null) return false;
            return this.RuleName.Equals(other.RuleName);
        }
        #endregion

        #endregion
    }

    public sealed class DeviceAclRuleCollection : ApplicationConfBaseCollection, IDiffCollection<DeviceAclRule>
    {

        #region override
        /// <summary>
        /// Both overloads return an empty string.
        /// </summary>
        public override string NewValidName()
        {
            return string.Empty;
        }

        public override string NewValidName(string name)
        {
            return string.Empty;
        }
        #endregion override

        public DeviceAclRuleCollection()
        { }
        public DeviceAclRuleCollection(ApplicationRule parent)
            : base(parent)
        { }
        /// <summary>
        /// Deep copy: each source rule is cloned through the copy constructor and attached to this
        /// new collection.
        /// </summary>
        public DeviceAclRuleCollection(DeviceAclRuleCollection from)
            : base(from)
        {
            foreach (DeviceAclRule rule in from)
                Add(new DeviceAclRule(rule, this));
        }

        /// <summary>
        /// List.Contains uses the IEquatable Equals, so duplicates are found by RuleName. The first
        /// occurrence goes to orig and each later one to dups; for [a, b, a] the second a is
        /// removed. The removal changes this collection itself, not just the output.
        /// </summary>
        public override void ToXml(XmlTextWriter writer)
        {
            List<DeviceAclRule> orig = new List<DeviceAclRule>();
            List<DeviceAclRule> dups = new List<DeviceAclRule>();

            foreach (DeviceAclRule rule in this)
            {
                if (orig.Contains(rule))
                    dups.Add(rule);
                else
                    orig.Add(rule);
            }

            foreach (DeviceAclRule rule in dups)
            {
                this.Remove(rule);
            }
            // Fin supprimerdoublons

            XmlUtils.WriteCollectionToXml(this, writer);
        }

        #region Propriétés
        [Browsable(false)]
        public override Type Type
        {
            get { return typeof(DeviceAclRule); }
        }
        #endregion

        #region IDiffCollection

        public void PrepareDiffComparison()
        {
        }

        /// <summary>
        /// Returns the first element whose RuleName matches, or null when none does;
        /// PrepareDiffComparison needs no setup for this lookup.
        /// </summary>
        public DeviceAclRule GetElementByValue(DeviceAclRule obj)
        {
            foreach (DeviceAclRule elem in List)
            {
                if (elem.RuleName.Equals(obj.RuleName))
                    return elem;
            }

            return null;
        }
        #endregion
    }
}
