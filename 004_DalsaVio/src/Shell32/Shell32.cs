/*
 * Declares the Shell automation COM interfaces that ShellUtils uses to list desktop items and read
 * their links. Each interface carries the shell's GUID and TypeIdentifier, so it is treated as an
 * embedded interop type matched by GUID. Each member carries the DispId through which its call is
 * dispatched.
 */
#pragma warning disable 109
namespace Shell32
{
  using System;
  using System.Security;
  using System.Runtime.InteropServices;
  using System.Collections;
  using System.Reflection;
  using System.Runtime.CompilerServices;

  [TypeIdentifier]
  [Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
  [ComImport]
  [DefaultMember("Name")]
  public interface FolderItem
  {
    [DispId(0)]
    string Name
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(0)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;

      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(0)]
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      set;
    }

    [DispId(0x60020004)]
    string Path
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(0x60020004)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }

    /// <summary>
    /// Returned as IDispatch; ShellUtils reads it through dynamic and casts it to ShellLinkObject.
    /// </summary>
    [DispId(0x60020005)]
    object GetLink
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(0x60020005)]
      [return: MarshalAs(UnmanagedType.IDispatch)]
      get;
    }

    [DispId(0x60020007)]
    bool IsLink
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(0x60020007)]
      get;
    }
  }

  [TypeIdentifier]
  [Guid("BBCBDE60-C3FF-11CE-8350-444553540000")]
  [ComImport]
  [DefaultMember("Title")]
  public interface Folder
  {
    [DispId(0)]
    string Title
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(0)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }

    [DispId(0x60020004)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    FolderItems Items();
  }

  [TypeIdentifier]
  [ComImport]
  [Guid("744129E0-CBE5-11CE-8350-444553540000")]
  public interface FolderItems : IEnumerable
  {
    /// <summary>
    /// DispId -4 is the standard enumerator member. The custom marshaler wraps the returned
    /// IEnumVARIANT as an IEnumerator, which is what lets foreach walk folder.Items().
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(-4)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    new IEnumerator GetEnumerator();
  }
}
