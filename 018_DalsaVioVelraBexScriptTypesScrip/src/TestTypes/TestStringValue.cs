/*
 * Serves as the base for tests whose single parameter is a string Name, shown as "Value". The
 * label is the name itself, and the XML writer adds it as the Name attribute after the base
 * attributes.
 */
using System.ComponentModel;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
    public class TestStringValue : Test
	{
	    #region Constructors
		// Default
		public TestStringValue() : base()
		{
		}

		// Copy
		public TestStringValue(TestStringValue test) : base(test)
		{
		}
		#endregion

		#region Properties
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Value")]
		[Rank(1)]
		public override string Name
		{
			get;
			set;
		}

		[Browsable(false)]
		public override string ToLabelParameters
		{
			// Subclasses that change the label, such as service state, override this property.
			get { return Name; }
		}
		#endregion

		#region public
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);

			XmlUtils.WriteAttribute(this, "Name", Name, w);
		}
		#endregion
	}
}
