/*
 * Extends the registry key test with a value name, a content type and content. These properties
 * rank 3 to 5, between the root's Path and its redirection setting. The label joins all five
 * fields with colons. Content is written through GetConfParameters and has each "::" collapsed to
 * ":" after loading from XML.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Registry
{
    /// <summary>
    /// Registry content test; the copy constructor copies ContentType, Name and Content after
    /// TestRegRoot has copied the root fields.
    /// </summary>
    public class TestRegContent : TestRegRoot
	{
	    #region Constructors
		// Default
		public TestRegContent() : base()
		{
		}

		// Copy
		public TestRegContent(TestRegContent test) : base(test)
		{
			if (test == null) throw new ArgumentNullException("test");

			ContentType = test.ContentType;
			// The copy takes Name, ContentType and Content.
			Name = test.Name;
			Content = test.Content;
		}
		#endregion

		#region Properties
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[EnumDisplayControlAttribute(null, typeof(ERegContentType), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableName("Content Type")]
		[Rank(4)]
		public ERegContentType ContentType
		{
		    get;
		    set;
		}
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Name")]
		[Rank(3)]
		public override string Name
		{
		    get;
		    set;
		} = "";

		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Content")]
		[Rank(5)]
		public string Content
		{
		    get;
		    set;
        } = "";
        #endregion

        #region Behaviour
		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				// A root of X, path "Soft\\App", name "Ver", type T and content "1" give
				// "X:Soft\\App:Ver:T:1".
				return String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}:{4}",
					this.RegRoot,
					this.Path,
					this.Name,
					this.ContentType,
					this.Content);
			}
		}
		#endregion

		#region public
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// Runs after the base loader has filled Content. It turns "a::b" into "a:b" and does
			// not touch a single colon.
			base.FromXml(node, ev);

			Content = Content.Replace("::", ":");
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);

			XmlUtils.WriteAttribute(this, "Name", Name, w);
			XmlUtils.WriteAttribute(this, "ContentType", ContentType, w);
			XmlUtils.WriteAttribute(this, "Content", GetConfParameters(Content), w);
		}
		#endregion
	}
}
