/*
 * Holds the removable-media device policy: general device settings, encryption settings and a
 * collection of device groups whose rules identify devices. Writing XML puts both settings objects
 * into one GeneralDeviceSettings element and then appends the group collection. Reading fills the
 * same parts in the same order and then re-links each group to the collection. The duplicate scan
 * in the rule setters walks through that link. Rule queries and rank checks are passed to the
 * group collection, while Id and reserved-id data come from the general settings. Change notices
 * from the encryption settings are forwarded to whatever handler NotifyCurrentPanel holds.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.RuleUtilities;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration
{
    #region Documentation
    // GPO For Removable Media Authorizations (Devices)
    #endregion
    public class SKRemovableDevice : SKGpo, INotifyMemberChanged, IDynamicBrowsable, IRuleContainer, IReservedId, IIdBrowsable
    {
        #region Members

        private GeneralDeviceSettings _deviceSettings;
        [LocalizableCategory("__g_devices_general_settings__", 1, "generic_action_settings")]
        [Rank(1)]
        public GeneralDeviceSettings DeviceSettings
        {
            get
            {
                return _deviceSettings;
            }
            set
            {
                _deviceSettings = value;
            }
        }

        private EncryptedDeviceSettings _encryptedDeviceSettings;
        [LocalizableCategory("__g_devices_group_settings__", 2, "device_control")]
        [Rank(2)]
        public EncryptedDeviceSettings DeviceSettingsEncryption
        {
            get
            {
                return _encryptedDeviceSettings;
            }
            set
            {
                _encryptedDeviceSettings = value;
            }
        }

        private readonly DeviceGroupConfigurationCollection _deviceGroupConfigurationCollection;

        [Browsable(false)]
        [LocalizableCategory("__g_desc_rmediafirewall__", 3, "device_control")]
        [Rank(3)]
        public DeviceGroupConfigurationCollection GroupConfigurationCollection => _deviceGroupConfigurationCollection;

        #endregion

        public override SKGpo CreateGpoFromDatabaseInformation()
        {
            SKRemovableDevice gpo = new SKRemovableDevice();

            // The order matters. The new object first copies this one, then the database XML is
            // loaded over it so stored values win, and UpdateMD5 runs last so it sees the loaded
            // state.
            gpo.Clone(this);

            XmlUtils.LoadConfiguration(gpo, base.GetDatabaseData(), null);

            gpo.UpdateMD5();

            return gpo;
        }

        public SKRemovableDevice()
        {
            _deviceSettings = new GeneralDeviceSettings();
            _encryptedDeviceSettings = new EncryptedDeviceSettings();
            _deviceGroupConfigurationCollection = new DeviceGroupConfigurationCollection(this);
            // MemberChanged reads NotifyCurrentPanel at call time, so a handler assigned after
            // construction still receives the notices.
            _encryptedDeviceSettings.NotifyCurrentPanel = MemberChanged;
        }

        public void AddGroup()
        {
            if (_deviceGroupConfigurationCollection == null)
            {
                return;
            }

            DeviceGroupConfiguration newGroup = new DeviceGroupConfiguration
            {
                Name = _deviceGroupConfigurationCollection.GetNewGroupName(),
                Description = ""
            };

            _deviceGroupConfigurationCollection.Add(newGroup);
        }


        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            XmlUtils.FillObjectFromXml(this, node);
            // The settings are read from their own child element, and the groups are read from the
            // same node after that.
            CallFromXmlForDeviceSettings(node, ev);
            XmlUtils.CallFromXmlFor(_deviceGroupConfigurationCollection, node);
            if (_deviceGroupConfigurationCollection != null)
            {
                // Groups built from XML must have ParentCollection set. The duplicate checks in
                // their rule setters reach sibling groups through it.
                foreach (object entry in _deviceGroupConfigurationCollection)
                {
                    //the rule parent must be set !
                    ((IGroup)entry).ParentCollection = _deviceGroupConfigurationCollection;
                }
            }
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            GenerateGeneralDeviceSettingsXml(sender, w);
            _deviceGroupConfigurationCollection.ToXml(w);
        }

        private void GenerateGeneralDeviceSettingsXml(object sender, XmlTextWriter w)
        {
            // Both settings objects write their attributes into this single element, and reading
            // passes the same node to both.
            w.WriteStartElement("GeneralDeviceSettings");
            _deviceSettings.ToXmlCallBack(sender, w);
            _encryptedDeviceSettings.ToXmlCallBack(sender, w);
            w.WriteEndElement();
        }

        private void CallFromXmlForDeviceSettings(XmlNode node, XmlGenerableEvent ev)
        {
            XmlNode xmlState = node.SelectSingleNode("GeneralDeviceSettings");
            // If the element is missing, both settings objects keep the values they had before the
            // call.
            if (xmlState != null)
            {
                _deviceSettings.FromXml(xmlState, ev);
                _encryptedDeviceSettings.FromXml(xmlState, ev);
            }
        }

        public void UpdateBrowsableAttrib(object sender, BrowsableAttributeEventArgs e)
        {
        }

        private void MemberChanged(object sender, MemberChangedEventArgs e)
        {
            // With no handler assigned, the notice is dropped.
            if (NotifyCurrentPanel != null)
            {
                NotifyCurrentPanel(sender, e);
            }
        }


        [Browsable(false)]
        public MemberChangedEventHandler NotifyCurrentPanel { get; set; }

        #region IRuleContainer Members

        public System.Collections.Generic.IEnumerable<Rule> RulesWithoutId => _deviceGroupConfigurationCollection.RulesWithoutId;

        public void ClearAllRulesRids()
        {
            _deviceGroupConfigurationCollection.ClearAllRulesRids();
        }

        public System.Collections.Generic.IEnumerable<Rule> Rules => _deviceGroupConfigurationCollection.Rules;

        public void EnsureRanksAreValid()
        {
            GroupConfigurationCollection.EnsureRanksAreValid();
        }

        public int GenerateRank()
        {
            // This container cannot produce a rank. Ranks are generated by the rule collections
            // inside each group, for example DeviceGroupRuleCollection.GenerateRank.
            throw new InvalidOperationException();
        }

        public Collection<object> ContainsId(long rid)
        {
            // The general settings are searched first. On a match, this object is appended to the
            // chain of parents and the group collection is not searched.
            Collection<object> parents = _deviceSettings.ContainsId(rid);
            if (parents != null && parents.Count > 0)
            {
                parents.Add(this);
                return parents;
            }

            // If the groups hold no match either, their null or empty result is returned
            // unchanged.
            parents = _deviceGroupConfigurationCollection.ContainsId(rid);
            if (parents != null && parents.Count > 0)
            {
                parents.Add(this);
            }
            return parents;
        }

        #endregion

        #region IReservedId Members
        [Browsable(false)]
        public long Id
        {
            get
            {
                // The policy Id is stored on the general settings object, so setting it here
                // changes that object.
                return _deviceSettings.Id;
            }
            set
            {
                _deviceSettings.Id = value;
            }
        }
        
        [Browsable(false)]
        public uint ReservedIdsCount => _deviceSettings.ReservedIdsCount;

        #endregion
    }
}
