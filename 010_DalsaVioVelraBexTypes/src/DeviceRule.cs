/*
 * Models device rules identified by type, vendor id, product id, serial id and enrollment level,
 * plus the collection that keeps those identities unique. Each identity setter applies the new
 * value, asks the parent DeviceRuleCollection through ItemExist whether another rule now compares
 * equal, and restores the old value if so. The id setters also enforce a hierarchy: a product
 * needs a vendor, a serial needs both, and the vendor cannot be cleared while deeper ids are set.
 * The collection's Add and Insert force a device type from the family of the matching settings
 * rule and then reject duplicates. ToXml sorts before writing, and ToConfXml emits "device"
 * elements only for enabled rules in enabled groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using DalsaVio._Utils;
using System.Drawing;
using DalsaVio._Controls;
using System.ComponentModel;

namespace DalsaVio.VelraBex._Types
{
    public sealed class DeviceRule : Rule
    {
        private eDeviceType _DeviceType = eDeviceType.usb;
        private uint _VendorID;
        private uint _ProductID;
        private string _SerialID = string.Empty;
        private eDeviceEnrollmentType _DeviceEnrollmentType = eDeviceEnrollmentType.All;

        #region override
        protected override RuleGroupCollection ParentpolicyGroupCollection
        {
            get
            {
                // Reads through _ParentCollection, so the rule must belong to a collection with a
                // parent policy before this is used.
                return _ParentCollection.ParentPolicy.DeviceGroups;
            }
        }
        #endregion

        #region proprietes
        [EnumDisplayControl(null, typeof(eDeviceTypeEx), typeof(EnumDisplayControl))]
        [LocalizableEnumTypeConverter(new string[] { "usb", "firewire" }, typeof(eDeviceTypeEx), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__g_column_devicetype__")]
        [RankAttribute(2)]
        public eDeviceType DeviceType
        {
            get { return _DeviceType; }
            set
            {
                // Tentative assignment: the new value is stored first so that ItemExist compares
                // the changed rule, and the old value is restored if that would duplicate another
                // rule. A rejected change is silently ignored.
                eDeviceType old = _DeviceType;
                _DeviceType = value;
                DeviceRuleCollection C = _ParentCollection as DeviceRuleCollection;
                if (C != null && C.ItemExist(this))
                {
                    _DeviceType = old;
                }
            }
        }

        [LocalizableName("__g_column_vendorid__")]
        [RankAttribute(3)]
        [TypeConverter(typeof(DeviceIdentifierConverter))]
        public uint VendorID
        {
            get { return _VendorID; }
            set
            {
                // Zero means no vendor. Clearing it is ignored while a product or serial is set:
                // with product 0x1234 stored, assigning 0 leaves the vendor unchanged.
                if (value == 0 && (_ProductID != 0 || !string.IsNullOrEmpty(_SerialID)))
                    return;
                uint old = _VendorID;
                _VendorID = value;
                DeviceRuleCollection C = _ParentCollection as DeviceRuleCollection;
                if (C != null && C.ItemExist(this))
                {
                    _VendorID = old;
                }
            }
        }

        [LocalizableName("__g_column_productid__")]
        [RankAttribute(4)]
        [TypeConverter(typeof(DeviceIdentifierConverter))]
        public uint ProductID
        {
            get { return _ProductID; }
            set
            {
                // A product cannot be set while the vendor is 0, and it cannot be cleared to 0
                // while a serial exists.
                if (_VendorID == 0)
                    return;
                if (value == 0 && !string.IsNullOrEmpty(_SerialID))
                    return;
                uint old = _ProductID;
                _ProductID = value;
                DeviceRuleCollection C = _ParentCollection as DeviceRuleCollection;
                if (C != null && C.ItemExist(this))
                {
                    _ProductID = old;
                }
            }
        }

        [LocalizableName("__g_column_serialid__")]
        [RankAttribute(5)]
        public string SerialID
        {
            get { return _SerialID; }
            set
            {
                // A serial is accepted only when both vendor and product are non-zero; an empty
                // string is allowed here and clears the serial.
                if (_VendorID == 0 || _ProductID == 0)
                    return;
                string old = _SerialID;
                _SerialID = value;
                DeviceRuleCollection C = _ParentCollection as DeviceRuleCollection;
                if (C != null && C.ItemExist(this))
                {
                    _SerialID = old;
                }
            }
        }
        [EnumDisplayControl(null, typeof(eDeviceEnrollmentType), typeof(EnumDisplayControl))]
        [LocalizableEnumTypeConverter(new string[] { "enrollmenttype_all", "enrollmenttype_enrolled", "enrollmenttype_trusted" }, typeof(eDeviceEnrollmentType), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__g_column_enrollmentlvl__")]
        [RankAttribute(6)]
        public eDeviceEnrollmentType DeviceEnrollmentType
        {
            get { return _DeviceEnrollmentType; }
            set
            {
                eDeviceEnrollmentType old = _DeviceEnrollmentType;
                _DeviceEnrollmentType = value;
                DeviceRuleCollection C = _ParentCollection as DeviceRuleCollection;
                if (C != null && C.ItemExist(this))
                {
                    _DeviceEnrollmentType = old;
                }
            }
        }

        #endregion

        #region IComparer

        /// <summary>
        /// Any non-DeviceRule becomes null, so the typed overload returns 1.
        /// </summary>
        public override int CompareTo(Rule r)
        {
            return CompareTo(r as DeviceRule);
        }

        /// <summary>
        /// Fields are compared in the order type, vendor, product, serial, enrollment, and the
        /// first difference is returned negated, which makes sorting descending. For example,
        /// vendor 5 against 3 gives 5.CompareTo(3) = 1, returned as -1, so 5 sorts first. A result
        /// of 0 is what ItemExist treats as a duplicate.
        /// </summary>
        public int CompareTo(DeviceRule from)
        {

            if (from == null)
                return 1;

            int v;
            v = ((int)(_DeviceType)).CompareTo((int)from.DeviceType);
            if (v != 0)
                return -v;

            v = _VendorID.CompareTo(from.VendorID);
            if (v != 0)
                return -v;

            v = _ProductID.CompareTo(from.ProductID);
            if (v != 0)
                return -v;

            // string.CompareTo is culture-sensitive, so serial ordering follows the current
            // culture.
            v = _SerialID.CompareTo(from.SerialID);
            if (v != 0)
                return -v;

            v = ((int)_DeviceEnrollmentType).CompareTo((int)from._DeviceEnrollmentType);
            if (v != 0)
                return -v;

            return 0;
        }

        #endregion

        #region ruleconf

        #region construct
        public DeviceRule() { }

        /// <summary>
        /// Copies straight into the fields, bypassing the setters' hierarchy and duplicate checks,
        /// so the copy keeps the source's exact identity.
        /// </summary>
        public DeviceRule(DeviceRule from)
            : base(from)
        {
            State = from.State;
            Rank = from.Rank;
            _DeviceType = from.DeviceType;
            _VendorID = from.VendorID;
            _ProductID = from.ProductID;
            _SerialID = from.SerialID;
            _DeviceEnrollmentType = from.DeviceEnrollmentType;
        }

        /// <summary>
        /// Identity fields keep their defaults: usb, vendor and product 0, empty serial, enrollment
        /// All.
        /// </summary>
        public DeviceRule(string applicationName, RuleGroup parent, string description)
            :base(parent, description)
        {
        }

        #endregion construct

        #region display
        public override void DisplayRule(ListViewEx list, TextBoxSearchArgs filter)
        {
            ListViewLineEx line = new ListViewLineEx(8, list.Lines, this, new Rectangle(0, 0, 0, 20));
            line.Items.Add(new ListViewItemEx("State", eItemInfo.ReadonlyUnslaved));
            line.Items.Add(new ListViewItemEx("DeviceType", eItemInfo.ReadonlyUnslaved));
            line.Items.Add(new ListViewItemEx("VendorID", eItemInfo.ReadonlyUnslaved));
            line.Items.Add(new ListViewItemEx("ProductID", eItemInfo.ReadonlyUnslaved));
            line.Items.Add(new ListViewItemEx("SerialID", eItemInfo.ReadonlyUnslaved));
            // The enrollment cell is grayed unless the device type is usb.
            line.Items.Add(new ListViewItemEx("DeviceEnrollmentType", _DeviceType == eDeviceType.usb ? eItemInfo.ReadonlyUnslaved : eItemInfo.ReadonlyGrayed));
            line.Items.Add(new ListViewItemEx("Description", eItemInfo.ReadonlyUnslaved));
            // Rules in a disabled group are shown in italics but are still listed.
            if (ParentRuleGroup != null && ParentRuleGroup.State == eState.Disabled)
                line.Italic = true;
            line = null;
        }
        #endregion display

        #region convert
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "State", State, w);              
            XmlUtils.WriteAttribute(this, "Rank", Rank, w);
            XmlUtils.WriteAttribute(this, "DeviceType", DeviceType, w);
            XmlUtils.WriteAttribute(this, "VendorID", VendorID, w);
            XmlUtils.WriteAttribute(this, "ProductID", ProductID, w);
            XmlUtils.WriteAttribute(this, "SerialID", SerialID, w);
            XmlUtils.WriteAttribute(this, "Description", Description, w);
            XmlUtils.WriteAttribute(this, "GroupName", GroupName, w);
            XmlUtils.WriteAttribute(this, "Rid", Rid, w);
            XmlUtils.WriteAttribute(this, "DeviceEnrollmentType", DeviceEnrollmentType, w);
        }

        /// <summary>
        /// Type and enrollment are written as integers, the ids in decimal, the serial as-is, and
        /// "lid" always as "0".
        /// </summary>
        public override void ToConfXml(XmlTextWriter writer)
        {
            writer.WriteStartElement("device");
            writer.WriteAttributeString("type", ((int)DeviceType).ToString());
            writer.WriteAttributeString("vendor_id", VendorID.ToString());
            writer.WriteAttributeString("product_id", ProductID.ToString());
            writer.WriteAttributeString("serial_id", SerialID);
            writer.WriteAttributeString("rid", Rid.ToString());
            writer.WriteAttributeString("lid", "0");
            writer.WriteAttributeString("enrollment", ((int)DeviceEnrollmentType).ToString());
            writer.WriteEndElement();
        }

        #endregion convert

        #endregion ruleconf
    }

    public sealed class DeviceRuleCollection : RuleCollection
    {
        #region override
        public override string NewValidName()
        {
            return string.Empty;
        }

        public override string NewValidName(string name)
        {
            return string.Empty;
        }

        /// <summary>
        /// Finds the first settings rule with the same GroupName and coerces the device type from
        /// its family. mass_storage keeps usb or firewire and changes anything else to usb; pcmcia,
        /// usb_activesync, usb_other and cd_dvd force their matching type; any other family, or no
        /// matching settings rule, leaves the type as it is. The assignments go through the
        /// DeviceType setter, so they can be reverted if the rule's own parent collection already
        /// holds an equal rule.
        /// </summary>
        void UpdateBeforeAdd(DeviceRule r)
        {
            if (ParentPolicy != null && r != null)
            {
                string groupname = r.GroupName;
                SettingDeviceRule srule = null;
                foreach (SettingDeviceRule rule in ParentPolicy.DeviceSettingsRule)
                {
                    if (groupname == rule.GroupName)
                    {
                        srule = rule;
                        break;
                    }
                }
                if (srule != null)
                {
                    switch (srule.Settings.Family)
                    {
                        case eDeviceFamily.mass_storage:
                            if (r.DeviceType != eDeviceType.firewire && r.DeviceType != eDeviceType.usb)
                                r.DeviceType = eDeviceType.usb;
                            break;
                        case eDeviceFamily.pcmcia:
                            r.DeviceType = eDeviceType.pcmcia;
                            break;
                        case eDeviceFamily.usb_activesync:
                            r.DeviceType = eDeviceType.active_sync;
                            break;
                        case eDeviceFamily.usb_other:
                            r.DeviceType = eDeviceType.usb_other;
                            break;
                        case eDeviceFamily.cd_dvd:
                            r.DeviceType = eDeviceType.cd_dvd;
                            break;
                        default:
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// True only when another entry compares equal on all five identity fields; the reference
        /// check keeps a rule from matching itself.
        /// </summary>
        public override bool ItemExist(Rule rule)
        {
            foreach (DeviceRule r in List)
            {
                if ((r != null) && (r.CompareTo(rule) == 0) && (r != rule))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The type is coerced before the duplicate check, so the coerced identity is what must be
        /// unique. Null and duplicate rules are dropped without any error.
        /// </summary>
        public override void Insert(int index, Rule rule)
        {
            DeviceRule dev = rule as DeviceRule;
            UpdateBeforeAdd(dev);
            if (dev != null && !ItemExist(dev))
                base.Insert(index, rule);
        }

        /// <summary>
        /// A value that is not a Rule becomes null and is dropped by the typed overload.
        /// </summary>
        public override void Insert(int index, Object value)
        {
            Insert(index, value as Rule);
        }

        /// <summary>
        /// Same coercion and duplicate rejection as Insert; a rejected rule is not added and no
        /// error is raised.
        /// </summary>
        public override void Add(object rule)
        {
            DeviceRule dev = rule as DeviceRule;
            UpdateBeforeAdd(dev);
            if (dev != null && !ItemExist(dev))
                base.Add(rule);
        }

        #endregion override

        public DeviceRuleCollection() { }
        public DeviceRuleCollection(skPolicy parent)
            : base(parent)
        { }

        public override void ToXml(XmlTextWriter writer)
        {
            // Sorting is done in place, so writing XML also reorders the collection.
            Sort();
            base.ToXml(writer);
        }
        #region proprietes
        [Browsable(false)]
        public override Type Type
        {
            get { return typeof(DeviceRule); }
        }

        #endregion

        #region ruleconf
        public override void ToConfXml(XmlTextWriter writer)
        {
            foreach (DeviceRule dev in this)
            {
                // Rules with no parent group, or whose group or own state is not Enabled, produce
                // no output.
                if (dev != null && dev.ParentRuleGroup != null && dev.ParentRuleGroup.State == eState.Enabled && dev.State == eState.Enabled)
                    dev.ToConfXml(writer);
            }
        }
        #endregion ruleconf
    }
}
