/*
 * Holds the system protection policy for a property grid and XML: privilege elevation, reboot and
 * CPU protection, keylogger level, memory overflow level with its categories, and the Loki level.
 * It is bound to a GeneralPolicySetting parent. AllowInstallSoft stores nothing here; it reads and
 * writes the parent's WorkstationCtrl, so the workstation control persists that value, not this
 * class. Overflow categories are a child object that is deep-copied on copy and serializes itself
 * after this object's attributes.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Types
{
    public sealed class SystemControl : XmlGenerable
    {
        eGeneralPolicyLevel _Keylogger;
        eLevelOverFlow _OverFlow;
        eKernelProtection _loki;

        /// <summary>
        /// Needed by AllowInstallSoft; with a null parent, reading or setting that property throws.
        /// </summary>
        GeneralPolicySetting m_parent;

        public SystemControl(GeneralPolicySetting parent )
        {
            m_parent = parent;
        }

        /// <summary>
        /// Chaining to this(parent) binds the copy to the new parent, so its AllowInstallSoft
        /// reflects that parent's workstation settings rather than the source's. Field initializers
        /// run first, so the fresh OverflowCategories they create is replaced by a copy of the
        /// source's categories.
        /// </summary>
        public SystemControl(GeneralPolicySetting parent, SystemControl from)
            : this(parent)
        {
            _PrivilegesProtect = from.PrivilegesProtect;
            _RebootProtect = from.RebootProtect;
            _CPUProtect = from.CPUProtect;
            _Keylogger = from.Keylogger;
            _OverFlow = from.OverFlow;
            _loki = from._loki;
            _overflowCat = new OverflowCategories(from._overflowCat);
        }

        [Rank(0), Module(63L), LocalizableName("Allow application installation")]
        [LocalizableEnumTypeConverter(new string[] { "Low", "High", "Critical" }, typeof(eInstallsoft), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new Object[] { StaticImageList.eImages.Critical, StaticImageList.eImages.High, StaticImageList.eImages.Low }, typeof(eInstallsoft), typeof(EnumDisplayControl), true, false, false, false)]
        public eInstallsoft AllowInstallSoft
        {
            get { return m_parent.WorkstationCtrl.AllowInstallSoft;  }
            set { m_parent.WorkstationCtrl.AllowInstallSoft = value; }
        }

        /// <summary>
        /// The three switches below start Enabled, while the keylogger, overflow and Loki levels
        /// start at their enum's zero value.
        /// </summary>
        eEnabledDisabledSetting _PrivilegesProtect = eEnabledDisabledSetting.Enabled;
        [Rank(1), LocalizableName("Protection against privileges elevation")]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new Object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Deny }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
        public eEnabledDisabledSetting PrivilegesProtect
        {
            get { return _PrivilegesProtect; }
            set { _PrivilegesProtect = value; }
        }

        eEnabledDisabledSetting _RebootProtect = eEnabledDisabledSetting.Enabled;
        [Rank(2), LocalizableName("Protection against spontaneous reboots")] 
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new Object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Deny }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
        public eEnabledDisabledSetting RebootProtect
        {
            get { return _RebootProtect; }
            set { _RebootProtect = value; }
        }

        eEnabledDisabledSetting _CPUProtect = eEnabledDisabledSetting.Enabled;
        [Rank(3), LocalizableName("Protection against CPU overuse")]
        [LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new Object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Deny }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
        public eEnabledDisabledSetting CPUProtect
        {
            get { return _CPUProtect; }
            set { _CPUProtect = value; }
        }

        [Rank(4), LocalizableName("Protection against keyloggers")]
        [LocalizableEnumTypeConverter(new string[] { "Low", "High", "Critical" }, typeof(eGeneralPolicyLevel), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new Object[] { StaticImageList.eImages.Critical, StaticImageList.eImages.High, StaticImageList.eImages.Low }, typeof(eGeneralPolicyLevel), typeof(EnumDisplayControl), true, false, false, false)]
        public eGeneralPolicyLevel Keylogger
        {
            get { return _Keylogger; }
            set { _Keylogger = value; }
        }

        [Rank(5), LocalizableName("Protection against memory overflow")]
        [LocalizableEnumTypeConverter(new string[] { "Disabled", "__low__", "__high__", "__critical__", "__enum_advanced__" }, typeof(eLevelOverFlow), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new Object[] { StaticImageList.eImages.Deny, StaticImageList.eImages.Critical, StaticImageList.eImages.High, StaticImageList.eImages.Low, StaticImageList.eImages.Administration }, typeof(eLevelOverFlow), typeof(EnumDisplayControl), true, false, false, false)]
        public eLevelOverFlow OverFlow
        {
            get { return _OverFlow; }
            set { _OverFlow = value; }
        }
        
        /// <summary>
        /// Not null after construction unless the setter assigns null; FromXml and ToXmlCallBack
        /// both call into it without a check.
        /// </summary>
        OverflowCategories _overflowCat = new OverflowCategories();

        /// <summary>
        /// Hidden from the grid while sharing rank 5 and the label with OverFlow. It is persisted
        /// as a child element, separately from the OverFlow attribute.
        /// </summary>
        [Browsable(false), Rank(5), LocalizableName("Protection against memory overflow")]
        public OverflowCategories OverflowCat
        {
            get { return _overflowCat; }
            set { _overflowCat = value; }
        }

        [Rank(6), LocalizableName("__systemcontrol_loki__")]
        [LocalizableEnumTypeConverter(new string[] { "Disabled", "Low", "High", "Critical" }, typeof(eKernelProtection), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new Object[] { StaticImageList.eImages.Deny, StaticImageList.eImages.Critical, StaticImageList.eImages.High, StaticImageList.eImages.Low }, typeof(eKernelProtection), typeof(EnumDisplayControl), true, false, false, false)]
        public eKernelProtection Loki
        {
            get { return _loki; }
            set { _loki = value; }
        }

        public override void FromXml(XmlNode n, XmlGenerableEvent ev)
        {
            // The base fills this object's own values from the node first, then the categories
            // read their part from the same node.
            base.FromXml(n, ev);

            XmlUtils.CallFromXmlFor(OverflowCat, n);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // AllowInstallSoft is not written here, because its value lives in the parent's
            // WorkstationCtrl and is saved with that object.
            XmlUtils.WriteAttribute(this, "PrivilegesProtect", PrivilegesProtect, w);
            XmlUtils.WriteAttribute(this, "RebootProtect", RebootProtect, w);
            XmlUtils.WriteAttribute(this, "CPUProtect", CPUProtect, w);
            XmlUtils.WriteAttribute(this, "Keylogger", Keylogger, w);
            XmlUtils.WriteAttribute(this, "OverFlow", OverFlow, w);
            XmlUtils.WriteAttribute(this, "Loki", Loki, w);

            // The categories are written after all six attributes.
            OverflowCat.ToXml(w);
        }
    }
}
