/*
 * Contract for any type that exposes one read-only string, InvariantLabel.
 */
namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration
{
    public interface IInvariantLabel
    {
        string InvariantLabel 
        { 
            get; 
        }
    }
}
