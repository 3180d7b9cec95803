/*
 * Holds an ordered list of Host entries and converts between that list and semicolon-separated
 * text. GetAddresses splits and de-duplicates raw text, and ConvertFrom(Type, string) passes each
 * token to Host.ConvertFrom with every address type allowed. ToString writes back the "<type
 * number>x<address>" form that this parsing accepts. ConvertTo instead builds localized text in
 * which the all-addresses entry becomes a message. The four sealed subclasses add no members; they
 * give distinct types that ConvertFrom can instantiate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.HostConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.HostConfiguration
{
    /// <summary>
    /// Like its three siblings below, adds nothing but a distinct type; the copy constructor uses
    /// the base deep copy.
    /// </summary>
    public sealed class MACSRCHostCollection : HostCollection
    {
        public MACSRCHostCollection()
        {
        }

        public MACSRCHostCollection(HostCollection from)
            : base(from)
        {
        }
    }

    public sealed class MACDSTHostCollection : HostCollection
    {
        public MACDSTHostCollection()
        {
        }

        public MACDSTHostCollection(HostCollection from)
            : base(from)
        {
        }
    }

    public sealed class IPSRCHostCollection : HostCollection
    {
        public IPSRCHostCollection()
        {
        }

        public IPSRCHostCollection(HostCollection from)
            : base(from)
        {
        }
    }

    public sealed class IPDSTHostCollection : HostCollection
    {
        public IPDSTHostCollection()
        {
        }

        public IPDSTHostCollection(HostCollection from)
            : base(from)
        {
        }
    }

    public class HostCollection : XmlGenerableCollection, IEquatable<HostCollection>
    {
        public HostCollection()
        {
        }

        /// <summary>
        /// Deep copy: each Host is cloned through its copy constructor, so edits to the copy do not
        /// reach the source.
        /// </summary>
        public HostCollection(HostCollection from)
        {
            if (from == null)
                throw new ArgumentNullException("from");

            foreach (Host host in from)
                Add(new Host(host));
        }

        #region IEquatable

        /// <summary>
        /// Order-insensitive comparison by Host.ToString text. After the counts match, each host
        /// here needs some match in other, and one host in other may satisfy several, so the test
        /// runs in one direction only.
        /// </summary>
        public bool Equals(HostCollection other)
        {
            if (other == null)
                return false;

            if (Count != other.Count)
                return false;

            bool found;
            foreach (Host host1 in this)
            {
                found = false;
                foreach (Host host2 in other)
                {
                    if (string.CompareOrdinal(host1.ToString(), host2.ToString()) == 0)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Treats ',', '|' and ';' alike as separators, trims tokens, and drops empty ones and
        /// exact duplicates while keeping first-seen order. For example, "a, b|a;;c" gives a, b, c;
        /// null or empty input gives an empty list.
        /// </summary>
        public static ArrayList GetAddresses(string addresses)
        {
            var l = new ArrayList();

            if (string.IsNullOrEmpty(addresses))
                return l;

            addresses = addresses.Replace(",", ";");
            addresses = addresses.Replace("|", ";");
            string[] tokens = addresses.Split(';');
            if (addresses == null || addresses.Length == 0)
                return l;

            foreach (string one in tokens)
            {
                string oneTrimmed = one.Trim();
                if (oneTrimmed == null || oneTrimmed.Length == 0)
                    continue;

                bool isNew = true;
                // Linear duplicate scan; string equality here is case-sensitive and ordinal.
                foreach (var oneEntry in l)
                {
                    string entry = (string)oneEntry;
                    if (entry == oneTrimmed)
                    {
                        isNew = false;
                        break;
                    }
                }
                if (isNew)
                    l.Add(oneTrimmed);
            }
            return l;
        }

        /// <summary>
        /// First address from GetAddresses, or empty text when there is none.
        /// </summary>
        public static string GetAddress(string addresses)
        {
            ArrayList l = GetAddresses(addresses);
            if (l == null || l.Count == 0)
                return string.Empty;
            return l[0] as string;
        }

        /// <summary>
        /// Replaces every entry with a single all-addresses host of type All.
        /// </summary>
        public void All()
        {
            List.Clear();
            var host = new Host("0.0.0.0/0") {Type = EHostType.All};
            List.Add(host);
        }

        public void Add(Host host)
        {
            List.Add(host);
        }

        public void Remove(Host group)
        {
            List.Remove(group);
        }

        /// <summary>
        /// Returns null for a null type, and an empty collection of the requested type for null or
        /// separator-only text. The type needs a public parameterless constructor. A token that
        /// fails Host.ConvertFrom throws its ArgumentException, and no collection is returned.
        /// </summary>
        public static HostCollection ConvertFrom(Type type, string value)
        {
            if (type == null)
                return null;

            var itemC = Activator.CreateInstance(type) as HostCollection;
            if (value == null)
                return itemC;

            ArrayList coll = GetAddresses(value);
            if (coll == null || coll.Count == 0)
                return itemC;

            foreach (var one in coll)
            {
                string oneTri = ((string)one).Trim();
                if (oneTri == null || oneTri.Length == 0)
                    continue;

                itemC.Add(Host.ConvertFrom(oneTri,
                                           EHostAddressTypes.All));
            }

            return itemC;
        }

        public static string ConvertTo(HostCollection collection)
        {
            if (collection == null)
                return string.Empty;

            var sb = new StringBuilder();
            int index = 0;

            if (collection != null && collection.Count == 0)
                return Messages.GetString("Not Set");

            foreach (Host host in collection)
            {
                if (host.strHost != null && host.strHost.Length != 0 && host.strHost != "0.0.0.0/0")
                {
                    sb.Append(host.strHost);
                }
                else
                {
                    sb.Append(Messages.GetString("All Addresses"));
                }

                if (index != (collection.Count - 1))
                    sb.Append(";");
                index++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Declared without override, so it hides object.ToString and is reached only through a
        /// HostCollection-typed reference. Hosts with empty text are skipped.
        /// </summary>
        public string ToString()
        {
            var sb = new StringBuilder();

            int index = 0;
            
            foreach (Host host in List)
            {
                
                if (host.strHost != null && host.strHost.Length != 0)
                {
                    sb.Append(Convert.ToInt32(host.Type).ToString(CultureInfo.CurrentCulture) + "x" + host.strHost);
                    if (index != (List.Count - 1))
                        sb.Append(";");
                }

                index++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Same walk as ToString but writes the bare address text.
        /// </summary>
        public string ToStringWithoutType()
        {
            var sb = new StringBuilder();

            int index = 0;

            foreach (Host host in List)
            {

                if (host.strHost != null && host.strHost.Length != 0)
                {                    
                    sb.Append(host.strHost);
                    if (index != (List.Count - 1))
                        sb.Append(";");
                }

                index++;
            }
            return sb.ToString();
        }

        [Browsable(false)]
        public override Type Type
        {
            get { return typeof(Host); }
        }

        /// <summary>
        /// Appends every host's trimmed text in list order, empty ones included.
        /// </summary>
        public void AppendTo(ICollection<string> outputList)
        {
            if (outputList == null)
                throw new ArgumentNullException("outputList");

            foreach (var host in List)
            {
                outputList.Add(((Host)host).strHost);
            }
        }
    }
}
