/*
 * Extends Log with destination, source and option details of a system event. Assigning Source
 * splits it into path, issuer, MD5 and SHA1 parts. GetValue maps each ESystemInfo member to a
 * property as text, and GetDisplayValue differs only for LogMode. ReplaceLogWildcard fills %…%
 * tokens in a description from the parsed parts.
 */
namespace DalsaVio.VelraBex.Types.Monitoring.Logs
{
  using System;
  using System.Globalization;
  using System.Text.RegularExpressions;

  using DalsaVio;
  using DalsaVio._Localization;
  using DalsaVio._Resources;
  using DalsaVio._Utils;
  using DalsaVio.VelraBex.Plugins;

  public class SystemLog : Log
  {
    // ======================================== public - Constructors

    public SystemLog()
    {
    }

    // ======================================== public - Properties
    public string Destination { get; set; } = string.Empty;
    private string _Source = string.Empty;
    /// <summary>
    /// Each assignment reparses and overwrites SourcePath, SourceIssuer, SourceMD5 and SourceSHA1,
    /// so values set directly on those properties last only until the next Source assignment.
    /// </summary>
    public string Source
    {
      get => _Source;

      set
      {
        _Source = value;
        ParseSource();
      }
    }
    public string SourcePath { get; set; } = string.Empty;
    public string SourceIssuer { get; set; } = string.Empty;
    public string SourceMD5 { get; set; } = string.Empty;
    public string SourceSHA1 { get; set; } = string.Empty;
    public string Option { get; set; } = string.Empty;

    // ======================================== public - Methods
    public override string GetDisplayValue(Enum value)
    {
      // A value that is not a defined ESystemInfo member yields an empty string.
      if (!Enum.IsDefined(typeof(ESystemInfo), value))
        return string.Empty;

      ESystemInfo e = (ESystemInfo) value;

      if (e == ESystemInfo.LogMode)
        return Log.GetAgentModeDisplayValue(LogMode);

      return GetValue(value);
    }

    /// <summary>
    /// An undefined value yields an empty string, while a defined member with no case below falls
    /// through to null.
    /// </summary>
    public override string GetValue(Enum value)
    {
      if (!Enum.IsDefined(typeof(ESystemInfo), value))
        return string.Empty;

      ESystemInfo e = (ESystemInfo) value;

      switch (e)
      {
        case ESystemInfo.Action: return Action;
        case ESystemInfo.AD: return AD;
        case ESystemInfo.Destination: return Destination;
        case ESystemInfo.HostName: return HostName;
        case ESystemInfo.IP: return IP;
        case ESystemInfo.HostId: return HostId;
        case ESystemInfo.LogMode: return LogMode.ToString();
        case ESystemInfo.Option: return Option;
        case ESystemInfo.Rid: return Rid.ToString(CultureInfo.InvariantCulture);
        case ESystemInfo.SourcePath: return SourcePath;
        case ESystemInfo.SourceMd5: return SourceMD5;
        case ESystemInfo.SourceSHA1: return SourceSHA1;
        case ESystemInfo.SourceIssuer: return SourceIssuer;
        case ESystemInfo.Status: return Status;
        case ESystemInfo.UserName: return UserName;
      }

      return null;
    }

    // ======================================== private - Methods
    static readonly Regex IdentifierLogRegex = new Regex(@"(.*)<(.*)><(.*)><(.*)>");

    private void ParseSource()
    {
      // Null, empty or whitespace-only sources clear all four parts.
      if (string.IsNullOrWhiteSpace(_Source))
      {
        SourcePath = string.Empty;
        SourceIssuer = string.Empty;
        SourceMD5 = string.Empty;
        SourceSHA1 = string.Empty;
      }
      else
      {
        // String has the format <path><certificate info><MD5 hash><SHA1 hash>
        Match match = IdentifierLogRegex.Match(_Source);
        if (match.Success)
        {
          SourcePath = match.Groups[1].Value;
          SourceIssuer = match.Groups[2].Value;
          SourceMD5 = match.Groups[3].Value;
          SourceSHA1 = match.Groups[4].Value;
        }
        else
        {
          // Text without the four bracketed segments is kept whole as the path, and the other
          // parts are cleared.
          SourcePath = _Source;
          SourceIssuer = string.Empty;
          SourceMD5 = string.Empty;
          SourceSHA1 = string.Empty;
        }
      }
    }

    /// <summary>
    /// Null or empty input returns an empty string. Replacements are chained in order, so a
    /// substituted value that contains a later token, such as a path holding %DEST%, is replaced in
    /// turn.
    /// </summary>
    public override string ReplaceLogWildcard(string description)
    {
      if (string.IsNullOrEmpty(description))
        return string.Empty;

      return description.Replace("%SOURCE%", SourcePath)
                        .Replace("%CERT%", SourceIssuer)
                        .Replace("%MD5%", SourceMD5)
                        .Replace("%SHA1%", SourceSHA1)
                        .Replace("%DEST%", Destination)
                        .Replace("%OPTION%", Option);
    }
  }
}
