/*
 * Row identifiers for process behavior settings, numbered zero to four in the order listed.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums
{
    public enum EProcessBehaviorRid : int
    {
        Attachment = 0,
        Dll = 1,
        ExeOnRemovable = 2,
        Socket = 3,
        FileSystem = 4
    }
}
