/*
 * A device-group rule that owns a DeviceGroupSettings and a DeviceAclRuleCollection and keeps the
 * policy's device rules in step with the group's family. The constructors subscribe to the
 * settings' MemberChanging and MemberChanged events. The first handler removes device rules or
 * blocks the family change, depending on the existing device rules; the second adds a cd_dvd
 * device rule once the group becomes cd_dvd. ACL rules are saved and loaded only for mass storage
 * and cd_dvd groups, and the collection adds a descending sort.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Collections.Generic;

using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.ComponentModel;
using DalsaVio.CoreLoader;

namespace DalsaVio.VelraBex._Types
{
    public class SettingDeviceRule : Rule
    {
        DeviceGroupSettings _Settings;
        DeviceAclRuleCollection _AclRules = null;

        /// <summary>
        /// Reaches the policy's device groups through the owning collection and its policy.
        /// </summary>
        protected override RuleGroupCollection ParentpolicyGroupCollection
        {
            get
            {
                return this._ParentCollection.ParentPolicy.DeviceGroups;
            }
        }


        #region Accessors

        [Browsable(false)]
        [LocalizableCategory("__devicegroup_settings_group__", 0, 154)]
        public DeviceGroupSettings Settings
        {
            get { return _Settings; }
            set { _Settings = value; }
        }

        [Browsable(false)]
        [LocalizableCategory("__g_desc_extensionrulefirewall__", 0,179)]
        public DeviceAclRuleCollection AclRules
        {
            get { return _AclRules; }
            set { _AclRules = value; }

        }

        #endregion

        #region Events

        private void Settings_MemberChanging(object sender, MemberChangingEventArgs e)
        {
            if(_ParentCollection == null || _ParentCollection.ParentPolicy == null)
                return;
            
            DeviceRuleCollection  DeviceRulesCollection = _ParentCollection.ParentPolicy.DeviceRules;
            if(DeviceRulesCollection == null)
                return;

            // The settings raise the name "family" in lower case, and the comparison ignores case,
            // so it matches. Leaving cd_dvd removes every device rule of this group and lets the
            // change through.
            if(string.Compare(e.PropertyName, "Family", StringComparison.InvariantCultureIgnoreCase) == 0 &&
                (eDeviceFamily) e.OldValue == eDeviceFamily.cd_dvd)
            {
                // Matches are collected first and removed afterwards, so the collection is not
                // changed while it is being enumerated.
                List<DeviceRule> rules = new List<DeviceRule>();
                foreach (DeviceRule r in DeviceRulesCollection)
                {
                    if(r.GroupName == this.GroupName)
                    {
                        rules.Add(r);
                    }
                }
                foreach (DeviceRule r in rules)
                {
                    DeviceRulesCollection.Remove(r);
                }
                rules.Clear();
                rules = null;
                return;
            }


            // For other changes, any device rule of this group cancels the change. Any cd_dvd
            // device rule also cancels it when the new family is cd_dvd; Settings.Family already
            // holds the new value here. A cancel makes the settings restore the old family.
            // Example: group A changing to pcmcia while a device rule names group A is refused.
            foreach(DeviceRule rule in DeviceRulesCollection)
            {
                if(rule.GroupName == this.GroupName)
                {
                    e.Cancel = true;
                    return;
                }

                if(this.Settings.Family == eDeviceFamily.cd_dvd && rule.DeviceType == eDeviceType.cd_dvd)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }


        /// <summary>
        /// Runs after an accepted change. When no device rule belongs to this group and the family
        /// is now cd_dvd, a cd_dvd device rule is added unless an equal one exists, and is then
        /// tied to this rule's parent group.
        /// </summary>
        private void _Settings_MemberChanged(object sender, MemberChangedEventArgs e)
        {
            if (_ParentCollection == null || _ParentCollection.ParentPolicy == null)
                return;

            DeviceRuleCollection DeviceRulesCollection = _ParentCollection.ParentPolicy.DeviceRules;
            if (DeviceRulesCollection == null)
                return;

            foreach (DeviceRule rule in DeviceRulesCollection)
            {
                if (rule.GroupName == this.GroupName)
                {
                    return;
                }
            }

            DeviceGroupSettings oDeviceGroupSettings = sender as DeviceGroupSettings;
            if (oDeviceGroupSettings != null)
            {
                if (oDeviceGroupSettings.Family == eDeviceFamily.cd_dvd)
                {
                    // inserer device rule avec device type = Cd
                    DeviceRule newDeviceRule = new DeviceRule();
                    newDeviceRule.DeviceType = eDeviceType.cd_dvd;
                    if (!DeviceRulesCollection.ItemExist(newDeviceRule))
                    {
                        DeviceRulesCollection.Add(newDeviceRule);
                        newDeviceRule.ParentRuleGroup = this.ParentRuleGroup;
                    }

                    
                }
            }
        }

        #endregion

        /// <summary>
        /// Rules are ordered by group name.
        /// </summary>
        public override int CompareTo(Rule r)
        {
            return _GroupName.CompareTo(r._GroupName);
        }
        /// <summary>
        /// Every constructor must attach both handlers; without them, family changes would no
        /// longer adjust the policy's device rules.
        /// </summary>
        private void InitComponent()
        {
            this._Settings = new DeviceGroupSettings();
            this._AclRules = new DeviceAclRuleCollection();
            _Settings.MemberChanging += new MemberChangingEventHandler(this.Settings_MemberChanging);
            _Settings.MemberChanged += new MemberChangedEventHandler(this._Settings_MemberChanged);
        }
        #region Ctors & Xml

        public SettingDeviceRule()
        {
            InitComponent();
        }

        public SettingDeviceRule(SettingDeviceRule from)
            : base(from)
        {
            // The settings are copied before the handlers are attached, so copying Family raises
            // no policy checks and no device-rule changes.
            this._Settings = new DeviceGroupSettings(from._Settings);
            this._AclRules = new DeviceAclRuleCollection(from._AclRules);
            this._Settings.MemberChanging += new MemberChangingEventHandler(this.Settings_MemberChanging);	
            this._Settings.MemberChanged += new MemberChangedEventHandler(this._Settings_MemberChanged);
        }

        public SettingDeviceRule(string name, RuleGroup parent, string description)
            : base(parent, description)
        {
            InitComponent();
        }

        public override void FromXml(XmlNode n, XmlGenerableEvent ev)
        {
            base.FromXml(n,ev);
            XmlUtils.CallFromXmlFor(_Settings, n);
            // ACL rules load only for the families that save them; for other families the
            // collection created by the constructor stays.
            if (this._Settings.Family == eDeviceFamily.mass_storage || this._Settings.Family == eDeviceFamily.cd_dvd)
            {
                XmlUtils.CallFromXmlFor(_AclRules, n);
            }
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Only GroupName is written here, followed by the settings and, for the same two
            // families that FromXml checks, the ACL rules.
            XmlUtils.WriteAttribute(this, "GroupName", this.GroupName, w);
            this._Settings.ToXml(w);
            if (this._Settings.Family == eDeviceFamily.mass_storage
                || this._Settings.Family == eDeviceFamily.cd_dvd)
                this._AclRules.ToXml(w);
        }


        #endregion
    }

    public sealed class SettingDeviceRuleCollection : RuleCollection
    {
        /// <summary>
        /// Ascending uses the base sort. Descending bubble-sorts with CompareTo until a pass makes
        /// no swap. Example: group names A, C, B become C, A, B and then C, B, A in the first pass,
        /// and the next pass ends the loop.
        /// </summary>
        public void Sort(bool ascending)
        {
            if (ascending)
                this.Sort();
            else
            {
                bool change = true;
                while (change)
                {
                    change = false;
                    for (int i = 0; i < Count - 1; i++)
                    {
                        if (this[i].CompareTo(this[i+1]) < 0)
                        {
                            Rule tmp = this[i];
                            this[i] = this[i + 1];
                            this[i + 1] = tmp;
                            change = true;
                        }
                    }
                }
            }
        }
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
        public SettingDeviceRuleCollection()
        {
        }

        /// <summary>
        /// Each rule is copied with its own settings, ACL collection and event handlers.
        /// </summary>
        public SettingDeviceRuleCollection(SettingDeviceRuleCollection from)
        {
            foreach (SettingDeviceRule rule in from)
            {
                base.Add(new SettingDeviceRule(rule));
            }
        }

        public SettingDeviceRuleCollection(skPolicy parent)
            : base(parent)
        {
        }

        [Browsable(false)]
        public override Type Type
        {
            get
            {
                return typeof(SettingDeviceRule);
            }
        }
    }

}
