/*
 * Picks a UI culture from two registry locations, then the thread's UI culture, then English. Both
 * registry paths are built from company and product names read under a class registration key,
 * with built-in defaults when those are absent. Each registry step returns null on a missing or
 * unusable value so that the next source is tried.
 */
using System;
using System.Globalization;
using System.Threading;
using Lanberia.Common;
using Microsoft.Win32;

namespace Lanberia.TraceManager
{
  internal static class CultureLoader
  {
    internal const string ClsRegistryKey = @"HKEY_CLASSES_ROOT\CLSID\{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}";
    internal const string CompanyNameKeyValue = "Company";
    internal const string DefaultCompanyName = "Velrabex";
    internal const string ProductNameKeyValue = "Product";
    internal const string DefaultProductName = "Velrabex Endpoint Security";
    internal const string MonitorComponentName = "Monitor";
    internal const string SsmonRegistryKeyEntry = @"HKEY_LOCAL_MACHINE\SOFTWARE\";
    internal const string SsmonRegistryValue = "Lang";
    internal const string ServerRegistryValue = "Installer language";

    public static CultureInfo GetCulture()
    {
      // Each step yields null to hand over to the next one. A registry error is logged and also
      // counts as null.
      return GetSsmonCulture() ?? GetServerCulture() ?? GetOsCulture() ?? new CultureInfo("en");
    }
    public static CultureInfo GetOsCulture()
    {
      return Thread.CurrentThread.CurrentUICulture;
    }
    public static CultureInfo GetSsmonCulture()
    {
      try
      {
        var culture = Registry.GetValue(GetSsmRegistryKeyLocation(), SsmonRegistryValue, null) as string;
        // A culture name that .NET does not recognize throws, which the catch logs before
        // returning null.
        return !String.IsNullOrEmpty(culture) ? new CultureInfo(culture) : null;
      }
      catch (Exception e)
      {
        Log.Instance.Add("Failed to get ssmonRegistryKeyLocation", e);
        return null;
      }
    }

    public static CultureInfo GetServerCulture()
    {
      try
      {
        var culture = Registry.GetValue(GetServerRegistryKeyLocation(), ServerRegistryValue, null) as string; int cultureId;
        // The value must parse as an integer culture identifier, e.g. "1033" becomes
        // CultureInfo(1033). A non-numeric string returns null without logging, while an unknown
        // identifier throws and is logged.
        return !String.IsNullOrEmpty(culture) && int.TryParse(culture, out cultureId) ? new CultureInfo(cultureId) : null;
      }
      catch (Exception e)
      {
        Log.Instance.Add("Failed to get serverRegistryKeyLocation", e);
        return null;
      }
    }

    private static string GetSsmRegistryKeyLocation()
    {
      // Registry.GetValue returns null when the key is absent, so a missing class key falls back
      // to the default names.
      var companyName = Registry.GetValue(ClsRegistryKey, CompanyNameKeyValue, null) as string ?? DefaultCompanyName;
      var productName = Registry.GetValue(ClsRegistryKey, ProductNameKeyValue, null) as string ?? DefaultProductName;
      return String.Format("{0}\\{1}\\{2} {3}", SsmonRegistryKeyEntry, companyName, productName, MonitorComponentName);
    }

    private static string GetServerRegistryKeyLocation()
    {
      var companyName = Registry.GetValue(ClsRegistryKey, CompanyNameKeyValue, null) as string ?? DefaultCompanyName;
      return String.Format("{0}{1}", SsmonRegistryKeyEntry, companyName);
    }
  }
}
