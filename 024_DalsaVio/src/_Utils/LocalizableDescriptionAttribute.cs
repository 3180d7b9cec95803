/*
 * Description attribute whose Description returns text localized once through Messages.GetString
 * at construction. Keyword keeps the untranslated key it was given.
 */
using System.ComponentModel;

using DalsaVio._Localization;

namespace DalsaVio._Utils
{
    public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        private string _Name;
        private string _Keyword;

        public LocalizableDescriptionAttribute(string description)
        {
            _Keyword = description;
            _Name = Messages.GetString(description, true);
        }

        public string Keyword
        {
            get
            {
                return _Keyword;
            }
        }

        /// <summary>
        /// Returns the stored localized text rather than the base value.
        /// </summary>
        public override string Description
        {
            get
            {
                return _Name;
            }
        }
    }
}
