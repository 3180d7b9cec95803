using DalsaVio._Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using System;
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
    /// <summary>This class provides support for converting the TimeValue class into other formats.</summary>
    public class TimeTypeConverterBase : CustomTypeConverter
    {
        /// <summary>Determines whether can convert from.</summary>
        /// <param name="context">The context.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns>
        ///   <c>true</c> if this instance can convert from; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Every source type is accepted. Derived ConvertFrom methods cast with "as string", so
            // a non-string value reaches TimeValue.ConvertFrom as null.
            return true;
        }

        /// <summary>Converts the specified value object to the specified type using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // destinationType is ignored. The result is always a string, and null or non-TimeValue
            // input gives an empty string.
            TimeValue v = value as TimeValue;
            if (v == null) return string.Empty;
            return v.ToString();
        }
    }

    /// <summary>This sealed class provides support for converting the TimeValue class (days) into other formats.</summary>
    public sealed class TimeTypeConverterD : TimeTypeConverterBase
    {
        /// <summary>Converts the given value object to the type of the converter using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Text is parsed in the days format.
            return TimeValue.ConvertFrom(value as string, ETimeValueFormats.Days);
        }
    }

    /// <summary>This sealed class provides support for converting the TimeValue class (days) into other formats.</summary>
    public sealed class NeutralTimeTypeConverterD : TimeTypeConverterBase
    {
        /// <summary>Converts the given value object to the type of the converter using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Grid text is parsed in the days format, the same as TimeTypeConverterD. This class
            // differs only in its XML form, which is a plain count of seconds.
            return TimeValue.ConvertFrom(value as string, ETimeValueFormats.Days);
        }

        /// <summary>Converts the given xml string format to the type of the converter using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFromXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            int timevalueInSeconds;
            // XML text that is not an integer loads as zero seconds instead of throwing.
            if (!int.TryParse((string)value, out timevalueInSeconds))
                timevalueInSeconds = 0;

            // The value is rebuilt in the days format from the stored seconds. For example, "3600"
            // initialises it from 3600 seconds.
            TimeValue t = new TimeValue(ETimeValueFormats.Days);
            t.InitFromSeconds(timevalueInSeconds);
            return t;
        }

        /// <summary>Converts the specified value object to the specified type using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override string ConvertToXmlString(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            TimeValue v = value as TimeValue;
            if (v != null)
                return v.ToSeconds().ToString(CultureInfo.InvariantCulture);

            // Values that are not TimeValue fall back to the base string conversion.
            return base.ConvertToString(context, culture, value);
        }
    }

    /// <summary>This sealed class provides support for converting the TimeValue class (hours-minutes-seconds) into other formats.</summary>
    public sealed class TimeTypeConverterHMS : TimeTypeConverterBase
    {
        /// <summary>Converts the given value object to the type of the converter using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Text is parsed in the hours-minutes-seconds format.
            return TimeValue.ConvertFrom(value as string, ETimeValueFormats.HMS);
        }
    }

    /// <summary>This sealed class provides support for converting the TimeValue class (minutes-seconds) into other formats.</summary>
    public sealed class TimeTypeConverterMS : TimeTypeConverterBase    
    {
        /// <summary>Converts the given value object to the type of the converter using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Text is parsed in the minutes-seconds format.
            return TimeValue.ConvertFrom(value as string, ETimeValueFormats.MS);
        }
    }

    /// <summary>This sealed class provides support for converting the TimeValue class (hours-minutes) into other formats.</summary>
    public sealed class TimeTypeConverterHM : TimeTypeConverterBase
    {
        /// <summary>Converts the given value object to the type of the converter using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Text is parsed in the hours-minutes format.
            return TimeValue.ConvertFrom(value as string, ETimeValueFormats.HM);
        }
    }

    /// <summary>This sealed class provides support for converting the TimeValue class (hours) into other formats.</summary>
    public sealed class TimeTypeConverterHour : TimeTypeConverterBase
    {
        /// <summary>Converts the given value object to the type of the converter using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Input is parsed in the hours format, but display below goes through the
            // hours-minutes format.
            return TimeValue.ConvertFrom(value as string, ETimeValueFormats.Hours);
        }

        /// <summary>Converts the specified value object to the specified type using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            TimeValue v = value as TimeValue;
            if (v == null)
                return string.Empty;

            // The value's own string is reparsed with the HM format and that result is shown. Null
            // or non-TimeValue input gives an empty string, as in the base.
            return TimeValue.ConvertFrom(v.ToString(), ETimeValueFormats.HM).ToString();
        }
    }

    /// <summary>This sealed class provides support for converting the TimeValue class (days-hours) into other formats.</summary>
    public sealed class TimeTypeConverterDH : TimeTypeConverterBase
    {
        /// <summary>Converts the given value object to the type of the converter using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Text is parsed in the days-hours format.
            return TimeValue.ConvertFrom(value as string, ETimeValueFormats.DH);
        }
    }
}
