using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;

namespace Lanberia.Localization
{
    /// <summary>
    /// Resource manager that finds localized resource files embedded in this assembly by their
    /// names and picks the best match for a culture.
    /// </summary>
    public class LocalizationResourceManager : ResourceManager, IDisposable
    {
        /// <summary>
        /// The regular expression used to extract matching localized resources.
        /// </summary>
        private static Regex _localizationResourcePathRegex;

       
        /// <summary>
        /// A dictionary of localized resources.
        /// </summary>
        private Dictionary<CultureInfo, string> _localizations;

        /// <inheritdoc />
        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            // Lookup always goes through the singleton, whichever instance is called.
            var resource = Instance.GetResourceOrDefault(culture);

            if (resource == null)
            {
                throw new MissingManifestResourceException();
            }

            // ResourceSet reads the whole stream in its constructor, so the stream can be disposed
            // before the set is used.
            using (var stream = typeof(LocalizationResourceManager).Assembly.GetManifestResourceStream(resource))
            {
                return new ResourceSet(stream);
            }
        }

        /// <summary>
        /// Determines if the specified culture is available as a resource.
        /// </summary>
        /// <param name="value">The culture to check for.</param>
        /// <returns>Whether or not the specified culture is available.</returns>
        public bool DoesCultureExist(CultureInfo value)
        {
            if (_localizations.ContainsKey(value))
            {
                return true;
            }

            // Counts a culture as available when only its language matches, so fr-CA is accepted
            // when fr-FR is embedded.
            return _localizations.Keys.Any(cult => cult.TwoLetterISOLanguageName == value.TwoLetterISOLanguageName);
        }

        /// <summary>
        /// Gets the resource, or will return the best possible fallback.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string GetResourceOrDefault(CultureInfo value)
        {
            // Lookup order: exact culture, then any culture with the same language, then en-US,
            // otherwise null.
            if (_localizations.ContainsKey(value))
            {
                return _localizations[value];
            }

            // Default to the localization for their language that does not specify a region.
            var exact = _localizations.Keys.FirstOrDefault(cult => cult.TwoLetterISOLanguageName == value.TwoLetterISOLanguageName);
            if (exact != null)
            {
                return _localizations[exact];
            }

            return _localizations.ContainsKey(DefaultCulture)
                ? _localizations[DefaultCulture]
                : null;
        }

        /// <summary>
        /// Attempts to get a localization instance from a full resource name.
        /// </summary>
        /// <param name="resource">The resource name to convert to a localization instance.</param>
        /// <param name="value">When this method exits this value will either be null, if conversion failed, or a localization instance, if it succeeded.</param>
        /// <returns>Whether or not the resource was able to be converted to a localization instance.</returns>
        private static bool TryGetLocalization(string resource, out KeyValuePair<CultureInfo, string> value)
        {
            value = new KeyValuePair<CultureInfo, string>();

            // Names must look like Namespace.Folder.xx[-yy].ext; since the constructor also
            // requires a ".resources" suffix, the extension group holds ".resources".
            var match = _localizationResourcePathRegex.Match(resource);

            if (!match.Success)
            {
                return false;
            }

            var localizationName = match.Groups["Culture"].Value;

            try
            {
                value = new KeyValuePair<CultureInfo, string>(
                    key: new CultureInfo(localizationName),
                    value: resource
                );
            }
            catch (CultureNotFoundException)
            {
                return false;
            }

            return true;
        }

        #region Singleton

        /// <summary>
        /// Lazily created singleton; creation is not guarded by a lock.
        /// </summary>
        private static LocalizationResourceManager _instance = null;

        public static LocalizationResourceManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LocalizationResourceManager();
                }

                return _instance;
            }
        }
        
        public CultureInfo DefaultCulture { get; } = new CultureInfo("en-US");

        private bool _disposed = false;

        private LocalizationResourceManager()
        {
            _localizations = new Dictionary<CultureInfo, string>();

            _localizationResourcePathRegex = new Regex(@"^((?<Namespace>[a-zA-Z0-9_]+)[\.](?<Folder>[a-zA-Z0-9_]+)[\.](?<Culture>[a-zA-Z0-9]{2}(\-[a-zA-Z0-9]{2})?)(?<Extension>\.[a-zA-Z0-9]+))$");

            // Iterate every resource in the assembly, determining what languages are available.
            foreach (var name in typeof(LocalizationResourceManager).Assembly.GetManifestResourceNames())
            {
                KeyValuePair<CultureInfo, string> localization;

                if (name.EndsWith(".resources", StringComparison.OrdinalIgnoreCase) && TryGetLocalization(name, out localization))
                {
                    // Dictionary.Add throws if two resource names map to the same culture.
                    _localizations.Add(localization.Key, localization.Value);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the culture map and frees cached resource sets; later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                _localizations.Clear();
                ReleaseAllResources();
            }

            _disposed = true;
        }
        #endregion
    }
}
