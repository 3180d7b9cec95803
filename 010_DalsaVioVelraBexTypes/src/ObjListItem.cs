/*
 * Base for rows shown in a ListViewEx, plus the IpPortItem row type, which holds one 'a.b.c.d' or
 * 'a.b.c.d:port' string. Setting Name checks the text against a regular expression and a port
 * limit. On failure it throws DalsaVioException and keeps the previous value.
 */
using System;
using System.ComponentModel;
using DalsaVio;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Types
{
    public abstract class ObjListItem : XmlGenerable, IListViewExDisplay
    {
        protected ObjListItem()
        {
        }
        
        public abstract void Display(ListViewEx list);
    }

    [Browsable(false)]
    public sealed class IpPortItem : ObjListItem
    {
        /// <summary>
        /// Initial Name, which passes the format check.
        /// </summary>
        internal const string default_name = "0.0.0.0:80";
        // Crude regex used to check that the port can fit in an unsigned integer
        private static System.Text.RegularExpressions.Regex _ipPortReg = new System.Text.RegularExpressions.Regex(@"^((25[0-5]|2[0-4]\d|1\d\d|[1-9]\d|\d)\.){3}(25[0-4]|2[0-4]\d|1\d\d|[1-9]\d|\d)(:\d{1,5}){0,1}$", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        public static int CompareString(IpPortItem item1, IpPortItem item2)
        {
            return item1._name.CompareTo(item2._name);
        }
        
        [SkyDiffKey]
        public string Name {
            get { return _name; }
            set
            {
                if (_ipPortReg.IsMatch(value)) {
                    System.Text.RegularExpressions.Match ipPort = _ipPortReg.Match(value);
                    if ((ipPort.Groups[4].Success) && (int.Parse(ipPort.Groups[4].Value.Substring(1)) > Int16.MaxValue)) {
                        throw new DalsaVioException(Messages.GetString(@"invalid port") + ipPort.Groups[4].Value);
                    }

                    _name = value;
                }
                else { 
                    throw new DalsaVioException(Messages.GetString(@"invalid format") + ": xxx.xxx.xxx.xxx[:xxx]");
                }
            }
        }

        private string _name = default_name;

        public IpPortItem()
        {
        }
        
        public IpPortItem(IpPortItem from)
        {
            _name = from._name;
        }

        public override void Display(ListViewEx list)
        {

            // Adds one line to the list and passes this item to it, which lets ListEditor map the
            // line back to the item when removing.
            ListViewLineEx line0 = new ListViewLineEx(1, list.Lines, this);
            line0.Items.Add(new ListViewItemEx(@"Name", eItemInfo.noinfo));
            line0 = null;
        }

        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, @"Name", Name, w);
        }
    }
}
