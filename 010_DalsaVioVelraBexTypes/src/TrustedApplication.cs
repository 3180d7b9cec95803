/*
 * Models a trust rule for one application as an application filename plus twelve enabled or
 * disabled flags, each exposed as a ranked, localized column property. Saved settings come back
 * through FromXml and are written out as attributes by ToXmlCallBack. ToConfXml turns an enabled
 * rule into a rule element for agents, holding one resource element per granted right. Which
 * rights are emitted depends on a licence check in SetParamToConfXml, and a bare filename gets a
 * leading wildcard. DisplayRule fills a table row either flag by flag or with AdvPrivilege and
 * AdvSystem, which each summarise three flags.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Configuration;

namespace DalsaVio.VelraBex._Types
{
  /// <summary>
  /// TrustedApplication
  /// </summary>
  /// <remarks>
  /// TrustedApplication
  /// </remarks>
  public sealed class TrustedApplication : Rule
  {

    #region Fields

    /// <summary>
    /// Starts as a default-constructed ApplicationFilename, so rulename and GetFormattedFilename
    /// have an object to read even when the parameterless constructor is used.
    /// </summary>
    private ApplicationFilename _ApplicationName = new ApplicationFilename();
    /// <summary>
    /// Every flag starts Disabled, so a rule from either non-copy constructor grants no right until
    /// its flags are set.
    /// </summary>
    private eTrustEnabledDisabled _Attachement = eTrustEnabledDisabled.Disabled;
    private eTrustEnabledDisabled _AttachementDst = eTrustEnabledDisabled.Disabled;
    private eTrustEnabledDisabled _Dll = eTrustEnabledDisabled.Disabled;
    private eTrustEnabledDisabled _Registry = eTrustEnabledDisabled.Disabled;
    private eTrustEnabledDisabled _Socket = eTrustEnabledDisabled.Disabled;
    private eTrustEnabledDisabled _Privileges = eTrustEnabledDisabled.Disabled;
    private eTrustEnabledDisabled _Files = eTrustEnabledDisabled.Disabled;
    private eTrustEnabledDisabled _Windows = eTrustEnabledDisabled.Disabled;
    private eTrustEnabledDisabled _OverFlow = eTrustEnabledDisabled.Disabled;
    private eTrustEnabledDisabled _Reboot = eTrustEnabledDisabled.Disabled;
    private eTrustEnabledDisabled _CPU = eTrustEnabledDisabled.Disabled;
    private eTrustEnabledDisabled _ExeOnRemovable = eTrustEnabledDisabled.Disabled;

    #endregion

    #region Constructors
    public TrustedApplication()
    {
    }

    public TrustedApplication(string applicationName, RuleGroup parent, string description) : base(parent, description)
    {
      // The first ApplicationFilename argument is passed as an empty string and applicationName
      // goes in the second. Parent and description are handled by the base Rule constructor.
      _ApplicationName = new ApplicationFilename("", applicationName);

    }
    #endregion

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="Application">TrustedApplication to copy.</param>
    public TrustedApplication(TrustedApplication Application) : base(Application)
    {
      // A new ApplicationFilename is constructed from the source's object, so the copy holds its
      // own instance instead of the source's reference. All twelve flags are then copied through
      // their properties.
      _ApplicationName = new ApplicationFilename(Application.ApplicationName);
      this.Attachement = Application.Attachement;
      this.AttachementDst = Application.AttachementDst;
      this.Dll = Application.Dll;
      this.Files = Application.Files;
      this.Privileges = Application.Privileges;
      this.Registry = Application.Registry;
      this.Windows = Application.Windows;
      this.Socket = Application.Socket;
      this.OverFlow = Application.OverFlow;
      this.CPU = Application.CPU;
      this.Reboot = Application.Reboot;
      this.ExeOnRemovable = Application.ExeOnRemovable;
    }

    /// <summary>
    /// Recover rule from a xml representation.
    ///<para> Form : <TrustedApplication ApplicationName="core.exe" Description="core rule"> 
    ///<ApplicationFilename Version="1.0.60.2" Rid="12"/> <AutoDetection /> </ TrustedApplication > </para>
    /// </summary>
    /// <param name="node">Node of the xml document rule</param>
    /// <param name="ev">occurs to construct the behavor class.</param>
    public override void FromXml(XmlNode node, XmlGenerableEvent ev)
    {
      // The node's attributes are applied to this rule first, and then the application filename is
      // read from the same node.
      XmlUtils.FillObjectFromXml(this, node);
      XmlUtils.CallFromXmlFor(_ApplicationName, node);
    }

    public override void ToXmlCallBack(object sender, XmlTextWriter w)
    {

      // Every attribute must be written before ApplicationName.ToXml, because XmlTextWriter cannot
      // add attributes to an element once child content has started. Loki, AdvPrivilege and
      // AdvSystem are not written: Loki has no getter, and the two Adv properties are derived from
      // flags that are written.
      XmlUtils.WriteAttribute(this, "Rid", Rid, w);
      XmlUtils.WriteAttribute(this, "Description", Description, w);
      XmlUtils.WriteAttribute(this, "State", State, w);
      XmlUtils.WriteAttribute(this, "Attachement", Attachement, w);
      XmlUtils.WriteAttribute(this, "AttachementDst", AttachementDst, w);
      XmlUtils.WriteAttribute(this, "Dll", Dll, w);
      XmlUtils.WriteAttribute(this, "Registry", Registry, w);
      XmlUtils.WriteAttribute(this, "Socket", Socket, w);
      XmlUtils.WriteAttribute(this, "Privileges", Privileges, w);
      XmlUtils.WriteAttribute(this, "Files", Files, w);
      XmlUtils.WriteAttribute(this, "Windows", Windows, w);
      XmlUtils.WriteAttribute(this, "OverFlow", OverFlow, w);
      XmlUtils.WriteAttribute(this, "Reboot", Reboot, w);
      XmlUtils.WriteAttribute(this, "CPU", CPU, w);
      XmlUtils.WriteAttribute(this, "ExeOnRemovable", ExeOnRemovable, w);
      XmlUtils.WriteAttribute(this, "GroupName", GroupName, w);
      ApplicationName.ToXml(w);
    }

    /// <summary>
    /// Write a right element (i.e. a file rule for the cds client).
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="Filename"></param>
    /// <param name="r"></param>
    private void WriteRight(XmlTextWriter writer, string Filename, string r)
    {
      // Produces one element of the form resource value=filename right=r rid=Rid.
      // SetParamToConfXml calls this once per granted right, so a rule with three rights yields
      // three sibling resource elements sharing the same value and rid.
      writer.WriteStartElement("resource");
      writer.WriteAttributeString("", "value", "", Filename);
      writer.WriteAttributeString("", "right", "", r);
      writer.WriteAttributeString("", "rid", "", Rid.ToString());
      writer.WriteEndElement();
      return;
    }
        
    /// <summary>
    /// Parametre conf xml
    /// </summary>
    /// <param name="writer"></param>
    private void SetParamToConfXml(XmlTextWriter writer)
    {
      // The formatted name is computed once and reused for every resource element this rule
      // writes.
      string filename = GetFormattedFilename();
      // Only with this licence are the combined right and the nine rights below considered.
      // Without it, only Socket, Registry and Files can produce elements, so a fully enabled rule
      // then writes S, k and h.
      if (TypeCore.Instance.isPermitLicenceAccess(eVersion.EndpointSecurityAgentExtension))
      {
        // When all twelve flags are enabled, a single resource with right l replaces the
        // individual elements. The early return stops the Socket, Registry and Files checks below
        // from adding more.
        if (Attachement == eTrustEnabledDisabled.Enabled
          && Dll == eTrustEnabledDisabled.Enabled
          && Files == eTrustEnabledDisabled.Enabled
          && Privileges == eTrustEnabledDisabled.Enabled
          && Socket == eTrustEnabledDisabled.Enabled
          && Windows == eTrustEnabledDisabled.Enabled
          && Registry == eTrustEnabledDisabled.Enabled
          && Reboot == eTrustEnabledDisabled.Enabled
          && OverFlow == eTrustEnabledDisabled.Enabled
          && CPU == eTrustEnabledDisabled.Enabled
          && ExeOnRemovable == eTrustEnabledDisabled.Enabled
          && AttachementDst == eTrustEnabledDisabled.Enabled)
        {
          WriteRight(writer, filename, "l");
          return;
        }
        // Past this point at least one flag is disabled, so each enabled flag writes its own
        // element in this fixed order. Example: licensed, with only Attachement and Socket
        // enabled, the output is right s followed by right S.
        if (Attachement == eTrustEnabledDisabled.Enabled)
          WriteRight(writer, filename, "s");
        if (AttachementDst == eTrustEnabledDisabled.Enabled)
          WriteRight(writer, filename, "_");
        if (Dll == eTrustEnabledDisabled.Enabled)
          WriteRight(writer, filename, "L");
        if (Privileges == eTrustEnabledDisabled.Enabled)
          WriteRight(writer, filename, "K");
        if (Windows == eTrustEnabledDisabled.Enabled)
          WriteRight(writer, filename, "H");
        if (OverFlow == eTrustEnabledDisabled.Enabled)
          WriteRight(writer, filename, "/");
        if (Reboot == eTrustEnabledDisabled.Enabled)
          WriteRight(writer, filename, "\\");
        if (CPU == eTrustEnabledDisabled.Enabled)
          WriteRight(writer, filename, "C");
        if (ExeOnRemovable == eTrustEnabledDisabled.Enabled)
          WriteRight(writer, filename, "E");
      }

      // These three checks run whether or not the licence check passed, and they always come after
      // any licensed rights.
      if (Socket == eTrustEnabledDisabled.Enabled)
        WriteRight(writer, filename, "S");
      if (Registry == eTrustEnabledDisabled.Enabled)
        WriteRight(writer, filename, "k");
      if (Files == eTrustEnabledDisabled.Enabled)
        WriteRight(writer, filename, "h");

      return;
    }

    /// <summary>
    /// Get a xml conf representation of the rule. This function is use
    /// to distribute rule to agent
    /// </summary>
    /// <param name="writer"></param>
    public override void ToConfXml(XmlTextWriter writer)
    {
      // Delegates to the two-argument overload with default configuration arguments, so both entry
      // points share the same disabled-state check and element layout.
      SystemConfigurationArgs args = new SystemConfigurationArgs(eInstallsoft.Allowed, 0, null);
      this.ToConfXml(writer, args);
      return;
    }
    public override void ToConfXml(XmlTextWriter writer, SystemConfigurationArgs args)
    {
      // A disabled rule writes nothing at all, not even an empty rule element. Only this rule's
      // own State is tested here; the parent group's state is not consulted, unlike in
      // GetActiveRules.
      if (State == eState.Disabled)
      {
        return;
      }
      // Every enabled rule gets a rule element of type protection, even when no flag is enabled;
      // in that case the element has no resource children.
      writer.WriteStartElement("rule");
      writer.WriteAttributeString("", "type", "", "protection");
      SetParamToConfXml(writer);
      writer.WriteEndElement();

      return;
    }

    /// <summary>
    /// Get a formated name with 
    /// wildcard if necessary
    /// </summary>
    /// <returns>application filenae</returns>
    private string GetFormattedFilename()
    {
      // A name with no leading asterisk and no backslash is treated as bare and gets one
      // prepended, so core.exe becomes *core.exe. A name containing a backslash, such as a full
      // path, or one already starting with an asterisk is returned unchanged.
      if (!_ApplicationName.ApplicationRealFilename.StartsWith("*")
          && _ApplicationName.ApplicationRealFilename.IndexOf("\\") == -1)
        return "*" + _ApplicationName.ApplicationRealFilename;
      else return _ApplicationName.ApplicationRealFilename;
    }

    protected override RuleGroupCollection ParentpolicyGroupCollection
    {
      // Reaches the TrustedGroups of the policy that owns this rule's collection, so
      // _ParentCollection and its ParentPolicy must both be set before this is read.
      get { return _ParentCollection.ParentPolicy.TrustedGroups; }
    }

    public override string rulename
    {
      // ApplicationName can be assigned null, so both accessors check for it. The getter then
      // returns null and the setter does nothing.
      get { return _ApplicationName == null ? null : _ApplicationName.ApplicationRealFilename; }
      set { if (_ApplicationName != null) _ApplicationName.ApplicationRealFilename = value; }
    }

    /// <summary>
    /// Application name (application policy)
    /// </summary>
    [LocalizableName("__g_column_application__")]
    [Rank(2)]
    [TypeConverter(typeof(ApplicationFilenameTypeConverter))]
    public ApplicationFilename ApplicationName
    {
      get { return _ApplicationName; }
      set { _ApplicationName = value; }
    }

    /// <summary>
    /// Focus (application policy)
    /// </summary>
    [LocalizableName("__g_column_attchsrccontrol__")]
    [Rank(3)]
    [EnumDisplayControl(typeof(eTrustEnabledDisabled), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected)]
    public eTrustEnabledDisabled Attachement
    {
      get { return _Attachement; }
      set { _Attachement = value; }
    }

    /// <summary>
    /// Focus (application policy) to attack an application
    /// </summary>
    [LocalizableName("__g_column_attchdstcontrol__")]
    [Rank(4)]
    [EnumDisplayControl(typeof(eTrustEnabledDisabled), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected)]
    public eTrustEnabledDisabled AttachementDst
    {
      get { return _AttachementDst; }
      set { _AttachementDst = value; }
    }

    /// <summary>
    /// Dll (application policy)
    /// </summary>
    [LocalizableName("__g_column_dllcontrol__")]
    [Rank(5)]
    [EnumDisplayControl(typeof(eTrustEnabledDisabled), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected)]
    public eTrustEnabledDisabled Dll
    {
      get { return _Dll; }
      set { _Dll = value; }
    }

    /// <summary>
    /// Registry (application policy)
    /// </summary>
    [LocalizableName("__g_column_registry__")]
    [Rank(6)]
    [EnumDisplayControl(typeof(eTrustEnabledDisabled), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected)]
    public eTrustEnabledDisabled Registry
    {
      get { return _Registry; }
      set { _Registry = value; }
    }

    /// <summary>
    /// Sockets (application policy)
    /// </summary>
    [LocalizableName("__g_column_network__")]
    [Rank(7)]
    [EnumDisplayControl(typeof(eTrustEnabledDisabled), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected)]
    public eTrustEnabledDisabled Socket
    {
      get { return _Socket; }
      set { _Socket = value; }
    }

    /// <summary>
    /// Privileges (application policy)
    /// </summary>
    [LocalizableName("__g_column_privilegescontrol__")]
    [Rank(8)]
    [EnumDisplayControl(typeof(eTrustEnabledDisabled), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected)]
    public eTrustEnabledDisabled Privileges
    {
      get { return _Privileges; }
      set { _Privileges = value; }
    }

    /// <summary>
    /// Files (application policy)
    /// </summary>
    [LocalizableName("__g_column_files__")]
    [Rank(9)]
    [EnumDisplayControl(typeof(eTrustEnabledDisabled), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected)]
    public eTrustEnabledDisabled Files
    {
      get { return _Files; }
      set { _Files = value; }
    }

    /// <summary>
    /// Keylogging (application policy)
    /// </summary>
    [LocalizableName("__g_column_keyloggingcontrol__")]
    [Rank(10)]
    [EnumDisplayControl(typeof(eTrustEnabledDisabled), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected)]
    public eTrustEnabledDisabled Windows
    {
      get { return _Windows; }
      set { _Windows = value; }
    }

    /// <summary>
    /// Overflow (application policy)
    /// </summary>
    [LocalizableName("__g_column_overflowcontrol__")]
    [Rank(11)]
    [EnumDisplayControl(typeof(eTrustEnabledDisabled), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected)]
    public eTrustEnabledDisabled OverFlow
    {
      get { return _OverFlow; }
      set { _OverFlow = value; }
    }

    /// <summary>
    /// Reboot (application policy)
    /// </summary>
    [LocalizableName("__g_column_rebootcontrol__")]
    [Rank(12)]
    [EnumDisplayControl(typeof(eTrustEnabledDisabled), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected)]
    public eTrustEnabledDisabled Reboot
    {
      get { return _Reboot; }
      set { _Reboot = value; }
    }

    /// <summary>
    /// CPU (application policy)
    /// </summary>
    [LocalizableName("__g_column_cpucontrol__")]
    [Rank(13)]
    [EnumDisplayControl(typeof(eTrustEnabledDisabled), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected)]
    public eTrustEnabledDisabled CPU
    {
      get { return _CPU; }
      set { _CPU = value; }
    }

    /// <summary>
    /// Can this application be started from a removable disk like a CDROM or a USB key ?
    /// </summary>
    [LocalizableName("__g_column_exeonremovable__")]
    [Rank(14)]
    [EnumDisplayControl(typeof(eTrustEnabledDisabled), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected)]
    public eTrustEnabledDisabled ExeOnRemovable
    {
      get { return _ExeOnRemovable; }
      set { _ExeOnRemovable = value; }
    }
    /// <summary>
    /// Loki
    /// </summary>
    /// <remarks>This property is provided for compatibility reason with version 1.3 where
    /// the field Loki has been deprecated. Now this field is available for backward compatibility reason only.</remarks>
    [Obsolete]
    [SkyDiffBrowsable(false)]
    [Browsable(false)]
    public eTrustEnabledDisabled Loki
    {
      // The setter discards its value and there is no getter, so nothing is stored and
      // ToXmlCallBack never writes it back.
      set
      {
      }
    }

    /// <summary>
    /// Privileges elevation (application policy)
    /// </summary>
    [Browsable(false)]
    [EnumDisplayControl(typeof(eEnabledDisabledCustom), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected, StaticImageList.eImages.Empty)]
    [TypeConverter(typeof(EnabledDisabledCustomTypeConverter))]
    public eEnabledDisabledCustom AdvPrivilege
    {
      get
      {
        // Summarises Privileges, CPU and Reboot: the result is Disabled only if all three are
        // disabled, Enabled only if all three are enabled, and Custom otherwise. Example:
        // Privileges enabled with CPU and Reboot disabled reads as Custom.
        if (Privileges == eTrustEnabledDisabled.Disabled && CPU == eTrustEnabledDisabled.Disabled && Reboot == eTrustEnabledDisabled.Disabled)
        {
          return eEnabledDisabledCustom.Disabled;
        }
        if (Privileges == eTrustEnabledDisabled.Enabled && CPU == eTrustEnabledDisabled.Enabled && Reboot == eTrustEnabledDisabled.Enabled)
        {
          return eEnabledDisabledCustom.Enabled;
        }
        return eEnabledDisabledCustom.Custom;
      }
      set
      {
        eTrustEnabledDisabled v;
        // Assigning Enabled or Disabled sets all three flags alike. Assigning Custom returns early
        // and leaves their mixed values untouched, so reading Custom and writing it back changes
        // nothing.
        if (value == eEnabledDisabledCustom.Enabled)
        {
          v = eTrustEnabledDisabled.Enabled;
        }
        else if (value == eEnabledDisabledCustom.Disabled)
        {
          v = eTrustEnabledDisabled.Disabled;
        }
        else
        {
          return;
        }
        Privileges = v;
        CPU = v;
        Reboot = v;
      }
    }

    /// <summary>
    /// System protection (application policy)
    /// </summary>
    [Browsable(false)]
    [EnumDisplayControl(typeof(eEnabledDisabledCustom), StaticImageList.eImages.DRMProtected, StaticImageList.eImages.DRMUnprotected, StaticImageList.eImages.Empty)]
    [TypeConverter(typeof(EnabledDisabledCustomTypeConverter))]
    public eEnabledDisabledCustom AdvSystem
    {
      get
      {
        // The same three-way summary as AdvPrivilege, taken over Registry, Dll and Files.
        if (Registry == eTrustEnabledDisabled.Disabled && Dll == eTrustEnabledDisabled.Disabled && Files == eTrustEnabledDisabled.Disabled)
        {
          return eEnabledDisabledCustom.Disabled;
        }
        if (Registry == eTrustEnabledDisabled.Enabled && Dll == eTrustEnabledDisabled.Enabled && Files == eTrustEnabledDisabled.Enabled)
        {
          return eEnabledDisabledCustom.Enabled;
        }
        return eEnabledDisabledCustom.Custom;
      }
      set
      {
        eTrustEnabledDisabled v;
        // Enabled or Disabled overwrites Registry, Dll and Files together. Custom is ignored, so
        // individually set flags survive.
        if (value == eEnabledDisabledCustom.Enabled)
        {
          v = eTrustEnabledDisabled.Enabled;
        }
        else if (value == eEnabledDisabledCustom.Disabled)
        {
          v = eTrustEnabledDisabled.Disabled;
        }
        else
        {
          return;
        }
        Registry = v;
        Dll = v;
        Files = v;
      }
    }

    #region Display

    /// <summary>
    /// Display rule in a table view.
    /// </summary>
    /// <param name="list">Table view</param>
    /// <param name="filter">Result filter</param>
    public override void DisplayRule(ListViewEx list, TextBoxSearchArgs filter)
    {
      // With a non-empty filter, the rule is added only if its rulename or Description matches.
      // Otherwise the method returns before any row is built.
      if (!filter.IsNullOrEmpty)
      {
        if (!filter.Matching(rulename) && !filter.Matching(this.Description))
        {
          return;
        }
      }
      ListViewLineEx CurrentRuleLine = new ListViewLineEx(list.Columns.Count, list.Lines, this,
                                                         new Rectangle(0, 0, 0, 20));

      // Create a subitem for each column of the main table view
      CurrentRuleLine.Items.Add(new ListViewItemEx("Rank", eItemInfo.Switchable));
      CurrentRuleLine.Items.Add(new ListViewItemEx("State", eItemInfo.Normal));
      CurrentRuleLine.Items.Add(new ListViewItemEx("ApplicationName", eItemInfo.Normal));
      CurrentRuleLine.Items.Add(new ListViewItemEx("Attachement", eItemInfo.Normal));
      CurrentRuleLine.Items.Add(new ListViewItemEx("AttachementDst", eItemInfo.Normal));
      // A 17-column table gets one cell per flag: 5 leading cells, 9 flag cells here and 3
      // trailing cells make 17. Any other column count uses the grouped layout of 5 plus 5 plus 3,
      // which is 13 cells.
      if (list.Columns.Count == 17)
      {
        CurrentRuleLine.Items.Add(new ListViewItemEx("Dll", eItemInfo.Normal));
        CurrentRuleLine.Items.Add(new ListViewItemEx("Registry", eItemInfo.Normal));
        CurrentRuleLine.Items.Add(new ListViewItemEx("Socket", eItemInfo.Normal));
        CurrentRuleLine.Items.Add(new ListViewItemEx("Privileges", eItemInfo.Normal));
        CurrentRuleLine.Items.Add(new ListViewItemEx("Files", eItemInfo.Normal));
        CurrentRuleLine.Items.Add(new ListViewItemEx("Windows", eItemInfo.Normal));
        CurrentRuleLine.Items.Add(new ListViewItemEx("OverFlow", eItemInfo.Normal));
        CurrentRuleLine.Items.Add(new ListViewItemEx("Reboot", eItemInfo.Normal));
        CurrentRuleLine.Items.Add(new ListViewItemEx("CPU", eItemInfo.Normal));
      }
      else
      {
        // The grouped layout shows AdvPrivilege in place of Privileges, CPU and Reboot, and
        // AdvSystem in place of Registry, Dll and Files, so a mixed set appears as Custom. Dll and
        // Registry have no cell of their own in this layout.
        CurrentRuleLine.Items.Add(new ListViewItemEx("AdvPrivilege", eItemInfo.Normal));
        CurrentRuleLine.Items.Add(new ListViewItemEx("Windows", eItemInfo.Normal));
        CurrentRuleLine.Items.Add(new ListViewItemEx("OverFlow", eItemInfo.Normal));
        CurrentRuleLine.Items.Add(new ListViewItemEx("AdvSystem", eItemInfo.Normal));
        CurrentRuleLine.Items.Add(new ListViewItemEx("Socket", eItemInfo.Normal));
      }
      // These three cells close the row in both layouts.
      CurrentRuleLine.Items.Add(new ListViewItemEx("ExeOnRemovable", eItemInfo.Normal));
      CurrentRuleLine.Items.Add(new ListViewItemEx("Description", eItemInfo.Normal));
      CurrentRuleLine.Items.Add(new ListViewItemEx("GroupName", eItemInfo.Normal));

      // If the rule group is deactivated there is a visual indication
      if (ParentRuleGroup != null)
      {
        // Rules of a disabled group are still listed, only in italics. A rule without a parent
        // group is shown normally.
        if (ParentRuleGroup.State == eState.Disabled)
          CurrentRuleLine.Italic = true;
      }
      CurrentRuleLine = null;
      return;
    }

    #endregion Display
  }
}
