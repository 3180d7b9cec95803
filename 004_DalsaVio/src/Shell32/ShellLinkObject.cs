namespace Shell32
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Late-bound view of the Shell automation link object (IShellLinkDual2) that FolderItem.GetLink returns.
  /// </summary>
  [ComImport]
  [Guid("317EE249-F12E-11D2-B1E4-00C04F8EEB3E")]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  public interface ShellLinkObject
  {
    [DispId(0x60020000)]
    string Path { get; }

    [DispId(0x60020002)]
    string Description { get; }

    [DispId(0x60030000)]
    FolderItem Target { get; }
  }
}
