using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using DalsaVio._Types;
using DalsaVio._Localization;

namespace DalsaVio._Utils
{
    /// <summary>
    /// Enum converter that maps each member name to a localization keyword, matched by position.
    /// </summary>
    public sealed class GenericEnumTypeConverter: CustomTypeConverter
    {
        private System.Type _EnumType;
        
        private System.Collections.Hashtable _Table = new System.Collections.Hashtable();

        public GenericEnumTypeConverter(String[] LocalizableNames, System.Type enumType)
        {
            
            _EnumType = enumType;
            // Enum.GetNames returns the names sorted by underlying value, so LocalizableNames must
            // follow that order.
            String[] Strings = Enum.GetNames(enumType);

            int i = 0;
            // A list longer than the enum overruns Strings, and a duplicate name makes
            // Hashtable.Add throw.
            foreach (String s in LocalizableNames)
            {
                _Table.Add(Strings[i], s);
                i = i + 1;
            }

        }

         /// <summary>
        /// retourne true si aucune autre valeure que celles présentées
        /// n'est supportéee pour l'enum
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive means the grid offers only the listed values and rejects free text.
            return true;
        }

        /// <summary>
        /// retourne true si il existe des choix specifié entre les valeurs de l'enumerations
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Indique si le convertisseur peut convertir un objet dans le type de donnée
        /// </summary>
        /// <param name="context">Contexte de donnée</param>
        /// <param name="sourceType">type de l'objet à convertir</param>
        /// <returns>False, toujours</returns>
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            // The grid never hands text back through CanConvertFrom, even though ConvertFrom
            // itself can parse names.
            return false;
        }

        /// <summary>
        /// indique si le convertisseur peut convertir le type de donnée en un type destinataire
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            if (destinationType == typeof(String))
                return true;
            else
                return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Retourne les valeurs standards pour la propriété attribuée
        /// à un enumerateur
        /// </summary>
        /// <param name="context">Contexte</param>
        /// <param name="type">Type de l'élément</param>
        /// <returns></returns>
        public static StandardValuesCollection GetStandardValues(ITypeDescriptorContext context, System.Type type)
        {
            if (type == null || !type.IsEnum)
                return null;

            ArrayList values = new ArrayList();

            // The standard values are the raw member names, and ConvertTo localizes them for
            // display.
            foreach (String v in Enum.GetNames(type))
                values.Add(v);

            return new TypeConverter.StandardValuesCollection(values);
        }

        /// <summary>
        /// Retourne les valeurs standards pour la propriété concernée
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return GetStandardValues(context, _EnumType);
        }

        //Retourne la valeur par défaut à partir d'une valeur local
        public String GetDefaultValueFromLocalValue(String LocalValue)
        {
            // A reverse linear lookup from keyword to member name; text not found is returned
            // unchanged.
            foreach (DictionaryEntry entry in _Table)
            {
                if(String.Equals((String)entry.Value,LocalValue, StringComparison.Ordinal))
                    return (String)entry.Key;
            }
            return LocalValue;
        }

        public String GetLocalizedValue(String valuefrom)
        {
            // A null context and culture are passed; the string branch of ConvertTo does not use
            // them.
            return ConvertTo(null, null, valuefrom, typeof(String)) as String;           
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                // The parse is case-sensitive, and any failure is wrapped in a localized
                // DalsaVioException.
                return Enum.Parse(_EnumType, (string)value);
            }
            catch (Exception e)
            {
                throw new DalsaVioException(Messages.FormatString(Messages.GetString("Error converting type !\r\n{0}", true), e.Message));
            }
        }


        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            // A null value throws NullReferenceException here.
            Type type = value.GetType();
            if (value.GetType().IsEnum && (destinationType == typeof(string)))
            {
                // A member with no mapped keyword is localized under its own name.
                object o = _Table[value.ToString()];
                string val = value.ToString();
                if (o != null)
                    val = o.ToString();
                return Messages.GetString(val, true);
            }
            else if ((value is string) && (destinationType == typeof(string)))
            {
                // A string with no table entry is localized under its own text.
                object o = _Table[value.ToString()];
                string val = value.ToString();
                if (o != null)
                    val = o.ToString();
                return Messages.GetString(val, true);
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

    }

}
