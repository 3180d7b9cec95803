using System;
using System.Collections.Generic;
using System.Linq;

namespace DalsaVio.VelraBex.Nep
{
	/// <summary>
	/// A host of the key database that a recovery file can be made for; the list views show
	/// HostName, IP and CreateDate.
	/// </summary>
	public class HostInfo
	{
		public string HostName { get; set; }
		public string IP { get; set; }
		public long HostId { get; set; }
		public DateTime CreateDate { get; set; }
	}

	public class NepHostList : List<HostInfo>
	{
		public void AddHost(string hostName, string ip, long hostId, DateTime createDate)
		{
			Add(new HostInfo { HostName = hostName, IP = ip, HostId = hostId, CreateDate = createDate });
		}

		/// <summary>
		/// The hosts of this list that the other one also holds.
		/// </summary>
		public IEnumerable<HostInfo> Union(IEnumerable<HostInfo> hosts)
		{
			var included = new HashSet<HostInfo>(hosts);
			return this.Where(host => included.Contains(host));
		}

		/// <summary>
		/// The hosts of this list that the other one does not hold.
		/// </summary>
		public IEnumerable<HostInfo> NotIn(IEnumerable<HostInfo> hosts)
		{
			var excluded = new HashSet<HostInfo>(hosts);
			return this.Where(host => !excluded.Contains(host));
		}
	}
}
