/*
 * Looks up localized strings by id through the shared LocalizationResourceManager, in the culture
 * that CultureLoader gives when this class is first used. Get tries that culture, then English,
 * and if both find nothing it returns the id itself. A missing resource set makes one attempt
 * yield null instead of throwing.
 */
using System.Globalization;
using System.Resources;
using Lanberia.TraceManager;

namespace Lanberia.Localization
{
    public static class Message
    {
        /// <summary>
        /// Static fields are set once and in order, so the culture is read a single time and later
        /// changes in CultureLoader are not seen here.
        /// </summary>
        private static ResourceManager resourceMan = LocalizationResourceManager.Instance;
        private static CultureInfo resCulture = CultureLoader.GetCulture();
        private static readonly CultureInfo fallbackCulture = new CultureInfo("en");

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan; }
        }

        private static string TryGetString(string id, CultureInfo culture)
        {
            try
            {
                return ResourceManager.GetString(id, culture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        public static string Get(string id)
        {
            var text = TryGetString(id, resCulture);

            if (text == null)
            {
                text = !ReferenceEquals(fallbackCulture, resCulture) ? TryGetString(id, fallbackCulture) : null;

                if (text == null)
                {
                    text = id;
                }
            }

            return text;
        }
    }
}
