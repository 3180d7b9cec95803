/*
 * Semicolon is 0 and the default; Comma is 1.
 */
namespace DalsaVio.VelraBex.Types
{
    public enum ECsvSeparator
    {
        Semicolon = 0,
        Comma,
    }
}
