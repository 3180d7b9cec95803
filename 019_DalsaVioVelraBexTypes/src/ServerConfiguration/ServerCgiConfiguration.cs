/*
 * Holds the CGI authentication service settings and writes them all as XML attributes. These cover
 * the activation flag and date window for the server source check, login, password, certificate
 * validity in days, and several hidden or fixed values. The copy constructor copies only part of
 * the state. ToXmlCallBack converts both dates from local time to UTC and adds an MD5 digest when
 * the password is non-empty. Unless ForceClose is set, it also derives a Unix start timestamp and
 * the window length in seconds; when it is set, both are written as zero.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Security.Cryptography;
using System.Text;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using System.Xml;

namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	public sealed class ServerCgiConfiguration : SKObject
	{
		private string _id = string.Empty;
		/// <summary>
		/// Root, Cert and Secret have getters only, so these initial values are what ToXmlCallBack
		/// writes.
		/// </summary>
		private string _root = @"..\..\root.pem";
		private string _cert = @"..\..\rootcert.pem";
		private string _secret = "<SECRET_PLACEHOLDER>";
		private DateValue _startSoftId = new DateValue(DateTime.Today);
		private DateValue _endSoftId = new DateValue(DateTime.Today.AddYears(10));
		private string _userName = string.Empty;
		private SKPassword _password = new SKPassword();
		/// <summary>
		/// Validity in days; 3650 is about ten years, in line with the default end date.
		/// </summary>
		private UInt32 _duration = 3650;
		private string _rootPass = "<SECRET_PLACEHOLDER>";
		[Browsable(false)]
		public string Id
		{
			get { return this._id; }
			set { this._id = value; }
		}

		[Browsable(false)]
		public string Root
		{
			get { return this._root; }
		}

		[Browsable(false)]
		public string Cert
		{
			get { return this._cert; }
		}

		[Browsable(false)]
		public string Secret
		{
			get { return this._secret; }
		}

		[EnumDisplayControl(new[]
							{
								"generic_notification_enabled", 
								"generic_notification_disabled"
							},
							typeof(EnumDisplayControl),
							typeof(EOnOff),
							RemoveNoneValue = true)]
		[LocalizableEnumTypeConverter(new[]
									  	{
											"__enum_trust_enabled__",
											"__enum_trust_disabled__"
									  	},
									  typeof(EOnOff),
									  typeof(GenericEnumTypeConverter))]
		[LocalizableName("Checking server source")]
		[Rank(0)]
		public EOnOff ActivateSoftId
		{
			get { return this._activateSoftId; }
			set { this._activateSoftId = value; }
		}
		/// <summary>
		/// No initializer, so it starts at EOnOff's default value.
		/// </summary>
		private EOnOff _activateSoftId;

		[TypeConverter(typeof(DateTypeConverter))]
		[Editor(typeof(DateTypeEditor), typeof(UITypeEditor))]
		[LocalizableName("Start time")]
		[Rank(1)]
		public DateValue StartSoftId
		{
			get { return this._startSoftId; }
			set { this._startSoftId = value; }
		}

		[TypeConverter(typeof(DateTypeConverter))]
		[Editor(typeof(DateTypeEditor), typeof(UITypeEditor))]
		[LocalizableName("End time")]
		[Rank(2)]
		public DateValue EndSoftId
		{
			get { return this._endSoftId; }
			set { this._endSoftId = value; }
		}

		[LocalizableName("Login for Cgi Authentication")]
		[Browsable(true)]
		[Rank(3)]
		public string UserName
		{
			get { return this._userName; }
			set { this._userName = value; }
		}

		[LocalizableName("Password for Cgi Authentication")]
		[PasswordBoxAttribut(true)]
		[TypeConverter(typeof(SKPasswordNameConverter))]
		[Browsable(true)]
		[Rank(4)]
		public SKPassword Password
		{
			get { return this._password; }
			set { this._password = value; }
		}

		[LocalizableName("Certificate Validity (day(s))")]
		[Rank(5)]
		public UInt32 Duration
		{
			get { return this._duration; }
			set { this._duration = value; }
		}

		[Browsable(false)]
		public string RootPass
		{ 
			get { return this._rootPass; }
			set { this._rootPass = value; }
		}

		[Browsable(false)]
		public Boolean ForceClose { get; set; }

		public ServerCgiConfiguration()
		{
		}

		/// <summary>
		/// Id, Root, Cert, Secret and ForceClose are not copied; the first four keep their initial
		/// values and ForceClose stays false.
		/// </summary>
		public ServerCgiConfiguration(ServerCgiConfiguration conf)
		{
			if (conf == null)
			{
				throw new ArgumentNullException("conf");
			}

			this._activateSoftId = conf._activateSoftId;

			this._startSoftId = conf._startSoftId;
			this._endSoftId = conf._endSoftId;

			this._userName = conf._userName;
			this._password = conf._password;

			this._rootPass = conf._rootPass;
			this._duration = conf.Duration;
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Most values come from sender cast to this type, while the hash input and the two
			// date strings use this instance; the two are the same object when the serializer
			// passes itself as sender.
			ServerCgiConfiguration conf = sender as ServerCgiConfiguration;

			XmlUtils.WriteAttribute(conf, "Id", conf.Id, w);
			XmlUtils.WriteAttribute(conf, "Root", conf.Root, w);
			XmlUtils.WriteAttribute(conf, "Cert", conf.Cert, w);
			XmlUtils.WriteAttribute(conf, "Secret", conf.Secret, w);

			// The activation flag is written both as "1" or "0" and as the enum value.
			XmlUtils.WriteAttribute(conf, "ActivateSoftIdInt", (conf.ActivateSoftId == EOnOff.On ? "1" : "0"), w);
			XmlUtils.WriteAttribute(conf, "ActivateSoftId", conf.ActivateSoftId, w);
			XmlUtils.WriteAttribute(conf, "UserName", conf.UserName, w);
			XmlUtils.WriteAttribute(conf, "Password", conf.Password.PasswordString, w);

			// PasswordMD5 is omitted entirely when the password string is null or empty.
			if (!string.IsNullOrEmpty(conf.Password.PasswordString))
			{
				var hash = new stringMD5();

				using (MD5 md5 = new MD5CryptoServiceProvider())
				{
					// Hashes the UTF-8 bytes of the password into the 16-byte MD5 digest, which
					// stringMD5 then formats through GetMd5HashString.
					hash.md5 = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(this._password.PasswordString));
				}

				XmlUtils.WriteAttribute(conf, "PasswordMD5", hash.GetMd5HashString(), w);
			}

			XmlUtils.WriteAttribute(conf, "RootPass", conf.RootPass, w);

			XmlUtils.WriteAttribute(conf, "StartSoftId", DateUtils.DateTimeLocalToUtc(this.StartSoftId.Time).ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo), w);
			XmlUtils.WriteAttribute(conf, "EndSoftId", DateUtils.DateTimeLocalToUtc(this.EndSoftId.Time).ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo), w);
			// With ForceClose set, the start timestamp and window length are both written as "0",
			// while StartSoftId and EndSoftId above are still written.
			if (!this.ForceClose)
			{
				XmlUtils.WriteAttribute(conf, "StartSoftIdUnixTS", DateUtils.DateTimeUtcToUnixTime(DateUtils.DateTimeLocalToUtc(conf.StartSoftId.Time)).ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo), w);
				// Window length in seconds from the local times; the default ten-year window comes
				// to roughly 315.5 to 315.6 million seconds depending on leap days.
				XmlUtils.WriteAttribute(conf, "Time", (conf.EndSoftId.Time - conf.StartSoftId.Time).TotalSeconds.ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo), w);
			}
			else
			{
				XmlUtils.WriteAttribute(conf, "StartSoftIdUnixTS", "0", w);
				XmlUtils.WriteAttribute(conf, "Time", "0", w);
			}

			XmlUtils.WriteAttribute(conf, "Duration", conf.Duration, w);
		}
	}
}
