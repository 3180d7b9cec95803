/*
 * Holds Statement items: it fills them from the child nodes of an XML element and writes each
 * non-null item's configuration XML in list order.
 */
using System;
using System.Xml;

using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;


namespace DalsaVio.VelraBex.Plugins
{
    public class StatementCollection : skStatementCollection
    {
	public override Type Type
	{
	    get
	    {
		return typeof(Statement);
	    }
	}


	public new Statement this[int Index]
	{
	    get
	    {
		// Because of the as cast, a stored item that is not a Statement reads back as null instead
		// of throwing.
		return List[Index] as Statement;		
	    }
	    set
	    {
		List[Index] = value;
	    }
	}


	public override void FromXml(XmlNode node, XmlGenerableEvent ev)
	{
	    // A null node leaves the collection unchanged.
	    if (node != null && node.ChildNodes != null)
	    {
		XmlUtils.FillCollectionFromXmlChildList(this, node.ChildNodes);
	    }
	}


	public override void ToConfXml(XmlTextWriter writer)
	{
	    try
	    {
		if (writer == null)
		{
		    return;
		}
		// Null entries are skipped. Each entry's failure is caught on its own, so the entries
		// after it are still written.
		foreach (skStatement entity in List)
		{
		    if (entity != null)
		    {
			try
			{
			    entity.ToConfXml(writer);
			}
			catch (Exception e)
			{
			    Logger.Instance.ShowException(e, Logger.eLogMode.CONSOLE);
			}
		    }
		}
	    }
	    catch (Exception ex)
	    {
		Logger.Instance.ShowException(ex, Logger.eLogMode.CONSOLE);
	    }
	}
    }
}
