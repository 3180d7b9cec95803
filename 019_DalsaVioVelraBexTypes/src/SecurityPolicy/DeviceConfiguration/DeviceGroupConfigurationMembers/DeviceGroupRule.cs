/*
 * Defines a rule that identifies a device by type, vendor, product, serial and enrollment type,
 * and the collection that holds such rules within a device group. The identity setters enforce a
 * hierarchy: a product needs a vendor, and a serial needs both. An id cannot be cleared while a
 * more specific one is still set. After each accepted change, the rule asks its collection whether
 * another rule anywhere in the parent configuration's group list now compares equal. If one does,
 * the old value is restored without any error. CompareTo supplies that equality test and a
 * descending order. The copy constructor assigns the fields directly, so it bypasses these checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Converters;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.DeviceGroupConfigurationMembers
{
    #region Documentation
    // Authorized individual Device rule
    #endregion
    public sealed class DeviceGroupRule : Rule
    {
        #region members
        private EDeviceType _deviceType = EDeviceType.Usb;

        [EnumDisplayControl(null, typeof(EDeviceType2), typeof(EnumDisplayControl))]
        [LocalizableName("__g_column_devicetype__")]
        [Rank(2)]
        [LocalizableEnumTypeConverter(new[] { "usb", "firewire" }, typeof(EDeviceType2))]
        public EDeviceType DeviceType
        {
            get
            {
                return _deviceType;
            }
            set
            {
                _deviceType = value;
            }
        }
        
        private uint _VendorId;

        [LocalizableName("__g_column_vendorid__")]
        [Rank(3)]
        [TypeConverter(typeof(DeviceIdentifierConverter))]
        public uint VendorId
        {
            get
            {
                return _VendorId;
            }
            set
            {
                // Clearing the vendor is ignored while a product or serial is set. For example,
                // with VendorId 0x1234 and ProductId 5, setting VendorId to 0 changes nothing.
                if (value == 0)
                {
                    if (_ProductId != 0 || !String.IsNullOrEmpty(_SerialId))
                    {
                        return;
                    }
                }

                uint oldValue = _VendorId;
                _VendorId = value;
                // The new value is already in place when ItemExist runs, so the scan compares the
                // edited rule against every other rule.
                DeviceGroupRuleCollection collection = ParentCollection as DeviceGroupRuleCollection;
                if (collection != null && collection.ItemExist(this))
                {
                    _VendorId = oldValue;
                }
            }
        }
        
        private uint _ProductId;

        [Rank(4)]
        [LocalizableName("__g_column_productid__")]
        [TypeConverter(typeof(DeviceIdentifierConverter))]
        public uint ProductId
        {
            get
            {
                return _ProductId;
            }
            set
            {
                // A product cannot be set before a vendor exists, and it cannot be cleared to 0
                // while a serial is set.
                if (_VendorId == 0 || (value == 0 && !String.IsNullOrEmpty(_SerialId)))
                {
                    return;
                }

                uint oldValue = _ProductId;
                _ProductId = value;
                DeviceGroupRuleCollection collection = ParentCollection as DeviceGroupRuleCollection;
                if (collection != null && collection.ItemExist(this))
                {
                    _ProductId = oldValue;
                }
            }
        }

        private String _SerialId = string.Empty;
        [LocalizableName("__g_column_serialid__")]
        [Rank(5)]
        public string SerialId
        {
            get
            {
                return _SerialId;
            }
            set
            {
                // A serial is accepted only after both the vendor and the product are nonzero. The
                // value is stored as given, without trimming.
                if (_VendorId == 0 || _ProductId == 0)
                {
                    return;
                }

                string oldValue = _SerialId;
                _SerialId = value;
                DeviceGroupRuleCollection collection = ParentCollection as DeviceGroupRuleCollection;
                if (collection != null && collection.ItemExist(this))
                {
                    _SerialId = oldValue;
                }
            }
        }


        private EDeviceEnrollmentType _DeviceEnrollmentType;

        [EnumDisplayControl(null, typeof(EDeviceEnrollmentType), typeof(EnumDisplayControl))]
        [LocalizableName("__g_column_enrollmentlvl__")]
        [Rank(6)]
        [LocalizableEnumTypeConverter(new[] { "enrollmenttype_all", "enrollmenttype_enrolled", "enrollmenttype_trusted" }, typeof(EDeviceEnrollmentType))]
        public EDeviceEnrollmentType DeviceEnrollmentType
        {
            get
            {
                return _DeviceEnrollmentType;
            }
            set
            {
                // The enrollment type is part of a rule's identity in CompareTo, so changing it
                // can also collide with another rule and be rolled back.
                EDeviceEnrollmentType oldValue = _DeviceEnrollmentType;
                _DeviceEnrollmentType = value;
                DeviceGroupRuleCollection collection = ParentCollection as DeviceGroupRuleCollection;
                if (collection != null && collection.ItemExist(this))
                {
                    _DeviceEnrollmentType = oldValue;
                }
            }
        }
        #endregion
        #region comparable
        public override int CompareTo(Rule rule)
        {
            // A rule of another type casts to null, and the result is then 1. Such a rule is never
            // counted as a duplicate.
            return CompareTo(rule as DeviceGroupRule);
        }

        public int CompareTo(DeviceGroupRule from)
        {
            if (from == null)
            {
                return 1;
            }

            int value;

            // Each comparison is negated, so the ordering is descending. For example, VendorId 10
            // against 5 gives 1, which is returned as -1, so 10 sorts first. A null argument
            // returns 1.
            value = _deviceType.CompareTo(from.DeviceType);
            if (value != 0)
            {
                return -value;
            }


            value = _VendorId.CompareTo(from.VendorId);
            if (value != 0)
            {
                return -value;
            }

            value = _ProductId.CompareTo(from.ProductId);
            if (value != 0)
            {
                return -value;
            }

            // The comparison is ordinal and case-sensitive, so serials "abc" and "ABC" are
            // distinct and both can exist.
            value = String.Compare(_SerialId, from.SerialId, StringComparison.Ordinal);
            if (value != 0)
            {
                return -value;
            }

            value = _DeviceEnrollmentType.CompareTo(from._DeviceEnrollmentType);
            if (value != 0)
            {
                return -value;
            }

            return 0;
        }

        #endregion

        #region Basic methods
        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "{0} Type={1} VendorId={2} ProductId={3} SerialId={4}",
                                base.ToString(), _deviceType.ToString(), _VendorId, _ProductId, _SerialId);
        }

        #endregion


        #region ctor
        public DeviceGroupRule()
        {
        }

        public DeviceGroupRule(DeviceGroupRule from)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            State = from.State;
            Rank = from.Rank;
            // The fields are copied directly, which skips the setter rules and the duplicate
            // rollback. A clone can therefore match its source exactly, and only its new Guid
            // tells them apart.
            _deviceType = from.DeviceType;
            _VendorId = from.VendorId;
            _ProductId = from.ProductId;
            _SerialId = from.SerialId;
            Description = from.Description;
            _DeviceEnrollmentType = from.DeviceEnrollmentType;
            Guid = Guid.NewGuid();
        }

        #endregion

        #region ToXml

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "State", State, w);
            XmlUtils.WriteAttribute(this, "Rank", Rank, w);
            XmlUtils.WriteAttribute(this, "DeviceType", DeviceType, w);
            // The enum values are written both by name and as invariant numbers, and the ids are
            // written as invariant decimals.
            XmlUtils.WriteAttribute(this, "DeviceTypeInt", ((int)DeviceType).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "VendorId", VendorId.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "ProductId", ProductId.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "SerialId", SerialId, w);
            XmlUtils.WriteAttribute(this, "Description", Description, w);
            XmlUtils.WriteAttribute(this, "Rid", Rid.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "Lid", Lid.ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "DeviceEnrollmentType", DeviceEnrollmentType, w);
            XmlUtils.WriteAttribute(this, "DeviceEnrollmentTypeInt", ((int)DeviceEnrollmentType).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
        }

        #endregion

        public override Rule Clone()
        {
            return new DeviceGroupRule(this);
        }
    }

    #region Documentation
    // Authorized individual Devices rule collection
    #endregion
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public sealed class DeviceGroupRuleCollection : RuleCollection
    {
        #region parentheritance
        /// <summary>
        /// This is null when the owning rule group is not a DeviceGroupConfiguration.
        /// </summary>
        public DeviceGroupConfiguration ParentDeviceConfiguration => ParentRuleGroup as DeviceGroupConfiguration;

        #endregion

        public override Type Type => typeof(DeviceGroupRule);

        #region ctor
        public DeviceGroupRuleCollection() { }

        public DeviceGroupRuleCollection(DeviceGroupRuleCollection from)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            foreach (DeviceGroupRule entry in from)
            {
                // Entries are copied one by one with new Guids and added through Add.
                Add(new DeviceGroupRule(entry));
            }
        }

        #endregion
        #region ItemExist
        public override bool ItemExist(Rule rule)
        {
            //the purpose of the method is to check whether an item already exists in any group of the parent configuration.
            foreach (IGroup group in ParentDeviceConfiguration.ParentCollection)
            {
                DeviceGroupConfiguration configuration = group as DeviceGroupConfiguration;
                if (configuration != null)
                {
                    foreach (DeviceGroupRule entry in configuration.RuleCollection)
                    {
                        if (entry.CompareTo(rule) == 0)
                        {
                            // The reference check keeps the rule being edited from matching
                            // itself.
                            if (entry != rule)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
        #endregion

        #region ICollection
        public void CopyTo(DeviceGroupRule[] array, int index)
        {
            ((System.Collections.ICollection)this).CopyTo(array, index);
        }
        #endregion

        #region Rank
        public override int GenerateRank()
        {
            // The rank is the current count, so a rule added after three existing rules gets rank
            // 3.
            return Count;
        }

        public override void EnsureRanksAreValid()
        {
            // Only ranks within this collection are checked.
            EnsureRanksAreLocallyValid();
        }
        #endregion
    }
}
