/*
 * One-way WPF converter that turns a session start type into localized display text. Each of the
 * three start types maps to a message id that Message.Get looks up. Any other enum value throws,
 * and a null or non-enum value yields UnsetValue, so the binding uses its fallback.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Lanberia.Localization;

namespace Lanberia.GUI
{
    public class SessionStartConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is SessionProperties.SessionStartEnum))
            {
                return DependencyProperty.UnsetValue;
            }

            var inputValue = (SessionProperties.SessionStartEnum)value;

            switch (inputValue)
            {
                case SessionProperties.SessionStartEnum.Now:
                    return Message.Get("sessionStartNow");
                case SessionProperties.SessionStartEnum.Boot:
                    return Message.Get("sessionStartBoot");
                case SessionProperties.SessionStartEnum.BootAndNow:
                    return Message.Get("sessionStartNowAndBoot");
                default:
                    throw new ApplicationException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back throws, so a binding that uses this converter must not write back to
            // its source.
            throw new NotImplementedException();
        }
    }
}
