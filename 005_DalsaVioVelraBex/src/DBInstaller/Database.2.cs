/*
 * Two sealed singleton subclasses of skyDatabase supply fixed settings for two databases: name,
 * user name, script file names, a dotted file path, a reinstall prompt key and an uninstall
 * message. Each exposes one static instance, and its private constructor stops other code from
 * creating more. The file names are identical in both classes, so FilesPath is what tells their
 * scripts apart.
 */
namespace DalsaVio.VelraBex.DbInstaller
{
	using System;

	internal sealed class srLogDatabase:skyDatabase
	{ 
    #region skyDatabase implemenation
    public override String Name
    {
      get { return "velrabex"; }
    }
 
    public override String JobName
    {
      get { throw new NotImplementedException(); }
    }

    public override String UserName
    {
      get { return "sr-pilot"; }
    }

    public override String XmlProcedureFile
    {
      get { return "process.procedures.xml"; }
    }

    public override String XmlCreateFile
    {
      get { return "process.create.xml"; }
    }

    public override String DropFile
    {
      get { return "drop.sql"; }
    }

    public override String FilesPath
    {
      // Only this path differs between the two classes' file settings, so it alone points each
      // database at its own scripts.
      get { return "DalsaVio.VelraBex.DbInstaller.Alerts.MSSQL"; }
    }

    public override String AskInstall
    {
      // This is a key string, not display text; it differs from the key database's key only in its
      // last word.
      get { return "__dbinstaller__reintall_alert__"; }
    }

    public override String MsgUninstall
    {
      get { return "Uninstalling alert database..."; }
    }
    #endregion

    #region singleton
    private srLogDatabase() { }

    /// <summary>
    /// This is created once, when the type is initialized, and the private constructor keeps it the
    /// only instance.
    /// </summary>
    public static srLogDatabase instance = new srLogDatabase();
    #endregion
  }

	internal sealed class SrKeyDatabase:skyDatabase
	{ 
    #region skyDatabase implemenation
    public override String Name
    {
      get { return "srkey"; }
    }

 
    public override String JobName
    {
      get { return "srkey Backup Job"; }
    }

    public override String UserName
    {
      get { return "sr-key"; }
    }

    public override String XmlProcedureFile
    {
      get { return "process.procedures.xml"; }
    }

    public override String XmlCreateFile
    {
      get { return "process.create.xml"; }
    }

    public override String DropFile
    {
      get { return "drop.sql"; }
    }

    public override String FilesPath
    {
      get { return "DalsaVio.VelraBex.DbInstaller.srKey.MSSQL"; }
    }

    public override String AskInstall
    {
      get { return "__dbinstaller__reintall_key__"; }
    }

    public override String MsgUninstall
    {
      get { return "Uninstalling key database..."; }
    }
    #endregion

    #region singleton
    private SrKeyDatabase() { }

    /// <summary>
    /// This is typed as the base class, so callers see only the skyDatabase members, unlike
    /// srLogDatabase.instance.
    /// </summary>
    public static skyDatabase instance = new SrKeyDatabase();
    #endregion
	}

}
