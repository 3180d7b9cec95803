/*
 * An XML-generable collection that looks up an item by long index.
 */
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types
{
    public interface IIndexIdentifiableCollection : IXmlGenerableCollection
    {
        IIndexIdentifiable GetByIndex(long value);
    }

}
