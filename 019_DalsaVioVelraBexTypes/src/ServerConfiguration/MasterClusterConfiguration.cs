/*
 * Holds master-mode cluster timing (monitoring interval, communication timeout and a hidden
 * refresh value) and writes all three as XML attributes. The parameterless constructor sets the
 * defaults, and the copy constructor builds new TimeValue objects from the source's.
 */
using System;
using System.ComponentModel;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	public sealed class MasterClusterConfiguration : SKObject
	{
		public MasterClusterConfiguration()
		{
			// Monitoring and timeout default to 30 in the MS format; refresh defaults to 1440 in
			// the HM format.
			this.SlaveMonitoring = new TimeValue(30, ETimeValueFormats.MS);
			this.Timeout = new TimeValue(30, ETimeValueFormats.MS);
			this.Refresh = new TimeValue(1440, ETimeValueFormats.HM);
		}

		public MasterClusterConfiguration(MasterClusterConfiguration conf)
		{
			if (conf == null)
			{
				throw new ArgumentNullException("conf");
			}

			this.SlaveMonitoring = new TimeValue(conf.SlaveMonitoring);
			this.Timeout = new TimeValue(conf.Timeout);
			this.Refresh = new TimeValue(conf.Refresh);
		}

		[TypeConverter(typeof(TimeTypeConverterMS))]
		[LocalizableName("Monitoring Interval")]
		[Rank(1)]
		public TimeValue SlaveMonitoring { get; set; }

		[TypeConverter(typeof(TimeTypeConverterMS))]
		[LocalizableName("Communication Timeout")]
		[Rank(2)]
		public TimeValue Timeout { get; set; }

		/// <summary>
		/// The private setter means Refresh keeps the value set by a constructor, since nothing
		/// else here assigns it.
		/// </summary>
		[Browsable(false)]
		public TimeValue Refresh { get; private set; }

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// The first two attributes are read from sender cast to this type, and Refresh from
			// this instance via ToString.
			MasterClusterConfiguration conf = sender as MasterClusterConfiguration;

			XmlUtils.WriteAttribute(conf, "SlaveMonitoring", conf.SlaveMonitoring, w);
			XmlUtils.WriteAttribute(conf, "Timeout", conf.Timeout, w);
			XmlUtils.WriteAttribute(this, "Refresh", this.Refresh.ToString(), w);
		}
	}
}
