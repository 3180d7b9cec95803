/*
 * Converters for a property grid that turn text into port collections and back, with thin
 * PortsCollection subclasses whose only difference is their type. Most converters pass the text to
 * PortsCollection.ConvertFrom with a target type and a flag, so one parser yields OverEthernet,
 * OverIP, source or destination collections. The OverIP converter first rewrites a bare enum name
 * as "Name [value]" and maps Other to an empty collection. The ICMP converter instead resolves one
 * ICMP type by name or number through NetworkService.Types, wraps it in a SrcPortCollection and
 * clears the Code collection of the rule being edited.
 */
#region using
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using DalsaVio._Localization;
using DalsaVio._Types;
#endregion

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
    /// \brief  A class to handle ports collection
	/// </summary>
    public class PortsCollectionTypeConverter : CustomTypeConverter
	{
		/// <summary>
		/// Accepts any source type; ConvertFrom casts with as string, so a non-string value reaches
		/// the parser as null.
		/// </summary>
		public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}

		/// <summary>
		/// Only PortsCollection to string is handled here; every other pair goes to the base
		/// converter.
		/// </summary>
		public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is PortsCollection && destinationType == typeof (string))
				return (PortsCollection.ConvertTo (value as PortsCollection));

			return base.ConvertTo (context, culture, value, destinationType);
		}

		public override object ConvertFrom (ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Builds a plain PortsCollection with the flag false; subclasses override this to
			// choose the collection type and the flag.
			return (PortsCollection.ConvertFrom(typeof (PortsCollection), value as string, false));
		}
	}

    /// <summary>
 	/// \brief  A class to handle ovethernet
    /// </summary>
	public sealed class OverEthernetCollectionTypeConverter : PortsCollectionTypeConverter
	{
		public override object ConvertFrom (ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Same parser, but it creates an OverEthernetCollection and passes the flag true.
			return (PortsCollection.ConvertFrom(typeof (OverEthernetCollection), value as string, true));
		}
	}

    /// <summary>
 	/// \brief  A class to Over ethernet 
    /// </summary>
	public sealed class OverEthernetCollection : PortsCollection
	{
		#region Constructors
		public OverEthernetCollection()
		{
		}

        public OverEthernetCollection(Port port) : base(port)
		{
		}

        public OverEthernetCollection(PortsCollection ports) : base(ports)
		{
		}
		#endregion
	}

    /// <summary>
 	/// \brief  A class to handle over IP 
    /// </summary>
	public sealed class OverIPCollectionTypeConverter : PortsCollectionTypeConverter
	{
		public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}

		public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			return base.ConvertTo (context, culture, value, destinationType);
		}

		public override object ConvertFrom (ITypeDescriptorContext context, CultureInfo culture, object value)
		{
            // A non-string value skips all of this and returns null.
            string val = value as String;
            if (val != null)
            {
                // "Other", in any letter case, yields an empty collection without parsing.
                if (string.Compare(NetworkRule.eOverIp.Other.ToString(), val, true) == 0)
                {
                    return (new OverIPCollection());
                }
                else
                {
                    // Example: "udp" matches the UDP member and is rewritten as "UDP [n]", n being
                    // its integer value, before parsing; text that matches no member is parsed as
                    // typed.
                    Array found = Enum.GetValues(typeof(NetworkRule.eOverIp));
                    if (found != null)
                    {
                        foreach(NetworkRule.eOverIp overip in found)
                        {
                            string eip = overip.ToString();
                            if (string.Compare(eip, val, true) == 0)
                            {
                                val = eip + " [" + (int) overip + "]";
                                break;
                            }
                        }
                    }
                    return (PortsCollection.ConvertFrom(typeof (OverIPCollection), val, true));
                }
            }
            return (null);
		}

		/// <summary>
		/// Offers exactly four choices, TCP, UDP, ICMP and Other, in that order.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
            ArrayList vals = new ArrayList();
            Array found = Enum.GetValues(typeof(NetworkRule.eOverIp));
            vals.Add(NetworkRule.eOverIp.TCP);
            vals.Add(NetworkRule.eOverIp.UDP);
            vals.Add(NetworkRule.eOverIp.ICMP);
            vals.Add(NetworkRule.eOverIp.Other);
            return (new StandardValuesCollection(vals));
		}
	}

    /// <summary>
 	/// \brief  A class to handle OverIP collection
    /// </summary>
	public sealed class OverIPCollection : PortsCollection
	{
		#region Constructors
		public OverIPCollection()
		{
		}

        public OverIPCollection(Port port) : base(port)
		{
		}

        public OverIPCollection(PortsCollection ports) : base(ports)
		{
		}
        #endregion
    }

    /// <summary>
 	/// \brief  A class to handle source ports
    /// </summary>
    public sealed class SrcPortCollection : PortsCollection
    {
        #region Constructors
        public SrcPortCollection()
        {
        }

        public SrcPortCollection(Port port)
            : base(port)
        {
        }

        public SrcPortCollection(PortsCollection ports)
            : base(ports)
        {
        }
        #endregion
    }

    /// <summary>
 	/// \brief  A class to handle dest ports
    /// </summary>
    public sealed class DstPortCollection : PortsCollection
    {
        #region Constructors
        public DstPortCollection()
        {
        }

        public DstPortCollection(Port port)
            : base(port)
        {
        }

        public DstPortCollection(PortsCollection ports)
            : base(ports)
        {
        }
        #endregion
    }
    /// <summary>
 	/// \brief  A class to handle source ports conversion
    /// </summary>
    public class SrcPortCollectionTypeConverter : PortsCollectionTypeConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return (PortsCollection.ConvertFrom(typeof(SrcPortCollection), value as string, false));
        }
    }
    /// <summary>
 	/// \brief  A class to handle dest ports conversion
    /// </summary>
    public sealed class DstPortCollectionTypeConverter : PortsCollectionTypeConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return (PortsCollection.ConvertFrom(typeof(DstPortCollection), value as string, false));
        }
    }
    /// <summary>
 	/// \brief  A class to handle icmp types
    /// </summary>
    public class ICMPTypeTypeConverter : SrcPortCollectionTypeConverter
    {
        #region Methods
        /// <summary>
        /// Any PortsCollection becomes text through the overload below, with the localized "All
        /// Types" label as the fallback.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is PortsCollection)
                return (ConvertTo(Messages.GetString("All Types"), value as PortsCollection));

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Only the first port counts. Returns the fallback for a null or empty collection, a first
        /// item that is not a Port, or an iPort1 of -1; otherwise "name [number]". Example: sName
        /// "X" and iPort1 3 give "X [3]".
        /// </summary>
        public string ConvertTo(string allstr, PortsCollection collection)
        {
            if (collection == null || collection.Count <= 0)
                return allstr;
            Port port = collection[0] as Port;
            if (port == null || port.iPort1 == -1)
                return allstr;
            return port.sName + " " + "[" + port.iPort1.ToString() + "]";
        }

        /// <summary>
        /// Parses one ICMP type, trying a name first and then a number; empty input gives a default
        /// Port. Example: "3" matches no name, so int.Parse gives 3 and PortFromInt looks for the
        /// type numbered 3. Text that is neither a name nor a number raises DalsaVioException with
        /// the input in the message.
        /// </summary>
        public Port ConvertFrom(string ports, ITypeDescriptorContext context)
        {
            if (ports == null || ports.Length <= 0)
                return (new Port());

            Array values = Enum.GetValues(typeof(eICMPTypes));
            if (values == null)
                return null;

            Port found = PortFromString(ports, context);

            if (found == null)
            {
                int port = 0;
                try
                {
                    // A parse failure or an exception from PortFromInt is rethrown as
                    // DalsaVioException carrying the input text.
                    port = int.Parse(ports);
                    found = PortFromInt(port, context);
                }
                catch (Exception)
                {
                    throw new DalsaVioException(string.Format(Messages.GetString("Invalid Syntax : {0}"), ports));
                }
            }
            // PortFromInt returns null for a number with no table entry, and that is reported like
            // a syntax error.
            if (found == null)
                throw new DalsaVioException(string.Format(Messages.GetString("Invalid Syntax : {0}"), ports));

            // Each invalid state reports the part of the port it concerns; a state other than
            // these and Valid yields null.
            if (found.IsValid == eValidPort.InvalidPort1)
                throw new DalsaVioException(string.Format(Messages.GetString("Invalid Syntax : {0}"), found.Port1));
            if (found.IsValid == eValidPort.InvalidPort2)
                throw new DalsaVioException(string.Format(Messages.GetString("Invalid Syntax : {0}"), found.Port2));
            if (found.IsValid == eValidPort.UnknownService)
                throw new DalsaVioException(string.Format(Messages.GetString("Invalid Syntax : {0}"), found.PortsRange));
            if (found.IsValid == eValidPort.Valid)
                return found;

            return null;
        }
        #endregion
        #region Methods
        /// <summary>
        /// A negative number gives a default Port. Otherwise each eICMPTypes member is looked up in
        /// NetworkService.Types, and the first entry whose iType equals the number becomes a Port
        /// built from iType and -1, named by its StrType; no match returns null.
        /// </summary>
        public virtual Port PortFromInt(int from, ITypeDescriptorContext context)
        {
            if (from < 0)
                return (new Port());

            Array values = Enum.GetValues(typeof(eICMPTypes));
            if (values == null)
                return null;
            Port found = null;
            foreach (int j in values)
            {
                TypesMap t = NetworkService.Types[(eICMPTypes)j] as TypesMap;
                if (t != null && t.iType == from)
                {
                    found = new Port(t.iType, -1);
                    found.sName = t.StrType;
                    return found;
                }
            }
            return found;
        }

        /// <summary>
        /// Matches, ignoring case, either the enum member name or the table's StrType, so both the
        /// identifier and the display text are accepted; no match returns null and lets the caller
        /// try a number.
        /// </summary>
        public virtual Port PortFromString(string from, ITypeDescriptorContext context)
        {
            if (from == null || from.Length <= 0)
                return null;

            Array values = Enum.GetValues(typeof(eICMPTypes));
            if (values == null)
                return null;
            Port found = null;
            foreach (int j in values)
            {
                string str = ((eICMPTypes)j).ToString();
                TypesMap t = NetworkService.Types[(eICMPTypes)j] as TypesMap;
                if (t != null)
                {
                    if (string.Compare(str, from, true) == 0 || string.Compare(t.StrType, from, true) == 0)
                    {
                        found = new Port(t.iType, -1);
                        found.sName = t.StrType;
                        return found;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// A null parse result returns null without touching the rule. After a successful parse,
        /// when the edited object is a NetworkRule, its Code collection is cleared.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            SrcPortCollection col = new SrcPortCollection();
            Port port = ConvertFrom(value as string, context);
            if (port == null)
                return null;
            col.Add(port);
            if (context != null && context.Instance is NetworkRule)
            {
                NetworkRule r = context.Instance as NetworkRule;
                if (r != null)
                    r.Code.Clear();
            }

            return (col);
        }
        #endregion

        /// <summary>
        /// Lists the display text of each member that has a table entry, in enum order; returns
        /// null when no member has one.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            Array values = Enum.GetValues(typeof(eICMPTypes));
            ArrayList types = new ArrayList();
            foreach (eICMPTypes c in values)
            {
                TypesMap t = NetworkService.Types[c] as TypesMap;
                if (t != null)
                {
                    types.Add(t.StrType);
                }
            }
            if (types != null && types.Count > 0)
                return new StandardValuesCollection(types);
            return null;
        }

        /// <summary>
        /// Matches a lone number such as "80" or a dash-joined range such as "1024-2048", with
        /// nothing before or after it.
        /// </summary>
        protected static Regex _rpsimple = new Regex("^(([0-9]+)|([0-9]+\\-[0-9]+))$");
    }
}
