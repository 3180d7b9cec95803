namespace DalsaVio.VelraBex._Utils
{
   /// <summary>
   /// Modules of the management server; the name goes on the wire as written.
   /// </summary>
   public enum eModNames
   {
      modsynchro,
      modtokenroot,
      modrootcert,
      modconf,
      modmulti,
      Database,
      __BACKOFFICE_COM_KEYGEN__
   }

   /// <summary>
   /// Functions of the server modules; the name goes on the wire as written.
   /// </summary>
   public enum eModFunctions
   {
      receive_message,
      receive_vmessage,
      SyncSendFile,
      SyncFileStatus,
      SyncReceiveFiles,
      monitoring_hosts,
      monitoring_network,
      monitoring_deletehost,
      get_cert_info,
      get_cert_renewed,
      gui_action_com,
      set_newconf,
      multi_get_patch,
      multi_get_patch_latest_version_as_string,
      multi_get_current_master,
      FDE,
      Nep,
      __BACKOFFICE_MOD_ANSWER__,
      __RECOVER__,
      __FDEGETDBKEY__,
      __DOWNLOAD__,
      __UPLOAD__,
      __ENFORCEPASSPHRASE__
   }
}
