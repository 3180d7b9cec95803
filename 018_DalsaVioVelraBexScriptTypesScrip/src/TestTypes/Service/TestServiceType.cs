/*
 * Checks that a named service has a given type. The type is kept in a plain backing field, shown
 * with an enum picker, and placed after the name in the colon-separated label.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Service
{
    public sealed class TestServiceType : TestStringName
    {
	    #region Constructors
		// Default
		public TestServiceType() : base()
		{
			Name = String.Empty;
		}

		// Copy
		public TestServiceType(TestServiceType test) : base(test)
		{
			if (test == null) throw new ArgumentNullException("test");

			Name = test.Name;
			ServiceType = test.ServiceType;
		}

		#endregion

		#region Properties
		private EServiceType m_serviceType;
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[EnumDisplayControlAttribute(null, typeof(EServiceType), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableName("Type")]
		[Rank(2)]
		public EServiceType ServiceType
		{
			get { return m_serviceType; }
			set { m_serviceType = value; }
		}
		#endregion

		#region Behaviour
		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				// Uses the enum's own text, not a localized name, for example "Spooler:" followed
				// by the type value.
				return String.Format(CultureInfo.InvariantCulture, "{0}:{1}",
					Name,
					this.ServiceType);
			}
		}
		#endregion

		#region Xml
		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);

			// Writes only the type, because the base TestStringValue callback already writes Name.
			XmlUtils.WriteAttribute(this, "ServiceType", ServiceType, w);
		}
		#endregion
	}
}
