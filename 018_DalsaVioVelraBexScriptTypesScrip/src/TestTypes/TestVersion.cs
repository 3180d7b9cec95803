/*
 * Checks a version given as an unsigned integer. The value is copied in the copy constructor and
 * written as the TVersion attribute.
 */
using System;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
    public class TestVersion : Test
	{
	    #region Constructors
		// Default
		public TestVersion() : base()
		{
		}

		// Copy
		public TestVersion(TestVersion test) : base(test)
		{
			if (test == null) throw new ArgumentNullException("test");

			TVersion = test.TVersion;
		}
		#endregion

		#region Properties
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Value")]
		[Rank(1)]
		public uint TVersion
		{
		    get;
		    set;
		}
		#endregion

		#region public
		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);

			XmlUtils.WriteAttribute(this, "TVersion", TVersion, w);
		}
		#endregion
	}
}
