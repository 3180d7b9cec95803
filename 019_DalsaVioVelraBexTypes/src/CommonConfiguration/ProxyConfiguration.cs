/*
 * Holds a proxy setting that a property grid can edit, with localized names, display order and
 * converters supplied by attributes. ToXmlCallBack writes each field as an XML attribute through
 * XmlUtils. The copy constructor builds a separate Password object from the source's.
 * DisplayString gives a short summary for display.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
	///<summary>
	/// Stores a network proxy configuration for the console.
	///</summary>
	public sealed class ProxyConfiguration : XmlGenerable
	{
		///<summary>
		/// State.
		///</summary>
		[LocalizableName("__g_column_state__"), Rank(1), LocalizableEnumTypeConverter(new string[] { "Disabled", "Enabled", "System" }, typeof(EProxyState), typeof(GenericEnumTypeConverter))]
		public EProxyState State { get; set; }

		///<summary>
		/// Proxy.
		///</summary>
		[LocalizableName("__g_label_proxy__"), Rank(2)]
		public string ProxyAddress { get; set; }

		///<summary>
		/// Port.
		///</summary>
		[LocalizableName("__g_column_port__"), Rank(3)]
		public ushort ProxyPort { get; set; }

		///<summary>
		/// User.
		///</summary>
		[LocalizableName("__g_label_login__"), Rank(4)]
		public string UserName { get; set; }

		///<summary>
		/// Password.
		///</summary>
		[LocalizableName("__g_label_password__"), TypeConverter(typeof(PasswordNameConverter)), PasswordBoxAttribut(true), Rank(5)]
		public Password Password { get; set; }

		///<summary>
		/// Constructs a ProxyConfiguration.
		///</summary>
		public ProxyConfiguration()
		{
			// By default the proxy is enabled on port 80 with an empty address and no credentials.
			State = EProxyState.Enabled;
			ProxyAddress = String.Empty;
			ProxyPort = 80;
			UserName = String.Empty;
			// Password is set in both constructors, and ToXmlCallBack reads
			// Password.PasswordString without a null check.
			Password = new Password();
		}
		///<summary>
		/// Constructs a ProxyConfiguration.
		///</summary>
		///<param name="from">existing instance</param>
		///<exception cref="ArgumentNullException">If from is null.</exception>
		public ProxyConfiguration(ProxyConfiguration from)
		{
			if (from == null)
			{
				throw new ArgumentNullException("from");
			}

			State = from.State;
			ProxyAddress = from.ProxyAddress;
			ProxyPort = from.ProxyPort;
			UserName = from.UserName;
			// A new Password is built from the source's rather than sharing its reference.
			Password = new Password(from.Password);
		}
		///<summary>
		/// Implements XmlGenerable.
		///</summary>
		public override void ToXmlCallBack(Object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "State", State, w);
			XmlUtils.WriteAttribute(this, "ProxyAddress", ProxyAddress, w);
			XmlUtils.WriteAttribute(this, "ProxyPort", ProxyPort, w);
			XmlUtils.WriteAttribute(this, "UserName", UserName, w);
			// The password is written as its PasswordString.
			XmlUtils.WriteAttribute(this, "Password", Password.PasswordString, w);
		}

		internal string DisplayString()
		{
			if (State == EProxyState.Disabled)
			{
				// Only Disabled shows localized text; Enabled and System both show the raw
				// address, which may be empty.
				return Messages.GetString("Disabled", true);
			}
			else
			{
				return ProxyAddress;
			}
		}
	}
}
