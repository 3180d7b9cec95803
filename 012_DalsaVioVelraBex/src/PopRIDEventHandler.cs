/*
 * Declares a delegate that takes one unsigned integer, rid, and returns nothing.
 */
namespace DalsaVio.VelraBex
{
    public delegate void PopRIDEventHandler( uint rid );
}
