/*
 * Converts between text and a one-Port DstPortCollection holding an ICMP code. The valid codes
 * depend on the ICMP type already set on the NetworkFirewallRule being edited. GetMap finds the
 * TypesMap whose IType equals the first Port of rule.Type. GetCode then uses that map's TType enum
 * to index CodesTable. PortFromString and PortFromInt override the base lookups and walk that
 * enum, returning a Port for the first matching CodesMap. The inherited ConvertFrom(string,
 * context) calls these overrides virtually, and GetStandardValues offers the Code strings as the
 * drop-down list.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents;
using NetworkFirewallRuleMembers = DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.NetworkFirewallRuleMembers;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
    #region ICMPCodeTypeConverter

    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ICMP")]
    public sealed class ICMPCodeTypeConverter : ICMPTypeTypeConverter
    {
        #region Methods

        //----------------------------------------------------------------------------
        // ConvertTo
        //----------------------------------------------------------------------------
        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            // A collection is shown through the inherited helper as "Name [number]" for its first
            // port. When the collection is empty, or its first port has IPort1 -1, it shows the
            // localized "All Codes" text instead.
            PortsCollection ports = value as PortsCollection;
            if (ports != null)
                return ConvertTo(Messages.GetString("All Codes", true), ports);

            // Do default conversion
            return base.ConvertTo(context,culture,value,destinationType);
        } // ConvertTo

        //----------------------------------------------------------------------------
        // ConvertFrom
        //----------------------------------------------------------------------------
        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            GetTypeType(context);
            DstPortCollection ports = new DstPortCollection();
            // The inherited ConvertFrom(string, context) dispatches to this class's PortFromString
            // and PortFromInt, so the lookups use the rule's type map. Empty text yields an empty
            // Port. Unmatched text throws DalsaVioException.
            Port port = ConvertFrom(value as string, context);
            // Null only comes back when the Port's validity matches none of the cases checked in
            // the base method.
            if (port == null)
                return null;
            ports.Add(port);
            return ports;
        } // ConvertFrom

		//----------------------------------------------------------------------------
		// GetMap
		//----------------------------------------------------------------------------
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		public NetworkFirewallRuleMembers.TypesMap GetMap(ITypeDescriptorContext context)
		{
			// A map resolves only while a NetworkFirewallRule with at least one Type port is being
			// edited. Otherwise null comes back, and PortFromInt, PortFromString and
			// GetStandardValues all return null.
			if (context != null && context.Instance is NetworkFirewallRule)
			{
				NetworkFirewallRule rule = context.Instance as NetworkFirewallRule;
				if (rule != null && rule.Type != null && rule.Type.Count > 0)
				{
					Port iport = rule.Type[0];

					// Linear scan; the first TypesMap whose IType equals the type port's IPort1
					// wins.
					foreach (DictionaryEntry entry in NetworkFirewallRuleMembers.NetworkService.Types)
					{
						NetworkFirewallRuleMembers.TypesMap map = entry.Value as NetworkFirewallRuleMembers.TypesMap;
						if (map.IType == iport.IPort1)
							return map;
					}
				}
			}
			return null;
		} // GetMap

		//----------------------------------------------------------------------------
		// GetTypeType
		//----------------------------------------------------------------------------
		public Type GetTypeType(ITypeDescriptorContext context)
		{
			NetworkFirewallRuleMembers.TypesMap map = GetMap(context);
			if (map != null)
				return map.TType;
			return null;
		} // GetTypeType

		//----------------------------------------------------------------------------
		// GetCode
		//----------------------------------------------------------------------------
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		public NetworkFirewallRuleMembers.CodesMap GetCode(NetworkFirewallRuleMembers.TypesMap map, string value)
		{
			if (map == null || value == null || value.Length <= 0)
				return null;

			// The name is parsed case-insensitively into a TType member. Its numeric value is then
			// used as the CodesTable index, so a member worth 3 reads CodesTable[3]. Negative or
			// out-of-range values give null.
			int code = (int)Enum.Parse(map.TType, value, true);
			if (map.CodesTable != null && map.CodesTable.Count > 0 && code >= 0 && code < map.CodesTable.Count)
				return map.CodesTable[code] as NetworkFirewallRuleMembers.CodesMap;

			return null;
		} // GetCode

		//----------------------------------------------------------------------------
		// PortFromInt
		//----------------------------------------------------------------------------
		public override Port PortFromInt(int from, ITypeDescriptorContext context)
		{
			// Resolves a numeric ICMP code by comparing each CodesMap's iCode with from, walking
			// the members in enum order. It returns null when nothing matches or no map resolves,
			// and the base ConvertFrom turns that null into "Invalid Syntax".
			NetworkFirewallRuleMembers.TypesMap map = GetMap(context);
			if (map == null)
				return null;
			
			Array arrValues = Enum.GetValues(map.TType);
			if (arrValues == null)
				return null;

			Port port = null;
			foreach (Object value in arrValues)
			{
				string sValue = value.ToString();
				NetworkFirewallRuleMembers.CodesMap codeMap = GetCode(map, sValue);
				
				if (codeMap != null && codeMap.iCode == from)
				{
					port = new Port(codeMap.iCode, -1);
					// SName carries the Code text, so ConvertTo later shows "Code [iCode]".
					port.SName = codeMap.Code;
					return port;
				}
			}
			return port;
		} // PortFromInt

		//----------------------------------------------------------------------------
		// PortFromString
		//----------------------------------------------------------------------------
		public override Port PortFromString(string from, ITypeDescriptorContext context)
		{
			// Accepts either the enum member name or the CodesMap's Code text, both compared
			// ordinal and case-insensitive. A null result makes the base ConvertFrom try the text
			// as an integer.
			if (from == null || from.Length <= 0)
				return null;

			NetworkFirewallRuleMembers.TypesMap map = GetMap(context);
			if (map == null)
				return null;
			
			Array arrValues = Enum.GetValues(map.TType);
			if (arrValues == null)
				return null;

			Port port = null;
			foreach (Object value in arrValues)
			{
				string sValue = value.ToString();
				NetworkFirewallRuleMembers.CodesMap codeMap = GetCode(map, sValue);
				
				if (codeMap != null && 
					(string.Compare(sValue, from, StringComparison.OrdinalIgnoreCase) == 0 ||
					 string.Compare(codeMap.Code, from, StringComparison.OrdinalIgnoreCase) == 0))
				{
					port = new Port(codeMap.iCode, -1);
					port.SName = codeMap.Code;
					return port;
				}
			}
			return port;
		} // PortFromString

		//----------------------------------------------------------------------------
		// GetStandardValues
		//----------------------------------------------------------------------------
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The Code strings come in enum order and round-trip through PortFromString. With no
			// map or no codes, null is returned instead of a list.
			NetworkFirewallRuleMembers.TypesMap TypeMap = GetMap(context);
			if (TypeMap != null)
			{
				Array arrValues = Enum.GetValues(TypeMap.TType);

				ArrayList cValues = new ArrayList();

				foreach (Object value in arrValues)
				{
					NetworkFirewallRuleMembers.CodesMap map = GetCode(TypeMap, value.ToString());
					if (map != null)
						cValues.Add(map.Code);
				}

				if (cValues != null && cValues.Count > 0)
				{
					return new StandardValuesCollection(cValues);
				}

				else
					return null;
			}

			else
				return null;
		} // GetStandardValues

        #endregion Methods
    }
    #endregion
}
