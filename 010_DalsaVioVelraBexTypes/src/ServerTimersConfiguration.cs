/*
 * Holds server timing and capacity limits (client count, token refresh, reconnect and log periods,
 * and a maximum agent count) for a property grid, and writes them as attributes through
 * ToXmlCallBack. Each setter ignores an out-of-range value instead of throwing, so an invalid
 * assignment leaves the previous value in place. MaxAgents is bounded, both on read and on write,
 * by the ESS figure of the current environment licence from TypeCore. ConfPeriod has no storage of
 * its own and is derived from TokenRefresh.
 */
using System;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio._Controls;
using System.ComponentModel;
using DalsaVio.ComponentModel;
using DalsaVio._EventLog;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Server timers configuration
	/// </summary>
	public sealed class ServerTimersConfiguration : DalsavioObject
	{
		/// <summary>
		/// Private attributes
		/// </summary>
		private UInt32 _clientCount = 20;
		private UInt32 _TokenRefresh = 300;
		private UInt32 _Reconnect = 300;
		private UInt32 _logsPeriod = 300;
		/// <summary>
		/// Property clientCount
		/// </summary>
		[LocalizableName("Simultaneous connection number")]
		public UInt32 clientCount
		{
			get { return _clientCount; }
			set
			{
				// Values outside 10 to 1000 are dropped silently; assigning 5 keeps the default
				// 20.
				if (value >= 10 && value <= 1000)
				{
					_clientCount = value;
				}
			}
		}

		/// <summary>
		/// Property TokenRefresh
		/// </summary>
		[LocalizableName("Token Refresh Time (sec)")]
		public UInt32 TokenRefresh
		{
			get { return _TokenRefresh; }
			set
			{
				// Anything below 60 seconds is ignored, so assigning 30 keeps the current value.
				if (value < 60)
				{
					return;
				}
				_TokenRefresh = value;
			}
		}

		/// <summary>
		/// Property Reconnect
		/// </summary>
		[LocalizableName("Disconnected Reconnection Time (sec)")]
		public UInt32 Reconnect
		{
			get { return _Reconnect; }
			set
			{
				if (value < 60)
				{
					return;
				}
				_Reconnect = value;
			}
		}

		/// <summary>
		/// Property ConfPeriod
		/// </summary>
		[LocalizableName("__g_conf_refresh_period__")]
		[Browsable(false)]
		public UInt32 ConfPeriod
		{
			// Always twice TokenRefresh; the default 300 gives 600.
			get { return (TokenRefresh * 2); }
		}

		/// <summary>
		/// Property LogsPeriod
		/// </summary>
		[LocalizableName("__g_logs_refresh_period__")]
		public UInt32 LogsPeriod
		{
			get { return _logsPeriod; }
			set
			{
				// Values below 60 are ignored and the previous period stays.
				if (value >= 60)
				{
					_logsPeriod = value;
				}
			}
		}

		/// <summary>
		/// A stored 0 means no limit of its own; the getter then returns the licence figure.
		/// </summary>
		private UInt32 _MaxAgents = 0;
		[LocalizableName("__g_desc_maxagents__")]
		[Rank(4)]
		[DynamicBrowsable()]
		public UInt32 MaxAgents
		{
			get
			{
				Product2 lic = TypeCore.Instance.GetCurrentEnvLicence();
				if (lic != null)
				{
					// With a stored 0 and ESS 50 this returns 50; a stored 80 also returns 50, and
					// a stored 30 returns 30.
					return (_MaxAgents > 0) ? Math.Min(_MaxAgents, (uint)lic.ESS) : (uint)lic.ESS;
				}
				// Without a licence the property reads 0, whatever is stored.
				return 0;
			}
			set
			{
				Product2 lic = TypeCore.Instance.GetCurrentEnvLicence();
				if (lic != null)
				{
					// Also clamped to ESS on write; without a licence the stored value is reset to
					// 0.
					_MaxAgents = Math.Min(value, (uint)lic.ESS);
				}
                else
                {
                    _MaxAgents = 0;
                }
			}
		}

		/// <summary>
		/// cons. gen. constructor
		/// </summary>
		public ServerTimersConfiguration()
		{
		}
		/// <summary>
		/// copy constructor
		/// </summary>
		/// <param name="conf"></param>
		public ServerTimersConfiguration(ServerTimersConfiguration conf)
		{
			_Reconnect = conf.Reconnect;
			_TokenRefresh = conf.TokenRefresh;
			_logsPeriod = conf.LogsPeriod;
			_clientCount = conf._clientCount;
			_MaxAgents = conf._MaxAgents;
		}
		/// <summary>
		/// Make those attributes part of a new xml
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="w"></param>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Reconnect", Reconnect, w);
			XmlUtils.WriteAttribute(this, "TokenRefresh", TokenRefresh, w);
			XmlUtils.WriteAttribute(this, "clientCount", clientCount, w);
			// Writes the stored field rather than the licence-bounded getter, so a 0 that means
			// "use the licence" is saved as 0.
			XmlUtils.WriteAttribute(this, "MaxAgents", _MaxAgents, w);
			XmlUtils.WriteAttribute(this, "ConfPeriod", ConfPeriod, w);
			XmlUtils.WriteAttribute(this, "LogsPeriod", LogsPeriod, w);
		}
	}
}
