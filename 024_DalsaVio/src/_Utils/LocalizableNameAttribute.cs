/*
 * Attribute giving a display name. Keyword keeps the key passed in, and Name holds its localized
 * text from Messages.GetString, computed once in the constructor.
 */
using System;

using DalsaVio._Localization;

namespace DalsaVio._Utils
{
    public sealed class LocalizableNameAttribute : Attribute
    {
        private string _Keyword;
        private string _Name;

        public LocalizableNameAttribute(string name)
        {
            _Keyword = name;
            _Name = Messages.GetString(name, true);
        }

        public string Keyword
        {
            get
            {
                return _Keyword;
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
        }
    }
}
