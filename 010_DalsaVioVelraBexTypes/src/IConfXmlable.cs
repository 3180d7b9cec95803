/*
 * Declares contracts for writing configuration XML and for diff comparison: preparing a
 * collection, finding a matching element and holding a byte buffer.
 */
using System.Xml;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
	public interface IConfXmlable
	{
		void ToConfXml(XmlTextWriter writer);
	}

	public interface IDiffCollection
	{
		void PrepareDiffComparison();
	}

	public interface IDiffCollection<T> : IDiffCollection
	{
		T GetElementByValue( T obj );
	}
	
	public interface IDiffobject
	{
		byte[] DiffBuffer { set;get;}
	}

}
