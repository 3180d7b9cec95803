/*
 * Copies the Product setting from the application configuration into a value on a fixed CLSID key
 * under HKEY_CLASSES_ROOT. TryToSetProductVersion reads the setting and, when it is present, hands
 * it to WriteRegistryProduct. That method writes the value unless the key already has a Management
 * Console, Server or Agent subkey, and under WinPE it writes regardless. A malformed config file
 * or missing registry rights end the attempt without an error.
 */
using System;
using System.Configuration;
using Microsoft.Win32;

namespace NepRecovery
{
    static class Config
    {
        private const string c_configProduct = "Product";
        private const string REGISTRYKEY = "{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}";

        public static void TryToSetProductVersion()
        {
            try
            {
                // A missing setting yields null, and then nothing is written.
                string product = ConfigurationManager.AppSettings[c_configProduct];
                if (product != null)
                {
                    WriteRegistryProduct(product);
                }
            }
            catch (ConfigurationErrorsException)
            {
                // If the config file is invalid always use the default product
            }
        }

        private static void WriteRegistryProduct(string product)
        {
            try
            {
                using (var hkeyMachine = Registry.ClassesRoot)
                {
                    // The key is opened writable; if it does not exist, nothing is written and no
                    // key is created.
                    using (var keyCLSID = hkeyMachine.OpenSubKey(@"CLSID\" + REGISTRYKEY, true))
                    {
                        if (keyCLSID != null)
                        {
                            bool is_any_product_already_registered = false;
                            foreach (var subkey in keyCLSID.GetSubKeyNames())
                            {
                                // Ordinal comparison is case-sensitive, so a subkey named "server"
                                // would not count as registered.
                                if (0 == string.Compare(subkey, "Management Console", StringComparison.Ordinal) ||
                                    0 == string.Compare(subkey, "Server", StringComparison.Ordinal) ||
                                    0 == string.Compare(subkey, "Agent", StringComparison.Ordinal))
                                {
                                    is_any_product_already_registered = true;
                                    break;
                                }
                            }
                            //  If product already registered, the registry value is persisted
                            if (WinPEDetector.IsRunningOnWinPE() || !is_any_product_already_registered)
                            {
                                // The value name is the config key name, so the registry value is
                                // also called Product.
                                keyCLSID.SetValue(c_configProduct, product);
                            }
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Don't block execution if product version cannot be set
                // in maintenance
            }
        }
    }
}
