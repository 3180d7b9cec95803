/*
 * Holds one security policy and turns it into two XML forms. The policy is made of its general
 * settings plus rule and rule-group collections for access points, devices, network, applications,
 * extensions, trusted applications and kernel rules. ToXmlCallBack and FromXml save and reload the
 * editable policy, and the copy constructor reuses that round trip to clone another policy.
 * ToConfXml builds the agent configuration document: an srx root holding one conf section per
 * agent, written in a fixed order by the Write helpers. Those helpers give each general setting a
 * rid equal to firstRID plus an eRidFlag offset, and several sections are written only when the
 * endpoint extension licence check passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Types
{
  public sealed class skPolicy : skEntity
  {
    /// <summary>
    /// Each member is an offset added to firstRID to form the rid of one general setting, so the
    /// values must stay stable. Explicit values at 15, 30, 50 and 60 restart the numbering, leaving
    /// 12–14, 28–29, 48–49 and 59 unused by any member.
    /// </summary>
    public enum eRidFlag
    {
      eAllowInstallSoft,
      eAllowRemovableDevices,
      eAllowBluetooth,
      eAllowWCD,
      eAllowWifi,
      eAllowAdhoc,
      eCDrom,
      eCom,
      ePcmcia,
      eLpt,
      eIrda,
      eModem,
      /// <summary>
      /// Restarts at 15, so eRebootProtect is 16, eCPUProtect 17 and so on up to eExeOnRemovable at
      /// 27; eKernel at 26 matches the +26 used in WriteLokiRules.
      /// </summary>
      ePrivilegesProtect = 15,
      eRebootProtect,
      eCPUProtect,
      eKeylogger,
      eOverFlow,
      eAttachement,
      eDll,
      eRegistry,
      eSocket,
      eFileSystem,
      eCnp,
      eKernel,
      eExeOnRemovable,
      /// <summary>
      /// Restarts at 30: eStateful is 31 and the sanity checks run from 32 to 36. syn_max,
      /// scan_protection_level and the IDS level element all share the eIdsLevel rid.
      /// </summary>
      eIdsLevel = 30,
      eStateful,
      eEthernetSanity,
      eIpv4Sanity,
      eTCPSanity,
      eUDPSanity,
      eICMPSanity,
      eFragmentedHeader,
      eSilentScan,
      eICMPStateful,
      eFloppy,
      eU3,
      eUsbAudio,
      eUsbHid,
      eUsbImaging,
      eUsbPrinter,
      eUsbStorage,
      eUsbSmatcard,
      /// <summary>
      /// The wireless encryption members run from 50 to 58, and eMAxflag sits at 60 above every
      /// other offset.
      /// </summary>
      eCom_open = 50,
      eCom_unknown,
      eCom_shared,
      eCom_autoswitch,
      eCom_wpa,
      eCom_wpapsk,
      eCom_wpanone,
      eCom_wpa2,
      eCom_wpa2psk,
      eMAxflag = 60,
    }
    
    #region USER MODE / RULES
    
    /// <summary>
    /// The collections below are created in InitCollection with this policy passed in, and are
    /// replaced only through the matching property setters.
    /// </summary>
    private ApRuleCollection _ApRules;
    private ApRuleGroupCollection _ApGroups;
    /// <summary>
    /// Peripheral and media firewall rules. Device settings rules kept here to allow choosing a rule group
    /// </summary>
    private SettingDeviceRuleCollection _DeviceSettingsRule;
    private DeviceRuleCollection _DeviceRules;
    private DeviceRuleGroupCollection _DeviceGroups;
    /// <summary>
    /// Built inline rather than in InitCollection, so the copy constructor and FromXml start from a
    /// default instance.
    /// </summary>
    private GeneralPolicySetting _GeneralSetting = new GeneralPolicySetting(); 
    private NetworkRuleGroupCollection _NetworkGroups;
    private NetworkRuleCollection _NetworkRules;
    private ApplicationRuleGroupCollection _ApplicationGroups;
    private ApplicationRuleCollection _ApplicationRules;
    private KernelRuleCollection _kernelRules;
    private ExtensionRuleGroupCollection _ExtensionGroups;
    private ExtensionRuleCollection _ExtensionRules;
    private TrustedRuleGroupCollection _TrustedGroups;
    private TrustedRuleCollection _TrustedRules;
    private eUserMode _UserMode = eUserMode.Advanced;
    /// <summary>
    /// Passed to the star rule's ToConfXml in makeRuleForStar, and created once per policy
    /// instance.
    /// </summary>
    private RuleLID _Lid = new RuleLID();

    [LocalizableCategory("__g_desc_accespointfirewall__", 6, 177)]
    [Browsable(false)]
    public ApRuleCollection ApRules
    {
      get { return _ApRules; }
      set { _ApRules = value; }
    }
    [LocalizableCategory("__g_desc_accespointfirewall__", 6, 177)]
    [Browsable(false)]
    public ApRuleGroupCollection ApGroups
    {
      get { return _ApGroups; }
      set
      {
        _ApGroups = value;
        // Assigning a new group collection re-links it to this policy; null is stored without
        // linking.
        if (_ApGroups != null) _ApGroups.ParentPolicy = this;
      }
    }
    [Browsable(false)]
    [LocalizableCategory("__g_desc_rmediafirewall__", 7, 154)]
    public SettingDeviceRuleCollection DeviceSettingsRule
    {
      get { return _DeviceSettingsRule; }
      // Unlike the group setters, this setter does not set ParentPolicy, so an assigned collection
      // keeps whatever parent it was built with.
      set { _DeviceSettingsRule = value; }
    }
    [Browsable(false)]
    [LocalizableCategory("__g_desc_rmediafirewall__", 7, 154)]
    public DeviceRuleCollection DeviceRules
    {
      get { return _DeviceRules; }
      set { _DeviceRules = value; }
    }
    [Browsable(false)]
    [LocalizableCategory("__g_desc_rmediafirewall__", 7, 154)]
    public DeviceRuleGroupCollection DeviceGroups
    {
      get { return _DeviceGroups; }
      set
      {
        _DeviceGroups = value;
        if (_DeviceGroups != null) _DeviceGroups.ParentPolicy = this;
      }
    }
    [Browsable(false)]
    [LocalizableCategory("__g_desc_generalsettings__", 0, 197)]
    public GeneralPolicySetting GeneralSetting
    {
      get { return _GeneralSetting; }
      set { _GeneralSetting = value; }
    }
    [LocalizableCategory("__g_desc_networkfirewall__", 1, 183)]
    [Browsable(false)]
    public NetworkRuleGroupCollection NetworkGroups
    {
      get { return _NetworkGroups; }
      set
      {
        _NetworkGroups = value;
        if (_NetworkGroups != null) _NetworkGroups.ParentPolicy = this;
      }
    }
    [Browsable(false)]
    [LocalizableCategory("__g_desc_networkfirewall__", 1, 183)]
    public NetworkRuleCollection NetworkRules
    {
      get { return _NetworkRules; }
      set
      {
        _NetworkRules = value;
        if (_NetworkRules != null) _NetworkRules.ParentPolicy = this;
      }
    }
    [LocalizableCategory("__g_desc_applirulefirewall__", 2, 152)]
    [Browsable(false)]
    public ApplicationRuleGroupCollection ApplicationGroups
    {
      get { return _ApplicationGroups; }
      set
      {
        _ApplicationGroups = value;
        if (_ApplicationGroups != null) _ApplicationGroups.ParentPolicy = this;
      }
    }
    [Browsable(false)]
    [LocalizableCategory("__g_desc_applirulefirewall__", 2, 152)]
    public ApplicationRuleCollection ApplicationRules
    {
      get { return _ApplicationRules; }
      set
      {
        _ApplicationRules = value;
        if (_ApplicationRules != null) _ApplicationRules.ParentPolicy = this;
      }
    }
    [LocalizableCategory("__g_desc_kernelfirewall__", 3, 241)]
    [Browsable(false)]
    public KernelRuleCollection KernelRules
    {
      get { return _kernelRules; }
      set { _kernelRules = value; }
    }
    [Browsable(false)]
    [LocalizableCategory("__g_desc_extensionrulefirewall__", 4, 179)]
    public ExtensionRuleGroupCollection ExtensionGroups
    {
      get { return _ExtensionGroups; }
      set
      {
        _ExtensionGroups = value;
        if (_ExtensionGroups != null) _ExtensionGroups.ParentPolicy = this;
      }
    }
    [Browsable(false)]
    [LocalizableCategory("__g_desc_extensionrulefirewall__", 4, 179)]
    public ExtensionRuleCollection ExtensionRules
    {
      get { return _ExtensionRules; }
      set
      {
        _ExtensionRules = value;
        if (_ExtensionRules != null) _ExtensionRules.ParentPolicy = this;
      }
    }
    [LocalizableCategory("__g_desc_trustrulefirewall__", 5, 155)]
    [Browsable(false)]
    public TrustedRuleGroupCollection TrustedGroups
    {
      get { return _TrustedGroups; }
      set
      {
        _TrustedGroups = value;
        if (_TrustedGroups != null) _TrustedGroups.ParentPolicy = this;
      }
    }
    [LocalizableCategory("__g_desc_trustrulefirewall__", 5, 155)]
    [Browsable(false)]
    public TrustedRuleCollection TrustedRules
    {
      get { return _TrustedRules; }
      set
      {
        _TrustedRules = value;
        if (_TrustedRules != null) _TrustedRules.ParentPolicy = this;
      }
    }
    #endregion

    /// <summary>
    /// Adds a trusted-rule group and seven trusted application rules, each matching an executable
    /// through a path beginning with a wildcard. Every rule enables only the permissions it lists,
    /// for example socket access alone for the notifier, and the rest keep the TrustedApplication
    /// defaults. The group is added to TrustedGroups before the rules that reference it.
    /// </summary>
    public void GenerateRuleForAntivirus()
    {
      const string strGroup = "Antivirus";
      RuleGroup grp = new RuleGroup("Antivirus", "...");
      TrustedGroups.Add(grp);
      // create this rule to allow scan while in advanced mode
      TrustedApplication r = new TrustedApplication(@"*\av\antivir\avira\antivir desktop\avscan.exe", grp, strGroup);
      r.Attachement = eTrustEnabledDisabled.Enabled;
      r.AttachementDst = eTrustEnabledDisabled.Enabled;
      r.Registry = eTrustEnabledDisabled.Enabled;
      r.AdvPrivilege = eEnabledDisabledCustom.Enabled;      
      TrustedRules.Add(r, true);
      r = new TrustedApplication(@"*\av\antivir\avira\antivir desktop\avnotify.exe", grp, strGroup);
      r.Socket = eTrustEnabledDisabled.Enabled;
      TrustedRules.Add(r, true);
      r = new TrustedApplication(@"*\av\antivir\avira\antivir desktop\update.exe", grp, strGroup);
      r.Attachement = eTrustEnabledDisabled.Enabled;
      r.Socket = eTrustEnabledDisabled.Enabled;
      TrustedRules.Add(r, true);
      r = new TrustedApplication(@"*\av\antivir\avira\antivir desktop\sched.exe", grp, strGroup);
      r.Attachement = eTrustEnabledDisabled.Enabled;
      r.Socket = eTrustEnabledDisabled.Enabled;
      r.Privileges = eTrustEnabledDisabled.Enabled;
      TrustedRules.Add(r, true);
      r = new TrustedApplication(@"*\av\antivir\avira\antivir desktop\avwebgrd.exe", grp, strGroup);
      r.Socket = eTrustEnabledDisabled.Enabled;
      TrustedRules.Add(r, true);
      r = new TrustedApplication(@"*\av\antivir\avira\antivir desktop\avguard.exe", grp, strGroup);
      r.Socket = eTrustEnabledDisabled.Enabled;
      r.Privileges = eTrustEnabledDisabled.Enabled;
      TrustedRules.Add(r, true);
      r = new TrustedApplication(@"*\av\antivir\avira\antivir desktop\avmailc.exe", grp, strGroup);
      r.Socket = eTrustEnabledDisabled.Enabled;
      TrustedRules.Add(r, true);
    }

    /// <summary>
    /// Sets this policy's own Rid to firstrid and sets Rid to 0 on every rule in the network,
    /// application, extension, access-point, device and kernel collections. Any exception, such as
    /// a null collection, is logged, and the remaining collections are left unprocessed.
    /// </summary>
    public void ResetRid(uint firstrid)
    {
      try
      {
        Rid = firstrid;
        foreach (Rule rr in NetworkRules)
          rr.Rid = 0;
        foreach (Rule rr in ApplicationRules)
          rr.Rid = 0;
        foreach (Rule rr in ExtensionRules)
          rr.Rid = 0;
        foreach (Rule rr in ApRules)
          rr.Rid = 0;
        foreach (Rule rr in DeviceRules)
          rr.Rid = 0;
        foreach (Rule rr in KernelRules)
          rr.Rid = 0;
      }
      catch (Exception ee)
      {
        Logger.Instance.ShowException(ee);
      }
    }

    /// <summary>
    /// InitCollection must run before FromXml or any property read, because all the rule
    /// collections start out null.
    /// </summary>
    public skPolicy()
    {
      InitCollection();
    }

    /// <summary>
    /// Read-only alias for Rid. Every configuration rid offset in this class is added to this base;
    /// for example, with firstRID 1000 the stateful setting gets rid 1031.
    /// </summary>
    [Browsable(false)]
    public uint firstRID
    {
      get { return Rid; }
    }

    private void InitCollection()
    {
      _ApGroups = new ApRuleGroupCollection(this);
      _ApRules = new ApRuleCollection(this);
      _DeviceGroups = new DeviceRuleGroupCollection(this);
      _DeviceRules = new DeviceRuleCollection(this);
      _DeviceSettingsRule = new SettingDeviceRuleCollection(this);
      _NetworkGroups = new NetworkRuleGroupCollection(this);
      _NetworkRules = new NetworkRuleCollection(this);
      _ApplicationGroups = new ApplicationRuleGroupCollection(this);
      _ApplicationRules = new ApplicationRuleCollection(this);
      _ExtensionGroups = new ExtensionRuleGroupCollection(this);
      _ExtensionRules = new ExtensionRuleCollection(this);
      _TrustedGroups = new TrustedRuleGroupCollection(this);
      _TrustedRules = new TrustedRuleCollection(this);
      _kernelRules = new KernelRuleCollection(this);
    }
    /// <summary>
    /// Clones a policy by saving from to an XML byte array and loading that array into this fresh
    /// instance, then restoring the Name and Guid this instance had before the load. Any exception
    /// is swallowed, so a failed copy leaves the object in whatever state the load reached.
    /// </summary>
    public skPolicy(skPolicy from)
      : this()
    {
      // Name and guid are special : they should not be changed by the copy process.
      try
      {
        string name = Name;
        Guid guid = Guid;
        // The round trip goes through ToXmlCallBack on the source and FromXml on the target, so
        // any field those two skip is not copied.
        byte[] b = XmlUtils.SaveConfigurationToByteArray(from);
        XmlUtils.LoadConfiguration(this, b);
        Guid = guid;
        Name = name;
      }
      catch (Exception) { }

    }
    /// <summary>
    /// Loads the base entity data first and then each section, with groups before their rules so
    /// that rules can refer to groups that already exist. The device settings are then deduplicated
    /// before the remaining sections are read.
    /// </summary>
    public override void FromXml(XmlNode n, XmlGenerableEvent ev)
    {
      base.FromXml(n, ev);
      XmlUtils.CallFromXmlFor(GeneralSetting, n);

      XmlUtils.CallFromXmlFor(ApGroups, n);
      XmlUtils.CallFromXmlFor(ApRules, n);

      XmlUtils.CallFromXmlFor(DeviceGroups, n);
      XmlUtils.CallFromXmlFor(DeviceRules, n);
      XmlUtils.CallFromXmlFor(DeviceSettingsRule, n);

      // Keeps only the first settings entry for each GroupName. The index advances only when an
      // entry is kept, because Remove shifts the later items down. For names A, B, A, the third
      // entry is removed and Count drops from 3 to 2.
      List<string> l = new List<string>();
      for (int i = 0; i < DeviceSettingsRule.Count; )
      {
        string name = DeviceSettingsRule[i].GroupName;
        if (l.Contains(name))
          DeviceSettingsRule.Remove(DeviceSettingsRule[i]);
        else
        {
          l.Add(name);
          i++;
        }
      }


      XmlUtils.CallFromXmlFor(NetworkGroups, n);
      XmlUtils.CallFromXmlFor(NetworkRules, n);
      XmlUtils.CallFromXmlFor(ApplicationGroups, n);
      XmlUtils.CallFromXmlFor(ApplicationRules, n);
      XmlUtils.CallFromXmlFor(ExtensionGroups, n);
      XmlUtils.CallFromXmlFor(ExtensionRules, n);
      XmlUtils.CallFromXmlFor(TrustedGroups, n);
      XmlUtils.CallFromXmlFor(TrustedRules, n);
      XmlUtils.CallFromXmlFor(KernelRules, n);
    }

    /// <summary>
    /// Writes the identity attributes first, then every section. Application, extension and trusted
    /// groups are all written before any of their rules, so each rule element follows the group
    /// elements it refers to.
    /// </summary>
    public override void ToXmlCallBack(object sender, XmlTextWriter w)
    {
      XmlUtils.WriteAttribute(this, "Name", Name, w);
      XmlUtils.WriteAttribute(this, "Guid", Guid, w);
      XmlUtils.WriteAttribute(this, "UserMode", UserMode, w);
      XmlUtils.WriteAttribute(this, "Rid", Rid, w);
      GeneralSetting.ToXml(w);
      ApGroups.ToXml(w);
      ApRules.ToXml(w);
      DeviceGroups.ToXml(w);
      DeviceRules.ToXml(w);
      DeviceSettingsRule.ToXml(w);
      NetworkGroups.ToXml(w);
      NetworkRules.ToXml(w);
      ApplicationGroups.ToXml(w);
      ExtensionGroups.ToXml(w);
      TrustedGroups.ToXml(w);
      ApplicationRules.ToXml(w);
      ExtensionRules.ToXml(w);
      TrustedRules.ToXml(w);
      KernelRules.ToXml(w);
    }

    [Browsable(false)]
    public eUserMode UserMode
    {
      get { return _UserMode; }
      set { _UserMode = value; }
    }
    [Browsable(false)]
    public override eState State
    {
      get { return _State; }
      set { _State = value; }
    }
    [Browsable(false)]
    public override string CreateDate
    {
      get { return _CreateDate; }
      set { _CreateDate = value; }
    }
    [Browsable(false)]
    public override DateTime UpdateDate
    {
      get { return _UpdateDate; }
      set { _UpdateDate = value; }
    }
    [Browsable(false)]
    public override string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }
    [Browsable(false)]
    public override string Owner
    {
      get { return _Owner; }
      set { _Owner = value; }
    }

    #region XML Generation
    /// <summary>
    /// Emits one empty element whose name is the setting, with value, rid and lid attributes; rid
    /// and lid are written as decimal text.
    /// </summary>
    private void WriteSettingAttributs(XmlTextWriter writer, string name, string val, uint rid, ushort lid)
    {
      writer.WriteStartElement(name);
      writer.WriteAttributeString("value", val);
      writer.WriteAttributeString("rid", rid.ToString());
      writer.WriteAttributeString("lid", lid.ToString());
      writer.WriteEndElement();
    }
    /// <summary>
    /// Writes the wifi and adhoc statuses with rids firstRID+4 and firstRID+5, which equal the
    /// eAllowWifi and eAllowAdhoc offsets, and then lets the encryption settings write their own
    /// rids from the same base. Failures are logged and the rest of the element is skipped.
    /// </summary>
    private void WriteAPSettings(XmlTextWriter writer)
    {
      try
      {
        XmlGenerable.WriteValue("wifi", "status", GeneralSetting.WorkstationCtrl.AllowWifi, ((uint)firstRID + 4).ToString(), writer);
        XmlGenerable.WriteValue("adhoc", "status", GeneralSetting.WorkstationCtrl.AllowAdhoc, ((uint)firstRID + 5).ToString(), writer);
        GeneralSetting.EncryptWifi.ToConfXml(writer, firstRID);
      }
      catch (Exception ex)
      {
        Logger.Instance.ShowException(ex);
      }
    }

    /// <summary>
    /// Writes nothing unless the extension licence is permitted. Otherwise each on/off network
    /// check gets its own rid from eRidFlag, and silent_on_scan alone uses lid 255.
    /// </summary>
    private void WriteNetworkSettings(XmlTextWriter writer)
    {
      if (TypeCore.Instance.isPermitLicenceAccess(eVersion.EndpointSecurityAgentExtension))
      {
        WriteSettingAttributs(writer, "stateful", XmlGenerable.getOnOff(GeneralSetting.NetworkCtrl.Stateful), firstRID + (uint)eRidFlag.eStateful, 0);
        WriteSettingAttributs(writer, "icmp_stateful", XmlGenerable.getOnOff(GeneralSetting.NetworkCtrl.ICMPStateful), firstRID + (uint)eRidFlag.eICMPStateful, 0);
        WriteSettingAttributs(writer, "drop_fragmented_header", XmlGenerable.getOnOff(GeneralSetting.NetworkCtrl.FragmentedHeader), firstRID + (uint)eRidFlag.eFragmentedHeader, 0);
        WriteSettingAttributs(writer, "ethernet_sanity_check", XmlGenerable.getOnOff(GeneralSetting.NetworkCtrl.EthernetSanity), firstRID + (uint)eRidFlag.eEthernetSanity, 0);
        WriteSettingAttributs(writer, "ipv4_sanity_check", XmlGenerable.getOnOff(GeneralSetting.NetworkCtrl.Ipv4Sanity), firstRID + (uint)eRidFlag.eIpv4Sanity, 0);
        WriteSettingAttributs(writer, "tcp_sanity_check", XmlGenerable.getOnOff(GeneralSetting.NetworkCtrl.TCPSanity), firstRID + (uint)eRidFlag.eTCPSanity, 0);
        WriteSettingAttributs(writer, "udp_sanity_check", XmlGenerable.getOnOff(GeneralSetting.NetworkCtrl.UDPSanity), firstRID + (uint)eRidFlag.eUDPSanity, 0);
        WriteSettingAttributs(writer, "icmp_sanity_check", XmlGenerable.getOnOff(GeneralSetting.NetworkCtrl.ICMPSanity), firstRID + (uint)eRidFlag.eICMPSanity, 0);
        WriteSettingAttributs(writer, "silent_on_scan", XmlGenerable.getOnOff(GeneralSetting.NetworkCtrl.SilentScan), firstRID + (uint)eRidFlag.eSilentScan, 255);
        // Maps the IDS level to two numbers: Normal gives 0 and 0, High gives 20 and 1, and
        // Critical gives 10 and 1. Any other level keeps the initial 0 and 0.
        int syn_max = 0, scan = 0;
        switch (GeneralSetting.NetworkCtrl.IdsLevel)
        {
          case eSecurityPolicyLevel.Normal:
            syn_max = 0;
            scan = 0;
            break;
          case eSecurityPolicyLevel.High:
            syn_max = 20;
            scan = 1;
            break;
          case eSecurityPolicyLevel.Critical:
            syn_max = 10;
            scan = 1;
            break;
        }
        WriteSettingAttributs(writer, "syn_max", syn_max.ToString(), firstRID + (uint)eRidFlag.eIdsLevel, 0);
        WriteSettingAttributs(writer, "scan_protection_level", scan.ToString(), firstRID + (uint)eRidFlag.eIdsLevel, 0);
      }
    }

    /// <summary>
    /// Writes device levels and then system and process protection levels as setting elements, each
    /// with the rid of its eRidFlag offset, for example level_cd at firstRID+6. Both blocks are
    /// under the same licence check, so either both are written or neither.
    /// </summary>
    private void WriteSystemSettings(XmlTextWriter writer)
    {
      // first for devices
      if (TypeCore.Instance.isPermitLicenceAccess(eVersion.EndpointSecurityAgentExtension))
      {
        WriteSettingAttributs(writer, "level_bt", ((int)GeneralSetting.WorkstationCtrl.AllowBluetooth).ToString(), firstRID + (uint)eRidFlag.eAllowBluetooth, 0);
        WriteSettingAttributs(writer, "level_wcd", ((int)GeneralSetting.WorkstationCtrl.AllowWCD).ToString(), firstRID + (uint)eRidFlag.eAllowWCD, 0);
        WriteSettingAttributs(writer, "level_cd", ((int)GeneralSetting.DeviceStgs.CDrom).ToString(), firstRID + (uint)eRidFlag.eCDrom, 0);
        WriteSettingAttributs(writer, "level_pcmcia", ((int)GeneralSetting.DeviceStgs.Pcmcia).ToString(), firstRID + (uint)eRidFlag.ePcmcia, 0);
        WriteSettingAttributs(writer, "level_com", ((int)GeneralSetting.DeviceStgs.Com).ToString(), firstRID + (uint)eRidFlag.eCom, 0);
        WriteSettingAttributs(writer, "level_lpt", ((int)GeneralSetting.DeviceStgs.Lpt).ToString(), firstRID + (uint)eRidFlag.eLpt, 0);
        WriteSettingAttributs(writer, "level_irda", ((int)GeneralSetting.DeviceStgs.Irda).ToString(), firstRID + (uint)eRidFlag.eIrda, 0);
        WriteSettingAttributs(writer, "level_modem", ((int)GeneralSetting.DeviceStgs.Modem).ToString(), firstRID + (uint)eRidFlag.eModem, 0);
      }
      if (TypeCore.Instance.isPermitLicenceAccess(eVersion.EndpointSecurityAgentExtension))
      {
        // These three values are inverted before writing: a setting that casts to 1 is written as
        // 0, and 0 is written as 1.
        WriteSettingAttributs(writer, "level_su", (1 - (int)GeneralSetting.SystemCtrl.PrivilegesProtect).ToString(), firstRID + (uint)eRidFlag.ePrivilegesProtect, 0);
        WriteSettingAttributs(writer, "level_cpu", (1 - (int)GeneralSetting.SystemCtrl.CPUProtect).ToString(), firstRID + (uint)eRidFlag.eCPUProtect, 0);
        WriteSettingAttributs(writer, "level_reboot", (1 - (int)GeneralSetting.SystemCtrl.RebootProtect).ToString(), firstRID + (uint)eRidFlag.eRebootProtect, 0);
        // A custom overflow level writes the numeric value of OverflowCat instead of the enum
        // value.
        if (GeneralSetting.SystemCtrl.OverFlow != eLevelOverFlow.custom)
          WriteSettingAttributs(writer, "level_overflow", ((int)GeneralSetting.SystemCtrl.OverFlow).ToString(), firstRID + (uint)eRidFlag.eOverFlow, 0);
        else
          WriteSettingAttributs(writer, "level_overflow", GeneralSetting.SystemCtrl.OverflowCat.Value.ToString(), firstRID + (uint)eRidFlag.eOverFlow, 0);
        WriteSettingAttributs(writer, "level_win", ((int)GeneralSetting.SystemCtrl.Keylogger).ToString(), firstRID + (uint)eRidFlag.eKeylogger, 0);
        WriteSettingAttributs(writer, "level_attach", ((int)GeneralSetting.ProcessCtrl.Attachement).ToString(), firstRID + (uint)eRidFlag.eAttachement, 0);
        WriteSettingAttributs(writer, "level_dll", ((int)GeneralSetting.ProcessCtrl.Dll).ToString(), firstRID + (uint)eRidFlag.eDll, 0);
        WriteSettingAttributs(writer, "level_reg", ((int)GeneralSetting.ProcessCtrl.Registry).ToString(), firstRID + (uint)eRidFlag.eRegistry, 0);
        WriteSettingAttributs(writer, "level_sock", ((int)GeneralSetting.ProcessCtrl.Socket).ToString(), firstRID + (uint)eRidFlag.eSocket, 0);
        WriteSettingAttributs(writer, "level_file", ((int)GeneralSetting.ProcessCtrl.FileSystem).ToString(), firstRID + (uint)eRidFlag.eFileSystem, 0);
        // level_cnp is always written as 1, whatever the general settings hold.
        WriteSettingAttributs(writer, "level_cnp", "1", firstRID + (uint)eRidFlag.eCnp, 0);
        WriteSettingAttributs(writer, "level_exe_on_removable", ((int)GeneralSetting.ProcessCtrl.WarnExeOnRemovable).ToString(), firstRID + (uint)(eRidFlag.eExeOnRemovable), 0);
      }
    }

    /// <summary>
    /// Searches the application rules for the first one whose real file name matches name, ignoring
    /// case through ToLower. An Empty rule state takes its group's state, and when no rule matches
    /// the result is Disabled. WriteSystemRules calls this with "*".
    /// </summary>
    public eState ApplicationRuleState(string name)
    {
      foreach (ApplicationRule rule in ApplicationRules)
      {
        if (rule.ApplicationName.ApplicationRealFilename.ToLower() == name.ToLower())
          return rule.State == eState.Empty ? rule.ParentRuleGroup.State : rule.State;
      }
      return eState.Disabled;
    }

    /// <summary>
    /// Wraps the collected file rights in one protection rule whose process is "*". They are
    /// written with this policy's Rid and the shared _Lid.
    /// </summary>
    private void makeRuleForStar(XmlTextWriter writer, ApplicationFileConfCollection conf)
    {
      // type of rule
      writer.WriteStartElement("rule");
      writer.WriteAttributeString("", "type", "", "protection");
      writer.WriteStartElement("process");
      writer.WriteAttributeString("", "value", "", "*");
      writer.WriteEndElement();

      conf.ToConfXml(writer, (uint)Rid, _Lid);
      writer.WriteEndElement();
    }

    /// <summary>
    /// Builds the whole configuration into a new MemoryStream with UTF-8 and no formatting. The
    /// writer is flushed but not closed, and the returned stream is positioned at its end, so a
    /// reader must rewind it first. On any exception the error is shown as a popup and null is
    /// returned.
    /// </summary>
    public MemoryStream ToConfXml()
    {
      try
      {
        MemoryStream ms = new MemoryStream();
        XmlTextWriter x = new XmlTextWriter(ms, Encoding.UTF8);
        x.Formatting = Formatting.None;
        ToConfXml(x);
        x.Flush();
        return ms;
      }
      catch (Exception ee)
      {
        Logger.Instance.ShowException(ee, Logger.eLogMode.Popup);
        return null;
      }
    }
    /// <summary>
    /// Emits one devices element per enabled rule group that has at least one enabled device rule.
    /// Rules with no parent group are skipped. The group's settings rule supplies the element
    /// attributes; when a group has none, a default SettingDeviceRule is used. Groups come out in
    /// Hashtable enumeration order, not in collection order.
    /// </summary>
    void WriteDcsDevices(XmlTextWriter w)
    {
      Hashtable devices = new Hashtable(); // for each group, build his collection
      ArrayList l;
      foreach (DeviceRule rr in DeviceRules)
      {
        if (rr != null && rr.State != eState.Disabled)
        {
          if (rr.ParentRuleGroup != null)
          {
            l = devices[rr.ParentRuleGroup] as ArrayList;
            if (l == null)
            {
              l = new ArrayList();
              devices[rr.ParentRuleGroup] = l;
            }
            l.Add(rr);
          }
        }
      }

      Hashtable associated_settings = new Hashtable();
      // If two settings rules share a parent group, the later one replaces the earlier in this
      // table.
      foreach (SettingDeviceRule rr in DeviceSettingsRule)
      {
        if (rr != null && rr.ParentRuleGroup != null)
          associated_settings[rr.ParentRuleGroup] = rr;
      }

      foreach (RuleGroup rgroup in devices.Keys)
      {
        if (rgroup.State == eState.Disabled)
          continue;
        l = devices[rgroup] as ArrayList;
        SettingDeviceRule acl = associated_settings[rgroup] as SettingDeviceRule;
        if (acl == null)
          acl = new SettingDeviceRule();
        if (l == null || l.Count <= 0)
          continue;
        w.WriteStartElement("devices");
        w.WriteAttributeString("crypt", ((int)acl.Settings.EncrytionDevice).ToString());
        w.WriteAttributeString("audit", ((int)acl.Settings.AuditLevel).ToString());
        // trust
        w.WriteAttributeString("trust", ((int)acl.Settings.TrustLevel).ToString());
        // thirdparty
        w.WriteAttributeString("third_party", (1 - (int)acl.Settings.ThirdParty).ToString());
        // default right
        w.WriteAttributeString("default_right", ((int)acl.Settings.DefaultRight).ToString());
        foreach (DeviceRule r in l)
          if (r != null)
            r.ToConfXml(w);
        eDeviceFamily dev_family = acl.Settings.Family;
        // Per-device ACL rules are written only for the removable and cd_dvd families. Every group
        // then gets a final catch-all "\*" entry carrying the default device setting.
        if (dev_family == eDeviceFamily.removable || dev_family == eDeviceFamily.cd_dvd)
        {
          foreach (DeviceAclRule r in acl.AclRules)
            if (r != null)
              r.ToConfXml(w, acl.Settings.DefaultDeviceSetting);
        }
        DeviceAclRule.ToConfXml(w, @"\*", acl.Settings.DefaultDeviceSetting);

        w.WriteEndElement();
        l.Clear();
      }
      devices.Clear();
      associated_settings.Clear();
    }
    /// <summary>
    /// Skipped entirely without the extension licence. Otherwise the dcs element holds the general
    /// device settings first and the per-group devices elements after them.
    /// </summary>
    void WriteDcsAttribut(XmlTextWriter w)
    {
      if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.EndpointSecurityAgentExtension))
        return;
      DeviceConfigurationArgs acl = new DeviceConfigurationArgs(firstRID);

      w.WriteStartElement("dcs");
      GeneralSetting.DeviceStgs.ToConfXml(w, firstRID);
      WriteDcsDevices(w);
      w.WriteEndElement();
    }


    /// <summary>
    /// Same shape as WriteSettingAttributs but always named level and taking the enum's integer
    /// value.
    /// </summary>
    private void WriteLevel(XmlTextWriter w, eSecurityPolicyLevel level, uint rid, ushort lid)
    {
      w.WriteStartElement("level");
      w.WriteAttributeString("value", ((int)level).ToString());
      w.WriteAttributeString("rid", rid.ToString());
      w.WriteAttributeString("lid", lid.ToString());
      w.WriteEndElement();
    }
    /// <summary>
    /// The IDS section contains only the IDS level, written with the eIdsLevel rid, which is
    /// firstRID+30.
    /// </summary>
    void WriteIdsRule(XmlTextWriter writer)
    {
      if (!TypeCore.Instance.isPermitLicenceAccess(eVersion.EndpointSecurityAgentExtension))
        return;
      writer.WriteStartElement("conf");
      writer.WriteAttributeString("agent", "modids");
      WriteLevel(writer, GeneralSetting.NetworkCtrl.IdsLevel, firstRID + (uint)eRidFlag.eIdsLevel, 0);
      writer.WriteEndElement();
    }
    /// <summary>
    /// This section always carries a fixed level of 0 for the whole section. System settings,
    /// device configuration and system rules follow, each gated by the licence check, so an
    /// unlicensed policy yields a conf holding only that level.
    /// </summary>
    void WriteHeimdallRules(XmlTextWriter writer)
    {
      // first policy
      writer.WriteStartElement("conf");
      writer.WriteAttributeString("agent", "heimdall");
      writer.WriteAttributeString("version", Version.ToString());
      // special case : level 0 here for the whole heimdall policy
      writer.WriteStartElement("level");
      writer.WriteAttributeString("value", "0");
      writer.WriteEndElement();
      WriteSystemSettings(writer);
      WriteDcsAttribut(writer);
      if (TypeCore.Instance.isPermitLicenceAccess(eVersion.EndpointSecurityAgentExtension))
        WriteSystemRules(writer);
      writer.WriteEndElement();
    }
    /// <summary>
    /// Writes every kernel rule inside a policy element, then the level taken from the Loki system
    /// setting. The rid is firstRID+26, the same offset as eKernel, and the lid is always 0.
    /// </summary>
    void WriteLokiRules(XmlTextWriter writer)
    {
      writer.WriteStartElement("conf");
      writer.WriteAttributeString("agent", "modloki");
      writer.WriteAttributeString("version", this.Version.ToString());
      writer.WriteStartElement("policy");
      foreach (KernelRule rr in KernelRules)
        rr.ToConfXml(writer);
      writer.WriteEndElement();
      ConfAttrib.WriteElementAttributs(writer, "level", 
        new ConfAttrib("value", ((int)this.GeneralSetting.SystemCtrl.Loki).ToString()));
      ConfAttrib.WriteElementAttributs(writer, "rid", new ConfAttrib("value", ((uint)(this.firstRID + 26)).ToString()));
      ConfAttrib.WriteElementAttributs(writer, "lid", new ConfAttrib("value", "0"));
      writer.WriteEndElement();
    }
    /// <summary>
    /// Implicit network rules are always written. Explicit rules and network settings are added
    /// only under the licence check. After the thor conf closes, licensed policies also get a
    /// separate access-point conf and an ap_filter data element at the same level.
    /// </summary>
    void WriteThorRules(XmlTextWriter writer)
    {
      ApConfigurationArgs ap_args = new ApConfigurationArgs((uint)firstRID);
      NetworkConfigurationArgs net_args = new NetworkConfigurationArgs((uint)firstRID);
      writer.WriteStartElement("conf");
      writer.WriteAttributeString("agent", "thor");
      writer.WriteAttributeString("version", Version.ToString());

      writer.WriteStartElement("implicit");
      NetworkRuleCollection.ImplicitToConfXml(writer);
      writer.WriteEndElement();
      if (TypeCore.Instance.isPermitLicenceAccess(eVersion.EndpointSecurityAgentExtension))
      {
        writer.WriteStartElement("explicit");

        NetworkRules.ExplicitToConfXml(writer);

        writer.WriteEndElement();

        writer.WriteStartElement("settings");
        WriteNetworkSettings(writer);
        writer.WriteEndElement();
      }
      writer.WriteEndElement();
      if (TypeCore.Instance.isPermitLicenceAccess(eVersion.EndpointSecurityAgentExtension))
      {
        writer.WriteStartElement("conf");
        writer.WriteAttributeString("agent", "modap");
        WriteAPSettings(writer);
        writer.WriteEndElement();

        writer.WriteStartElement("data");
        writer.WriteAttributeString("func", "ap_filter");
        writer.WriteAttributeString("agent", "modap");
        ApRules.ToConfXml(writer);
        writer.WriteEndElement(); // data
      }
    }

    /// <summary>
    /// Opens the srx root with name, version and the update date as an invariant eight-digit
    /// year-month-day string. The agent sections are then written in the order IDS, system, network
    /// and kernel, and the root is closed.
    /// </summary>
    public void ToConfXml(XmlTextWriter writer)
    {
      writer.WriteStartElement("srx");
      writer.WriteAttributeString("name", Name);
      writer.WriteAttributeString("version", Version.ToString());
      writer.WriteAttributeString("date", UpdateDate.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo));

      WriteIdsRule(writer);
      WriteHeimdallRules(writer);
      WriteThorRules(writer);
      WriteLokiRules(writer);
      writer.WriteEndElement();
    }
    /// <summary>
    /// Per-process cache for GetRegistryRetro, shared by all policies.
    /// </summary>
    private static bool RegistryChecked = false;
    private static bool RegistryValue = false;

    /// <summary>
    /// Reads the AccessDenied value under a fixed CLSID key in the classes root and returns true
    /// when it is non-zero. A success is cached for the life of the process. If the key or value is
    /// missing, the access or cast throws, the result is false, and since RegistryChecked stays
    /// false the next call reads the registry again.
    /// </summary>
    internal static bool GetRegistryRetro()
    {
      if (RegistryChecked)
        return RegistryValue;
      try
      {
        using (Microsoft.Win32.RegistryKey c = Microsoft.Win32.Registry.ClassesRoot)
        {
          string ks = string.Format(@"CLSID\{0}\Management Console", "{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}");
          using (Microsoft.Win32.RegistryKey kk = c.OpenSubKey(ks, false))
          {
            int denied = (int)kk.GetValue("AccessDenied");
            if (denied != 0)
              RegistryValue = true;
          }
        }
        RegistryChecked = true;
      }
      catch (Exception)
      {
        RegistryValue = false;
      }
      return RegistryValue;
    }

    /// <summary>
    /// Used for the "*" rule when software installation is not authorized. The critical list below
    /// is added on top of it only at the Critical level.
    /// </summary>
    internal static string[] staticFileConf = { "*.exe", "*.dll", "*.msi", "*.com", "*.mst", "*.scr", "*.cpl" };
    internal static string[] staticFileConfCritical = { "*.drv", "*.sys", "*.bat", "*.cmd", "*.chm", "*.inf", "*.pif", "*.reg", "*.vbe", "*.vbs", "*.ws", "*.wsm" };

    /// <summary>
    /// Collects the active application, extension and trusted rules; GetActiveRules also fills
    /// blocked_name with block entries. A synthetic "*" rule is written first only when
    /// ApplicationRuleState("*") is Disabled. The active rule collections are written afterwards in
    /// every case, sharing one SystemConfigurationArgs built from the install setting, firstRID and
    /// the blocked names.
    /// </summary>
    private void WriteSystemRules(XmlTextWriter writer)
    {
      ArrayList blocked_name = new ArrayList();
      ApplicationRuleCollection enabled_app_rule = ApplicationRules.GetActiveRules(ref blocked_name);
      ExtensionRuleCollection enabled_extension_rule = ExtensionRules.GetActiveRules();
      TrustedRuleCollection enabled_trusted_rule = TrustedRules.GetActiveRules();
      try
      {
        // if user didn't choose to remove policy on star, then create rules for * and write them
        if (ApplicationRuleState("*") == eState.Disabled)
        {
          ApplicationFileConfCollection ccf = new ApplicationFileConfCollection();
          // Each blocked name keeps its own rid and lid. When GetRegistryRetro is true, a second
          // Denied entry with the same name is added next to it.
          foreach (BlockRule br in blocked_name)
          {
            ApplicationFileConf conf = new ApplicationFileConf(br.Filename, br.FileRight, br.Rid, br.Lid);
            ccf.Add(conf);
            if (GetRegistryRetro())
            {
              ApplicationFileConf conf2 = new ApplicationFileConf(br.Filename, eFileRights.Denied, br.Rid, br.Lid);
              ccf.Add(conf2);
            }
          }
          // Each extension pattern is added with CreatedDenied and rid firstRID only when no entry
          // for it exists yet, so rights taken from blocked names win. For example, under Critical
          // with no blocked names the rule ends with 7 + 12 = 19 entries.
          if (GeneralSetting.WorkstationCtrl.AllowInstallSoft != eInstallsoft.authorized)
          {
            foreach (string s in staticFileConf)
            {
              if (!ccf.Exists(s, false))
              {
                ApplicationFileConf conf = new ApplicationFileConf(s, eFileRights.CreatedDenied, firstRID, 0);
                ccf.Add(conf);
              }
            }
            if (GeneralSetting.WorkstationCtrl.AllowInstallSoft == eInstallsoft.Critical)
            {
              foreach (string s in staticFileConfCritical)
              {
                if (!ccf.Exists(s, false))
                {
                  ApplicationFileConf conf = new ApplicationFileConf(s, eFileRights.CreatedDenied, firstRID, 0);
                  ccf.Add(conf);
                }
              }
            }
          }
          // Nothing is written for "*" when no entry was collected, for example with installation
          // authorized and no blocked names.
          if (ccf.Count > 0)
            makeRuleForStar(writer, ccf);
        }

      }
      catch (Exception)
      {
      }

      SystemConfigurationArgs args = new SystemConfigurationArgs(GeneralSetting.WorkstationCtrl.AllowInstallSoft, firstRID, blocked_name);
      enabled_app_rule.ToConfXml(writer, args);
      enabled_extension_rule.ToConfXml(writer, args); 
      enabled_trusted_rule.ToConfXml(writer, args);
    }
    #endregion
  }
}
