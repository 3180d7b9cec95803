using System;
using DalsaVio.VelraBex._Types.AntiVirus;

namespace DalsaVio._Utils {

  /// <summary>An antivirus licence.</summary>
  [Serializable()]
  public struct sSkyAvrLic {
    /// <summary>The licence as base64.</summary>
    public string licB64;
    /// <summary>The licence data.</summary>
    public AvrIniConfig._WINKEY_LICDATA licData;

    /// <summary>Gets the expiration date as a short date, or an empty string if it is not valid.</summary>
    public string expDate {
      get {
        string date;
        try {
          // An out-of-range year, month or day makes the DateTime constructor throw, and the catch
          // turns that into an empty string. The format follows the current culture.
          date = new DateTime(licData.expirationDate.ryear, licData.expirationDate.rmon, licData.expirationDate.rday).ToShortDateString();
        }
        catch {
          date = string.Empty;
        }
        return date;
      }
    }
  }

}
