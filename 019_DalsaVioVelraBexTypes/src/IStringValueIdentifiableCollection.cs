/*
 * An XML-generable collection that returns an object for a string value.
 */
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types
{
    public interface IStringValueIdentifiableCollection : IXmlGenerableCollection
    {
        object GetByValue(string value);
    }
}
