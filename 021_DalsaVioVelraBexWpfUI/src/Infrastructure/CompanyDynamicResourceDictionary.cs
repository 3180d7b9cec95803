/*
 * Picks a WPF style dictionary by company name: the constructor passes the localized company name
 * to a write-only setter, which maps it to a XAML file under Style and loads it by setting Source.
 */
using System;
using System.Windows;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.WpfUI.Infrastructure
{
    public class CompanyDynamicResourceDictionary : ResourceDictionary
    {
        public CompanyDynamicResourceDictionary()
        {
            CompanyName = Messages.Instance.Company;
        }

        public string CompanyName
        {
            set
            {
                var filename = "VelraBex.xaml";

                // Matching ignores case, so "Renlaza Software" selects Renlaza.xaml; any other
                // name keeps VelraBex.xaml.
                switch (value.ToLowerInvariant())
                {
                    case "renlaza software":
                        filename = "Renlaza.xaml";
                        break;
                }

                Source = new Uri($"/DalsaVio.VelraBex.WpfUI;component/Style/{filename}",
                    UriKind.RelativeOrAbsolute);
            }
        }
    }
}
