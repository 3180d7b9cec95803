/*
 * Finds the element in the collection that matches a given object by value.
 */
using DalsaVio._Utils;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types
{
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public interface IDiffCollection<T>
    {
        T GetElementByValue(T obj);
    }
}
