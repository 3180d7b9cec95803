/*
 * Declares a subclass of ApplicationConfBaseCollection that adds no members of its own.
 */
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Controls;

namespace DalsaVio.VelraBex.Plugins
{
    public class FDEUserCollection : ApplicationConfBaseCollection
    {
    }
}
