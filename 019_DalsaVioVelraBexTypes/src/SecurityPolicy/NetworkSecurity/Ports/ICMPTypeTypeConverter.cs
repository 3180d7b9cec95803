/*
 * Converts between text and a one-Port SourcePortCollection holding an ICMP type. It walks
 * EicmpType members and looks each one up in NetworkFirewallRuleMembers.NetworkService.Types to
 * get its TypesMap. ConvertFrom(context, culture, value) calls ConvertFrom(string, context), which
 * tries the virtual PortFromString and then PortFromInt. An unresolved or invalid Port becomes a
 * DalsaVioException. ICMPCodeTypeConverter overrides both lookups so the same flow resolves codes
 * instead. A successful type conversion clears the rule's Code collection, because the code
 * choices are looked up from the rule's type.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents;
using NetworkFirewallRuleMembers = DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.NetworkFirewallRuleMembers;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	#region ICMPTypeTypeConverter

	[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ICMP")]
	public class ICMPTypeTypeConverter : SourcePortCollectionTypeConverter
	{
        #region Methods

		//----------------------------------------------------------------------------
		// ConvertTo
		//----------------------------------------------------------------------------
		public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
		{
			// Values that are not a PortsCollection get the default conversion.
			PortsCollection ports = value as PortsCollection;
			if (ports != null)
				return ConvertTo(Messages.GetString("All Types", true), ports);

			// Do default conversion
			return base.ConvertTo(context, culture, value, destinationType);
		} // ConvertTo

		//----------------------------------------------------------------------------
		// ConvertTo allValue, collection
		//----------------------------------------------------------------------------
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		protected string ConvertTo(string allValue, PortsCollection collection)
		{
			// Only the first port is rendered. A Port with SName "Name" and IPort1 8 gives "Name
			// [8]". A null or empty collection, a null first port, or an IPort1 of -1 gives
			// allValue.
			if (collection == null || collection.Count <= 0)
				return allValue;

			Port port = collection[0];
			if (port == null || port.IPort1 == -1)
				return allValue;

			return port.SName + " [" + port.IPort1.ToString(CultureInfo.InvariantCulture) + "]";
		} // ConvertTo

		//----------------------------------------------------------------------------
		// ConvertFrom ports, context
		//----------------------------------------------------------------------------
		public Port ConvertFrom(string ports, ITypeDescriptorContext context)
		{
			// empty string = empty port collection
			if (ports == null || ports.Length <= 0)
				return new Port();

			Array enumValues = Enum.GetValues(typeof(EicmpType));
			if (enumValues == null)
				return null;

			//-- Maybe the Port has been specified as String
			Port port = PortFromString(ports, context);

			//-- Maybe the Port has been specified as Integer
			if (port == null)
			{
				try
				{
					// Text that matched no name is parsed as an invariant integer. Any exception
					// from the parse or from PortFromInt, such as for "abc" or an overflowing
					// number, is rethrown as DalsaVioException with the input text.
					port = PortFromInt(int.Parse(ports, CultureInfo.InvariantCulture), context);
				}
				catch (Exception)
				{
					throw new DalsaVioException(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Invalid Syntax : {0}", true), ports));
				}
			}

			if (port == null)
			{
				// Reached when a number parsed but no map or code has that value.
				throw new DalsaVioException(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Invalid Syntax : {0}", true), ports));
			}

			else if (port.PortValidity == EPortValidity.InvalidPort1)
			{
				// Each invalid kind reports the offending part (Port1, Port2 or the range) rather
				// than the whole input.
				throw new DalsaVioException(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Invalid Syntax : {0}", true), port.Port1));
			}

			else if (port.PortValidity == EPortValidity.InvalidPort2)
			{
				throw new DalsaVioException(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Invalid Syntax : {0}", true), port.Port2));
			}

			else if (port.PortValidity == EPortValidity.InvalidRange)
			{
				throw new DalsaVioException(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Invalid Syntax : {0}", true), port.PortsRange));
			}

			else if (port.PortValidity == EPortValidity.Valid)
			{
				return port;
			}

			// Any validity value not checked above yields null, which the caller turns into a null
			// result.
			return null;
		} // ConvertFrom

		//----------------------------------------------------------------------------
		// PortFromInt
		//----------------------------------------------------------------------------
		public virtual Port PortFromInt(int from, ITypeDescriptorContext context)
		{
			// A negative number yields an empty Port, which ConvertFrom then judges by its
			// PortValidity.
			if (from < 0)
				return new Port();

			Array enumValues = Enum.GetValues(typeof(EicmpType));
			if (enumValues == null)
				return null;

			Port port = null;
			foreach (Object value in enumValues)
			{
				// Types is indexed by the boxed enum member, and entries that are not TypesMap are
				// skipped. On a match, SName takes StrType so ConvertTo shows the display text.
				NetworkFirewallRuleMembers.TypesMap map = NetworkFirewallRuleMembers.NetworkService.Types[(EicmpType)value] as NetworkFirewallRuleMembers.TypesMap;
				if (map != null && map.IType == from)
				{
					port = new Port(map.IType, -1);
					port.SName = map.StrType;
					return port;
				}
			}

			return port;
		} // PortFromInt

		//----------------------------------------------------------------------------
		// PortFromString
		//----------------------------------------------------------------------------
		public virtual Port PortFromString(string from, ITypeDescriptorContext context)
		{
			// Matches either the enum member name or the map's StrType, ordinal and
			// case-insensitive. The first member in enum order wins.
			if (from == null || from.Length <= 0)
				return null;

			Array enumValues = Enum.GetValues(typeof(EicmpType));
			if (enumValues == null)
				return null;

			Port port = null;
			foreach (Object value in enumValues)
			{
				string sValue = value.ToString();

				NetworkFirewallRuleMembers.TypesMap map = NetworkFirewallRuleMembers.NetworkService.Types[(EicmpType)value] as NetworkFirewallRuleMembers.TypesMap;
				if (map != null)
				{
					if (string.Compare(sValue, from, StringComparison.OrdinalIgnoreCase) == 0 ||
						string.Compare(map.StrType, from, StringComparison.OrdinalIgnoreCase) == 0)
					{
						port = new Port(map.IType, -1);
						port.SName = map.StrType;
						return port;
					}
				}
			}

			return port;
		} // PortFromString

		//--------------------------------------------------------------------------------------
		// ConvertFrom
		//--------------------------------------------------------------------------------------
		public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			// Types go into a SourcePortCollection, whereas the code converter returns a
			// DstPortCollection.
			SourcePortCollection ports = new SourcePortCollection();
			Port port = ConvertFrom(value as string, context);
			if (port == null)
				return null;

			ports.Add(port);

			// Once the text has parsed, a code chosen under the previous type is dropped. This
			// happens whenever the edited instance is a NetworkFirewallRule, even if the type is
			// unchanged.
			if (context != null && context.Instance is NetworkFirewallRule)
			{
				NetworkFirewallRule rule = context.Instance as NetworkFirewallRule;
				if (rule != null)
					rule.Code.Clear();
			}

			return ports;
		} // ConvertFrom

		//-----------------------------------------------------------------------
		// GetStandardValues
		//-----------------------------------------------------------------------
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The StrType display strings are listed in enum order; PortFromString accepts them
			// back. Null is returned when none resolve.
			Array enumValues = Enum.GetValues(typeof(EicmpType));

			ArrayList sValues = new ArrayList();

			foreach (EicmpType value in enumValues)
			{
				NetworkFirewallRuleMembers.TypesMap map = NetworkFirewallRuleMembers.NetworkService.Types[value] as NetworkFirewallRuleMembers.TypesMap;
				if (map != null)
					sValues.Add(map.StrType);
			}

			if (sValues != null && sValues.Count > 0)
			{
				return new StandardValuesCollection(sValues);
			}

			else
				return null;
		} // GetStandardValues

        #endregion
	}
	#endregion
}
