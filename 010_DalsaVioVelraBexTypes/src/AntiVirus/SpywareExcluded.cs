using System;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types.AntiVirus
{
  /// <summary>
  /// Base for entries left out of antivirus scans. Names are stored in upper case, so entries
  /// compare the same regardless of case.
  /// </summary>
  public abstract class AvItemExclude : ObjListItem
  {
    public static int CompareString(AvItemExclude item1, AvItemExclude item2)
    {
      // Ordinal order of the stored upper-case names is used for sorting.
      return item1._name.CompareTo(item2._name);
    }

    // name (path or volume)
    protected string _name = "...";

    /// <summary>
    /// Name of the path excluded or volume
    /// </summary>
    public virtual string Name
    {
      get
      {
        return _name;
      }
      set
      {
        // Upper case is applied with the invariant culture so the stored form does not depend on
        // the machine's locale.
        _name = value.ToUpperInvariant();
      }
    }

    protected AvItemExclude()
    {}

    /// <summary>
    /// Copy constructor; only the name is carried over.
    /// </summary>
    protected AvItemExclude(AvItemExclude from)
    {
      _name = from._name;
    }

    /// <summary>
    /// display as line in listview
    /// </summary>
    /// <param name="list"></param>
    public override void Display(ListViewEx list)
    {
      var line = new ListViewLineEx(1, list.Lines, this);
      line.Items.Add(new ListViewItemEx("Name"));
      line = null;
    }

    public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
    {
      XmlUtils.WriteAttribute(this, "Name", Name, w);
    }
  }

  /// <summary>
  /// Class Folder
  /// </summary>
  public class AvFolder : AvItemExclude
  {
    /// <summary>
    /// Name of the path excluded, replace if exist 
    /// </summary>
    [SkyDiffKey]
    public override string Name
    {
      get
      {
        return _name;
      }
      set
      {
        // The check is run on the upper-cased value, but the original value is quoted in the
        // error.
        var val = value.ToUpperInvariant();
        // check valid path
        if (val.IndexOfAny("/*?\"<>".ToCharArray()) < 0)
        {
          _name = val;
        }
        else
        {
          throw new FormatException(string.Format(Messages.GetString("Invalid syntax : {0}"), value));
        }
      }
    }

    public AvFolder()
    {}

    public AvFolder(AvFolder from) : base(from)
    {}

    public override string ToString()
    {
      return _name;
    }
  }

  /// <summary>
  /// Class Volume
  /// </summary>
  public class AvVolume : AvItemExclude
  {
    /// <summary>
    /// Name of the volume excluded, a single letter, overwrite if exist 
    /// </summary>
    [SkyDiffKey]
    public override string Name
    {
      get
      {
        return _name;
      }
      set
      {
        var val = value.ToUpperInvariant();
        // check valid volume letter
        if ((val.Length == 1) && Char.IsLetter(val[0]))
        {
          _name = val;
        }
        else
        {
          throw new FormatException(string.Format(Messages.GetString("Invalid syntax : {0}"), value));
        }
      }
    }

    public AvVolume()
    {
      // C is the starting volume; it is assigned directly and does not go through the letter
      // check.
      _name = ("C");
    }

    public AvVolume(AvVolume from) : base(from)
    {}

    public override string ToString()
    {
      return _name;
    }
  }

  /// <summary>
  /// Class BootSector
  /// </summary>
  public class AvBootSector : AvVolume
  {
    public AvBootSector()
    {
      _name = ("C");
    }

    public override string ToString()
    {
      return _name;
    }
  }
}
