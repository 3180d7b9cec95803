/*
 * Holds the CGI agent's soft-id activation window, login account and certificate lifetime, and
 * shows them in a property grid through rank, name, converter and editor attributes. ToXmlCallBack
 * stores each field as an attribute in the preference file. ToConfXml emits the legacy conf, path
 * and cert elements, plus an account element when credentials are set. ToConfXml ends by closing
 * one element that its caller must already have opened, so the caller has to write a start element
 * before calling it.
 */
using System;
using System.Text;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Types;
using System.Xml;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Drawing.Design;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// represents cgi configuration parameters
	/// </summary>
	public sealed class ServerCgiConfiguration : DalsavioObject
	{
		/// <summary>
		/// private attributes
		/// </summary>
		private eOnOff _ActivateSoftId;
		/// <summary>
		/// Start defaults to today at midnight and end to ten years later, so the legacy time span
		/// is about 3652 days unless changed.
		/// </summary>
		private LearningDate _StartSoftID = new LearningDate(System.DateTime.Today);
		private LearningDate _EndSoftID = new LearningDate(System.DateTime.Today.AddYears(10));
		private string _UserName = String.Empty;
		private Password _PassWord = new Password();
		/// <summary>
		/// Default certificate validity of 3650 days, written unchanged as the cert duration
		/// attribute.
		/// </summary>
		private UInt32 _Duration = 3650;
		private string _RootPass = "<root-pem-secret>";
		/// <summary>
		/// ActivateSoftId
		/// </summary>
		[Rank(0)]
		[LocalizableName("Checking server source")]
		[LocalizableEnumTypeConverter(new string[] { "On", "Off", }, typeof(eOnOff), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.img_SkyrecratelogoSmall, StaticImageList.eImages.img_SkyrecratelogogreySmall, }, typeof(eOnOff), typeof(EnumDisplayControl), true, false, true, false)]
		public eOnOff ActivateSoftId
		{
			get { return _ActivateSoftId; }
			set { _ActivateSoftId = value; }
		}
		/// <summary>
		/// StartSoftID
		/// </summary>
		[Rank(1)]
		[LocalizableName("Start time")]
		[TypeConverter(typeof(DateTypeConverter))]
		[Editor(typeof(DateTypeEditor), typeof(UITypeEditor))]
		public LearningDate StartSoftID
		{
			get { return _StartSoftID; }
			set { _StartSoftID = value; }
		}
		/// <summary>
		/// EndSoftID
		/// </summary>
		[Rank(2)]
		[LocalizableName("End time")]
		[TypeConverter(typeof(DateTypeConverter))]
		[Editor(typeof(DateTypeEditor), typeof(UITypeEditor))]
		public LearningDate EndSoftID
		{
			get { return _EndSoftID; }
			set { _EndSoftID = value; }
		}
		/// <summary>
		/// User Name
		/// </summary>
		[Rank(3)]
		[LocalizableName("Login for Cgi Authentication")]
		[Browsable(true)]
		public string UserName
		{
			get { return _UserName; }
			set { _UserName = value; }
		}
		/// <summary>
		/// User password
		/// </summary>
		[Rank(4)]
		[LocalizableName("Password for Cgi Authentication")]
		[PasswordBoxAttribut(true)]
		[TypeConverter(typeof(PasswordNameConverter))]
		[Browsable(true)]
		public Password PassWord
		{
			get { return _PassWord; }
			set { _PassWord = value; }
		}
		/// <summary>
		/// certificate duration in days
		/// </summary>
		[Rank(5)]
		[LocalizableName("Certificate Validity (day(s))")]
		public UInt32 Duration
		{
			get { return _Duration; }
			set { _Duration = value; }
		}
		/// <summary>
		/// Root PEM password
		/// </summary>
		[Browsable(false)]
		public string RootPass
		{
			get { return _RootPass; }
			set { _RootPass = value; }
		}
		/// <summary>
		/// Generic constructor
		/// </summary>
		public ServerCgiConfiguration() { }
		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="conf"></param>
		public ServerCgiConfiguration(ServerCgiConfiguration conf)
		{
			_ActivateSoftId = conf._ActivateSoftId;
			_UserName = conf._UserName;
			_PassWord = conf._PassWord;
			_EndSoftID = conf._EndSoftID;
			_RootPass = conf._RootPass;
			_StartSoftID = conf._StartSoftID;
			// Reads Duration through its property; the getter returns the field as is, so this
			// matches a direct field copy.
			_Duration = conf.Duration;
		}
		/// <summary>
		/// Make part of the Xml current panel content
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="w"></param>
		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			// Values are taken from sender rather than this, so the callback serialises whichever
			// ServerCgiConfiguration instance is passed in.
			ServerCgiConfiguration obj = sender as ServerCgiConfiguration;

			XmlUtils.WriteAttribute(obj, "ActivateSoftId", obj.ActivateSoftId, w);
			XmlUtils.WriteAttribute(obj, "UserName", obj.UserName, w);
			// Stores the password text from PasswordString rather than the Password object itself.
			XmlUtils.WriteAttribute(obj, "PassWord", obj.PassWord.PasswordString, w);
			XmlUtils.WriteAttribute(obj, "EndSoftID", obj.EndSoftID, w);
			XmlUtils.WriteAttribute(obj, "RootPass", obj.RootPass, w);
			XmlUtils.WriteAttribute(obj, "StartSoftID", obj.StartSoftID, w);
			XmlUtils.WriteAttribute(obj, "Duration", obj.Duration, w);
		}
		/// <summary>
		/// Make Xml legacy
		/// </summary>
		/// <param name="w"></param>
		/// <param name="forceclose"></param>
		public void ToConfXml(XmlTextWriter w, bool forceclose)
		{
			w.WriteStartElement("conf");
			{
				w.WriteAttributeString("agent", "modrootcert");
				w.WriteStartElement("soft");
				{
					w.WriteAttributeString("id", "");
					// Subtracts the enum's integer value from 1, so an enum value of 0 writes "1"
					// and a value of 1 writes "0".
					w.WriteAttributeString("activate", (1 - (int)ActivateSoftId).ToString());
				}; w.WriteEndElement();
				w.WriteStartElement("time");
				{
					// With forceclose set, start and time are both written as 0 instead of the
					// configured window.
					if (!forceclose)
					{
						w.WriteAttributeString("start", DateUtils.DateTimeUtcToUnixTime(StartSoftID.Time).ToString());
						// Span in seconds between end and start; a start at today and an end 3652
						// days later gives 3652 × 86400 = 315532800.
						w.WriteAttributeString("time", (EndSoftID.Time - StartSoftID.Time).TotalSeconds.ToString());
					}
					else
					{
						w.WriteAttributeString("start", "0");
						w.WriteAttributeString("time", "0");
					}
				}; w.WriteEndElement();
			}; w.WriteEndElement();
			w.WriteStartElement("path");
			{
				// Fixed relative paths, written the same for every instance.
				w.WriteAttributeString("root", "..\\..\\root.pem");
				w.WriteAttributeString("cert", "..\\..\\rootcert.pem");
			}; w.WriteEndElement();
			w.WriteStartElement("cert");
			{
				// Written as a fixed literal, independent of the RootPass property.
				w.WriteAttributeString("secret", "<root-pem-secret>");
				w.WriteAttributeString("duration", Duration.ToString());
			}; w.WriteEndElement();
			// The account element appears only when both the password text and the user name are
			// non-empty; otherwise no login data is written.
			if (!string.IsNullOrEmpty(_PassWord.PasswordString) && !string.IsNullOrEmpty(_UserName))
			{
				stringMD5 key = new stringMD5();
				MD5 md5 = new MD5CryptoServiceProvider();
				using (md5)
				{
					// Hashes the UTF-8 bytes of the password text with MD5; stringMD5.getstring
					// then turns the digest into the attribute text.
					key.md5 = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(_PassWord.PasswordString));
				}
				w.WriteStartElement("account");
				{
					w.WriteAttributeString("login", _UserName);
					w.WriteAttributeString("password", key.getstring());

				}; w.WriteEndElement();
			}
			// Closes an element opened by the caller before this call, since conf, path, cert and
			// account are all closed above.
			w.WriteEndElement();
		}
	}
}
