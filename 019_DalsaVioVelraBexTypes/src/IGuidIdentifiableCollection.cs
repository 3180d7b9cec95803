/*
 * An XML-generable collection that looks up an item by Guid.
 */
using System;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types
{
    public interface IGuidIdentifiableCollection : IXmlGenerableCollection
    {
        IGuidIdentifiable GetByGuid(Guid value);
    }
}
