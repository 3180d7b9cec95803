/*
 * Declares shared plumbing for the database installer: callback delegates that carry a text
 * message with reset and final flags, an interface for a progress display, constant keys for XML
 * script documents and install settings, and bit-flag enums. Progress reporting is split into two
 * levels, one for the current operation and one for the overall run. Each level has its own step,
 * reset, finish and maximum calls.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DalsaVio.VelraBex._Controls;

namespace DalsaVio.VelraBex.DBInstaller
{
  internal delegate void ThreadCallback(string str, bool reset, bool final);

  internal delegate void ThreadCallback2(string str, bool reset, bool final, bool overall);

  internal delegate void LinkCallback(string filePath);

  internal delegate void ProgressCallback(int max);

  internal delegate void ProgressCallback2(int max, bool overall);

  public delegate void GroupBoxTextCallback(string value);

  public delegate void DataCallback(DataSet data);

  /// <summary>
  /// Every progress call exists in an Operation and an Overall form, so an implementation tracks
  /// two independent progress ranges. AbortProcess returns a bool and is given an error message.
  /// </summary>
  public interface IMigrateProgressUI
  {
    void OperationProgressFinish();

    void OverallProgressFinish();

    void OperationProgressStep(string message);

    void OverallProgressStep(string message);

    void OperationProgressReset();

    void OverallProgressReset();

    void OperationMaxProgress(int max);

    void OverallMaxProgress(int max);

    void LogMessage(string message);

    bool AbortProcess(string errorMsgIn);
  }

  internal struct sXmlScript
  {
    public const string root = "srx";

    /// <summary>
    /// The schema and procedure paths are absolute XPath expressions rooted at the srx element
    /// named by root.
    /// </summary>
    public const string struct_node = "/srx/schema";

    public const string prog_node = "/srx/procedure";

    /// <summary>
    /// Without a leading slash this XPath is relative, so it matches only from a context node that
    /// has an srx child, such as the document node.
    /// </summary>
    public const string database_node = "srx/database";

    public const string script_node = "sql";

    public const string script_attribut_file = "file";

    public const string script_attribut_info = "stepinfo";

    public const string script_attribut_error = "error_msg";

    public const string database_attribu_version = "version";
  }

  internal enum EXmlNodeType
  {
    Schema,
    Procedure
  }

  internal struct sInstallEnv
  {
    public const string doInstall = "skenv_db_install";

    public const string saPassword = "skenv_db_sa";

    public const string useSqlAccount = "skenv_db_use_sql_account";

    public const string instance = "skenv_db_instance";

    public const string installError = "skenv_db_errorcode";

    public const string adminlogin = "skenv_db_csname";

    public const string adminPassword = "skenv_db_admin";

    public const string srpilotPassword = "skenv_db_pilot";

    public const string srkeyPassword = "skenv_db_key";
  }

  public enum ESqlVersion
  {
    Unknown,
    Sql2000,
    Sql2005,
    Sql2008,
    Sql2012,
    Sql2014,
    Sql2016,
    Sql2017
  }

  /// <summary>
  /// Standard is zero and so sets no bit: HasFlag(EInstallTypes.Standard) is true for every value.
  /// </summary>
  [Flags]
  public enum EInstallTypes
  {
    Standard = 0,
    Wizard = 1
  }

  /// <summary>
  /// The members are single bits that can be combined, e.g. Daily | Weekly = 12. There is no zero
  /// member, so default(FreqTypes) has no name.
  /// </summary>
  [Flags]
  public enum FreqTypes
  {
    Daily = 4,
    Weekly = 8,
    Monthly = 16
  }

  [Flags]
  public enum MigratedPolicies
  {
    None = 0,
    ActionPolicyMigration = 1,
    AgentPolicyMigration = 2,
    AntivirusPolicyMigrationDeprecated = 4,
    CipherPolicyMigration = 8,
    ScriptPolicyMigration = 0x10,
    SecurityPolicyMigration = 0x20,
    ServerPolicyMigration = 0x40,
    TestPolicyMigration = 0x80,
    EnrolledDevicesMigration = 0x100,
    /// <summary>
    /// 0x1FF = 511 is the sum of all nine bits from 0x1 to 0x100, so All includes the deprecated
    /// 0x4 bit.
    /// </summary>
    All = 0x1FF
  }
}
