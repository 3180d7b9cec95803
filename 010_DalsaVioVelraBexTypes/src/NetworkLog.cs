/*
 * A log entry for network events that adds metadata, source and destination IP, a code and two
 * protocol fields to the base Log. Each is a plain string property with no validation, so any
 * value, including null, is stored as given.
 */
using System.DirectoryServices;

using DalsaVio.VelraBex.Plugins;
using DalsaVio._Utils;
using DalsaVio._Controls;


namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for NetworkLog.
	/// </summary>
	public class NetworkLog : Log
	{
		/// <summary>
		/// All six fields start as empty strings, so a newly built entry holds no null until a
		/// setter stores one.
		/// </summary>
		protected string _MetaData = string.Empty;
		protected string _IpDst = string.Empty;
		protected string _IpSrc = string.Empty;
		protected string _Code = string.Empty;
		protected string _Proto1 = string.Empty;
		protected string _Proto2 = string.Empty;

		public NetworkLog()
		{
		}

		public string MetaData
		{
			get
			{
				return _MetaData;
			}

			set
			{
				_MetaData = value;
			}
		}

		public string IpDst
		{
			get
			{
				return _IpDst;
			}

			set
			{
				_IpDst = value;
			}
		}

		public string IpSrc
		{
			get
			{
				return _IpSrc;
			}

			set
			{
				_IpSrc = value;
			}
		}

		public string Code
		{
			get
			{
				return _Code;
			}

			set
			{
				_Code = value;
			}
		}

		public string Proto1
		{
			get
			{
				return _Proto1;
			}

			set
			{
				_Proto1 = value;
			}
		}

		public string Proto2
		{
			get
			{
				return _Proto2;
			}

			set
			{
				_Proto2 = value;
			}
		}
	}
}
