/*
 * Agent is 0 and Server is 1, the reverse of ELogSoftFilter.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
    public enum ELogSender
    {
        Agent,
        Server,
    }
}
