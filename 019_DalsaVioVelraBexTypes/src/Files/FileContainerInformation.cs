using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;

using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.Files
{
  using Environment;

  /// <summary>
  /// This is part of the forensics feature.
  /// It contains the information, and behaviors of the list of FileInformation objects.
  /// The container is used for: asserting if new files can be added, gathering the files information.
  /// </summary>
  public class FileContainerInformation
  {
    /// <summary>
    /// It indicates the localizable name for this forensics node key.
    /// </summary>
    public static string NodeKey
    {
      get
      {
        return Messages.GetString("__g_Files_resources__");
      }
    }

    /// <summary>
    /// Available lengh is actually the total length of all the input files.
    /// </summary>
    public const long MaxTotalLength = 1024 * 1024 * 2;

    /// <summary>
    /// It indicates the maximum amount of files you can drop into the file container.
    /// </summary>
    public const long MaxFilesCount = 20;

    /// <summary>
    /// It contains the list of files currently dropped into the file container.
    /// </summary>
    public Collection<FileInformation> Files { get; private set; }

    /// <summary>
    /// It holds the list of files that have been deleted as requested by the administrator.
    /// </summary>
    public Collection<FileInformation> DistantFilesDeleted { get; private set; }

    /// <summary>
    /// Gets or sets the environment
    /// </summary>
    public SKEnvironment Environment { get; set; }

    /// <summary>
    /// It asserts if the maximum length is exceeded.
    /// </summary>
    public bool AllowedLengthExceeded
    {
      get
      {
        // The limit is 1024 * 1024 * 2 = 2,097,152 bytes. Bypass files do not count toward it. The
        // check is strict, so a total of exactly 2,097,152 is not exceeded.
        return this.TotalFilesLength > MaxTotalLength;
      }
    }

    /// <summary>
    /// It asserts if the maximum amount of files is exceeded.
    /// The count does not take in account files that bypass the size limitation.
    /// </summary>
    public bool FilesCountExceeded
    {
      get
      {
        // Uses >= so that holding 20 non-bypass files already reports true, meaning a 21st cannot
        // be added.
        return this.GetFilesCount() >= MaxFilesCount;
      }
    }

    /// <summary>
    /// Indicates the current cumulative length of the files.
    /// </summary>
    public long TotalFilesLength
    {
      get
      {
        // On an empty Files collection, Sum returns 0.
        return this.Files.Where(f => !f.IsSizeBypass).Sum(f => f.Length);
      }
    }

    /// <summary>
    /// Indicates the current cumulative length of files that bypass the size limitation.
    /// </summary>
    public long TotalFilesBypassLength
    {
      get
      {
        // Only bypass files are summed here, so this total and TotalFilesLength never overlap.
        return this.Files.Where(f => f.IsSizeBypass).Sum(f => f.Length);
      }
    }

    /// <summary>
    /// Indicates the current amount of files, with the count of files that bypass the size limitation.
    /// </summary>
    [LocalizableCategory("__g_Files_count_category_")]
    [Rank(1)]
    [LocalizableName("__g_actual_count_files__")]
    public string ActualFilesCountDisplay
    {
      get
      {
        string count = this.GetFilesCount().ToString(CultureInfo.CurrentCulture);
        // With 5 counted files and 2 bypass files, this shows "5 (+ 2)". With no bypass files,
        // only "5" appears.
        if (this.GetFilesBypassCount() > 0)
          count = string.Format(CultureInfo.CurrentCulture, "{0} (+ {1})", count, this.GetFilesBypassCount().ToString(CultureInfo.CurrentCulture));
        return count;
      }
    }

    /// <summary>
    /// It shows the maximum amount of files that can be dropped into the file container.
    /// </summary>
    [LocalizableCategory("__g_Files_count_category_")]
    [Rank(1)]
    [LocalizableName("__g_max_count_files__")]
    public static string MaxFilesCountDisplay
    {
      get
      {
        return MaxFilesCount.ToString(CultureInfo.CurrentCulture);
      }
    }

    /// <summary>
    /// It shows the formatted length of the cumulative size of all the local files.
    /// </summary>
    [LocalizableCategory("__g_Files_size_category_")]
    [Rank(2)]
    [LocalizableName("__g_current_length__")]
    public string TotalLengthDisplay
    {
      get
      {
        string length = FileInformation.FormatLength(this.TotalFilesLength);
        // Same pattern as the count: the bypass total appears in "(+ ...)" only when at least one
        // bypass file exists.
        if (this.GetFilesBypassCount() > 0)
          length = string.Format(CultureInfo.CurrentCulture, "{0} (+ {1})", length, FileInformation.FormatLength(this.TotalFilesBypassLength));
        return length;
      }
    }

    /// <summary>
    /// It shows the formatted length of the cumulative size of all file.
    /// </summary>
    [LocalizableCategory("__g_Files_size_category_")]
    [Rank(2)]
    [LocalizableName("__g_max_length__")]
    public static string MaxLengthDisplay
    {
      get
      {
        return FileInformation.FormatLength(MaxTotalLength);
      }
    }

    /// <summary>
    /// It asserts if the file provided as a parameter can be added into the container.
    /// </summary>
    /// <param name="file">It specifies the file to check against limitations.</param>
    public bool CheckAvailableLength(FileInformation file)
    {
      // Bypass and non-local files always pass. A local file passes while the new total stays at
      // most 2,097,152 bytes. For example, 2,000,000 held plus 97,152 fits, but one byte more does
      // not. A null file throws.
      if(file == null)
      {
        throw new ArgumentNullException("file");
      }

      // Not a distant file, and adding that checked file will not exceed the length limit size.
      return 
        file.IsSizeBypass || !file.IsLocal || (this.TotalFilesLength + file.Length <= MaxTotalLength);
    }

    private int GetFilesCount()
    {
      // Counts only files under the size rule. Bypass files are counted separately by
      // GetFilesBypassCount.
      return (from f in this.Files
              where (!f.IsSizeBypass)
              select f).Count();
    }

    private int GetFilesBypassCount()
    {
      return (from f in this.Files
              where (f.IsSizeBypass)
              select f).Count();
    }

    /// <summary>
    /// Default constructor. It initializes the contained list of FileInformation objects.
    /// </summary>
    public FileContainerInformation()
    {
      // Both collections start empty and their setters are private, so they are never null after
      // construction.
      DistantFilesDeleted = new Collection<FileInformation>();
      this.Files = new Collection<FileInformation>();
    }
  }
}
