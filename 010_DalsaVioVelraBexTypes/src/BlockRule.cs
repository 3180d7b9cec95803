/*
 * Carries the filename, rule id and log id of one blocked file as read-only values set once by the
 * constructor.
 */
using System.Xml;

using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex;

namespace DalsaVio.VelraBex._Types
{
  public class BlockRule
  {
    string _Filename = string.Empty;
    ushort _Lid = 0;
    uint _Rid = 0;

    /// <summary>
    /// Never reassigned, so FileRight is ExecuteDenied for every instance.
    /// </summary>
    eFileRights _Fileright = eFileRights.ExecuteDenied;

    #region Xml

    public BlockRule(string filename, uint rid, ushort lid)
    {
      _Filename = filename;
      _Rid = rid;
      _Lid = lid;
    }


    #endregion

    #region Properties

    public string Filename
    {
      get { return _Filename; }
    }

    public ushort Lid
    {
      get { return _Lid; }
    }

    public uint Rid
    {
      get { return _Rid; }
    }

    public eFileRights FileRight
    {
      get { return _Fileright; }
    }
    #endregion
  }
}
