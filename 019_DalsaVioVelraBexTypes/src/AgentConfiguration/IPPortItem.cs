/*
 * Represents one update-server address as a dotted IPv4 address with an optional port. The Name
 * setter checks the text against a regular expression and a port limit and throws
 * DalsaVioException on failure. The copy constructor copies the stored address, and ToString
 * returns it for display.
 */
using System.ComponentModel;
using System.Text.RegularExpressions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using DalsaVio._Controls.Interfaces;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems;
using System.Drawing.Design;
using DalsaVio._Utils;
using DalsaVio._Types;
using System.Globalization;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Types.AgentConfiguration
{
    [Browsable(false)]
    public sealed class IPPortItem : EditorItem
    {
        public IPPortItem()
        {
        }

        /// <summary>
        /// make a copy of from
        /// </summary>
        /// <param name="from"></param>
        public IPPortItem(IPPortItem from)
            : base(from)
        {
            // The base constructor has already run and skips a null source, so this check raises
            // the error.
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            // This type keeps the address in its own field, so the copy is taken from that field
            // and not from the base name.
            _name = from._name;
        }




        /// <summary>
        /// Placeholder address; IPPortItemUITypeEditor removes entries that still hold it once a
        /// dialog closes.
        /// </summary>
        internal const string DefaultName = "0.0.0.0:80";
        private string _name = DefaultName;


        [SkyDiffKey]
        public override string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (!IpPortReg.IsMatch(value))
                {
                    throw new DalsaVioException(Messages.GetString("invalid format") + ": xxx.xxx.xxx.xxx[:xxx]");
                }

                Match tmp = IpPortReg.Match(value);
                // the fourth group holds the port
                if (tmp.Groups[4].Success && (int.Parse(tmp.Groups[4].Value.Substring(1), CultureInfo.InvariantCulture) > 32767))
                {
                    throw new DalsaVioException(Messages.GetString("invalid port") + tmp.Groups[4].Value);
                }

                _name = value;
            }
        }

        /// <summary>
        /// A compiled, static pattern shared by every instance and reused on each Name assignment.
        /// Group 1 is the repeated octet-and-dot, groups 2 and 3 are octet alternatives, and group
        /// 4 is the optional port.
        /// </summary>
        static readonly Regex IpPortReg = new Regex(
            @"^((25[0-5]|2[0-4]\d|1\d\d|[1-9]\d|\d)\.){3}(25[0-4]|2[0-4]\d|1\d\d|[1-9]\d|\d)(:\d{1,5}){0,1}$",
            RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public override string ToString()
        {
            return Name;
        }

    }

}
