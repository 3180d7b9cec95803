/*
 * Shows a conditional keyword (IF AND, IF OR or IF NOT) as a statement node, with its value held
 * in an eKeyWord field. Its label is always derived from that value through KeywordConverter, so
 * the editable Name is never displayed. For project XML it writes Type and DiffId attributes and
 * then its children. For configuration XML it writes an element named after the enum member, such
 * as <ifand>, and puts its children's configuration output inside it. KeywordConverter turns enum
 * values into localized text for display, parses enum member names back into values, and writes
 * raw member names as XML strings.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

using DalsaVio._Types;
using DalsaVio._Controls;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	[ImageIndex(134)]
    public class KeyWord : Statement 
    {
	private eKeyWord _Type;


	public KeyWord()
	    : base()
	{
	}


	public KeyWord(KeyWord keyword) :
	    base(keyword)
	{
	    // The base constructor copies the shared statement state, and only the keyword value needs
	    // copying here.
	    Type = keyword.Type;
	}


	[LocalizableName("KeyWord")]
	[Rank(0)]
	[LocalizableEnumTypeConverter(
	    new string[]
		{
		    "IF AND",
		    "IF OR",
		    "IF NOT"
		},
	    typeof(eKeyWord), typeof(GenericEnumTypeConverter)
	)]
	[EnumDisplayControl(
	    new object[] { StaticImageList.eImages.Keyword, StaticImageList.eImages.Keyword, StaticImageList.eImages.Keyword },
	    typeof(eKeyWord), typeof(EnumDisplayControl),
	    true, false, false, false)]
	[LocalizableCategory("Properties", 0, 37)]
	public eKeyWord Type
	{	
	    get
	    {
		return _Type;
	    }
	    set
	    {
		_Type = value;
	    }	    
	}	

	[Browsable(false)]
	public override string Name
	{
	    get
	    {
		return _Name;
	    }
	    set
	    {
		_Name = value;
	    }
	}


	[SkyDiffBrowsable(false)]
	[Browsable(false)]
	public override string Label
	{
	    get
	    {
		// The label is computed on each read from the keyword, so it follows any change to Type;
		// for example, ifor gives Messages.GetString("IF OR").
		return KeywordConverter.ConvertTo(_Type);
	    }
	}


	[SkyDiffBrowsable(false)]
	[Browsable(false)]
	public override eBatchType enumType
	{
	    get
	    {
		return eBatchType.undef;
	    }
	}


	[Browsable(false)]
		[SkyDiffBrowsable(false)]
	public override String DBType
	{
	    get
	    {
		return string.Empty;
	    }
	}


	public override void ToXmlCallBack(object sender, XmlTextWriter w)
	{
	    // The attributes are written before the children collection, so they land on the element
	    // that is already open.
	    XmlUtils.WriteAttribute(this, "Type", Type, w);
	    XmlUtils.WriteAttribute(this, "DiffId", DiffId, w);
	    XmlUtils.WriteCollectionToXml(this.Children, w);
	}

	public override void ToConfXml(XmlTextWriter writer)
	{
	    try
	    {
		// A null writer produces no output and raises no exception.
		if (writer == null)
		{
		    return;
		}
		try
		{		    
		    // Enum.ToString gives the member name, so ifnot produces <ifnot>, and the child
		    // statements' configuration elements are nested inside it.
		    writer.WriteStartElement(Type.ToString());
		    if (Children != null)
		    {
			Children.ToConfXml(writer);
		    }
		    writer.WriteEndElement();
		}
		catch (Exception e)
		{
		    Logger.Instance.ShowException(e, Logger.eLogMode.CONSOLE);		    
		}
	    }
	    catch (Exception ex)
	    {
		Logger.Instance.ShowException(ex, Logger.eLogMode.CONSOLE);
	    }
	}
    }


    public sealed class KeywordConverter : CustomTypeConverter
    {
	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
	    // Returning false for every source type tells callers that check CanConvertFrom first not
	    // to offer conversion from text.
	    return false;
	}


	/// <summary>
	/// Each of the three known values maps to its localized text; any other value, or a lookup that
	/// throws, yields an empty string.
	/// </summary>
	public static string ConvertTo(eKeyWord type)
	{
	    try
	    {
		if (type == eKeyWord.ifand)
		{
		    return Messages.GetString("IF AND");
		}
		if (type == eKeyWord.ifor)
		{
		    return Messages.GetString("IF OR");
		}
		if (type == eKeyWord.ifnot)
		{
		    return Messages.GetString("IF NOT");
		}		
		return string.Empty;
	    }
	    catch (Exception ex)
	    {
		Logger.Instance.ShowException(ex, Logger.eLogMode.CONSOLE);
	    }
	    return string.Empty;
	}


	public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
	{
	    try
	    {
		// The destination type is ignored. A null or non-eKeyWord value fails the cast; the
		// failure is logged and an empty string is returned.
		return ConvertTo((eKeyWord)value);
	    }
	    catch (Exception ex)
	    {
		Logger.Instance.ShowException(ex, Logger.eLogMode.CONSOLE);
	    }
	    return string.Empty;
	}


	public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
	{
	    try
	    {
		// This expects the enum member name, such as "ifand", not the localized label, and the
		// match is case-sensitive. A null, non-string or unknown value throws, is logged, and
		// gives null.
		return Enum.Parse(typeof(eKeyWord), value as string);
	    }
	    catch (Exception ex)
	    {
		Logger.Instance.ShowException(ex, Logger.eLogMode.CONSOLE);
	    }
	    return null;
	}


	public override string ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, Object value)
	{
	    try
	    {		
		// This writes the member name, which is the form ConvertFrom parses back. A null value
		// throws and yields an empty string.
		return value.ToString();
	    }
	    catch (Exception ex)
	    {
		Logger.Instance.ShowException(ex, Logger.eLogMode.CONSOLE);
	    }

	    return string.Empty;
	}
    }

}
