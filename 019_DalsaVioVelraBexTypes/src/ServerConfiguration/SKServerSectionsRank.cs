/*
 * Ranks for server settings sections: None is zero, then the sections take one through eleven in
 * the order listed.
 */
namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
   internal enum SKServerSectionsRank
   {
      None = 0,
      Role,
      Network,
      LogMgmt,
      LogMgmtExternalApplication,
      LogMgmtSyslog,
      LogMgmtSmtp,
      Encryption,
      DBEncryption,
      Cluster,
      SoftwareUpdate,
      CgiAuthentication
   }
}
