using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DalsaVio._Utils.Shell
{
  /// <summary>
  /// CLSID of the shell link object. Creating it with new goes through COM, and the instance is
  /// then cast to IShellLinkW or IShellLinkDataList.
  /// </summary>
  [ComImport]
  [Guid("00021401-0000-0000-C000-000000000046")]
  public class ShellLink
  {
  }

  /// <summary>
  /// The methods must keep the order of the native vtable. A reordered, added or removed
  /// declaration calls the wrong slot.
  /// </summary>
  [ComImport]
  [Guid("000214F9-0000-0000-C000-000000000046")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IShellLinkW
  {
    /// <summary>
    /// cch is the capacity of pszFile. pfd is a raw pointer, so callers can pass IntPtr.Zero.
    /// </summary>
    void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cch, IntPtr pfd, uint fFlags);
    void GetIDList(out IntPtr ppidl);
    void SetIDList(IntPtr pidl);
    void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cch);
    void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
    void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cch);
    void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
    void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cch);
    void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
    void GetHotkey(out short pwHotkey);
    void SetHotkey(short wHotkey);
    void GetShowCmd(out int piShowCmd);
    void SetShowCmd(int iShowCmd);
    void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cch, out int piIcon);
    void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
    void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);
    void Resolve(IntPtr hwnd, uint fFlags);
    void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
  }

  /// <summary>
  /// The vtable order rule applies here too.
  /// </summary>
  [ComImport]
  [Guid("45E2B4AE-B1C3-11D0-B92F-00A0C90312E1")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IShellLinkDataList
  {
    void AddDataBlock(IntPtr pDataBlock);
    void CopyDataBlock(uint dwSig, out IntPtr ppDataBlock);
    void RemoveDataBlock(uint dwSig);
    void GetFlags(out uint pdwFlags);
    void SetFlags(uint dwFlags);
  }
}
