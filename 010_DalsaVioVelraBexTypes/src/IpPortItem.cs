/*
 * Property-grid support for lists of IpPortItem and IpItem. Each type converter shows a list as a
 * localized item count and refuses conversion from other types. Each UI type editor opens a modal
 * dialog that receives the very list being edited. When the dialog is accepted, the editor prunes
 * entries with empty names, later case-insensitive duplicates and the default placeholder address,
 * then returns the same list object; on Cancel it returns null. IpItem is a list item whose Name
 * setter accepts only dotted-quad IPv4 text and which writes itself to a ListViewEx and to XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms.Design;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;

namespace DalsaVio.VelraBex._Types
{
  /// <summary>
  /// Override list of Ip:Port converter type
  /// </summary>
  public class IpPortItemTypeConverter : CustomTypeConverter
  {
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      // Returning false keeps the grid text read-only, so changes go through the UI type editor
      // instead.
      return false;
    }
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      var list = (value as List<IpPortItem>);
      // For example, a three-entry list converted to string shows the localized form of "3 Items";
      // any other value or target type goes to the base converter.
      if (list != null && destinationType == typeof(string))
      {
        return Messages.FormatString("{0} Items", list.Count);
      }

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
      
  /// <summary>
  /// override the Ip:Port ui to add a custom list editor
  /// </summary>
  public sealed class IpPortItemUITypeEditor : UITypeEditor
  {
    /// <summary>
    /// Names kept so far during one pruning pass; recreated before each RemoveAll and cleared after
    /// it.
    /// </summary>
    private List<IpPortItem> tmp;

    private bool EmptyIpPortItem(IpPortItem s)
    {
      if (string.IsNullOrEmpty(s.Name))
        return true;
      if (tmp.Exists(item => item.Name.Equals(s.Name, StringComparison.InvariantCultureIgnoreCase)))
        return true;

      tmp.Add(s);
      // Because the placeholder is recorded before returning, any later copy of it is also
      // removed, this time by the duplicate check.
      return (s.Name.Equals("0.0.0.0:80", StringComparison.InvariantCultureIgnoreCase));
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      var svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

      var list = (value as List<IpPortItem>);
      if (list == null)
        return null;


      // The dialog receives this list object itself rather than a copy.
      using (var dlg = new IpPortListEditor(list))
      {
        if (svc.ShowDialog(dlg) == System.Windows.Forms.DialogResult.Cancel)
          return null;

        // The capacity matches the list, since at most every item gets recorded.
        tmp = new List<IpPortItem>(list.Count);
        list.RemoveAll(EmptyIpPortItem);
        tmp.Clear();
        
        return base.EditValue(context, provider, value);
      }
    }

    /// <summary>
    /// Modal style makes the property grid show a button that opens the dialog in EditValue.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.Modal;
    }
  }
  
  /// <summary>
  /// An Ip Item
  /// </summary>
  [Browsable(false)]
  public sealed class IpItem : ObjListItem
  {
    /// <summary>
    /// Culture-sensitive comparison of names, usable as a Comparison&lt;IpItem&gt; for sorting.
    /// </summary>
    public static int CompareString(IpItem item1, IpItem item2)
    {
      return item1._name.CompareTo(item2._name);
    }

    internal const string default_name = "0.0.0.0";
    /// <summary>
    /// Four dot-separated numbers, each without leading zeros.
    /// </summary>
    private static Regex _ipReg = new Regex(@"^((25[0-5]|2[0-4]\d|1\d\d|[1-9]\d|\d)\.){3}(25[0-4]|2[0-4]\d|1\d\d|[1-9]\d|\d)$",
      RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

    private string _name = default_name;
    [SkyDiffKey]
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        if (_ipReg.IsMatch(value))
        {
          var m = _ipReg.Match(value);
          if (m.Groups[4].Success && int.Parse(m.Groups[4].Value.Substring(1)) > Int16.MaxValue)
            throw new DalsaVioException(Messages.GetString("invalid port") + m.Groups[4].Value);
          _name = value;
        }
        else
          throw new DalsaVioException(Messages.GetString("invalid format") + ": xxx.xxx.xxx.xxx[:xxx]");
      }
    }

    public IpItem()
    {}

    /// <summary>
    /// Copies the stored name directly, skipping the setter's validation.
    /// </summary>
    public IpItem(IpItem from)
    {
      _name = from._name;
    }

    public override void Display(ListViewEx list)
    {
      var line = new ListViewLineEx(1, list.Lines, this);
      line.Items.Add(new ListViewItemEx("Name"));

      line = null; 
    }

    /// <summary>
    /// Writes Name as the "Name" attribute through XmlUtils.
    /// </summary>
    public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
    {
      XmlUtils.WriteAttribute(this, "Name", Name, w);
    }
  }

  public class IpItemTypeConverter : CustomTypeConverter
  {
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return false;
    }
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      var list = (value as List<IpItem>);
      if (list != null && destinationType == typeof(string))
      {
        return Messages.FormatString("{0} Items", list.Count);
      }

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }

  public sealed class IpItemUITypeEditor : UITypeEditor
  {
    private List<IpItem> tmp;

    private bool EmptyIpItem(IpItem s)
    {
      if (string.IsNullOrEmpty(s.Name))
        return true;
      if (tmp.Exists(item => item.Name.Equals(s.Name, StringComparison.InvariantCultureIgnoreCase)))
        return true;

      tmp.Add(s);
      return (s.Name.Equals("0.0.0.0", StringComparison.InvariantCultureIgnoreCase));
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      var svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

      var list = (value as List<IpItem>);
      if (list == null)
        return null;


      using (var dlg = new IpListEditor(list))
      {
        if (svc.ShowDialog(dlg) == System.Windows.Forms.DialogResult.Cancel)
          return null;

        tmp = new List<IpItem>(list.Count);
        list.RemoveAll(EmptyIpItem);
        tmp.Clear();

        return base.EditValue(context, provider, value);
      }
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.Modal;
    }
  }
}
