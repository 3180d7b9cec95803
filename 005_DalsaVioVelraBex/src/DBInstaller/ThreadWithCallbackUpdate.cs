/*
 * Runs the database wizard's maintenance work on a worker thread. The jobs are schema and
 * procedure updates driven by versioned XML files, full backup and restore with user remapping,
 * and re-encryption of the key records in the srkey database when the CA certificate changes.
 * ThreadProc logs in through a DatabaseManager, picks one operation from the DbWizardData flags,
 * and reports progress, errors and the final message through the base class callbacks; the _error
 * and status fields carry the outcome. The key change reads root keys, users, hosts and sessions
 * under keys hashed from the old CA file and re-encodes them under keys hashed from the new one.
 * It does this inside one SQL transaction that is committed only after every write succeeded. A
 * static DoJob helper separately builds a SQL Server Agent backup job in msdb.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Controls.Skins;
using DalsaVio._Utils;
using DalsaVio._Controls;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.IO;
using System.Data ;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Security;
using System.Security.Cryptography ;

namespace DalsaVio.VelraBex.DBInstaller
{
    /// <summary>
    /// Members used here but not declared here, such as _error, _userStop, _maxProgress, status,
    /// _panel and _database, come from ThreadWithCallbackBase; this class adds only the version
    /// state shared by the two DoUpdate passes.
    /// </summary>
    internal sealed class ThreadWithCallbackUpdate : ThreadWithCallbackBase
    {
        /// <summary>
        /// First version reported by a version procedure during the run. It is set once and kept
        /// across both the Schema and Procedure passes, so it is the starting version shown in the
        /// final message.
        /// </summary>
        private string _initialVersion = string.Empty;
        /// <summary>
        /// Last version reported; ThreadProc compares it with _initialVersion to choose between the
        /// "updated from … to …" and the "no update needed" message.
        /// </summary>
        private string _currentVersion = string.Empty;

        public ThreadWithCallbackUpdate(ProgressCallback progcall,
        ThreadCallback callback, BaseForm panel, skyDatabase database)
            : base(progcall, callback, panel, database)
        {
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a T-SQL '…' literal, e.g. a'b
        /// becomes a''b; a null argument returns null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Recreates a SQL Server Agent backup job in msdb with five statements run in a fixed
        /// order: drop any job named database.JobName, add the job, add its backup step, bind it to
        /// the local server, then attach the schedule. Every step runs even if an earlier one
        /// failed, and the callback announces each one first. The return value is true when at
        /// least one ExecuteQuery call failed, and false only when all five succeeded.
        /// </summary>
        internal static bool DoJob(DatabaseManager DbManager, skyDatabase database, ThreadCallback callback)
        {
            bool bRetVal = false;
            // The existence test keeps sp_delete_job from raising an error when no job of that
            // name exists yet.
            string stdJobRemove = string.Format
            (
                "use msdb\r\nIF EXISTS (select name from sysjobs where name = '{0}')\r\nBEGIN\r\nEXEC sp_delete_job @job_name = '{0}'\r\nEND\r\n", EscapeSqlLiteral(database.JobName)
            );
            string stdJobLaunch = string.Format
            (
                "USE msdb\r\nEXEC sp_add_job @job_name = 'VelraBex Backup Job',\r\n@enabled = 1,\r\n@description = 'VelraBex Backup of main database and alert database',\r\n@owner_login_name = 'sa'", database.JobName
            );
            // The path is escaped twice because it sits in a literal nested inside the @command
            // literal: a'b becomes a''''b in this batch, a''b in the stored command, and a'b again
            // when the job runs its BACKUP. WITH INIT makes each run overwrite the backup sets
            // already in that file.
            string stdEntry = string.Format
            (
                "USE msdb\r\nEXEC sp_add_jobstep @job_name = 'VelraBex Backup Job',\r\n@step_name = 'VelraBex main database backup',\r\n@subsystem = 'TSQL',\r\n@command = 'BACKUP DATABASE velrabex2 TO DISK = ''{0}'' WITH INIT',\r\n@on_success_action = 1,\r\n@retry_attempts = 5,\r\n@retry_interval = 5",
                EscapeSqlLiteral(EscapeSqlLiteral(DbWizardData.Instance.backupMainPath))
            );
            // A job with no job server is never picked up by SQL Server Agent, so this binding is
            // needed for the schedule to have any effect.
            string stdServer = "USE msdb\r\nEXEC sp_add_jobserver @job_name = 'VelraBex Backup Job', @server_name = N'(local)'";
            // freqType and freqInterval are inserted as they are, so they must already be valid
            // Agent schedule codes; the recurrence factor is fixed at 1.
            string stdSet = string.Format
            (
                "USE msdb\r\nEXEC sp_add_jobschedule @job_name = 'VelraBex Backup Job', @name = 'Velrabex backup schedule', @freq_type = {0}, @freq_interval = {1}, @freq_recurrence_factor = 1",
                DbWizardData.Instance.freqType,
                DbWizardData.Instance.freqInterval
            );

            // All five statements go through one client, looked up by the login and id stored in
            // the wizard data.
            IDatabaseClient kDb = DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId];
            callback.Invoke(Messages.GetString("Checking previous schedule..."), false, false);
            // ExecuteQuery returns false on failure; negating it and OR-ing it in accumulates "any
            // step failed" in bRetVal.
            bRetVal |= !kDb.ExecuteQuery(stdJobRemove, true);

            callback.Invoke(Messages.GetString("Creating job..."), false, false);
            bRetVal |= !kDb.ExecuteQuery(stdJobLaunch, true);

            callback.Invoke(Messages.GetString("Creating main database backup step..."), false, false);
            bRetVal |= !kDb.ExecuteQuery(stdEntry, true);

            callback.Invoke(Messages.GetString("Adding Job..."), false, false);
            bRetVal |= !kDb.ExecuteQuery(stdServer, true);

            callback.Invoke(Messages.GetString("Adding schedule..."), false, false);
            bRetVal |= !kDb.ExecuteQuery(stdSet, true);

            return bRetVal;
        }

        private void DoUpdate(DatabaseManager dbManager, Xslt.Mig.EXmlNodeType info)
        {
            try
            {
                // GetSQLVersion can set _error or _userStop; the method leaves before changing the
                // progress range if it did.
                this.GetSQLVersion(dbManager);
                if (_error || _userStop)
                    return;

                bool bCanExecute = true;

                // Four more steps are added to the maximum progress on each call, and ThreadProc
                // calls this method twice.
                _maxProgress += 4;
                CallMaxCallback();
                string storedProc = string.Empty;
                // Schema passes read their version from sk_version_get and procedure passes from
                // sk_version_proc, so the two kinds of scripts are tracked by separate versions.
                if (info == Xslt.Mig.EXmlNodeType.Schema)
                    storedProc = "sk_version_get";
                else
                    storedProc = "sk_version_proc";
                while (bCanExecute)
                {
                    // The version comes back as an nvarchar(8) output parameter, created afresh on
                    // every pass.
                    SqlParameter paramOutput = new SqlParameter("@version", SqlDbType.NVarChar, 8);
                    paramOutput.Direction = ParameterDirection.Output;
                    // The || short-circuits, so the procedure is not called when the USE fails.
                    // The USE is needed so the unqualified procedure name resolves in the target
                    // database.
                    if (dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(string.Format("use {0}", _database.Name), false) == false ||
                        dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteStoredProcedure(storedProc, paramOutput) == false)
                    {
                        // The failure status, message and _error are set only when the dialog
                        // returns OK; the method returns in either case.
                        if (MessageBoxes.ShowErrorOK(_panel, Messages.GetString("__dbinstall__database_not_present__")) == DialogResult.OK)
                        {
                            status = eWizardState.Fail;
                            CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                            _error = true;
                        }
                        return;
                    }
                    if (paramOutput.Value != null)
                    {
                        string outVersion = paramOutput.Value as string;
                        // A reported version X selects the file process.X.xml.
                        string filename = "process." + outVersion + ".xml";
                        // Still empty means no version has been read yet in this run, counting the
                        // earlier Schema pass.
                        if (_initialVersion == string.Empty)
                            _initialVersion = outVersion;
                        _currentVersion = outVersion;
                        // A false result from ExecuteXml ends the loop unless the user stopped; on
                        // success the loop goes round and reads the version again.
                        if (this.ExecuteXml(dbManager, _database, filename, false, info) == false)
                        {
                            if (!_userStop)
                                bCanExecute = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception marks the run as failed and is logged, so ThreadProc skips its
                // success message.
                _error = true;
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
            }
        }

        /// <summary>
        /// Writes a full backup of _database to backupMainPath with WITH INIT, which replaces any
        /// backup sets already in that file.
        /// </summary>
        private void DoBackup(DatabaseManager dbManager)
        {
            try
            {
                // Leaves before the backup if GetSQLVersion already reported an error.
                this.GetSQLVersion(dbManager);
                if (_error)
                    return;
                IDatabaseClient db = dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId];
                string request = string.Format("BACKUP DATABASE {0} TO DISK = '{1}' WITH INIT", _database.Name, EscapeSqlLiteral(DbWizardData.Instance.backupMainPath));
                CallCallback(Messages.GetString("Backup proceeding..."), false, false);
                // On failure the dialog shows db.Error as detail; the run is marked as failed only
                // when the dialog returns OK.
                if (db.ExecuteQuery(request, false) == false)
                {
                    if (InfoMessageBox.ShowMessage(_panel, 
                        VelraBex._Controls.MessageFormType.Error, 
                        Messages.GetString("__dbinstall__database_not_present__"), db.Error) == DialogResult.OK)
                    {
                        status = eWizardState.Fail;
                        CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                        _error = true;
                    }
                }
            }
            catch (Exception ex)
            {
                _error = true;
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
            }
        }

        /// <summary>
        /// Restores _database from backupMainPath with WITH REPLACE, which overwrites the existing
        /// database. It then relinks the database user _database.UserName to the server login of
        /// the same name. A failed restore, USE or relink ends the method and marks the run as
        /// failed. For the restore itself this happens only when the error dialog returns OK.
        /// </summary>
        private void DoRestore(DatabaseManager dbManager)
        {
            try
            {
                this.GetSQLVersion(dbManager);
                if (_error)
                    return;
                IDatabaseClient db = dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId];
                string request = string.Format("RESTORE DATABASE {0} FROM DISK = '{1}' WITH REPLACE", _database.Name, EscapeSqlLiteral(DbWizardData.Instance.backupMainPath));
                CallCallback(Messages.GetString("Proceeding to restore..."), false, false);
                if (db.ExecuteQuery(request, false) == false)
                {                    
                    if (InfoMessageBox.ShowMessage(_panel, 
                        VelraBex._Controls.MessageFormType.Error, 
                        Messages.GetString("__dbinstall__database_not_present__"), db.Error) == DialogResult.OK)
                    {
                        status = eWizardState.Fail;
                        CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                        _error = true;
                    }
                    return;
                }
                // The relinking below works on the current database, so the context must be the
                // restored one first.
                request = string.Format("USE {0}", _database.Name);
                if (dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(request, false) == false)
                {
                    status = eWizardState.Fail;
                    CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                    _error = true;
                    return;
                }
                // Update_One links the database user to an existing login with the same name; it
                // fails when this server has no such login.
                request = string.Format("EXEC sp_change_users_login 'Update_One', '{0}', '{0}', NULL", EscapeSqlLiteral(_database.UserName));
                if (dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(request, false) == false)
                {
                    // Fallback path: Auto_Fix creates the missing login with the given password.
                    // Here that password is 24 random bytes in Base64, which gives exactly 32
                    // characters with no padding (24 / 3 × 4 = 32).
                    byte[] loginPwdBytes = new byte[24];
                    using (RNGCryptoServiceProvider rnd = new RNGCryptoServiceProvider())
                    {
                        rnd.GetBytes(loginPwdBytes);
                    }
                    request = string.Format("EXEC sp_change_users_login 'Auto_Fix', '{0}', NULL, '{1}'", EscapeSqlLiteral(_database.UserName), EscapeSqlLiteral(Convert.ToBase64String(loginPwdBytes)));
                    if (dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(request, false) == false)
                    {
                        status = eWizardState.Fail;
                        CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                        _error = true;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                _error = true;
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
            }
        }

        /// <summary>
        /// Derives a 32-byte key from a certificate file by hashing the whole file with SHA-512 and
        /// keeping the first 32 of the 64 bytes. That is the key size DecodeDBHash and EncodeDBHash
        /// require. It returns null when the file can't be opened, is larger than _MaxPEMFileSize,
        /// or any other exception occurs; DoChangeKey treats a null as fatal.
        /// </summary>
        private static byte[] GetKey512FromPEM(string filename)
        {
            byte[] result = new byte[32];
            try
            {
                using (FileStream pemstream = new FileStream(filename, FileMode.Open))
                {
                    // The size cap bounds the buffer below, which holds the whole file.
                    if (pemstream.Length > _MaxPEMFileSize)
                        throw new InvalidDataException();
                    byte[] pem = new byte[pemstream.Length];
                    pemstream.Read(pem, 0, pem.Length);
                    using (SHA512Managed sha = new SHA512Managed())
                    {
                        byte[] shapubkey = sha.ComputeHash(pem);
                        Buffer.BlockCopy(shapubkey, 0, result, 0, 32);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                result = null;
            }
            return result;
        }


        /// <summary>
        /// Returns the full 32-byte SHA-256 digest of the whole file. DoChangeKey uses this key for
        /// root keys and sessions. Any exception, including the oversize check, gives null.
        /// </summary>
        private static byte[] GetKey256FromPEM(string filename)
        {
            byte[] result = null;
            try
            {
                using (FileStream pemstream = new FileStream(filename, FileMode.Open))
                {
                    if (pemstream.Length > _MaxPEMFileSize)
                        throw new InvalidDataException();
                    byte[] pem = new byte[pemstream.Length];
                    pemstream.Read(pem, 0, pem.Length);
                    using (SHA256Managed sha = new SHA256Managed())
                    {
                        result = sha.ComputeHash(pem);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                result = null;
            }
            return result;
        }


        /// <summary>
        /// Typed list that SKUserGetList clears and refills while holding a lock on the instance.
        /// </summary>
        private class FDEUserCollection : ApplicationConfBaseCollection
        {
            public FDEUserCollection()
                : base()
            {
            }
        }

        /// <summary>
        /// One row of sk_user_get_list. Ku and BackupPwd hold the 64-byte values decoded by
        /// DecodeDBHash, or null when the column was null or did not decode under the key given;
        /// DoChangeKey logs such users and skips them.
        /// </summary>
        private class FDEUser : ApplicationConfBase
        {
            public string DomainName
            {
                get { return _DomainName; }
                set { _DomainName = value; }
            }

            public string UserName
            {
                get { return _UserName; }
                set { _UserName = value; }
            }

            public byte[] Ku
            {
                get { return _Ku; }
                set { _Ku = value; }
            }

            public byte[] BackupPwd
            {
                get { return _BackupPwd; }
                set { _BackupPwd = value; }
            }

            /// <summary>
            /// String form of Guid built by DalsavioStringConverter; it is used in the skip
            /// warnings.
            /// </summary>
            public string UserID
            {
                get { return DalsavioStringConverter.GetGUIDStrinFromByte(this.Guid); }
            }

            public byte[] Guid
            {
                get { return _Guid; }
                set { _Guid = value; }
            }

            private byte[] _Guid;
            private string _DomainName = string.Empty;
            private string _UserName = string.Empty;
            private byte[] _Ku;
            private byte[] _BackupPwd;
        }

        /// <summary>
        /// Typed list that SKHostGetList clears and refills while holding a lock on the instance.
        /// </summary>
        private class FDEHostCollection : ApplicationConfBaseCollection
        {
            public FDEHostCollection()
                : base()
            {
            }
        }

        /// <summary>
        /// One row of sk_host_get_list; Km is the decoded 64-byte value, or null when it is absent
        /// or does not decode.
        /// </summary>
        private class FDEHost : ApplicationConfBase
        {
            public string Name
            {
                get { return _Name; }
                set { _Name = value; }
            }

            public byte[] Guid
            {
                get { return _Guid; }
                set { _Guid = value; }
            }

            public byte[] Km
            {
                get { return _Km; }
                set { _Km = value; }
            }

            public string HostID
            {
                get { return DalsavioStringConverter.GetGUIDStrinFromByte(this.Guid); }
            }

            private string _Name = string.Empty;
            private byte[] _Guid;
            private byte[] _Km;
        }

        /// <summary>
        /// Typed list that SKSessionGetList clears and refills while holding a lock on the
        /// instance.
        /// </summary>
        private class NepSessionCollection : ApplicationConfBaseCollection
        {
            public NepSessionCollection()
                : base()
            {
            }
        }

        /// <summary>
        /// One row of sk_session_get_list. After decoding, BackupPwd is 16 bytes and Ks is 128
        /// bytes; either is null when it is absent or fails to decode.
        /// </summary>
        private class NEPSession : ApplicationConfBase
        {
            public byte[] Guid
            {
                get { return _Guid; }
                set { _Guid = value; }
            }

            public byte[] BackupPwd
            {
                get { return _BackupPwd; }
                set { _BackupPwd = value; }
            }

            public byte[] Ks
            {
                get { return _Ks; }
                set { _Ks = value; }
            }

            public string SessionID
            {
                get { return DalsavioStringConverter.GetGUIDStrinFromByte(this.Guid); }
            }

            private byte[] _Guid;
            private byte[] _BackupPwd;
            private byte[] _Ks;
        }

        private class RootKeyCollection : ApplicationConfBaseCollection
        {
            public RootKeyCollection()
                : base()
            {
            }
        }

        /// <summary>
        /// One row of sk_root_key_get_list. Rk has the plaintext length taken from the stored
        /// prefix, and CreateDate is passed back unchanged when the key is re-encoded.
        /// </summary>
        private class RootKey : ApplicationConfBase
        {
            public byte[] Rk
            {
                get { return _Rk; }
                set { _Rk = value; }
            }

            public DateTime? CreateDate
            {
                get { return _CreateDate; }
                set { _CreateDate = value; }
            }

            private byte[] _Rk;
            private DateTime? _CreateDate = null;
        }

        private enum eRevokeQuery
        {
            NotRevoked = 0,
            Revoked = 1,
            AllRevokeStatus = 2,
        }

        /// <summary>
        /// Column names read from the host result set. Asking a DataRow for a missing column
        /// throws, and the list method turns that into a false result.
        /// </summary>
        private struct sDB_HostColumns
        {
            public const string name = "name";
            public const string guid = "guid";
            public const string km = "km";
        }

        /// <summary>
        /// Column names read from the root key result set.
        /// </summary>
        private struct sDB_RootKeyColumns
        {
            public const string root_key = "root_key";
            public const string createdate = "createdate";
        }

        /// <summary>
        /// Column names read from the session result set.
        /// </summary>
        private struct sDB_SessionColumns
        {
            public const string guid = "guid";
            public const string backuppwd = "backuppwd";
            public const string key = "key";
        }

        /// <summary>
        /// Column names for the user result set; only the first five are read in this class.
        /// </summary>
        private struct sDB_UserColumns
        {
            public const string domain_name = "domain_name";
            public const string name = "name";
            public const string guid = "guid";
            public const string ku = "ku";
            public const string backuppwd = "backuppwd";
            public const string createdate = "createdate";
            public const string revoked = "revoked";
            public const string authentication = "authentication";
        }

        /// <summary>
        /// Cap for any file read whole into memory: 10 × 1024 × 1024 bytes.
        /// </summary>
        private const int _MaxPEMFileSize = 10485760;
        private const int _AES256keySize = 32;
        private const int _AESBlockSize = 16;
        private const int _Sha512Size = 64;
        private const int _Sha256Size = 32;
        /// <summary>
        /// Stored hash record: 64 bytes of payload plus 64 bytes of SHA-512 over the key. Both
        /// parts are multiples of the 16-byte AES block, so no padding is needed.
        /// </summary>
        private const int _SecureHashSize = 128;
        private const int _BackupPwdSize = 16;
        private const int _NepKeySize = 128;
        /// <summary>
        /// A 16-byte password plus the 32-byte key check gives 48 bytes; 16 is already a block
        /// multiple, so no filler is added.
        /// </summary>
        private const int _NepSecureBackupPwdSize = _BackupPwdSize + _Sha256Size;
        /// <summary>
        /// A 128-byte key plus the 32-byte check gives 160 bytes.
        /// </summary>
        private const int _NepSecureKeySize = _NepKeySize + _Sha256Size;

        /// <summary>
        /// Reverses EncodeDBHash. AES-256 in ECB mode without padding decrypts the 128 bytes with
        /// db_key, and bytes 64–127 must then equal SHA-512 of db_key. A different key yields a
        /// mismatch, so a non-null result also proves this key encoded the record. It returns the
        /// first 64 bytes, or null on wrong sizes, a mismatch or any exception, including a null
        /// argument.
        /// </summary>
        private static byte[] DecodeDBHash(byte[] securehash, byte[] db_key)
        {
            byte[] dec_segment = new byte[_SecureHashSize];
            try
            {
                if (securehash.Length != _SecureHashSize || db_key.Length != _AES256keySize)
                    return null;
                using (RijndaelManaged aesmanaged = new RijndaelManaged())
                {
                    aesmanaged.Mode = CipherMode.ECB;
                    aesmanaged.Padding = PaddingMode.None;
                    // ECB takes no IV, hence the null.
                    using (ICryptoTransform decryptor = aesmanaged.CreateDecryptor(db_key, null))
                    {
                        using (MemoryStream memstrm = new MemoryStream(securehash))
                        {
                            using (CryptoStream cs = new CryptoStream(memstrm, decryptor, CryptoStreamMode.Read))
                            {
                                cs.Read(dec_segment, 0, _SecureHashSize);
                            }
                        }
                    }
                }
                {
                    // The second half of the plaintext is the key check; it is compared before the
                    // payload is released.
                    byte[] testhash = new byte[_Sha512Size];
                    Buffer.BlockCopy(dec_segment, _Sha512Size, testhash, 0, _Sha512Size);
                    byte[] expectedhash = null;
                    using (SHA512Managed testhasher = new SHA512Managed())
                    {
                        expectedhash = testhasher.ComputeHash(db_key);
                    }
                    if (!DalsavioComparer.ByteArrayEquals(expectedhash, testhash))
                        return null;
                }
                {
                    byte[] result = new byte[_Sha512Size];
                    Buffer.BlockCopy(dec_segment, 0, result, 0, _Sha512Size);
                    return result;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
            }
            return null;
        }

        /// <summary>
        /// Builds the 128-byte block [hash | SHA-512(db_key)] and encrypts it with AES-256 ECB,
        /// without padding, under db_key. hash must be exactly 64 bytes and db_key 32; a null
        /// argument throws inside the try and yields null.
        /// </summary>
        private static byte[] EncodeDBHash(byte[] hash, byte[] db_key)
        {
            try
            {
                if (hash.Length != _Sha512Size || db_key.Length != _AES256keySize)
                    return null;
                byte[] enc_segment = new byte[_SecureHashSize];
                byte[] hash_db_key = new byte[enc_segment.Length];
                using (RijndaelManaged aesmanaged = new RijndaelManaged())
                {
                    aesmanaged.Mode = CipherMode.ECB;
                    aesmanaged.Padding = PaddingMode.None;
                    using (ICryptoTransform encryptor = aesmanaged.CreateEncryptor(db_key, null))
                    {
                        // The stream wraps the fixed 128-byte result array, so the ciphertext
                        // lands directly in it. Disposing the CryptoStream flushes the last block
                        // before the array is returned.
                        using (MemoryStream memstrm = new MemoryStream(hash_db_key))
                        {
                            using (CryptoStream cs = new CryptoStream(memstrm, encryptor, CryptoStreamMode.Write))
                            {
                                Buffer.BlockCopy(hash, 0, enc_segment, 0, _Sha512Size);
                                byte[] dbkeyhash = null;
                                using (SHA512Managed testhasher = new SHA512Managed())
                                {
                                    dbkeyhash = testhasher.ComputeHash(db_key);
                                }
                                Buffer.BlockCopy(dbkeyhash, 0, enc_segment, _Sha512Size, _Sha512Size);
                                cs.Write(enc_segment, 0, enc_segment.Length);
                            }
                        }
                    }
                }
                return hash_db_key;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                return null;
            }
        }

        /// <summary>
        /// Decodes a record laid out as [data | filler up to a 16-byte multiple | SHA-256(db_key)],
        /// all encrypted with AES-256 ECB. The caller sizes DecryptedOutput to the plaintext
        /// length, and that fixes the required input length: a 16-byte output needs 48 bytes, a
        /// 1000-byte output 1000 + 8 + 32 = 1040. The filler is dropped. On a size or key-check
        /// mismatch, or an exception, it returns false and DecryptedOutput stays unwritten.
        /// </summary>
        private static bool NepDecodeDBBackupPwd(byte[] DecryptedOutput, byte[] EncryptedInput, byte[] db_key)
        {
            try
            {
                // For example, with a length of 1000: 1000 % 16 = 8, so 16 − 8 = 8 filler bytes; a
                // length that is already a multiple of 16 gets none.
                int fillerRemainedBytes = DecryptedOutput.Length % _AESBlockSize;
                int fillerBytes = fillerRemainedBytes == 0 ? 0 : _AESBlockSize - fillerRemainedBytes;
                if (EncryptedInput.Length != DecryptedOutput.Length + fillerBytes + _Sha256Size || db_key.Length != _AES256keySize)
                    return false;
                byte[] temp = new byte[EncryptedInput.Length];
                using (RijndaelManaged aesmanaged = new RijndaelManaged())
                {
                    aesmanaged.Mode = CipherMode.ECB;
                    aesmanaged.Padding = PaddingMode.None;
                    using (ICryptoTransform decryptor = aesmanaged.CreateDecryptor(db_key, null))
                    {
                        using (MemoryStream memstrm = new MemoryStream(EncryptedInput))
                        {
                            using (CryptoStream cs = new CryptoStream(memstrm, decryptor, CryptoStreamMode.Read))
                            {
                                cs.Read(temp, 0, temp.Length);
                            }
                        }
                    }
                }
                byte[] testhash = new byte[_Sha256Size];
                // The last 32 plaintext bytes must be SHA-256 of db_key; that check rejects
                // records written under another key.
                Buffer.BlockCopy(temp, temp.Length - _Sha256Size, testhash, 0, _Sha256Size);
                byte[] expectedhash = null;
                using (SHA256Managed testhasher = new SHA256Managed())
                {
                    expectedhash = testhasher.ComputeHash(db_key);
                }
                if (!DalsavioComparer.ByteArrayEquals(expectedhash, testhash))
                    return false;
                Buffer.BlockCopy(temp, 0, DecryptedOutput, 0, DecryptedOutput.Length);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Encodes Input into the caller-sized EncryptedOutput with the layout NepDecodeDBBackupPwd
        /// expects. EncryptedOutput must be exactly Input length + filler + 32 bytes, e.g. 160 for
        /// a 128-byte input; otherwise it returns false without writing.
        /// </summary>
        private static bool NepEncodeDBBackupPwd(byte[] EncryptedOutput, byte[] Input, byte[] db_key)
        {
            try
            {
                int fillerRemainedBytes = Input.Length % _AESBlockSize;
                int fillerBytes = fillerRemainedBytes == 0 ? 0 : _AESBlockSize - fillerRemainedBytes;
                if (EncryptedOutput.Length != Input.Length + fillerBytes + _Sha256Size || db_key.Length != _AES256keySize)
                    return false;
                byte[] temp = new byte[EncryptedOutput.Length];
                using (RijndaelManaged aesmanaged = new RijndaelManaged())
                {
                    aesmanaged.Mode = CipherMode.ECB;
                    aesmanaged.Padding = PaddingMode.None;
                    using (ICryptoTransform encryptor = aesmanaged.CreateEncryptor(db_key, null))
                    {
                        // The stream writes the ciphertext straight into EncryptedOutput, while
                        // temp holds the plaintext being assembled.
                        using (MemoryStream memstrm = new MemoryStream(EncryptedOutput))
                        {
                            using (CryptoStream cs = new CryptoStream(memstrm, encryptor, CryptoStreamMode.Write))
                            {
                                Buffer.BlockCopy(Input, 0, temp, 0, Input.Length);
                                if (fillerBytes != 0)
                                {
                                    // The filler bytes are random; the decoder discards them using
                                    // the known plaintext length.
                                    byte[] filler = new byte[fillerBytes];
                                    using (RNGCryptoServiceProvider rnd = new RNGCryptoServiceProvider())
                                    {
                                        rnd.GetBytes(filler);
                                    }
                                    Buffer.BlockCopy(filler, 0, temp, Input.Length, filler.Length);
                                }
                                byte[] testhash = null;
                                using (SHA256Managed testhasher = new SHA256Managed())
                                {
                                    testhash = testhasher.ComputeHash(db_key);
                                }
                                Buffer.BlockCopy(testhash, 0, temp, Input.Length + fillerBytes, _Sha256Size);
                                cs.Write(temp, 0, temp.Length);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when a first table with a Rows collection is present. Zero rows still pass, which
        /// gives the caller an empty list.
        /// </summary>
        private static bool IsSafeDataSet(DataSet data_set)
        {
            return (
                data_set != null &&
                data_set.Tables != null &&
                data_set.Tables.Count > 0 &&
                data_set.Tables[0] != null &&
                data_set.Tables[0].Rows != null
            );
        }

        /// <summary>
        /// Clears fuc and refills it with one FDEUser per row returned by srkey..sk_user_get_list,
        /// decoding ku and backuppwd with db_key. A row that does not decode is still added, with
        /// null fields, so one bad row does not fail the list. It returns false when the procedure
        /// fails, the result has no table, or any exception occurs; fuc may then be partly filled.
        /// </summary>
        private static bool SKUserGetList(IDatabaseClient keydb, SqlTransaction sqlt, byte[] db_key, eRevokeQuery revoke, FDEUserCollection fuc)
        {
            FDEUser U;
            try
            {
                using (DataSet data_set = new DataSet())
                {
                    // The three-part name runs the procedure in the srkey database whatever the
                    // connection's current database is.
                    if (!keydb.ExecuteStoredProcedure(data_set, sqlt, "srkey..sk_user_get_list",
                        new SqlParameter("@revoke", ((Int32)revoke).ToString()))
                        || !IsSafeDataSet(data_set))
                        return false;
                    lock (fuc)
                    {
                        fuc.Clear();
                        foreach (DataRow dr in data_set.Tables[0].Rows)
                        {
                            U = new FDEUser();
                            // A null domain becomes an empty string; a null name keeps the field's
                            // empty-string default.
                            if (!dr.IsNull(sDB_UserColumns.domain_name))
                                U.DomainName = dr[sDB_UserColumns.domain_name].ToString();
                            else
                                U.DomainName = string.Empty;
                            if (!dr.IsNull(sDB_UserColumns.name))
                                U.UserName = dr[sDB_UserColumns.name].ToString();
                            if (!dr.IsNull(sDB_UserColumns.guid))
                                U.Guid = (byte[])dr[sDB_UserColumns.guid];
                            if (!dr.IsNull(sDB_UserColumns.ku))
                                U.Ku = DecodeDBHash((byte[])dr[sDB_UserColumns.ku], db_key);
                            if (!dr.IsNull(sDB_UserColumns.backuppwd))
                                U.BackupPwd = DecodeDBHash((byte[])dr[sDB_UserColumns.backuppwd], db_key);
                            fuc.Add(U);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                return false;
            }
            return true;
        }

        private static bool SKUserChangeRKey(IDatabaseClient keydb, SqlTransaction sqlt, byte[] db_key, FDEUser user)
        {
            try
            {
                byte[] Ku = EncodeDBHash(user.Ku, db_key);
                byte[] BackupPwd = EncodeDBHash(user.BackupPwd, db_key);
                if (Ku == null || BackupPwd == null)
                    return false;
                using (DataSet data_set = new DataSet())
                {
                    SqlParameter paramAnswer = new SqlParameter("@existing", SqlDbType.Bit);
                    paramAnswer.Direction = ParameterDirection.Output;
                    if (!keydb.ExecuteStoredProcedure(data_set, sqlt, "srkey..sk_user_change_rkey",
                        new SqlParameter("@guid", user.Guid),
                        new SqlParameter("@ku", Ku),
                        new SqlParameter("@backuppwd", BackupPwd),
                        paramAnswer))
                        return false;
                    // A false result here makes DoChangeKey abort the whole key change.
                    if (!((Boolean)paramAnswer.Value)) // Not existing
                        return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Same pattern as SKUserGetList for hosts: clears fhc, adds one FDEHost per row, and
        /// decodes km with db_key, leaving Km null when decoding fails.
        /// </summary>
        private static bool SKHostGetList(IDatabaseClient keydb, SqlTransaction sqlt, byte[] db_key, FDEHostCollection fhc)
        {
            FDEHost H;
            try
            {
                using (DataSet data_set = new DataSet())
                {
                    if (!keydb.ExecuteStoredProcedure(data_set, sqlt, "srkey..sk_host_get_list") || !IsSafeDataSet(data_set))
                        return false;
                    lock (fhc)
                    {
                        fhc.Clear();
                        foreach (DataRow dr in data_set.Tables[0].Rows)
                        {
                            H = new FDEHost();
                            if (!dr.IsNull(sDB_HostColumns.name))
                                H.Name = dr[sDB_HostColumns.name].ToString();
                            if (!dr.IsNull(sDB_HostColumns.guid))
                                H.Guid = (byte[])dr[sDB_HostColumns.guid];
                            if (!dr.IsNull(sDB_HostColumns.km))
                                H.Km = DecodeDBHash((byte[])dr[sDB_HostColumns.km], db_key);
                            fhc.Add(H);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                return false;
            }
            return true;
        }

        private static bool SKHostChangeRKey(IDatabaseClient keydb, SqlTransaction sqlt, byte[] db_key, FDEHost host)
        {
            try
            {
                byte[] Km = EncodeDBHash(host.Km, db_key);
                if (Km == null)
                    return false;
                using (DataSet data_set = new DataSet())
                {
                    SqlParameter paramAnswer = new SqlParameter("@existing", SqlDbType.Bit);
                    paramAnswer.Direction = ParameterDirection.Output;
                    if (!keydb.ExecuteStoredProcedure(data_set, sqlt, "srkey..sk_host_change_rkey", 
                        new SqlParameter("@guid", host.Guid),
                        new SqlParameter("@km", Km),
                        paramAnswer))
                        return false;
                    if (!((Boolean)paramAnswer.Value)) // Not existing
                        return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears nsc and adds one NEPSession per row. The backup password is decoded into 16 bytes
        /// (48 stored) and the key into 128 bytes (160 stored), both with NepDecodeDBBackupPwd.
        /// </summary>
        private static bool SKSessionGetList(IDatabaseClient keydb, SqlTransaction sqlt, byte[] db_key, NepSessionCollection nsc)
        {
            NEPSession N;
            try
            {
                using (DataSet data_set = new DataSet())
                {
                    if (!keydb.ExecuteStoredProcedure(data_set, sqlt, "srkey..sk_session_get_list") || !IsSafeDataSet(data_set))
                        return false;
                    lock (nsc)
                    {
                        nsc.Clear();
                        foreach (DataRow dr in data_set.Tables[0].Rows)
                        {
                            N = new NEPSession();
                            if (!dr.IsNull(sDB_SessionColumns.guid))
                                N.Guid = (byte[])dr[sDB_SessionColumns.guid];
                            if (!dr.IsNull(sDB_SessionColumns.backuppwd))
                            {
                                N.BackupPwd = new byte[_BackupPwdSize];
                                // On a failed decode the field is reset to null so DoChangeKey
                                // logs the session and skips it.
                                if (!NepDecodeDBBackupPwd(N.BackupPwd, (byte[])dr[sDB_SessionColumns.backuppwd], db_key))
                                    N.BackupPwd = null;
                            }
                            if (!dr.IsNull(sDB_SessionColumns.key))
                            {
                                N.Ks = new byte[_NepKeySize];
                                if (!NepDecodeDBBackupPwd(N.Ks, (byte[])dr[sDB_SessionColumns.key], db_key))
                                    N.Ks = null;
                            }
                            nsc.Add(N);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                return false;
            }
            return true;
        }

        private static bool SKSessionChangeRKey(IDatabaseClient keydb, SqlTransaction sqlt, byte[] db_key, NEPSession session)
        {
            try
            {
                byte[] Ks = new byte[_NepSecureKeySize];
                byte[] BackupPwd = new byte[_NepSecureBackupPwdSize];
                if (!NepEncodeDBBackupPwd(Ks, session.Ks, db_key) || !NepEncodeDBBackupPwd(BackupPwd, session.BackupPwd, db_key))
                    return false;
                using (DataSet data_set = new DataSet())
                {
                    if (!keydb.ExecuteStoredProcedure(data_set, sqlt, "srkey..sk_session_change_rkey",
                        new SqlParameter("@guid", session.Guid),
                        new SqlParameter("@backuppwd", BackupPwd),
                        new SqlParameter("@key", Ks)))
                        return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the first four bytes as a big-endian unsigned value, e.g. 00 00 03 E8 gives 3 ×
        /// 256 + 232 = 1000.
        /// </summary>
        private static UInt32 NetBytesToUInt32(byte[] value)
        {
            return (UInt32)(value[0] * 256 * 256 * 256
                + value[1] * 256 * 256
                + value[2] * 256
                + value[3]);
        }

        /// <summary>
        /// The inverse: 1000 becomes 00 00 03 E8 in OutVal[0..3], so OutVal needs at least four
        /// bytes.
        /// </summary>
        private static void UInt32ToNetBytes(UInt32 InVal, byte[] OutVal)
        {
            OutVal[0] = (byte)((InVal / 256 / 256 / 256) & 255);
            OutVal[1] = (byte)((InVal / 256 / 256) & 255);
            OutVal[2] = (byte)((InVal / 256) & 255);
            OutVal[3] = (byte)((InVal) & 255);
        }

        /// <summary>
        /// Each stored root key is [4-byte big-endian plaintext length | NepDecodeDBBackupPwd
        /// record]. Users, hosts and sessions tolerate bad rows, but here any root key that is too
        /// short or does not decode fails the whole list. DoChangeKey reports that as a wrong old
        /// CA.
        /// </summary>
        private static bool SKRootKeyGetList(IDatabaseClient keydb, SqlTransaction sqlt, byte[] db_key, RootKeyCollection rkc)
        {
            RootKey R;
            try
            {
                using (DataSet data_set = new DataSet())
                {
                    if (!keydb.ExecuteStoredProcedure(data_set, sqlt, "srkey..sk_root_key_get_list") || !IsSafeDataSet(data_set))
                        return false;
                    lock (rkc)
                    {
                        rkc.Clear();
                        foreach (DataRow dr in data_set.Tables[0].Rows)
                        {
                            R = new RootKey();
                            if (!dr.IsNull(sDB_RootKeyColumns.createdate))
                                R.CreateDate = (DateTime?)dr[sDB_RootKeyColumns.createdate];
                            if (!dr.IsNull(sDB_RootKeyColumns.root_key))
                            {
                                byte[] storedRootKey = (byte[])dr[sDB_RootKeyColumns.root_key];
                                // The stored value needs at least one byte beyond the length
                                // prefix.
                                if (storedRootKey.Length <= sizeof(UInt32))
                                    return false;
                                byte[] temp = new byte[storedRootKey.Length - sizeof(UInt32)];
                                Buffer.BlockCopy(storedRootKey, sizeof(UInt32), temp, 0, temp.Length);
                                // The prefix sets the plaintext size. NepDecodeDBBackupPwd then
                                // rejects the record unless the remaining bytes are that size,
                                // padded to 16, plus 32.
                                R.Rk = new byte[(long)NetBytesToUInt32(storedRootKey)];
                                if (!NepDecodeDBBackupPwd(R.Rk, temp, db_key))
                                    return false;
                            }
                            rkc.Add(R);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Re-encodes Rk under the new db_key with a fresh length prefix, e.g. a 1000-byte key
        /// becomes 4 + 1040 = 1044 stored bytes. CreateDate is sent back unchanged.
        /// </summary>
        private static bool SKRootKeyChangeRKey(IDatabaseClient keydb, SqlTransaction sqlt, byte[] db_key, RootKey root_key)
        {
            try
            {
                int fillerRemainedBytes = root_key.Rk.Length % _AESBlockSize;
                int fillerBytes = fillerRemainedBytes == 0 ? 0 : _AESBlockSize - fillerRemainedBytes;
                int encodedRootKeyLength = root_key.Rk.Length + fillerBytes + _Sha256Size;
                byte[] encodedRootKey = new byte[encodedRootKeyLength];
                if(!NepEncodeDBBackupPwd(encodedRootKey, root_key.Rk, db_key))
                    return false;
                byte[] storeRootKey = new byte[encodedRootKeyLength + sizeof(UInt32)];
                UInt32ToNetBytes((UInt32)root_key.Rk.Length, storeRootKey);
                Buffer.BlockCopy(encodedRootKey, 0, storeRootKey, sizeof(UInt32), encodedRootKey.Length);
                using (DataSet data_set = new DataSet())
                {
                    if (!keydb.ExecuteStoredProcedure(data_set, sqlt, "srkey..sk_root_key_change_rkey",
                        new SqlParameter("@root_key", storeRootKey),
                        new SqlParameter("@createdate", root_key.CreateDate)))
                        return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the whole file, encodes it in the same prefixed format as SKRootKeyChangeRKey, and
        /// adds it through sk_root_key_create. DoChangeKey passes the old CA file here, so the
        /// previous certificate is stored encrypted under the new key.
        /// </summary>
        private static bool SKRootKeyStore(IDatabaseClient keydb, SqlTransaction sqlt, byte[] db_key, string Filename)
        {
            try
            {
                byte[] RawKey;
                using (FileStream fs = new FileStream(Filename, FileMode.Open))
                {
                    if (fs.Length > _MaxPEMFileSize)
                        throw new InvalidDataException();
                    RawKey = new byte[fs.Length];
                    fs.Read(RawKey, 0, RawKey.Length);
                }
                int fillerRemainedBytes = RawKey.Length % _AESBlockSize;
                int fillerBytes = fillerRemainedBytes == 0 ? 0 : _AESBlockSize - fillerRemainedBytes;
                int encodedRootKeyLength = RawKey.Length + fillerBytes + _Sha256Size;
                byte[] encodedRootKey = new byte[encodedRootKeyLength];
                if (!NepEncodeDBBackupPwd(encodedRootKey, RawKey, db_key))
                    return false;
                byte[] storeRootKey = new byte[encodedRootKeyLength + sizeof(UInt32)];
                UInt32ToNetBytes((UInt32)RawKey.Length, storeRootKey);
                Buffer.BlockCopy(encodedRootKey, 0, storeRootKey, sizeof(UInt32), encodedRootKey.Length);
                using (DataSet data_set = new DataSet())
                {
                    if (!keydb.ExecuteStoredProcedure(data_set, sqlt, "srkey..sk_root_key_create", new System.Data.SqlClient.SqlParameter("@root_key", storeRootKey)))
                        return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
                return false;
            }
            return true;

        }

        /// <summary>
        /// The log box belongs to the UI thread, so the text is marshalled through Invoke. This
        /// assumes _panel is a DBWizard42.
        /// </summary>
        private void AddLog(string format, params object[] parameters)
        {
            // Invoke blocks this worker until the UI thread has appended the line.
            DBWizard42 dbWizard42 = _panel as DBWizard42;
            string formattedString = string.Format(Messages.GetString(format), parameters);
            dbWizard42.Invoke(new Action<string>(((DBWizard42)_panel).TextBoxLogsAdd), formattedString);
        }

        /// <summary>
        /// Re-encodes every protected record from keys derived from the old CA file to keys derived
        /// from the new one. Root keys and sessions use the SHA-256 keys; users and hosts use the
        /// keys cut from SHA-512. Users, hosts and sessions that do not decode under the old key
        /// are logged and skipped. Any failed read or write, or a single bad root key, aborts the
        /// run.
        /// </summary>
        private void DoChangeKey(DatabaseManager dbManager)
        {
            try
            {
                byte[] oldSha256PublicKey = GetKey256FromPEM(DbWizardData.Instance.OldCAFileName);
                byte[] newSha256PublicKey = GetKey256FromPEM(DbWizardData.Instance.NewCAFileName);
                byte[] oldSha512PublicKey = GetKey512FromPEM(DbWizardData.Instance.OldCAFileName);
                byte[] newSha512PublicKey = GetKey512FromPEM(DbWizardData.Instance.NewCAFileName);
                int nb_fde_user = 0;
                int nb_fde_host = 0;
                int nb_nep_session = 0;
                CallCallback("a", true, false); // Resize the form
                // A null from any derivation means a CA file could not be read or was too large.
                if (oldSha256PublicKey == null || newSha256PublicKey == null || oldSha512PublicKey == null || newSha512PublicKey == null)
                {
                    CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                    _error = true;
                    return;
                }
                // Root keys are read first; because all of them must decode, this is where a wrong
                // old CA file is detected.
                RootKeyCollection nrc = new RootKeyCollection();
                {
                    IDatabaseClient keydb = dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId];
                    // Every read and write uses this transaction. Disposing it on an early return
                    // or exception without Commit rolls back what was written, so a partial
                    // re-encoding is not kept.
                    using (SqlTransaction sqlt = (SqlTransaction)keydb.Transaction)
                    {
                        if (!SKRootKeyGetList(keydb, sqlt, oldSha256PublicKey, nrc))
                        {
                            CallCallback(Messages.GetString("__dbinstall__g_label_wrong_old_ca__"), true, true);
                            _error = true;
                            return;
                        }
                        // First of ten empty CallCallback calls on the success path; ThreadProc
                        // adds 10 to _maxProgress when DoChangekey is set.
                        CallCallback("", false, false);
                        foreach (RootKey nr in nrc)
                            if (!SKRootKeyChangeRKey(keydb, sqlt, newSha256PublicKey, nr))
                            {
                                CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                                _error = true;
                                return;
                            }
                        CallCallback("", false, false);
                        {
                            FDEUserCollection fuc = new FDEUserCollection();
                            if (!SKUserGetList(keydb, sqlt, oldSha512PublicKey, eRevokeQuery.AllRevokeStatus, fuc))
                            {
                                CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                                _error = true;
                                return;
                            }
                            CallCallback("", false, false);
                            foreach (FDEUser u in fuc)
                            {
                                // Users that did not decode under the old key are left untouched
                                // and counted only in fuc.Count, not in nb_fde_user.
                                if (u.Ku == null || u.BackupPwd == null)
                                {
                                    AddLog("__dbinstall__g_label_warn_unable_to_unencrypt_user_3__", u.DomainName, u.UserName, u.UserID);
                                    continue;
                                }
                                if (!SKUserChangeRKey(keydb, sqlt, newSha512PublicKey, u))
                                {
                                    CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                                    _error = true;
                                    return;
                                }
                                ++nb_fde_user;
                            }
                            CallCallback("", false, false);
                            {
                                FDEHostCollection fhc = new FDEHostCollection();
                                if (!SKHostGetList(keydb, sqlt, oldSha512PublicKey, fhc))
                                {
                                    CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                                    _error = true;
                                    return;
                                }
                                CallCallback("", false, false);
                                foreach (FDEHost h in fhc)
                                {
                                    // Hosts whose Km did not decode are logged and left as they
                                    // are.
                                    if (h.Km == null)
                                    {
                                        AddLog("__dbinstall__g_label_warn_unable_to_unencrypt_host_2__", h.Name, h.HostID);
                                        continue;
                                    }
                                    if (!SKHostChangeRKey(keydb, sqlt, newSha512PublicKey, h))
                                    {
                                        CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                                        _error = true;
                                        return;
                                    }
                                    ++nb_fde_host;
                                }
                                CallCallback("", false, false);
                                {
                                    NepSessionCollection nsc = new NepSessionCollection();
                                    if (!SKSessionGetList(keydb, sqlt, oldSha256PublicKey, nsc))
                                    {
                                        CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                                        _error = true;
                                        return;
                                    }
                                    CallCallback("", false, false);
                                    foreach (NEPSession s in nsc)
                                    {
                                        // Sessions with either value undecoded are logged and left
                                        // as they are.
                                        if (s.Ks == null || s.BackupPwd == null)
                                        {
                                            AddLog("__dbinstall__g_label_warn_unable_to_unencrypt_session_1__", s.SessionID);
                                            continue;
                                        }
                                        if (!SKSessionChangeRKey(keydb, sqlt, newSha256PublicKey, s))
                                        {
                                            CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                                            _error = true;
                                            return;
                                        }
                                        ++nb_nep_session;
                                    }
                                    CallCallback("", false, false);
                                    // The old CA file is stored only when something was found.
                                    // With no root keys and every user, host and session skipped,
                                    // all counts are zero, and the run is treated as a wrong old
                                    // CA instead.
                                    if (nrc.Count != 0 || nb_fde_user != 0 || nb_fde_host != 0 || nb_nep_session != 0)
                                    {
                                        if (!SKRootKeyStore(keydb, sqlt, newSha256PublicKey, DbWizardData.Instance.OldCAFileName))
                                        {
                                            CallCallback(Messages.GetString("An error occured during the procedure."), true, true);
                                            _error = true;
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // No new root key is written on this path, so nrc.Count
                                        // fills both root-key figures; the success log below
                                        // passes nrc.Count + 1 to include the key just stored.
                                        AddLog("__dbinstall__g_label_user_host_session_certificat_count_8__", nb_fde_user, fuc.Count, nb_fde_host, fhc.Count, nb_nep_session, nsc.Count, nrc.Count, nrc.Count + 1);
                                        CallCallback(Messages.GetString("__dbinstall__g_label_wrong_old_ca__"), true, true);
                                        _error = true;
                                        return;
                                    }
                                    CallCallback("", false, false);
                                    AddLog("__dbinstall__g_label_user_host_session_certificat_count_8__", nb_fde_user, fuc.Count, nb_fde_host, fhc.Count, nb_nep_session, nsc.Count, nrc.Count + 1, nrc.Count + 1);
                                    // Nothing written since the transaction began becomes
                                    // permanent before this point.
                                    sqlt.Commit(); // Done
                                    CallCallback("", false, false); // RESET THE FORM
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _error = true;
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
            }
        }

        /// <summary>
        /// Reports the failing file by name. The failure status, message and _error are set only
        /// when the dialog returns OK.
        /// </summary>
        protected override void Error_OnProcess(DatabaseManager db, skyDatabase conf, string filename)
        {
            if (MessageBoxes.ShowErrorOK(_panel, string.Format(Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), filename)) == DialogResult.OK)
            {
                status = eWizardState.Fail;
                CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
                _error = true;
            }
        }

        /// <summary>
        /// The thread proc
        /// </summary>
        internal override void ThreadProc()
        {
            // One manager per run; its session is logged out at the end of the method.
            DatabaseManager dbManager = new DatabaseManager();
            // Set the MAX progress and then call the callback (the MAX progress depend of the selected options)
            _maxProgress = 2;
            // For example, a key change without backup gives 2 + 1 + 10 = 13 steps, and a backup
            // alone gives 2.
            if (!DbWizardData.Instance.DoBackup)
                _maxProgress += 1;
            if(DbWizardData.Instance.DoChangekey)
                _maxProgress += 10;
            CallMaxCallback();

            // Connect to the database
            if (!dbManager.Login(DatabaseClientType.Sql, !DbWizardData.Instance.DbUseSqlAccount, DbWizardData.Instance.Path, DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbPassword, null, DbWizardData.Instance.DbId))
            {
                // The method returns here only when the dialog returns OK.
                if (MessageBoxes.ShowErrorOK(_panel, "Login information provided to access database is wrong. Please check you entered them correctly") == DialogResult.OK)
                {
                    status = eWizardState.Fail;
                    CallCallback(Messages.GetString("Incorrect database login information."), true, true);
                    _error = true;
                    return;
                }
            }

            // Update the database: restrict access during the update, then switch back to multi-user
            if (DbWizardData.Instance.DoUpdate)
            {
                // UpdateRestriction supplies the access mode; ROLLBACK IMMEDIATE rolls back other
                // sessions' open transactions so the restriction takes effect at once.
                dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(string.Format("use MASTER\r\nALTER DATABASE {0} SET {1} WITH ROLLBACK IMMEDIATE\r\nUSE {0}", _database.Name, _database.UpdateRestriction), false);
                // Schema scripts run before procedure scripts, and both passes share
                // _initialVersion and _currentVersion.
                DoUpdate(dbManager, Xslt.Mig.EXmlNodeType.Schema);
                DoUpdate(dbManager, Xslt.Mig.EXmlNodeType.Procedure);
                // Multi-user access is restored after both passes, whatever their outcome.
                dbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(string.Format("use MASTER\r\nALTER DATABASE {0} SET MULTI_USER", _database.Name), false);
            }
            // ChangeKey
            else if (DbWizardData.Instance.DoChangekey)
                DoChangeKey(dbManager);
            // Backup the database
            else if (DbWizardData.Instance.DoBackup)
                DoBackup(dbManager);
            // Restore the database
            else
                DoRestore(dbManager);

            // Succesfully finished
            if (!_error)
            {
                // Reached only when no step set _error.
                status = eWizardState.Success;
                if (DbWizardData.Instance.DoUpdate)
                {
                    // Equal values mean the last version read matches the first one, so the
                    // message says no update was needed.
                    if (_initialVersion != _currentVersion)
                        CallCallback(string.Format(Messages.GetString("Succefully updated from version {0} to {1}."), _initialVersion, _currentVersion), false, true);
                    else
                        CallCallback(string.Format(Messages.GetString("Current database version {0}. You don't need to update."), _initialVersion), false, true);
                }
                else
                    CallCallback(Messages.GetString("Finished."), false, true);
            }
            // Uses the same id as Login, closing the session every operation above used.
            dbManager.Logout(DbWizardData.Instance.DbId);
        }
    }
}
