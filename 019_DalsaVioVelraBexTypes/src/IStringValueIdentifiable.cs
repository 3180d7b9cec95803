/*
 * An object that exposes a read-only string Value.
 */
namespace DalsaVio.VelraBex.Types
{
    public interface IStringValueIdentifiable
    {
        string Value { get; }
    }
}
