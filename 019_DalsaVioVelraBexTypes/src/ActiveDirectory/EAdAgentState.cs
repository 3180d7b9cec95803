/*
 * Two states: install is 0, and unsinstall follows as 1.
 */
namespace DalsaVio.VelraBex.Types.ActiveDirectory
{
    public enum EAdAgentState
    {
        install = 0,
        unsinstall,
    }
}
