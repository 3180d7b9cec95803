/*
 * Keeps an ordered list of ApplicationFilename entries, with a single-element-type rule, duplicate
 * detection by name or filename, and deep copying.
 */
using System;
using System.ComponentModel;

using DalsaVio._Localization;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types
{
  public sealed class ApplicationFilenameCollection : DalsaVio._Utils.XmlGenerableCollection
  {
    #region functions
    public void Add(ApplicationFilename Conf)
    {
      // The first element fixes the element type, and a later item of another runtime type throws
      // a DalsaVioException with a localized message. An empty list accepts any item, and a null
      // item reaching this check on a non-empty list throws NullReferenceException.
      if (List.Count != 0 && List[0].GetType() != (Conf as object).GetType())
      {
        throw new DalsaVioException(Messages.GetString("Different types of elements cannot be registered in a list"));
      }
      List.Add(Conf);
    }
    public void Remove(ApplicationFilename Conf)
    {
      List.Remove(Conf);
    }

    /// <summary>
    /// Reports a match if either the display name or the filename matches, ignoring case. An
    /// empty display name means the entry has none, so it is matched by its filename only.
    /// </summary>
    public bool Exists(ApplicationFilename Conf)
    {
      foreach (ApplicationFilename filename in List)
      {
        // For an entry (Editor, c:\ed.exe), a candidate (EDITOR, c:\other.exe) matches by name,
        // and a candidate with no name and C:\ED.EXE matches by filename.
        if (filename.Equals(Conf) || (Conf.ApplicationName.Length != 0 && filename.ApplicationName.ToLower() == Conf.ApplicationName.ToLower()) || filename.ApplicationRealFilename.ToLower() == Conf.ApplicationRealFilename.ToLower() )
          return true;
      }
      return false;
    }
    #endregion

    #region Properties
    public ApplicationFilename this[int Index]
    {
      get
      {
        return List[Index] as ApplicationFilename;
      }
      set
      {
        List[Index] = value;
      }
    }
    #endregion

    #region Constructors
    public ApplicationFilenameCollection()
    {
    }

    public ApplicationFilenameCollection(ApplicationRule parent)
    {
    }

    public ApplicationFilenameCollection(ApplicationFilenameCollection from)
    {
      foreach (ApplicationFilename filename in from.List)
      {
        // Each entry is copied, so the new collection shares no ApplicationFilename objects with
        // the source.
        this.List.Add(new ApplicationFilename(filename));
      }
    }
    #endregion

    #region Xml

    [Browsable(false)]
    public override Type Type
    {
      get
      {
        return typeof(ApplicationFilename);
      }
    }
    #endregion
  }
}
