using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types
{

    /// <summary>
    /// Shows a rule group as text by its Name. The group is taken from the context's Instance, not
    /// from the value passed in.
    /// </summary>
    public sealed class RuleGroupNameTypeConverter : CustomTypeConverter
    {
        public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type? destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Needs a non-null context whose Instance is a RuleGroup; anything else throws
                // here.
                RuleGroup group = (RuleGroup)context!.Instance!;
                return group.Name;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
