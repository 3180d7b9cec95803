/*
 * Models one access-point filter rule on top of Rule: an action, an SSID, a MAC host list and a
 * log id. That data moves three ways. FromXml and ToXmlCallBack store it as attributes plus Lid
 * and MacAdress output, DisplayRule shows it as a list row, and ToConfXml expands it into
 * ap_filter elements. Group links resolve by name through the owning policy's ApGroups, so they
 * need the rule to sit in a collection whose ParentPolicy is set.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing.Design;

using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex;
using System.Drawing;

namespace DalsaVio.VelraBex._Types
{
  public sealed class ApRule : Rule
  {
    string _SSID = string.Empty;
    eApAction _Action;
    HostCollection _MacAdress = new HostCollection();

    protected override RuleGroupCollection ParentpolicyGroupCollection
    {
      // Used by Rule.GroupName, which checks _ParentCollection and ParentPolicy for null before
      // reading this property.
      get { return _ParentCollection.ParentPolicy.ApGroups; }
    }

    #region Xml

    [RankAttribute(2),
    LocalizableNameAttribute("__g_column_action__"),
    LocalizableEnumTypeConverter(new string[] { "Accept", "Block" }, typeof(eApAction), typeof(GenericEnumTypeConverter)),
    EnumDisplayControlAttribute(new object[] { StaticImageList.eImages.RULE_OUT, StaticImageList.eImages.rule_drop }, typeof(eApAction), typeof(EnumDisplayControl), true, false, true, false)]
    public eApAction Action
    {
      get { return _Action; }
      set { _Action = value; }
    }

    [LocalizableNameAttribute("__g_column_ssid__"), RankAttribute(3)]
    public string SSID
    {
      get { return _SSID; }
      set { _SSID = value; }
    }

    [LocalizableNameAttribute("__g_column_macaddress__"), RankAttribute(4)
    , TypeConverter(typeof(MACSRCHostCollectionTypeConverter))
    , Editor(typeof(HostCollectionTypeEditorMAC), typeof(UITypeEditor))]
    public HostCollection MacAdress
    {
      get { return _MacAdress; }
      set { _MacAdress = value; }

    }

    [LocalizableNameAttribute("__g_column_log__"), RankAttribute(5)
    , Editor(typeof(RuleLIDTypeEditor), typeof(UITypeEditor))
    , TypeConverter(typeof(RuleLIDTypeConverter))]
    public RuleLID Lid
    {
      get { return _Lid; }
      set { _Lid = value; }
    }
    #endregion

    public override void DisplayRule(ListViewEx list, TextBoxSearchArgs filter)
    {
      // Cells are keyed by property name, and Rank is the only ReadWrite one; rules of a disabled
      // group are shown in italics.
      ListViewLineEx item = new ListViewLineEx(7, list.Lines, this, new Rectangle(0, 0, 0, 20));

      item.Items.Add(new ListViewItemEx("Rank", eItemInfo.ReadWrite));
      item.Items.Add(new ListViewItemEx("State", eItemInfo.ReadOnly));
      item.Items.Add(new ListViewItemEx("Action", eItemInfo.ReadOnly));
      item.Items.Add(new ListViewItemEx("SSID", eItemInfo.ReadOnly));
      item.Items.Add(new ListViewItemEx("MacAdress", eItemInfo.ReadOnly));
      item.Items.Add(new ListViewItemEx("Lid", eItemInfo.ReadOnly));
      item.Items.Add(new ListViewItemEx("Description", eItemInfo.ReadOnly));
      item.Items.Add(new ListViewItemEx("GroupName", eItemInfo.ReadOnly));
      if (ParentRuleGroup != null && ParentRuleGroup.State == eState.Disabled)
        item.Italic = true;
      item = null;
    }

    #region Xml

    #region Xml

    public ApRule()
    {
    }

    public ApRule(ApRule from)
      : base(from)
    {
      State = from.State;
      Rank = from.Rank;
      _Action = from.Action;
      _SSID = from.SSID;
      // The copy gets its own HostCollection built from the source's instead of sharing the same
      // collection object; State, Rank and the LID value are already copied by Rule(Rule).
      _MacAdress = new HostCollection(from._MacAdress);
    }

    public ApRule(string applicationName, RuleGroup parent, string description)
    : base(parent, description)
    {
      // A new rule starts with one host of type All, which ToConfXml turns into a single ap_filter
      // with no macaddr attributes.
      Host host = new Host("0.0.0.0/0");
      host.Type = eHostType.All;
      MacAdress.Add(host);
    }

    #endregion

    public override void FromXml(XmlNode n, XmlGenerableEvent ev)
    {
      XmlUtils.FillObjectFromXml(this, n);
      XmlUtils.CallFromXmlFor(Lid, n);
      XmlUtils.CallFromXmlFor(MacAdress, n);
    }

    public override void ToXmlCallBack(object sender, XmlTextWriter w)
    {
      // Attributes come before the Lid and MacAdress output because XmlTextWriter accepts
      // attributes only ahead of an element's content. GroupName writes the parent group's current
      // name, not _GroupName.
      XmlUtils.WriteAttribute(this, "State", State, w);
      XmlUtils.WriteAttribute(this, "Rank", Rank, w);
      XmlUtils.WriteAttribute(this, "Rid", Rid, w);
      XmlUtils.WriteAttribute(this, "Action", Action, w);
      XmlUtils.WriteAttribute(this, "SSID", SSID, w);
      XmlUtils.WriteAttribute(this, "Description", Description, w);
      XmlUtils.WriteAttribute(this, "GroupName", GroupName, w);
      Lid.ToXml(w);
      MacAdress.ToXml(w);
    }
    #endregion

    #region Conf Xml

    private void writeApRule(XmlTextWriter writer, Host h)
    {
      writer.WriteStartElement("ap_filter");
      writer.WriteAttributeString("action", Action.ToString().ToLower());
      // Hosts of type All write no MAC attribute. A range string A-B gives macaddr1=A and
      // macaddr2=B, and a single address gives only macaddr1.
      if (h != null && h.Type != eHostType.All)
      {
        string[] souce = h.strHost.Split(new char[] { '-' });
        if (souce.Length > 0)
          writer.WriteAttributeString("macaddr1", souce[0]);
        if (souce.Length > 1)
          writer.WriteAttributeString("macaddr2", souce[1]);
      }
      // A blank or whitespace-only SSID omits wildcard_ssid; otherwise the SSID is written
      // untrimmed.
      if (!String.IsNullOrEmpty(SSID.Trim()))
        writer.WriteAttributeString("wildcard_ssid", SSID);
      writer.WriteAttributeString("rid", Rid.ToString());
      writer.WriteAttributeString("lid", Lid.Lid.ToString());
      writer.WriteEndElement();
    }

    public override void ToConfXml(XmlTextWriter writer)
    {
      // Three hosts give three ap_filter elements sharing the same action, SSID, rid and lid. A
      // null or empty list still gives one element with no MAC attributes.
      if (MacAdress != null && MacAdress.Count != 0)
      {
        foreach (Host host in MacAdress)
        {
          writeApRule(writer, host);
        }
      }
      else
      {
        writeApRule(writer, null);
      }
    }
    #endregion
  }
}
