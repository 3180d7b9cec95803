/*
 * Converts between a rule's ICMP code and its text in a property grid, using the code tables of
 * the ICMP type already chosen on the same NetworkRule. GetMap looks up, in NetworkService.Types,
 * the TypesMap whose iType equals iPort1 of the rule's first Type entry. Every other member starts
 * from that map and returns null when no rule or matching map is found. A code is resolved by
 * walking the members of the map's enum type, turning each member name into an index into
 * CodesTable, and comparing the CodesMap found there with the input.
 */
using System;
using DalsaVio._Localization;

using System.Collections;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Globalization;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for ICMPCodeTypeConverter.
	/// </summary>
	public sealed class ICMPCodeTypeConverter : ICMPTypeTypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// A whole collection is shown through the two-argument ConvertTo overload with the
			// localized "All Codes" label.
			if(value is PortsCollection)
				return this.ConvertTo(Messages.GetString("All Codes"), value as PortsCollection);
			else	
				return base.ConvertTo (context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context,System.Globalization.CultureInfo culture ,object value)
		{
			GetTypeType(context);

			DstPortCollection dstPortCollection = new DstPortCollection();
			// The string overload yields null for unrecognized text, and null is then returned
			// rather than an empty collection; otherwise the single Port is wrapped as a
			// DstPortCollection.
			Port nstPortsElement = this.ConvertFrom(value as string, context) as Port;
			if(nstPortsElement == null)
				return null;
			dstPortCollection.Add(nstPortsElement);
			return dstPortCollection;
		}

		public TypesMap GetMap(ITypeDescriptorContext context)
		{
			if(context == null || ! (context.Instance is NetworkRule))
				return null;
			
			NetworkRule rule = context.Instance as NetworkRule;

			if(rule == null || rule.Type == null || rule.Type.Count <= 0)
				return null;

			// Only the first Type entry is consulted; any further entries are ignored.
			Port type = rule.Type[0];

			foreach(DictionaryEntry entry in NetworkService.Types)
			{
				TypesMap map = entry.Value as TypesMap;
				if(map.iType == type.iPort1)
					return map;
			}

			return null;
		}

		public Type GetTypeType(ITypeDescriptorContext context)
		{
			TypesMap map = this.GetMap(context);
			if(map != null)
			{
				return map.tType;
			}
			else
				return null;
		}

		public CodesMap GetCode(TypesMap map, string str)
		{
			if(map == null)
				return null;

			if(str == null || str.Length <=0 )
				return null;

			// Enum.Parse ignores case here and throws when str is not a member name of tType. The
			// parsed number becomes the index into CodesTable: a member valued 3 picks entry 3
			// only if the table holds at least 4 entries, otherwise null.
			int iCode = (int)Enum.Parse(map.tType, str, true);
			if(map.CodesTable != null && map.CodesTable.Count > 0 && iCode >= 0 && iCode < map.CodesTable.Count)
				return map.CodesTable[iCode] as CodesMap;
			else
				return null;
		}

		public override Port PortFromInt(int from, ITypeDescriptorContext context)
		{
			TypesMap map = this.GetMap(context);

			if(map == null)
				return null;

			Array array = Enum.GetValues(map.tType);
			if(array == null)
				return null;

			Port port = null;

			foreach(object obj in array)
			{
				string str = obj.ToString();
				CodesMap codesMap = this.GetCode(map, str);
				if(codesMap != null && codesMap.iCode == from)
				{
					// A second value of -1 marks a single code rather than a range, and the
					// display name comes from StrCode.
					port = new Port(codesMap.iCode, -1);
					port.sName = codesMap.StrCode;
					return port;
				}
			}

			return port;
		}

		public override Port PortFromString(string from, ITypeDescriptorContext context)
		{
			if(from == null || from.Length <=0)
				return null;

			TypesMap map = this.GetMap(context);

			if(map == null)
				return null;

			Array array = Enum.GetValues(map.tType);
			if(array == null)
				return null;

			Port port = null;
			foreach(object obj in array)
			{
				string str = obj.ToString();
				CodesMap codesMap = this.GetCode(map, str);
				// Text matches either the enum member name or the CodesMap's StrCode, both
				// compared case-insensitively.
				if(codesMap != null && (string.Compare(str, from, true) == 0 || string.Compare(codesMap.StrCode, from, true) == 0))
				{
					port = new Port(codesMap.iCode, -1);
					port.sName = codesMap.StrCode;
					return port;
				}
			}

			return port;
		}
		
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			TypesMap map = this.GetMap(context);
			
			if(map != null)
			{
				Array array = Enum.GetValues(map.tType);
				System.Collections.ArrayList list = new System.Collections.ArrayList();
				foreach(object obj in array)
				{
					string str = obj.ToString();
					CodesMap codesMap = this.GetCode(map, str);
					// List order follows Enum.GetValues, which sorts by underlying value; members
					// without a CodesMap are left out, and an empty list yields null.
					if(codesMap != null)
						list.Add(codesMap.StrCode);
				}

				if(list != null && list.Count > 0)
					return new TypeConverter.StandardValuesCollection(list);
				else
					return null;
			}
			else
				return null;
		}

	}
}
