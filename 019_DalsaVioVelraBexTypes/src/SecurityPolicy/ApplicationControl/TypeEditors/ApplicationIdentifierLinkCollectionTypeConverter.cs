/*
 * Turns an ApplicationIdentifierLinkCollection into a comma-separated list of its identifier names
 * for display, cut short after eleven names. Any other value or target type is passed on to the
 * base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Types;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Logger;
using DalsaVio._ApplicationCore;
using DalsaVio._Resources;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;

using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.TypeEditors
{
    internal class ApplicationIdentifierLinkCollectionTypeConverter : CustomTypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            ApplicationIdentifierLinkCollection coll = (value as ApplicationIdentifierLinkCollection);
            if ((coll != null) && (destinationType == typeof(string)))
            {
                StringBuilder sb = new StringBuilder();

                int i = 0;
                foreach (ApplicationIdentifierLink link in coll)
                {
                    // The counter is tested before it is incremented, so items 1 to 11 are
                    // appended. On a twelfth item ", ..." is added and the loop stops. Exactly
                    // eleven names therefore show no ellipsis.
                    if (i++ > 10)
                    {
                        sb.Append(", ...");
                        break;
                    }

                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(link.IdentifierName);
                }

                return sb.ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
