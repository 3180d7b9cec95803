namespace DalsaVio.VelraBex._Types
{
	using			DalsaVio._Localization;
	using			DalsaVio._Utils;

	using			System;
	using			System.Collections;
	using			System.ComponentModel;
	using			System.Text;

	// ----------------------------------------------------------------------------
	public class HostCollection : XmlGenerableCollection
	{
		private skEntity			_Parent;
       
		// -----------------------------------------------------------------------
		public			HostCollection()
		{
		}
        
		// -----------------------------------------------------------------------
		/// <summary>
		/// Constructor by copy
		/// </summary>
		/// <param name="from">Source collection</param>
		public			HostCollection(HostCollection from)
		{
			// Each Host is copied through its copy constructor; a host whose copy or add throws is
			// silently left out, so the result can be shorter than the source.
			foreach (Host host in from)
			{
				try		{ Add(new Host(host));}
				catch	(Exception) {}
			}
            
			// Only the reference is assigned, so both collections point at the same parent object.
			_Parent = from.Parent;
		}

		// ----------------------------------------------------------------------
		[Browsable(false)]
		public skEntity	Parent
		{
			get
			{
				return _Parent;
			}
			set
			{
				_Parent = value;
			}
		}
        
		// -----------------------------------------------------------------------
		public static ArrayList	GetAddresses(string addresses)
		{
			ArrayList	ret = new ArrayList();

			if (addresses == null || addresses.Length == 0)
				return ret;

			// Commas and pipes are turned into semicolons so that one Split handles all three
			// separators; for example "a, b|a;;c" yields ["a","b","c"].
			addresses = addresses.Replace(",", ";");
			addresses = addresses.Replace("|", ";");
			string[] addr = addresses.Split(';') ;

			if (addresses == null || addresses.Length == 0)
				return ret;

			for (int i = 0; i < addr.Length; i++)
			{
				string tmp = addr[i].Trim();

				if (tmp == null || tmp.Length == 0)
					continue;

				// Despite its name, true here means the entry is new and should be added; it is
				// set to false when a duplicate is found.
				bool	isAlreadypresent = true;

				foreach (string s in ret)
				{
					if (s == tmp)
					{
						isAlreadypresent = false;

						break;
					}
				}

				if (isAlreadypresent)
					ret.Add(tmp);
			}

			return ret;
		}
        
		// ----------------------------------------------------------------------
		public static string GetAddress(string addresses)
		{
			ArrayList tmp = GetAddresses(addresses);

			if (tmp == null || tmp.Count == 0)
				return string.Empty;

			// Returns only the first distinct non-empty address, or an empty string when none
			// exists.
			return tmp[0] as string;
		}

		// -----------------------------------------------------------------------
		public void		All()
		{
			try
			{
				List.Clear();
				Host	host = new Host("0.0.0.0/0");
				host.Type = eHostType.All;
				List.Add(host);
			}
			catch (Exception) {}
		}

		// ----------------------------------------------------------------------
		public void Add(Host host)
		{
			try
			{
				List.Add(host);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
        
		// ----------------------------------------------------------------------
		public void Remove(Host group)
		{
			List.Remove(group);
		}

		// ----------------------------------------------------------------------
		public static HostCollection	ConvertFrom(Type type, string value)
		{
			if (type == null)
				return null;

			// If type has no parameterless constructor, creation throws; if it does not derive
			// from HostCollection, ret is null, each Add below fails inside the try, and null is
			// returned.
			HostCollection	ret = Activator.CreateInstance(type) as HostCollection;

			if (value == null)
				return ret;

			ArrayList addr = GetAddresses(value);

			if (addr == null || addr.Count == 0)
				return ret;

			for (int i = 0; i < addr.Count; i++)
			{
				string tmp = (addr[i] as string).Trim();

				if (tmp == null || tmp.Length == 0)
					continue;

				Host host = new Host(string.Empty);

				try
				{
					// A fresh empty Host is passed as the target for each parse; entries that fail
					// to parse are skipped without error.
					ret.Add(Host.ConvertFrom(host, tmp, eAddressType.All));
				}
				catch (Exception) {}
			}

			return ret;
		}

		// ----------------------------------------------------------------------
		public static string	ConvertTo(HostCollection collection)
		{
			if (collection == null)
				return string.Empty;

			StringBuilder	sb = new StringBuilder();

			int count = 0;

			// An empty collection yields the localized "Not Set" text rather than an empty string.
			if (collection != null && collection.Count == 0)
				return Messages.GetString("Not Set");

			foreach (Host host in collection)
			{
				if (host.strHost != null && host.strHost.Length != 0 && host.strHost != "0.0.0.0/0")
					sb.Append(host.strHost);
				else
					sb.Append(Messages.GetString("All Addresses"));

				if (count != (collection.Count - 1))
				{
					sb.Append(";");
				}
                
				count++;
			}

			return sb.ToString();
		}
        
		public string ToString()
		{
			StringBuilder	sb = new StringBuilder();

			int count = 0;

			foreach (Host host in List)
			{
				if (host.strHost != null && host.strHost.Length != 0)
				{
					sb.Append(((int)host.Type) + "x" + host.strHost);

					if (count != (List.Count - 1))
					{
						sb.Append(";");
					}
				}
				count++;
			}

			return sb.ToString();
		}

		public string ToStringWithoutType()
		{
			StringBuilder	sb = new StringBuilder();

			int count = 0;

			foreach (Host host in List)
			{
				if (host.strHost != null && host.strHost.Length != 0)
				{
					sb.Append(host.strHost);

					if (count != (List.Count - 1))
					{
						sb.Append(";");
					}
				}
				count++;
			}

			return sb.ToString();
		}

		[Browsable(false)]
		public override Type Type
		{
			get
			{
				return typeof(Host);
			}
		}
	}

	public sealed class MACSRCHostCollection : HostCollection
	{
		public MACSRCHostCollection() : base()
		{ }

		public MACSRCHostCollection(HostCollection from) : base(from)
		{ }
	}

	public sealed class MACDSTHostCollection : HostCollection
	{
		public MACDSTHostCollection() : base()
		{ }

		public MACDSTHostCollection(HostCollection from) : base(from)
		{ }
	}

	public sealed class IPSRCHostCollection : HostCollection
	{
		public IPSRCHostCollection() : base()
		{ }

		public IPSRCHostCollection(HostCollection from) : base(from)
		{ }
	}

	public sealed class IPDSTHostCollection : HostCollection
	{
		public IPDSTHostCollection() : base()
		{ }

		public IPDSTHostCollection(HostCollection from) : base(from)
		{ }
	}
}
