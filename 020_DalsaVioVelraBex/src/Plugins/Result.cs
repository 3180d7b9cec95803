/*
 * Models the true and false branches of a condition as statement nodes whose configuration XML is
 * one element wrapping their children. The element name comes from skStatement.sResultTrue or
 * sResultFalse. ResultTrue and ResultFalse choose which one by passing a fixed flag to the
 * two-argument ToConfXml. The label is the node's Name, and the node has no batch type and no DB
 * type.
 */
using System;
using System.ComponentModel;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class Result : Statement
    {

	public Result()
	    : base()
	{
	}


	[SkyDiffBrowsable(false)]
	[Browsable(false)]
	public override string Label
	{
	    get
	    {
		return Name;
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
	public override string DBType
	{
	    get
	    {
		return string.Empty;
	    }
	}


	/// <summary>
	/// The inner try surrounds only the children, so a failing child is logged and WriteEndElement
	/// still runs, which keeps the opened element balanced.
	/// </summary>
	public void ToConfXml(XmlTextWriter writer, bool result)
	{
	    try
	    {
		if (writer == null)
		{
		    return;
		}
		writer.WriteStartElement(result ? skStatement.sResultTrue : skStatement.sResultFalse);
		try
		{
		    if (Children != null)
		    {
			Children.ToConfXml(writer);
		    }
		}
		catch (Exception e)
		{
		    Logger.Instance.ShowException(e, Logger.eLogMode.CONSOLE);
		}

		writer.WriteEndElement();
	    }
	    catch (Exception ex)
	    {
		Logger.Instance.ShowException(ex, Logger.eLogMode.CONSOLE);
	    }
	}
    }


	public class ResultTrue : Result
    {

	public ResultTrue()
	    : base()
	{
	}


	public override void ToConfXml(XmlTextWriter writer)
	{
	    try
	    {
		      // This always writes the sResultTrue element.
		      ToConfXml(writer, true);
	    }
	    catch (Exception e)
	    {
		Logger.Instance.ShowException(e, Logger.eLogMode.CONSOLE);		    
	    }
	}
    }


	public class ResultFalse : Result
    {

	public ResultFalse()
	    : base()
	{
	}


	public override void ToConfXml(XmlTextWriter writer)
	{
	    try
	    {
		// This always writes the sResultFalse element.
		ToConfXml(writer, false);
	    }
	    catch (Exception e)
	    {
		Logger.Instance.ShowException(e, Logger.eLogMode.CONSOLE);		    
	    }
	}
    }
}
