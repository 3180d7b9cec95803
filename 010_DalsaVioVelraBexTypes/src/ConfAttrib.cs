using System.Xml;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// One attribute of an element of the agent configuration.
	/// </summary>
	public sealed class ConfAttrib
	{
		private string _Name;
		private string _Value;

		public ConfAttrib(string name, string value)
		{
			_Name = name;
			_Value = value;
		}

		/// <summary>
		/// Writes an empty element that holds the given attributes, in their order.
		/// </summary>
		public static void WriteElementAttributs(XmlTextWriter w, string element, params ConfAttrib[] attributs)
		{
			w.WriteStartElement(element);
			foreach (ConfAttrib a in attributs)
				w.WriteAttributeString(a._Name, a._Value);
			w.WriteEndElement();
		}
	}
}
