using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace DalsaVio._Utils
{
	/// <summary>
	/// Base of the objects written to XML as an element named by their type, whose attributes are
	/// written by ToXmlCallBack and read back into the properties of the same names.
	/// </summary>
	public abstract class XmlGenerable : IXmlGenerable
	{
		protected string _Key = null;
		private bool _FromXmlSuccessful = true;
		private byte[] _Data = null;

		[Browsable(false)]
		[DefaultValue(true)]
		public bool FromXmlSuccessful
		{
			get { return _FromXmlSuccessful; }
			set { _FromXmlSuccessful = value; }
		}

		/// <summary>
		/// The name the older types use for FromXmlSuccessful.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsValide
		{
			get { return _FromXmlSuccessful; }
			set { _FromXmlSuccessful = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Key
		{
			get { return _Key; }
			set { _Key = value; }
		}

		/// <summary>
		/// The XML last generated for this object (XmlUtils.GenerateDataAndGetMd5).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public byte[] Data
		{
			get { return _Data; }
			set { _Data = value; }
		}

		public virtual void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			XmlUtils.FillObjectFromXml(this, node);
		}

		public virtual void ToXml(XmlTextWriter writer)
		{
			XmlUtils.WriteObjectoToXml(this, writer);
		}

		public virtual void ToXmlCallBack(object sender, XmlTextWriter w)
		{
		}

		/// <summary>
		/// A setting as the agent configuration writes it: "1" for the first member of its enum
		/// (Enabled, Allowed...), else "0".
		/// </summary>
		public static string getOnOff(Enum value)
		{
			return Convert.ToInt32(value, CultureInfo.InvariantCulture) == 0 ? "1" : "0";
		}

		/// <summary>
		/// Writes &lt;name attribute="1|0" rid="rid"/&gt; to the agent configuration.
		/// </summary>
		public static void WriteValue(string name, string attribute, Enum value, string rid, XmlTextWriter writer)
		{
			writer.WriteStartElement(name);
			writer.WriteAttributeString(attribute, getOnOff(value));
			writer.WriteAttributeString("rid", rid);
			writer.WriteEndElement();
		}
	}
}
