/*
 * Administrative recovery operations for file-encryption users: listing them, exporting their
 * decrypted keys, revoking, deleting and resetting passwords. Each worker class runs one operation
 * in its ThreadProc on a background thread. It calls static helpers in FileEncryptionRecoveryTools
 * and reports back to the owning form through BeginInvoke, which happens only once that control's
 * handle exists. The list, export and password flows first collect console server addresses and
 * fetch a 32-byte database key from the first server that answers. They then run stored procedures
 * through the ThreadMonitorKeyDB base and decrypt or re-encrypt key blobs with AES-ECB and SHA-512
 * checks. Failures are logged and turned into false or null results rather than thrown to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Net;
using System.Security.Cryptography;
using System.IO;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types.ServersObjects;
using DalsaVio.VelraBex.Types.CipherConfiguration;
using DalsaVio.VelraBex.Types.CipherConfiguration.Enums;
using DalsaVio.VelraBex.Plugins;

namespace DalsaVio.VelraBex.PluginsArea.FileEncryptionForms
{
	/// <summary>
	/// User List (i.e. User Requesting) thread execution
	/// </summary>
	internal class ThreadRequestUserList : ThreadMonitorKeyDB
	{
		/// <summary>
		/// The callback carries no data; the form reads the result from the shared user collection,
		/// which this thread fills in place.
		/// </summary>
		internal delegate void UserListComputedThreadCallback();

		private Control									m_parent;
		private UserListComputedThreadCallback			m_update;
		/// <summary>
		/// The caller's collection; SKUserGetList clears and refills it under its lock, and
		/// ThreadProc clears it if the query fails, so the form sees an empty list instead of stale
		/// rows.
		/// </summary>
		private FileEncryptionUserCollection			m_fuc;
		private FileEncryptionRecoveryTools.ERevokeQuery m_revoke;

		public ThreadRequestUserList(Control parent, UserListComputedThreadCallback update, FileEncryptionUserCollection fuc,
			FileEncryptionRecoveryTools.ERevokeQuery revoke)
		{
			m_parent = parent;
			m_update = update;
			m_fuc = fuc;
			m_revoke = revoke;
		}

		#region IThread Membres

		/// <summary>
		/// The order matters: the database key from a server is needed to decrypt each user's
		/// backup password blob. If no server or no key is found, the method returns before
		/// m_update, so the form gets no notification in that case.
		/// </summary>
		public void ThreadProc()
		{
			try
			{
				//First we gotta get a list of the servers in console
				ICollection<string> servers = FileEncryptionRecoveryTools.GetServersList();
				// GetServersList has already shown a message box when it returns null.
				if (servers == null) return;

				//Then we need to request de DB_KEY
				byte[] db_key = FileEncryptionRecoveryTools.GetDBKey(servers);
				if (db_key == null) return;
				
				//Finally we request the user list from DB
				if (!FileEncryptionRecoveryTools.SKUserGetList(this, db_key, m_revoke, m_fuc))
					m_fuc.Clear();
				
				//End of all steps, we notify the result to parent form
				if (m_update != null && m_parent.IsHandleCreated)
				{
					// BeginInvoke runs the callback on the form's UI thread; IsHandleCreated is
					// checked first because a control without a handle cannot marshal the call.
					m_parent.BeginInvoke(m_update);
				}
			}
			catch (Exception e)
			{
				// An exception is only logged; the callback is not raised.
				Logger.Instance.ShowException(e);
			}
		}
		#endregion
	}

	/// <summary>
	/// Key requesting (i.e. Recover key file) thread execution
	/// </summary>
	internal class ThreadRequestRecoverKeyFile : ThreadMonitorKeyDB
	{
		/// <summary>
		/// The callback receives either the full key collection for all selected users, or null if
		/// any user's keys could not be read.
		/// </summary>
		internal delegate void RecoverKeyFileThreadCallback(FileEncryptionKeyCollection fkc);

		private Control											m_parent;
		private RecoverKeyFileThreadCallback					m_update;
		private FileEncryptionUserCollection					m_fuc;

		public ThreadRequestRecoverKeyFile(Control parent, RecoverKeyFileThreadCallback update, FileEncryptionUserCollection fuc)
		{
			m_parent = parent;
			m_update = update;
			m_fuc = fuc;
		}

		#region IThread Membres

		public void ThreadProc()
		{
			try
			{
				//First we gotta get a list of the servers in console
				ICollection<string> servers = FileEncryptionRecoveryTools.GetServersList();
				if (servers == null) return;

				//Then we need to request de DB_KEY
				byte[] db_key = FileEncryptionRecoveryTools.GetDBKey(servers);
				if (db_key == null) return;
				
				//Finally we request the user key list from DB
				FileEncryptionKeyCollection fck = new FileEncryptionKeyCollection();
				bool	all = true;
				// Every user's keys go into one collection: for each user, the user key first and
				// then its host keys. The first failure stops the loop, and the whole collection
				// is dropped so a partial set is never handed back.
				foreach (FileEncryptionUser fu in m_fuc)
				{
					if (!FileEncryptionRecoveryTools.SKUserGetKeys(this, db_key, fu.UserGuid, fck))
					{
						all = false;
						break;
					}
				}
				if (!all)
					fck = null;

				//End of all steps, we notify the result to parent form
				if (m_update != null && m_parent.IsHandleCreated)
				{
					// fck is passed as the delegate argument; null tells the form the export data
					// is unusable.
					m_parent.BeginInvoke(m_update, fck);
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
			}
		}
		#endregion
	}

	/// <summary>
	/// Setting revoke (i.e. set revoke) thread execution
	/// </summary>
	internal class ThreadRequestSetRevoke : ThreadMonitorKeyDB
	{
		/// <summary>
		/// succeed is true only when every user was updated; an empty collection yields true.
		/// </summary>
		internal delegate void RequestSetRevokeThreadCallback(bool succeed);

		private Control											m_parent;
		private RequestSetRevokeThreadCallback					m_update;
		private FileEncryptionUserCollection					m_fuc;
		/// <summary>
		/// The revoke state written for every user in m_fuc.
		/// </summary>
		private bool											m_revoked;

		public ThreadRequestSetRevoke(Control parent, RequestSetRevokeThreadCallback update, FileEncryptionUserCollection fuc,
			bool revoked)
		{
			m_parent = parent;
			m_update = update;
			m_fuc = fuc;
			m_revoked = revoked;
		}

		#region IThread Membres

		public void ThreadProc()
		{
			try
			{
				bool	all = true;
				// No database key is needed here because nothing is decrypted. The loop stops at
				// the first failing user, and users already updated stay updated.
				foreach (FileEncryptionUser fu in m_fuc)
				{
					if (!FileEncryptionRecoveryTools.SKUserSetRevoke(this, fu.UserGuid, m_revoked))
					{
						all = false;
						break;
					}
				}

				//End of all steps, we notify the result to parent form
				if (m_update != null && m_parent.IsHandleCreated)
				{
					// Reports the overall result on the UI thread.
					m_parent.BeginInvoke(m_update, all);
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
			}
		}
		#endregion
	}

	/// <summary>
	/// User delete (i.e. del key) thread execution
	/// </summary>
	internal class ThreadRequestUserDelete : ThreadMonitorKeyDB
	{
		/// <summary>
		/// succeed is true only when every user was deleted; an empty collection yields true.
		/// </summary>
		internal delegate void RequestUserDeleteThreadCallback(bool succeed);

		private Control											m_parent;
		private RequestUserDeleteThreadCallback					m_update;
		private FileEncryptionUserCollection					m_fuc;

		public ThreadRequestUserDelete(Control parent, RequestUserDeleteThreadCallback update, FileEncryptionUserCollection fuc)
		{
			m_parent = parent;
			m_update = update;
			m_fuc = fuc;
		}

		#region IThread Membres

		public void ThreadProc()
		{
			try
			{
				bool	all = true;
				// Deletion stops at the first user that fails or that the server reports as
				// missing; earlier deletions are kept.
				foreach (FileEncryptionUser fu in m_fuc)
				{
					if (!FileEncryptionRecoveryTools.SKKCMUserDelete(this, fu.UserGuid))
					{
						all = false;
						break;
					}
				}

				//End of all steps, we notify the result to parent form
				if (m_update != null && m_parent.IsHandleCreated)
				{
					m_parent.BeginInvoke(m_update, all);
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
			}
		}
		#endregion
	}

	/// <summary>
	/// Setting password (i.e. set password) thread execution
	/// </summary>
	internal class ThreadRequestChangePwd : ThreadMonitorKeyDB
	{
		/// <summary>
		/// succeed is true only if servers, database key, key read and re-encryption all succeeded
		/// for every user.
		/// </summary>
		internal delegate void RequestUserChangePwdCallBack(bool succeed);

		private Control											m_parent;
		private RequestUserChangePwdCallBack					m_update;
		private FileEncryptionUserCollection					m_fuc;
		/// <summary>
		/// EncodeSecureHash requires exactly 64 bytes here, for example a SHA-512 result from
		/// GetHashFromPassword or GetNewSmartCardAuthentication.
		/// </summary>
		private byte[]											m_password;
		/// <summary>
		/// Optional data stored with the user key; null is written to the database as DBNull.
		/// </summary>
		private byte[]											m_secret;
		/// <summary>
		/// Decides in SKUserChangePwd whether the password itself or the user's backup GUID hash
		/// becomes the second wrapping key.
		/// </summary>
		private ECipherAuthType									m_auth;

		public ThreadRequestChangePwd(Control parent, RequestUserChangePwdCallBack update, FileEncryptionUserCollection fuc,
			ECipherAuthType auth, byte[] password, byte[] secret)
		{
			m_parent = parent;
			m_update = update;
			m_fuc = fuc;
			m_auth = auth;
			m_password = password;
			m_secret = secret;
		}

		#region IThread Membres

		public void ThreadProc()
		{
			try
			{
				// all acts as a gate: once it is false, later steps are skipped, and it is the
				// value reported. Unlike the list thread, a missing server or key still notifies
				// the form, with false.
				bool	all = true;
				byte[]	db_key = null;

				ICollection<string> servers = FileEncryptionRecoveryTools.GetServersList();
				if (servers == null)
				{
					all = false;
				}
				if (all)
				{
					db_key = FileEncryptionRecoveryTools.GetDBKey(servers);
					if (db_key == null)
					{
						all = false;
					}
				}
				// Each user gets a fresh key collection, so re-encryption touches only that user's
				// own user key and host keys.
				foreach (FileEncryptionUser fu in m_fuc)
				{
					if (!all) break;

					FileEncryptionKeyCollection fck = new FileEncryptionKeyCollection();
					if (all)
					{
						// The keys must be decrypted first, because SKUserChangePwd re-encrypts
						// the plain key data under the new password.
						all = FileEncryptionRecoveryTools.SKUserGetKeys(this, db_key, fu.UserGuid, fck);
					}
					if (all)
					{
						all = FileEncryptionRecoveryTools.SKUserChangePwd(this, db_key, fck, fu, m_auth, m_password, m_secret);
					}
				}

				//End of all steps, we notify the result to parent form
				if (m_update != null && m_parent.IsHandleCreated)
				{
					m_parent.BeginInvoke(m_update, all);
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
			}
		}
		#endregion
	}

	/// <summary>
	/// Main service for recovery purposes
	/// </summary>
	internal static class FileEncryptionRecoveryTools
	{
		/// <summary>
		/// Revocation query condition
		/// </summary>
		public enum ERevokeQuery
		{
			NotRevoked = 0,
			Revoked = 1,
			/// <summary>
			/// With this value the revoked flag is read from each row; the other two values set it
			/// from the query itself.
			/// </summary>
			AllRevokeStatus = 2
		}

		/// <summary>
		/// Database host request return structures definitions
		/// </summary>
		private struct sDB_HostColumns
		{
			/// <summary>
			/// Column names in rows returned by sk_kcm_get_list_by_user.
			/// </summary>
			public const string		guid = "guid";
			public const string		km = "km";
		}

		/// <summary>
		/// Database user request return structures definitions
		/// </summary>
		private struct sDB_UserColumns
		{
			/// <summary>
			/// Column names in rows returned by sk_user_get_list and sk_user_get.
			/// </summary>
			public const string		domain_name = "domain_name";
			public const string		name = "name";
			public const string		guid = "guid";
			public const string		ku = "ku";
			public const string		backuppwd = "backuppwd";
			public const string		createdate = "createdate";
			public const string		revoked = "revoked";
			public const string		authentication = "authentication";
		}

		/// <summary>
		/// A stored secure hash blob is 128 bytes: a 64-byte payload followed by a 64-byte SHA-512
		/// check value.
		/// </summary>
		private const int	_SecureHashSize = 128;
		/// <summary>
		/// A re-encrypted key is 256 bytes: one 128-byte blob wrapped by the password, then one
		/// wrapped by the backup key.
		/// </summary>
		private const int	_SecureKeySize = _SecureHashSize*2;
		/// <summary>
		/// AES-256 key length, used both for the database key and for keys cut from 64-byte
		/// passwords.
		/// </summary>
		private const int	_AESkeySize = 32;
		private const int	_Sha512Size = 64;
		/// <summary>
		/// Length of a binary GUID, which is how the backup password is kept.
		/// </summary>
		private const int	_GuidSize = 16;

		/// <summary>
		/// Written big-endian as the first four bytes of every export buffer.
		/// </summary>
		private const int	_ExportKeyBufferVersion = 0;

		/// <summary>
		/// Get a list of server from the console database
		/// </summary>
		/// <returns></returns>
		public static ICollection<string> GetServersList()
		{
			// Only servers that have a Gpo contribute their ConsoleIPSync address.
			ICollection<string> servers = new List<string>();
			foreach (SyncServerObject server in Server.LoadServersWithGpoFromDatabase(Core.Instance.CurrentEnvironment))
				if (server.Gpo != null)
					servers.Add(server.ConsoleIPSync);
			
			// On an empty list the user is informed here, and null tells callers to abort.
			if (servers == null || servers.Count < 1)
			{
				MessageBoxes.ShowInformationOK_NoTranslate(
					null,
					Messages.GetString("__message_no_servers_available__"));
				return null;
			}
			return servers;
		}

		/// <summary>
		/// Internal method for checking and converting secure hash pwd into hash format
		/// </summary>
		/// <param name="decoded_hash"></param>
		/// <returns></returns>
		static private byte[] ExtractDecodedBppFormHash(byte[] decoded_hash)
		{
			// The backup password is the first 16 bytes of the decoded 64-byte payload. A null
			// input (DecodeDBHash failed) or any other length yields null.
			if (decoded_hash == null || decoded_hash.Length != _Sha512Size)
				return null;

			byte[] backuppwd = new byte[_GuidSize];
			Buffer.BlockCopy(decoded_hash, 0, backuppwd, 0, _GuidSize);
			return backuppwd;
		}

		/// <summary>
		/// DB encryption/decryption tools
		/// </summary>
		/// <param name="securehash"></param>
		/// <param name="db_key"></param>
		/// <returns></returns>
		static private byte[] DecodeDBHash(byte[] securehash, byte[] db_key)
		{
			// Decrypts a 128-byte blob with AES-256 in ECB mode without padding under db_key. The
			// plaintext must be [64-byte payload][SHA-512 of db_key]. A trailer mismatch means a
			// wrong key or a corrupt blob and returns null; otherwise only the payload is
			// returned.
			byte[] hash = new byte[_SecureHashSize];

			try
			{

				// Wrong sizes return null; a null argument throws inside the try and also ends in
				// null.
				if (securehash.Length != _SecureHashSize ||
					db_key.Length != _AESkeySize)
					return null;

				using (RijndaelManaged AESalg = new RijndaelManaged())
				{
					AESalg.Mode = CipherMode.ECB;
					AESalg.Padding = PaddingMode.None;

					using (ICryptoTransform decryptor = AESalg.CreateDecryptor(db_key, null))
					{
						using (MemoryStream s = new MemoryStream(securehash))
						{
							using (CryptoStream cs = new CryptoStream(s, decryptor, CryptoStreamMode.Read))
							{
								cs.Read(hash, 0, _SecureHashSize);
							}
						}
					}
				}

				//Extract the expected keyhash
				byte[] keyhash = new byte[_Sha512Size];
				// The check value sits at offset 64, right after the payload.
				Buffer.BlockCopy(hash, _Sha512Size, keyhash, 0, _Sha512Size);

				byte[] check = null;
				using (SHA512Managed sha = new SHA512Managed())
				{
					check = sha.ComputeHash(db_key);
				}

				// Compares the stored trailer with SHA-512 of the key actually used.
				if (!DalsavioComparer.ByteArrayEquals(check, keyhash))
					return null;

				byte[] _hash = new byte[_Sha512Size];
				Buffer.BlockCopy(hash, 0, _hash, 0, _Sha512Size);
				return _hash;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
				return null;
			}
		}
		/// <summary>
		/// Builds the 256-byte stored form: AES-ECB under the first 32 bytes of password over
		/// [hash][SHA-512(password)], followed by the same under the first 32 bytes of backup with
		/// SHA-512(backup). This mirrors the layout DecodeDBHash checks, with the user's own key in
		/// place of the database key. Every input must be exactly 64 bytes, or null is returned.
		/// </summary>
		static private byte[] EncodeSecureHash(byte[] hash, byte[] password, byte[] backup)
		{
			if (hash.Length != _Sha512Size ||
				password.Length != 64 ||
				backup.Length != 64)
				return null;

			byte[]	rk = new byte[_SecureKeySize];
			byte[]	rkin = new byte[_SecureHashSize];
			byte[]	rkout = new byte[rkin.Length];
			byte[] aes_key = new byte[_AESkeySize];

			// One algorithm object serves both passes and is cleared in finally.
			RijndaelManaged AESalg = new RijndaelManaged();

			try
			{
				AESalg.Mode = CipherMode.ECB;
				AESalg.Padding = PaddingMode.None;

				// Only the first 32 of the 64 password bytes form the AES key.
				Buffer.BlockCopy(password, 0, aes_key, 0, aes_key.Length);
				using (ICryptoTransform encryptor = AESalg.CreateEncryptor(aes_key, null))
				{
					using (MemoryStream ms = new MemoryStream(rkout))
					{
						using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
						{
							// rkin becomes [key hash][SHA-512 of the wrapping secret], 128 bytes,
							// a whole number of AES blocks, as PaddingMode.None requires.
							Buffer.BlockCopy(hash, 0, rkin, 0, _Sha512Size);
							byte[] backuppwdhash;
							using (SHA512 sha512 = new SHA512Managed())
							{
								backuppwdhash = sha512.ComputeHash(password);
							}
							Buffer.BlockCopy(backuppwdhash, 0, rkin, _Sha512Size, _Sha512Size);
							cs.Write(rkin, 0, rkin.Length);
						}
					}
				}
				// rkout backs both MemoryStreams, so the first result must be copied into rk
				// before the second pass overwrites it.
				Buffer.BlockCopy(rkout, 0, rk, 0, rkout.Length);

				// The second wrapping key is the first 32 bytes of backup.
				Buffer.BlockCopy(backup, 0, aes_key, 0, aes_key.Length);
				using (ICryptoTransform encryptor = AESalg.CreateEncryptor(aes_key, null))
				{
					using (MemoryStream ms = new MemoryStream(rkout))
					{
						using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
						{
							Buffer.BlockCopy(hash, 0, rkin, 0, _Sha512Size);
							byte[] backuppwdhash;
							using (SHA512 sha512 = new SHA512Managed())
							{
								backuppwdhash = sha512.ComputeHash(backup);
							}
							Buffer.BlockCopy(backuppwdhash, 0, rkin, _Sha512Size, _Sha512Size);
							cs.Write(rkin, 0, rkin.Length);
						}
					}
				}
				// The backup-wrapped blob fills bytes 128 to 255.
				Buffer.BlockCopy(rkout, 0, rk, rkout.Length, rkout.Length);
			}
			finally
			{
				if (AESalg != null)
					AESalg.Clear();
			}

			return rk;
		}

		/// <summary>
		/// Generate the sha512 hash of the given password
		/// </summary>
		/// <param name="password"></param>
		/// <returns></returns>
		static public byte[] GetHashFromPassword(string password)
		{
			// Hashes the bytes NetMessage builds for the string with Unicode encoding into a
			// 64-byte SHA-512 value, the size EncodeSecureHash expects. A null password yields
			// null.
			if(password == null)
				return null;
			
			NetMessage nm = new NetMessage();
			nm.Add(password, false, Encoding.Unicode);

			byte[] hash;
			using (SHA512 sha512 = new SHA512Managed())
			{
				hash = sha512.ComputeHash(nm.Buffer);
			}
			return hash;
		}

		static private byte[] GetBackupHashFromBackupPwd(byte[] backuppwd)
		{
			if (backuppwd == null) return null;
			// The 16 GUID bytes are turned into their GUID string and hashed like a password,
			// giving a 64-byte backup key.
			return GetHashFromPassword(DalsavioStringConverter.GetGUIDStrinFromByte(backuppwd));
		}

		/// <summary>
		/// Get the wrapping key to decode rcpt security measures
		/// </summary>
		/// <param name="servers"></param>
		/// <returns></returns>
		static public byte[] GetDBKey(IEnumerable<string> servers)
		{
			// Servers are tried in order, and the first non-null key wins. The result must be
			// exactly 32 bytes (AES-256), or null is returned.
			byte[] db_key = null;
			ComModKeyGen cm = null;

			try
			{
				cm = new ComModKeyGen();

				foreach (string ip in servers)
				{
					if (cm.CreateConnection(ip, Services.Master.ServerPort, Core.Instance.Configuration.CertificateConfiguration))
					{
						db_key = cm.FDEGetDBKey();
						if (db_key != null) break;
						// The same connection object is reused, so it is closed before the next
						// server is tried; finally closes the last one.
						cm.Close();
					}
				}

				if (db_key == null) return null;
				if (db_key.Length != _AESkeySize) { db_key = null; return null; }

				return db_key;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
				return null;
			}
			finally
			{
				if (cm != null)
					cm.Close();
			}
		}

		/// <summary>
		/// Encode binary buffer into file encryption key structure to export (only format ver 0 is supported)
		/// </summary>
		/// <param name="fkc"></param>
		/// <returns></returns>
		static private byte[] ConvertFDEKeyCollection2ToExportKeyBuffer(FileEncryptionKeyCollection fkc)
		{
			// Export format: [4-byte version][16-byte MD5 of block][block], where block is [4-byte
			// key count][count × 64-byte keys], with integers big-endian. Example: 3 keys give a
			// block of 4 + 192 = 196 bytes and a file of 4 + 16 + 196 = 216 bytes.
			byte[] kcount = BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(fkc.Count));

			//Method call prepared for future key format update
			byte[] fileversion = BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(_ExportKeyBufferVersion));

			//Create an output buffer with key count + Keys
			byte[] output = new byte[fkc.Count * _Sha512Size + kcount.Length];
			Buffer.BlockCopy(kcount, 0, output, 0, kcount.Length);

			int	pos = kcount.Length;
			foreach (FileEncryptionKey fek in fkc)
			{
				// A key whose KeyData is null (failed decode) makes BlockCopy throw, which
				// FDEKeysSaveAs catches and reports.
				Buffer.BlockCopy(fek.KeyData, 0, output, pos, _Sha512Size);
				pos += _Sha512Size;
			}

			//Compute hash of the whole "key block"
			byte[] output_md5;
			// The MD5 covers the count and the keys, not the version field.
			using (MD5 md5 = new MD5CryptoServiceProvider())
			{
				output_md5 = md5.ComputeHash(output);
			}

			//Prepare export key buffer format with computed md5 and versionning
			byte[] output_key = new byte[fileversion.Length + output_md5.Length + output.Length];

			pos = 0;
			Buffer.BlockCopy(fileversion, 0, output_key, pos, fileversion.Length);
			pos += fileversion.Length;
			Buffer.BlockCopy(output_md5, 0, output_key, pos, output_md5.Length);
			pos += output_md5.Length;
			Buffer.BlockCopy(output, 0, output_key, pos, output.Length);
			pos += output.Length;

			//End of conversion
			return output_key;
		}

		/// <summary>
		/// Export key info to file
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="fkc"></param>
		/// <returns></returns>
		static public bool FDEKeysSaveAs(string filename, FileEncryptionKeyCollection fkc)
		{
			try
			{
				// FileMode.Create replaces an existing file. Any failure is logged, shown as a
				// localized error, and returned as false.
				using (FileStream fs = new FileStream(filename, FileMode.Create))
				{
					byte[] output_key = ConvertFDEKeyCollection2ToExportKeyBuffer(fkc);
					fs.Write(output_key, 0, output_key.Length);
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
				MessageBoxes.ShowErrorOK(null, "__message_save_as_failure__");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Request FDE_User_Get_List with the possibility to query the revoked status
		/// </summary>
		/// <param name="keydb"></param>
		/// <param name="fuc"></param>
		/// <returns></returns>
		static public bool SKUserGetList(ThreadMonitorKeyDB keydb, byte[] db_key, ERevokeQuery revoke, FileEncryptionUserCollection fuc)
		{
			// Returns false on lost connectivity, a failed procedure, an invalid data set or an
			// exception. fuc is only touched after valid data has arrived.
			try
			{
				if (!keydb.HaveConnectivity())
					return false;

				using (DataSet ds = new DataSet())
				{
					if (!keydb.ExecuteStoredProcedure(ds,
						"srkey..sk_user_get_list",
						new SqlParameter("@revoke", ((int)revoke).ToString())) ||
						!ThreadMonitor.IsValidDataSet(ds))
						return false;

					// The collection's lock is held while it is cleared and rebuilt, so other code
					// locking on it never sees a half-built list.
					lock (fuc)
					{
						fuc.Clear();

						foreach (DataRow row in ds.Tables[0].Rows)
						{
							FileEncryptionUser fu = new FileEncryptionUser();

							// A missing domain becomes an empty string; other missing columns
							// leave the user's defaults.
							if (!row.IsNull(sDB_UserColumns.domain_name))
							{
								fu.DomainName = row[sDB_UserColumns.domain_name].ToString();
							}
							else
							{
								fu.DomainName = String.Empty;
							}
							if (!row.IsNull(sDB_UserColumns.name))
							{
								fu.UserName = row[sDB_UserColumns.name].ToString();
							}
							if (!row.IsNull(sDB_UserColumns.guid))
							{
								fu.UserGuid = (byte[])row[sDB_UserColumns.guid];
							}
							if (!row.IsNull(sDB_UserColumns.backuppwd))
							{
								// Decrypted with the database key and cut to 16 bytes. On a key
								// mismatch BackupPassword becomes null, which later makes a
								// non-smartcard password change fail.
								fu.BackupPassword = ExtractDecodedBppFormHash(DecodeDBHash((byte[])row[sDB_UserColumns.backuppwd], db_key));
							}
							if (!row.IsNull(sDB_UserColumns.authentication))
							{
								// The stored integer is mapped to the enum with Enum.ToObject.
								fu.AuthenticationMode = (ECipherAuthType)Enum.ToObject(typeof(ECipherAuthType), row[sDB_UserColumns.authentication]);
							}
							if (!row.IsNull(sDB_UserColumns.createdate))
							{
								fu.CreateDate = (DateTime)row[sDB_UserColumns.createdate];
							}

							switch (revoke)
							{
								case ERevokeQuery.AllRevokeStatus:
									if (!row.IsNull(sDB_UserColumns.revoked))
									{
										fu.Revoked = (bool)row[sDB_UserColumns.revoked];
									}
									break;

								case ERevokeQuery.Revoked:
									fu.Revoked = true;
									break;

								case ERevokeQuery.NotRevoked:
									fu.Revoked = false;
									break;

								default:
									break;
							}
							fuc.Add(fu);
						}
					}
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Request SKUserGet (i.e. KU and KCM lists) and decrypt returned blobs
		/// </summary>
		/// <param name="keydb"></param>
		/// <param name="db_key"></param>
		/// <param name="user_id"></param>
		/// <param name="fck"></param>
		/// <returns></returns>
		static public bool SKUserGetKeys(ThreadMonitorKeyDB keydb, byte[] db_key, byte[] user_id, FileEncryptionKeyCollection fck)
		{
			// Appends to fck without clearing it, so callers can gather several users into one
			// collection. The user key is always added before host keys; SKUserChangePwd relies on
			// that order.
			try
			{
				if (!keydb.HaveConnectivity())
					return false;

				using (DataSet ds = new DataSet())
				{
					if (!keydb.ExecuteStoredProcedure(ds,
						"srkey..sk_user_get",
						new SqlParameter("@guid", user_id)))
						return false;

					DataRowCollection drc = ds.Tables[0].Rows;
					// No row means the user is unknown, and so does a row with no ku value.
					if (drc.Count == 0) return false;

					if (drc[0].IsNull(sDB_UserColumns.ku)) return false;

					FileEncryptionKey fdek = new FileEncryptionKey();
					fdek.Guid = user_id;
					// KeyData is null if decoding fails, but the key is still added.
					fdek.KeyData = DecodeDBHash((byte[])drc[0][sDB_UserColumns.ku], db_key);

					// The lock stays held across the second query, so the user key and its host
					// keys appear together.
					lock (fck)
					{
						//Add the KU coded hash
						fck.Add(fdek);

						if (!keydb.ExecuteStoredProcedure(ds,
							"srkey..sk_kcm_get_list_by_user",
							new SqlParameter("@userguid", user_id)) ||
						!ThreadMonitor.IsValidDataSet(ds))
							return false;

						foreach (DataRow row in ds.Tables[0].Rows)
						{
							// Host rows missing either the guid or the key blob are skipped
							// silently.
							if (row.IsNull(sDB_HostColumns.guid) ||
								row.IsNull(sDB_HostColumns.km))
								continue;

							FileEncryptionKey fdekm = new FileEncryptionKey();
							fdekm.Guid = (byte[])row[sDB_HostColumns.guid];
							fdekm.KeyData = DecodeDBHash((byte[])row[sDB_HostColumns.km], db_key);

							fck.Add(fdekm);
						}
					}
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Request SKUserSetRevoke
		/// </summary>
		/// <param name="keydb"></param>
		/// <param name="user_id"></param>
		/// <param name="revoked"></param>
		/// <returns></returns>
		static public bool SKUserSetRevoke(ThreadMonitorKeyDB keydb, byte[] user_id, bool revoked)
		{
			try
			{
				if (!keydb.HaveConnectivity())
					return false;

				using (DataSet ds = new DataSet())
				{
					// @existing comes back false when no user matches the guid, and that is
					// treated as failure.
					SqlParameter paramret = new SqlParameter("@existing", SqlDbType.Bit);
					paramret.Direction = ParameterDirection.Output;

					if (!keydb.ExecuteStoredProcedure(ds,
						"srkey..sk_user_set_revoke",
						new SqlParameter("@guid", user_id),
						new SqlParameter("@revoked", revoked),
						paramret))
						return false;

					// A non-boolean output value makes the cast throw, which the catch turns into
					// false.
					if (!(bool)paramret.Value)
						return false;
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Request SKKCMUserDelete
		/// </summary>
		/// <param name="keydb"></param>
		/// <param name="user_id"></param>
		/// <returns></returns>
		static public bool SKKCMUserDelete(ThreadMonitorKeyDB keydb, byte[] user_id)
		{
			try
			{
				if (!keydb.HaveConnectivity())
					return false;

				using (DataSet ds = new DataSet())
				{
					// @existing reports whether the user existed; false makes the call fail.
					SqlParameter paramret = new SqlParameter("@existing", SqlDbType.Bit);
					paramret.Direction = ParameterDirection.Output;

					if (!keydb.ExecuteStoredProcedure(ds,
						"srkey..sk_kcm_user_delete",
						new SqlParameter("@guid", user_id),
						paramret))
						return false;

					if (!(bool)paramret.Value)
						return false;
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Request SKUserChangePwd (i.e. ku new password) and SKHostKeyChangePwd (i.e. kcm new password to be coherent with someone who can change his password in native mode)
		/// </summary>
		/// <param name="keydb"></param>
		/// <param name="db_key"></param>
		/// <param name="fck"></param>
		/// <param name="fu"></param>
		/// <param name="auth"></param>
		/// <param name="password"></param>
		/// <param name="secret"></param>
		/// <returns></returns>
		static public bool SKUserChangePwd(ThreadMonitorKeyDB keydb, byte[] db_key, FileEncryptionKeyCollection fck,
			FileEncryptionUser fu, ECipherAuthType auth, byte[] password, byte[] secret)
		{
			// For smartcard authentication the new password also serves as the backup key.
			// Otherwise the backup key is hashed from the user's stored backup GUID, and that
			// fails when the GUID could not be decoded.
			try
			{
				byte[] backup;
				if (auth == ECipherAuthType.Smartcard)
					backup = password;
				else
					backup = GetBackupHashFromBackupPwd(fu.BackupPassword);

				if (backup == null)
					return false;

				if (!keydb.HaveConnectivity())
					return false;

				// The first key in fck is treated as the user key (SKUserGetKeys adds it first);
				// every later key is a host key for that user.
				bool	userkey = true;

				foreach (FileEncryptionKey fek in fck)
				{
					if (fek == null)
						return false;

					// A null KeyData throws inside EncodeSecureHash and ends in false through the
					// catch.
					byte[] new_keydata = EncodeSecureHash(fek.KeyData, password, backup);
					if (new_keydata == null)
						return false;

					using (DataSet ds = new DataSet())
					{
						SqlParameter paramret = new SqlParameter("@existing", SqlDbType.Bit);
						paramret.Direction = ParameterDirection.Output;

						if (userkey)
						{
							SqlParameter paramsecret = new SqlParameter("@secret", SqlDbType.Image);
							if (secret == null)
								paramsecret.SqlValue = System.DBNull.Value;
							else
								paramsecret.SqlValue = secret;

							if (!keydb.ExecuteStoredProcedure(ds,
								"srkey..sk_user_change_pwd",
								new SqlParameter("@guid", fu.UserGuid),
								new SqlParameter("@kuc", new_keydata),
								new SqlParameter("@authentication", auth),
								paramsecret,
								paramret))
								return false;

							// After the first key, the rest go to sk_kcm_change_pwd with their
							// host guid.
							userkey = false;
						}
						else
						{
							if (!keydb.ExecuteStoredProcedure(ds,
								"srkey..sk_kcm_change_pwd",
								new SqlParameter("@userguid", fu.UserGuid),
								new SqlParameter("@hostguid", fek.Guid),
								new SqlParameter("@kcm", new_keydata),
								paramret))
								return false;
						}
				
						// Stops at the first key the server reports as missing; updates already
						// sent stay in place.
						if (!(bool)paramret.Value)
							return false;
					}
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Opens the card's provider, selects the certificate by its MD5, sets the PIN and signs
		/// that MD5. The SHA-512 of the signature (64 bytes, usable as a password for
		/// EncodeSecureHash) is returned, and the card's encryption of it goes into secret. Any
		/// failing step returns null.
		/// </summary>
		public static byte[] GetNewSmartCardAuthentication(ref byte[] secret, DalsaVio.VelraBex._Utils.SmartCardCertificate scc, string pincode)
		{
			byte[] keydata = null;
			DalsaVio.VelraBex._Utils.Scapi sca = null;

			try
			{
				sca = new DalsaVio.VelraBex._Utils.Scapi();

				if (!sca.Open(scc.CSP)) return null;
				if (!sca.SelectCertByMD5(scc.MD5)) return null;
				if (!sca.SetPinCode(pincode)) return null;

				byte[] signed = sca.Sign(scc.MD5);
				if (signed == null) return null;

				using (SHA512 sha512 = new SHA512Managed())
				{
					keydata = sha512.ComputeHash(signed);
				}
				// secret is only assigned here; an early return leaves the caller's value
				// unchanged.
				secret = sca.Encrypt(keydata);
				if (secret == null) return null;

				if (!sca.Close()) return null;
				// Cleared after a successful Close so finally does not close the card a second
				// time.
				sca = null;
			}
			catch (Exception e)
			{
				// Errors are logged as a user message, and both outputs are cleared so neither is
				// used half-built.
				Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
				keydata = null;
				secret = null;
			}
			finally
			{
				if (sca != null)
					sca.Close();
			}
			return keydata;
		}
	}
}
