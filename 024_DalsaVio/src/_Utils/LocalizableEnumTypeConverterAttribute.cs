/*
 * Attribute carrying a list of localizable names, an enum type and a converter type. Every
 * constructor ends in the three-argument one, which replaces a null converter with
 * GenericEnumTypeConverter, while the enum type may stay null. The shorter forms differ only in
 * argument order and in taking the names as object[] or params.
 */
using System;


namespace DalsaVio._Utils
{
    public sealed class LocalizableEnumTypeConverterAttribute : Attribute
    {

        /// <summary>
        /// Stored by reference as given. GenericEnumTypeConverter's constructor pairs such names
        /// with Enum.GetNames by position, first name to first member.
        /// </summary>
        private String [] _LocalizableNames;

        /// <summary>
        /// EnumType de l'enumeration, pour les description de type
        /// </summary>
        private System.Type _EnumType;

        /// <summary>
        /// ConverterType
        /// </summary>
        private System.Type _ConverterType;

        /// <summary>
        /// Recuperer les noms Localisation
        /// </summary>
        public String[] LocalizableNames
        {
            get { return _LocalizableNames; }
        }

        public Type EnumType
        {
            get { return _EnumType; }
        }

        public Type ConverterType
        {
            get { return _ConverterType; }
        }

        public LocalizableEnumTypeConverterAttribute(String [] LocalizableNames, System.Type enumType, System.Type converterType)
        {
            _LocalizableNames = LocalizableNames;
            _EnumType = enumType;
            // For example, passing null or omitting the converter yields
            // typeof(GenericEnumTypeConverter).
            _ConverterType = converterType ?? typeof(GenericEnumTypeConverter);
        }

        // The shorter forms: the converter defaults to GenericEnumTypeConverter, the enum type to the
        // property's (PropertyHandlerInfo).
        public LocalizableEnumTypeConverterAttribute(String[] LocalizableNames, System.Type enumType)
            : this(LocalizableNames, enumType, null)
        {
        }

        /// <summary>
        /// Each element is cast to String, so a non-string element throws InvalidCastException, and
        /// a null array makes Array.ConvertAll throw ArgumentNullException.
        /// </summary>
        public LocalizableEnumTypeConverterAttribute(object[] LocalizableNames, System.Type enumType, System.Type converterType = null)
            : this(Array.ConvertAll(LocalizableNames, n => (String)n), enumType, converterType)
        {
        }

        public LocalizableEnumTypeConverterAttribute(params String[] LocalizableNames)
            : this(LocalizableNames, null, null)
        {
        }

        public LocalizableEnumTypeConverterAttribute(System.Type enumType, params String[] LocalizableNames)
            : this(LocalizableNames, enumType, null)
        {
        }

        public LocalizableEnumTypeConverterAttribute(System.Type converterType, System.Type enumType, params String[] LocalizableNames)
            : this(LocalizableNames, enumType, converterType)
        {
        }

    }
}
