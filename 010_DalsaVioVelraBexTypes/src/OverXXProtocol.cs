/*
 * Holds one protocol entry (a name, a description and a low/high value range) read from
 * NetworkService.OverIpList or OverEthernetList, and writes it to XML through ToXmlCallBack. The
 * static IsOverXX helpers test whether a Port, or a collection of them, stands for one given
 * value.
 */
using System;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for OverXXProtocol.
	/// </summary>
	public sealed class OverXXProtocol : DalsaVio._Utils.XmlGenerable
	{
		private string _name = String.Empty;
        private string _description = String.Empty;
		private UInt16 _Lvalue;
		private UInt16 _Hvalue;
		
		public OverXXProtocol()
		{
		}
		public OverXXProtocol(OverXXProtocol from)
		{
			this._Lvalue = from._Lvalue;
			this._Hvalue = from._Hvalue;
			this._name = from._name;
			this._description = from._description;
		}

		/// <summary>
		/// Low and high both start as i, so an OverIP entry, or a key with no list entry, stays a
		/// single value.
		/// </summary>
		public OverXXProtocol(UInt16 i, eFirewallProtocol eprotocol)
		{
			this._Lvalue = i;
			this._Hvalue = i;

			if(eprotocol == eFirewallProtocol.OverIP)
			{
				string entry = NetworkService.OverIpList[i] as string;
				if(entry != null)
				{
					// OverIP entries are read as name/description: for "a/b" the name is "a" and
					// the description "b".
					string[] str = entry.Split('/');
					if(str.Length > 0)
						_name = str[0];
					if(str.Length > 1)
						_description = str[1];
				}
			}
			else if(eprotocol == eFirewallProtocol.OverEthernet)
			{
				string entry = NetworkService.OverEthernetList[i] as string;
				if(entry != null)
				{
					string[] str = entry.Split('/');
					if(str.Length > 0)
					{
						// OverEthernet entries are read as hexadecimal low-high/name. "10-1F/x"
						// gives Lvalue 16, Hvalue 31 and name "x"; without a dash, Hvalue equals
						// Lvalue. UInt16.Parse throws on text that is not hex or is above FFFF.
						string[] l = str[0].Split('-');
						this._Lvalue = UInt16.Parse(l[0], System.Globalization.NumberStyles.HexNumber);
						this._Hvalue = this._Lvalue;
						if(l.Length > 1)
							this._Hvalue = UInt16.Parse(l[1], System.Globalization.NumberStyles.HexNumber);
					}
					if(str.Length > 1)
						_name = str[1];
				}
			}
			return;
		}

		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}

		public static bool IsOverXX(PortsCollection collection, int xx)
		{
			bool ret = false;

			if(collection == null || collection.Count <= 0)
				return ret;

			foreach(Port port in collection)
			{
				// Each pass overwrites the result, so the value returned is that of the last port
				// in the collection.
				if(IsOverXX(port, xx))
					ret = true;
				else
					ret = false;
			}

			return ret;
		}

		public static bool IsOverXX(Port protocol, int xx)
		{
			if(protocol == null)
				return false;

			if(protocol.iPort1 == xx)
			{
				// A negative iPort2 marks a single value. With xx 6, Port(6, -1) and Port(6, 6)
				// match, but Port(6, 17) does not.
				if(protocol.iPort2 == xx || protocol.iPort2 < 0)
					return true;
			}

			return false;
		}

		public string Svalue
		{
			get
			{
				// Shown in decimal: Lvalue 16 and Hvalue 31 give "16-31", while equal values give
				// just "16".
				return this._Lvalue.ToString() + (this._Lvalue != this._Hvalue ? "-" + this._Hvalue.ToString() : String.Empty);
			}
			set
			{
			}
		}
		public string Description
		{
			get
			{
				return this._description;
			}
			set
			{
				this._description = value;
			}
		}

		public UInt16 Lvalue
		{
			get
			{
				return this._Lvalue;
			}
			set
			{
				this._Lvalue = value;
			}
		}

		public UInt16 Hvalue
		{
			get
			{
				return this._Hvalue;
			}
			set
			{
				this._Hvalue = value;
			}
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			OverXXProtocol overXXProtocol = sender as OverXXProtocol;
			XmlUtils.WriteAttribute(overXXProtocol, "Name", overXXProtocol.Name, w);
			XmlUtils.WriteAttribute(overXXProtocol, "Description", overXXProtocol.Description, w);
			XmlUtils.WriteAttribute(overXXProtocol, "LValue", overXXProtocol.Lvalue, w);
			XmlUtils.WriteAttribute(overXXProtocol, "HValue", overXXProtocol.Hvalue, w);
			return;
		}
	}
}
