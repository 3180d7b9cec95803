/*
 * Holds software-update settings (check interval, a location path and a version limit) and writes
 * them as XML attributes. The CheckUpdate setter keeps the interval at or above 300 seconds.
 * LimitVersion is stored in public form and converted back to internal form through
 * VersionConverter only when written to XML. The copy constructor builds a new TimeValue for the
 * interval and copies the other two values.
 */
using System;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio._Resources;
using DalsaVio.VelraBex.Types.ServerConfiguration.Patch;
using System.Drawing.Design;

namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	public sealed class MasterUpdateConfiguration : SKObject
	{
		public MasterUpdateConfiguration()
		{
		}

		public MasterUpdateConfiguration(MasterUpdateConfiguration conf)
		{
			if (conf == null)
			{
				throw new ArgumentNullException("conf");
			}

			this._CheckUpdate = new TimeValue(conf.CheckUpdate);
			this._Location = conf.Location;
			// Copies the field directly, so the already-converted value is not passed through
			// InternalToPublicSafe again.
			this._limitVersion = conf._limitVersion;
		}

		[LocalizableName("Check Update Interval")]
		[TypeConverter(typeof(TimeTypeConverterHMS))]
		[Rank(1)]
		public TimeValue CheckUpdate
		{
			get { return this._CheckUpdate; }
			// A null value is ignored and the previous interval is kept; anything under 300
			// seconds is raised to 300 on the assigned object itself, so an interval of 120
			// seconds becomes 300.
			set
			{
				if (value != null)
				{
					this._CheckUpdate = value;
					if (this._CheckUpdate.ToSeconds() < 300)
					{
						this._CheckUpdate.FromSeconds(300);
					}
				}
			}
		}
		/// <summary>
		/// Defaults to 10800 in the HMS format, well above the 300-second floor.
		/// </summary>
		private TimeValue _CheckUpdate = new TimeValue(10800, ETimeValueFormats.HMS);

		[LocalizableName("__g_server_config_local_path__")]
		[TypeConverter(typeof(DalsaVio.VelraBex._Types.LocationTypeConverter))]
		[Editor(typeof(DalsaVio.VelraBex._Types.LocationTypeEditor), typeof(UITypeEditor))]
		[Rank(4)]
		public string Location
		{
			get{ return this._Location; }
			set { this._Location = value; }
		}
		private string _Location = "";

		[LocalizableName("__g_server_label_patch_limit__")]
		[TypeConverter(typeof(VersionConverter))]
		[Rank(10)]
		public string LimitVersion
		{
			get { return this._limitVersion; }
			// Input passes through VersionConverter.InternalToPublicSafe before storage, so the
			// getter returns the public form.
			set { this._limitVersion = VersionConverter.InternalToPublicSafe(value); }
		}
		private string _limitVersion = "0";

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "CheckUpdate", this.CheckUpdate, w);
			XmlUtils.WriteAttribute(this, "Location", this.Location, w);
			// Converted back with PublicToInternal, so the XML carries the internal form while the
			// property shows the public one.
			XmlUtils.WriteAttribute(this, "LimitVersion", VersionConverter.PublicToInternal(this.LimitVersion), w);
		}
	}
}
