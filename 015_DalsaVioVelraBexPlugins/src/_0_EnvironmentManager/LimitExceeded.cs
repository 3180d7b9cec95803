/*
 * Empty marker type. A node whose tag object is one of these sorts after its siblings.
 */
namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager;

internal sealed class LimitExceeded
{
}
