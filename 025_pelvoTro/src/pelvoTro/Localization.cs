using DalsaVio._Localization;

namespace pelvoTro
{
    /// <summary>
    /// The wizard's strings, from the product's string tables.
    /// </summary>
    public sealed class Localization
    {
        public static readonly Localization Instance = new Localization();

        private Localization()
        {
        }

        public string GetString(string key)
        {
            return Messages.GetString(key, true);
        }
    }
}
