/*
 * Converts device identifiers held as uint to and from decimal text, both for property display and
 * for XML storage. Any display conversion other than a uint to a string is passed to the base
 * converter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using DalsaVio._Properties;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types
{
  /// <summary>
  /// Processes resources and default value for all deviceidentifier as (uint)
  /// </summary>
  public sealed class DeviceIdentifierConverter : CustomTypeConverter
  {
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
    {
      if (destType == typeof(string)
          && value is uint)
      {
        uint nDeviceClass = (uint)value;
        if(nDeviceClass < uint.MinValue)
          return "*";
        return nDeviceClass.ToString();
      }
      return base.ConvertTo(context, culture, value, destType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      // A value that is not a string becomes null here, and uint.Parse then throws
      // ArgumentNullException. Text outside 0 to 4294967295 throws OverflowException, so bad input
      // surfaces as an exception rather than a default value.
      return uint.Parse((value as string));
    }

    public override string ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      return value.ToString(); ;
    }

    public override object ConvertFromXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      return uint.Parse((value as string));
    }
  }
}
