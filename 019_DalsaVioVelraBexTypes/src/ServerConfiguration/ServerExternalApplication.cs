/*
 * Holds the reporting language and writes it as the code string produced by
 * ELocaleWriter.FromEnumToIso639. The default constructor takes the value from
 * JalviLiaization.DefaultLocalization, replacing the field's EN initializer. The copy constructor
 * copies it from the source. FromXml adds a null check and then hands the node to the base reader.
 */
using System;
using System.Linq;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	public class ServerExternalApplication : SKObject
	{
		public ServerExternalApplication()
		{
			this._LocaleReporting = JalviLiaization.DefaultLocalization;
		}

		public ServerExternalApplication(ServerExternalApplication from)
		{
			if (from == null)
			{
				throw new ArgumentNullException("from");
			}

			this._LocaleReporting = from._LocaleReporting;
		}

		/// <summary>
		/// EN is only the initializer value; both constructors overwrite it.
		/// </summary>
		private ELocale _LocaleReporting = ELocale.EN;
		[Rank(7)]
		[LocalizableName("Reporting language")]
		[LocalizableEnumTypeConverter(new []
									  	{
											"Deutsch",
											"English",
											"Español",
											"Français",
											"Português (do Brasil)"
									  	},
							 		typeof(ELocale),
									typeof(ELocaleTypeConverter))]
		[EnumDisplayControl(null,
							typeof(EnumDisplayControl),
							typeof(ELocale),
							RemoveNoneValue = false)]
		public ELocale LocaleReporting
		{
			get { return this._LocaleReporting; }
			set { this._LocaleReporting = value; }
		}

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// Rejects a null node before base.FromXml sees it.
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			base.FromXml(node, ev);
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Only the locale is written; the enum is converted to its code string instead of
			// being written as the enum name.
			XmlUtils.WriteAttribute(this, "LocaleReporting", ELocaleWriter.FromEnumToIso639(this.LocaleReporting), w);
		}
	}
}
