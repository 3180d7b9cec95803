/*
 * Rewrites desktop shortcuts that point at a given executable so they use a new icon, and offers
 * helpers that rename or create a shortcut file. FixDesktopLink gets the desktop folder through
 * the Shell.Application automation object and walks its items. For each link whose target matches,
 * it passes the link's own path, the target's directory and name, and the link's description to
 * CreateShortcut, which builds and saves a shell link object. Afterwards the shell is asked to
 * refresh its icons.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.CSharp.RuntimeBinder;
using Shell32;

namespace DalsaVio._Utils.Shell
{
  public static class ShellUtils
  {
    private const uint SLDF_HAS_EXP_ICON_SZ = 0x00004000;

    private const int SHCNE_ASSOCCHANGED = 0x08000000;
    private const int SHCNF_IDLIST = 0x0000;

    [DllImport("Shell32.dll", SetLastError = false)]
    [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass")]
    private static extern void SHChangeNotify(int eventId, int flags, IntPtr item1, IntPtr item2);

    /// <summary>
    /// Creates Shell.Application by ProgID and calls NameSpace through late binding; any exception
    /// along the way yields null.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private static Folder GetShell32NameSpaceFolder(object folder)
    {
      try
      {
        Type shellAppType = Type.GetTypeFromProgID("Shell.Application");
        object shellInstance = Activator.CreateInstance(shellAppType);
        return (Folder)shellAppType.InvokeMember("NameSpace",
        BindingFlags.InvokeMethod, null, shellInstance, new object[] { folder }, CultureInfo.InvariantCulture);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// targetExe is resolved against the current directory and compared to each link target,
    /// ignoring case. Only the icon's file name is passed on, so the icon must sit beside the
    /// target; otherwise CreateShortcut falls back to the executable's own icon. Without a desktop
    /// folder, the method returns before notifying the shell.
    /// </summary>
    public static void FixDesktopLink(string targetExe, string icoFilePath)
    {
      Folder folder = GetShell32NameSpaceFolder(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));

      if (folder == null)
        return;

      foreach (FolderItem ShortCutFile in folder.Items())
      {
        if (ShortCutFile.IsLink)
        {
          try
          {
            // GetLink is read through dynamic binding and then cast. An
            // UnauthorizedAccessException on one link is swallowed so the remaining links are
            // still processed; other exceptions reach the caller.
            dynamic objLink = ShortCutFile.GetLink;
            ShellLinkObject shellLink = (ShellLinkObject)objLink;

            if (String.Compare(shellLink.Target.Path, Path.GetFullPath(targetExe), StringComparison.OrdinalIgnoreCase) == 0)
            {
              CreateShortcut(ShortCutFile.Path,
                Path.GetDirectoryName(shellLink.Path),
                Path.GetFileName(shellLink.Path),
                Path.GetFileName(icoFilePath),
                shellLink.Description);
            }
          }
          catch (UnauthorizedAccessException)
          {
            // We don't set the Force, so it's the user choice
          }
        }
      }
      // SHCNE_ASSOCCHANGED with no items tells the shell that associations changed, so it
      // refreshes cached icons, including those of the rewritten shortcuts.
      ShellUtils.SHChangeNotify(ShellUtils.SHCNE_ASSOCCHANGED, ShellUtils.SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
    }

    /// <summary>
    /// Example: folder "C:\Links" and oldName "A" give "C:\Links\A.lnk". Returns true when the old
    /// file is absent, since there is nothing to move. Returns false if MoveTo fails with an IO,
    /// security or access error, such as when the new name already exists.
    /// </summary>
    public static bool RenameShortcut(string folder, string oldName, string newName)
    {
      string oldPath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}.lnk", folder, oldName);
      string newPath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}.lnk", folder, newName);
      bool successRetVal = true;
      if (File.Exists(oldPath))
      {
        try
        {
          FileInfo fi = new FileInfo(oldPath);
          fi.MoveTo(newPath);
        }
        catch (IOException)
        {
          successRetVal = false;
        }
        catch (System.Security.SecurityException)
        {
          successRetVal = false;
        }
        catch (UnauthorizedAccessException)
        {
          successRetVal = false;
        }
      }
      return successRetVal;
    }

    /// <summary>
    /// Delegates with a null description, so the saved link gets none.
    /// </summary>
    public static void CreateShortcut(string startMenuPath, string basePath, string exeFileName, string iconFileName)
    {
      CreateShortcut(startMenuPath, basePath, exeFileName, iconFileName, null);
    }

    public static void CreateShortcut(string startMenuPath, string basePath, string exeFileName, string iconFileName, string description)
    {
      // Returns silently when a required path is blank, when the link's folder does not exist, or
      // when the target executable is missing.
      if (string.IsNullOrWhiteSpace(startMenuPath) || string.IsNullOrWhiteSpace(basePath) || string.IsNullOrWhiteSpace(exeFileName)) return;
      String exeFullName = Path.Combine(basePath, exeFileName);
      if (Directory.Exists(Path.GetDirectoryName(startMenuPath)) && File.Exists(exeFullName))
      {
        IShellLinkW link = (IShellLinkW)new ShellLink();
        IPersistFile fileName = link as IPersistFile;
        IShellLinkDataList dataList = link as IShellLinkDataList;
        if (link != null && fileName != null && dataList != null)
        {
          // Example: basePath C:\App, exe srconsole.exe and icon logo.ico give C:\App\logo.ico if
          // that file exists, otherwise C:\App\srconsole.exe at icon index 0.
          String icoFullName = null;
          if (!string.IsNullOrWhiteSpace(iconFileName))
            icoFullName = Path.Combine(basePath, iconFileName);
          if (String.IsNullOrEmpty(icoFullName) || !File.Exists(icoFullName))
            icoFullName = exeFullName;

          // Sets the description
          if (!string.IsNullOrEmpty(description))
            link.SetDescription(description);

          // Sets the working directory
          link.SetWorkingDirectory(basePath);

          link.SetIconLocation(icoFullName, 0);

          // Sets the destination path.
          link.SetPath(exeFullName);

          // Unset the SLDF_HAS_EXP_ICON_SZ flag if set.
          // Note that you may want to do the reverse if you want to have
          // XP icons be used.
          uint flags;
          dataList.GetFlags(out flags);

          // The bit is known to be set here, so subtracting it only clears that bit and cannot
          // underflow.
          if ((flags & SLDF_HAS_EXP_ICON_SZ) == SLDF_HAS_EXP_ICON_SZ)
          {
            checked
            {
              dataList.SetFlags(flags - SLDF_HAS_EXP_ICON_SZ);
            }
          }

          // Removes the registered path to an icon directory referencing hopelessly
          // missing files.  Normally, these entries are bogus.
          // So here I'm purging them...
          dataList.RemoveDataBlock(0xA0000007);

          // Actually commits the changes.
          fileName.Save(startMenuPath, false);
        }
      }
    }
  }
}
