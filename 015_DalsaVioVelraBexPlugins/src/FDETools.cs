/*
 * Manages user and per-host key records held in a key database. It fetches a 32-byte database key
 * from the first server that supplies one, decrypts stored 128-byte secure hashes with AES in ECB
 * mode, and can re-encrypt keys under a new password and backup key. FDETools holds static
 * helpers: each database method checks connectivity on a ThreadMonitorKeyDB, runs a stored
 * procedure, reports success as a Boolean and logs exceptions instead of throwing them. Each
 * ThreadRequest class is a ThreadMonitorKeyDB whose ThreadProc runs the queries, passes itself as
 * the database handle and reports back through BeginInvoke on its parent control. Key lists put
 * the user's own key first and host keys after it, and the password change depends on that order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using System.IO;
using System.Security.Cryptography;
using System.Net;

using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.Cipher;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	internal sealed class FDETools
	{
		/// <summary>
		/// 128 bytes: a 64-byte key followed by a 64-byte check hash, encrypted together; both
		/// sizes are multiples of the 16-byte AES block, which PaddingMode.None requires.
		/// </summary>
		private const Int32 _SecureHashSize = 2 * _Sha512Size;
		/// <summary>
		/// 256 bytes: two 128-byte secure hashes, the first under the password and the second under
		/// the backup key, laid out by EncodeSecureHash.
		/// </summary>
		private const Int32 _SecureKeySize = 2 * _SecureHashSize;
		/// <summary>
		/// AES-256 key length; GetDBKey rejects a database key of any other length.
		/// </summary>
		private const Int32 _AESkeySize = 32;
		private const Int32 _Sha512Size = 64;
		private const Int32 _GuidSize = 16;
		/// <summary>
		/// Written big-endian as the first four bytes of an exported key file.
		/// </summary>
		private const Int32 _ExportKeyBufferVersion = 0;

		public enum eRevokeQuery
		{
			NotRevoked = 0,
			Revoked = 1,
			AllRevokeStatus = 2
		}

		/// Read only struct to declare database columns names
		#region STRUCT sDataBaseColumns

		private struct sDB_UserColumns
		{
			/// <summary>
			/// Column names read from user rows; ku holds the user's encrypted key and backuppwd
			/// its encrypted backup value, both decoded with the database key.
			/// </summary>
			public const String domain_name = "domain_name";
			public const String name = "name";
			public const String guid = "guid";
			public const String ku = "ku";
			public const String backuppwd = "backuppwd";
			public const String createdate = "createdate";
			public const String revoked = "revoked";
			public const String authentication = "authentication";
		}

		/// <summary>
		/// Columns of the host rows from sk_kcm_get_list_by_user: guid identifies the host and km
		/// holds its encrypted key.
		/// </summary>
		private struct sDB_HostColumns
		{
			public const String guid = "guid";
			public const String km = "km";
		}

		#endregion


		/// <summary>
		/// All members are static, so the class is never instantiated.
		/// </summary>
		private FDETools() { }

		/// <summary>
		/// Returns null rather than an empty collection when no server is listed, after showing an
		/// information box; every caller treats null as the signal to stop.
		/// </summary>
		public static ICollection<String> GetServersList()
		{
			ICollection<string> servers = StoredProcedures.GetServersIP(Core.Instance.databaseConnection);

			if (servers == null || servers.Count < 1)
			{
				MessageBoxes.ShowInformationOK(null,
					Messages.GetString("__message_no_servers_available__"));
				return null;
			}

			return servers;
		}

		/// <summary>
		/// Takes the first 16 bytes (one GUID's worth) of a 64-byte decoded hash. Null or any other
		/// length gives null, which is how a failed DecodeDBHash ends up as a null
		/// FDEUser.BackupPwd.
		/// </summary>
		private static byte[] ExtractDecodedBppFormHash(byte[] decoded_hash)
		{
			if (decoded_hash == null || decoded_hash.Length != _Sha512Size)
				return null;

			byte[] backuppwd = new byte[_GuidSize];

			Buffer.BlockCopy(decoded_hash, 0, backuppwd, 0, _GuidSize);
			return backuppwd;
			
		}


		/// <summary>
		/// Reverses one 128-byte half of the EncodeSecureHash layout: it decrypts with the 32-byte
		/// database key and returns the first 64 bytes only if the second 64 equal SHA-512 of that
		/// key. Wrong lengths, a failed check or any exception give null; a null input throws on
		/// Length and is caught.
		/// </summary>
		private static byte[] DecodeDBHash(byte[] securehash, byte[] db_key)
		{
			byte[] decoded_hash = new byte[_SecureHashSize];
			try
			{
				/// verification checks
				if ((securehash.Length != _SecureHashSize) ||
					(db_key.Length != _AESkeySize))
					return null;

				using (RijndaelManaged aes = new RijndaelManaged())
				{
					// ECB with no padding and a null IV treats the 128 bytes as eight independent
					// AES blocks, so the plaintext is exactly as long as the ciphertext.
					aes.Mode = CipherMode.ECB;
					aes.Padding = PaddingMode.None;

					using (ICryptoTransform decryptor = aes.CreateDecryptor(db_key, null))
					{
						using (MemoryStream mem = new MemoryStream(securehash))
						{
							using (CryptoStream stream = new CryptoStream(mem, decryptor, CryptoStreamMode.Read))
							{
								stream.Read(decoded_hash, 0, _SecureHashSize);
							}
						}
					}
				}

				/// verification checks
				byte[] expected_db_key = new byte[_Sha512Size];
				// Bytes 64 to 127 of the plaintext hold the check hash; a wrong database key
				// decrypts to different bytes here and fails the comparison below.
				Buffer.BlockCopy(decoded_hash, _Sha512Size, expected_db_key, 0, _Sha512Size);

				byte[] obtained_db_key = null;
				using (SHA512Managed sha512 = new SHA512Managed())
				{
					obtained_db_key = sha512.ComputeHash(db_key);
				}

				if (!DalsavioComparer.ByteArrayEquals(obtained_db_key, expected_db_key))
					return null;

				byte[] hash_to_use = new byte[_Sha512Size];
				Buffer.BlockCopy(decoded_hash, 0, hash_to_use, 0, _Sha512Size);
				return hash_to_use;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex); 
				return null;
			}
		}

		/// <summary>
		/// Builds the 256-byte stored form of a key. Bytes 0 to 127 are AES, keyed with the first
		/// 32 password bytes, over hash followed by SHA-512(password); bytes 128 to 255 are the
		/// same with backup in place of password. All three inputs must be 64 bytes or the result
		/// is null; a null input throws.
		/// </summary>
		private static byte[] EncodeSecureHash(byte[] hash, byte[] password, byte[] backup)
		{
			/// verification checks
			if ((hash.Length != _Sha512Size) ||
				(password.Length != _Sha512Size) ||
				(backup.Length != _Sha512Size))
				return null;

			byte[] encoded_hash = new byte[_SecureKeySize];
			byte[] hash_to_encode = new byte[_SecureHashSize];
			// Fixed 128-byte target: the MemoryStream over it cannot grow, and it is reused for
			// both halves.
			byte[] tmp = new byte[hash_to_encode.Length];
			byte[] key = new byte[_AESkeySize];

			using (RijndaelManaged aes = new RijndaelManaged())
			{
				aes.Mode = CipherMode.ECB;
				aes.Padding = PaddingMode.None;

				// Only the first 32 of the 64 password bytes become the AES key, while the check
				// hash below covers all 64.
				Buffer.BlockCopy(password, 0, key, 0, key.Length);
				using (ICryptoTransform encryptor = aes.CreateEncryptor(key, null))
				{
					using (MemoryStream mem = new MemoryStream(tmp))
					{
						using (CryptoStream stream = new CryptoStream(mem, encryptor, CryptoStreamMode.Write))
						{
							Buffer.BlockCopy(hash, 0, hash_to_encode, 0, _Sha512Size);

							byte[] ssh = null;
							using (SHA512 sha512 = new SHA512Managed())
							{
								ssh = sha512.ComputeHash(password);
							}

							/// for verification checks at decode stage
							Buffer.BlockCopy(ssh, 0, hash_to_encode, _Sha512Size, _Sha512Size);
							stream.Write(hash_to_encode, 0, hash_to_encode.Length);
						}
					}
				}

				// Read after the CryptoStream is disposed, by which point all of its output has
				// been written into tmp.
				Buffer.BlockCopy(tmp, 0, encoded_hash, 0, tmp.Length);
				Buffer.BlockCopy(backup, 0, key, 0, key.Length);
				using (ICryptoTransform encryptor = aes.CreateEncryptor(key, null))
				{
					using (MemoryStream mem = new MemoryStream(tmp))
					{
						using (CryptoStream stream = new CryptoStream(mem, encryptor, CryptoStreamMode.Write))
						{
							Buffer.BlockCopy(hash, 0, hash_to_encode, 0, _Sha512Size);
							byte[] sbsh = null;
							using (SHA512 sha512 = new SHA512Managed())
							{
								sbsh = sha512.ComputeHash(backup);
							}

							/// for verification checks at decode stage
							Buffer.BlockCopy(sbsh, 0, hash_to_encode, _Sha512Size, _Sha512Size);
							stream.Write(hash_to_encode, 0, hash_to_encode.Length);
						}
					}
				}

				// The second ciphertext goes at offset 128, completing the 256-byte result.
				Buffer.BlockCopy(tmp, 0, encoded_hash, tmp.Length, tmp.Length);
			}

			return encoded_hash;
		}

		/// Compute SHA512 hash for password string
		public static byte[] GetHashFromPassword(String password)
		{
			if (password == null)
				return null;

			NetMessage msg = new NetMessage(); 
			msg.Add(password, false, Encoding.Unicode);

			byte[] outputBodyHash = null;
			using (SHA512 sha512 = new SHA512Managed())
			{
				outputBodyHash = sha512.ComputeHash(msg.Buffer);
			}
			return outputBodyHash;
		}

		/// <summary>
		/// The 16-byte backup value is turned into its GUID string and hashed like a password,
		/// giving the 64-byte backup key that EncodeSecureHash needs.
		/// </summary>
		private static byte[] GetBackupHashFromBackupPwd(byte[] backuppwd)
		{
			if (backuppwd == null)
				return null;

			return GetHashFromPassword(DalsavioStringConverter.GetGUIDStrinFromByte(backuppwd));
		}

		/// <summary>
		/// Tries servers in order and keeps the first non-null key; a connection that returns no
		/// key is closed before the next server is tried. Anything but exactly 32 bytes gives null,
		/// and the finally block closes the connection object.
		/// </summary>
		public static byte[] GetDBKey(IEnumerable<String> servers)
		{
			byte[] db_key = null;
			ComModKeyGen comModKg = null;
			try
			{
				comModKg = new ComModKeyGen();

				foreach (String server in servers)
				{
					if (comModKg.CreateConnection(server, Services.Master.ServerPort, 
						Core.Instance.Configuration.CertificateConfiguration))
					{
						db_key = comModKg.FDEGetDBKey();
						if (db_key != null)
							break;

						comModKg.Close();
					}
				}

				if (db_key == null)
					return null;

				if (db_key.Length != _AESkeySize)
				{
					db_key = null;
					return null;
				}

				return db_key;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return null;
			}
			finally { if (comModKg != null) comModKg.Close(); }
		}

		/// <summary>
		/// Export layout: version (4 bytes, big-endian), MD5 of the rest (16), key count (4,
		/// big-endian), then count × 64-byte keys. For 3 keys the body is 4 + 192 = 196 bytes and
		/// the output 4 + 16 + 196 = 216. Each KeyData must hold at least 64 bytes; a null KeyData
		/// makes BlockCopy throw.
		/// </summary>
		private static byte[] ConvertFDEKeyCollection2ToExportKeyBuffer(FDEKeyCollection fkc)
		{
			byte[] nof_keys_in_network = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(fkc.Count));
			byte[] version_in_network = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(_ExportKeyBufferVersion));
			
			byte[] tmp = new byte[fkc.Count * _Sha512Size + nof_keys_in_network.Length];

			Buffer.BlockCopy(nof_keys_in_network, 0, tmp, 0, nof_keys_in_network.Length);

			Int32 index = nof_keys_in_network.Length;
			foreach (FDEKey fk in fkc)
			{
				Buffer.BlockCopy(fk.KeyData, 0, tmp, index, _Sha512Size);
				index += _Sha512Size;
			}

			byte[] md5;
			// The MD5 covers the count and the key bytes only, not the version.
			using (MD5 md5Hash = new MD5CryptoServiceProvider()) { md5 = md5Hash.ComputeHash(tmp); }

			/// Compute final data buffer where index is offset from this buffer start
			byte[] final_data = new byte[version_in_network.Length + md5.Length + tmp.Length];

			index = 0;
			Buffer.BlockCopy(version_in_network, 0, final_data, index, version_in_network.Length);
			index += version_in_network.Length;
			Buffer.BlockCopy(md5, 0, final_data, index, md5.Length);
			index += md5.Length;
			Buffer.BlockCopy(tmp, 0, final_data, index, tmp.Length);
			index += tmp.Length;

			return final_data;
		}

		/// <summary>
		/// Any failure, including a key that failed to decode, is logged, shown in an error box and
		/// reported as false; by then FileMode.Create has already created or emptied the file.
		/// </summary>
		public static Boolean FDEKeysSaveAs(String filename, FDEKeyCollection fkc)
		{
			try
			{
				using (FileStream fs
					= new FileStream(filename, FileMode.Create))
				{
					/// Compute data buffer to store in flat binary file
					byte[] tmp = ConvertFDEKeyCollection2ToExportKeyBuffer(fkc);
					fs.Write(tmp, 0, tmp.Length);
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				MessageBoxes.ShowErrorOK(null, "__message_save_as_failure__");
				return false;
			}

			return true;
		}

		/// Request a list of sk_user thru specific thread function with 
		/// connectivity checks and select revoked from request 
		public static Boolean SKUserGetList(ThreadMonitorKeyDB keydb, byte[] db_key, eRevokeQuery revoke, FDEUserCollection fuc)
		{
			// The collection is cleared and refilled under its lock only after the procedure
			// succeeds and the data set passes IsSafeDataSet; on failure it is left as it was and
			// false is returned.
			try
			{
				if (!keydb.HaveConnectivity()) return false;

				DataSet ds = new DataSet();
				using (ds)
				{
					if (!keydb.ExecuteStoredProcedure(ds, "srkey..sk_user_get_list",
						new SqlParameter("@revoke", ((int)revoke).ToString())) || !keydb.IsSafeDataSet(ds))
						return false;

					FDEUser fu;
					lock (fuc)
					{
						fuc.Clear();
						foreach (DataRow dr in ds.Tables[0].Rows)
						{
							fu = new FDEUser();
							// A null domain becomes an empty string, while other null columns
							// leave the FDEUser defaults.
							if (!dr.IsNull(sDB_UserColumns.domain_name)) fu.DomainName = dr[sDB_UserColumns.domain_name].ToString();
							else fu.DomainName = String.Empty;
							if (!dr.IsNull(sDB_UserColumns.name)) fu.UserName = dr[sDB_UserColumns.name].ToString();
							if (!dr.IsNull(sDB_UserColumns.guid)) fu.Guid = (byte[])dr[sDB_UserColumns.guid];
							// The stored backup value is decoded with the database key and cut to
							// its first 16 bytes; a failed decode leaves BackupPwd null.
							if (!dr.IsNull(sDB_UserColumns.backuppwd)) fu.BackupPwd = ExtractDecodedBppFormHash(DecodeDBHash((byte[])dr[sDB_UserColumns.backuppwd], db_key));

							if (!dr.IsNull(sDB_UserColumns.authentication)) fu.AuthenticationMode = (eCipherAuthType)Enum.ToObject(typeof(eCipherAuthType), dr[sDB_UserColumns.authentication]);
							if (!dr.IsNull(sDB_UserColumns.createdate)) fu.Createdate = (DateTime)dr[sDB_UserColumns.createdate];

							// Only AllRevokeStatus reads the revoked column; for the other filters
							// every returned row is taken to match the filter that was requested.
							switch (revoke)
							{
								case eRevokeQuery.AllRevokeStatus:
									if (!dr.IsNull(sDB_UserColumns.revoked)) fu.Revoked = (bool)dr[sDB_UserColumns.revoked];
									break;
								case eRevokeQuery.Revoked:
									fu.Revoked = true;
									break;
								case eRevokeQuery.NotRevoked:
									fu.Revoked = false;
									break;
							}

							fuc.Add(fu);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}

			return true;
		}

		public static Boolean SKUserGetKeys(ThreadMonitorKeyDB keydb, byte[] db_key, byte[] user_id, FDEKeyCollection fck)
		{
			// Appends the user's own key first, then one key per host row, and SKUserChangePwd
			// relies on this order. A missing user row or null ku gives false; keys that fail to
			// decode are added with null KeyData. If the host query fails, the user key is already
			// in fck.
			try
			{
				if (!keydb.HaveConnectivity()) return false;

				DataSet ds = new DataSet();
				using (ds)
				{
					/// get user secure hash and key
					if (!keydb.ExecuteStoredProcedure(ds, "srkey..sk_user_get",
						new SqlParameter("@guid", user_id)))
						return false;

					DataRowCollection drc = ds.Tables[0].Rows;
					if (drc.Count == 0)
						return false;
					if (drc[0].IsNull(sDB_UserColumns.ku))
						return false;

					FDEKey tmp = new FDEKey();
					tmp.Guid = user_id;
					tmp.KeyData = DecodeDBHash((byte[])drc[0][sDB_UserColumns.ku], db_key);

					lock (fck)
					{
						fck.Add(tmp);
						if (!keydb.ExecuteStoredProcedure(ds, "srkey..sk_kcm_get_list_by_user",
							new SqlParameter("@userguid", user_id)) || !keydb.IsSafeDataSet(ds))
							return false;

						FDEKey tmp2;
						foreach (DataRow dr in ds.Tables[0].Rows)
						{
							// Host rows without a guid or key are skipped rather than failing the
							// call.
							if (!dr.IsNull(sDB_HostColumns.guid) && !dr.IsNull(sDB_HostColumns.km))
							{
								tmp2 = new FDEKey();
								tmp2.Guid = (byte[])dr[sDB_HostColumns.guid];
								tmp2.KeyData = DecodeDBHash((byte[])dr[sDB_HostColumns.km], db_key);
							
								fck.Add(tmp2);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}

			return true;
		}

		public static Boolean SKUserSetRevoke(ThreadMonitorKeyDB keydb, byte[] user_id, Boolean revoked)
		{
			try
			{
				if (!keydb.HaveConnectivity()) return false;

				DataSet ds = new DataSet();
				using (ds)
				{
					SqlParameter p_existing = new SqlParameter("@existing", SqlDbType.Bit);
					p_existing.Direction = ParameterDirection.Output;

					if (!keydb.ExecuteStoredProcedure(ds, "srkey..sk_user_set_revoke",
						new SqlParameter("@guid", user_id),
						new SqlParameter("@revoked", revoked),
						p_existing))
						return false;

					// A false @existing means the procedure found no such user. A null output
					// value fails the cast and also ends in false through the catch.
					if (!(Boolean)p_existing.Value)
						return false;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}

			return true;
		}

		public static Boolean SKKCMUserDelete(ThreadMonitorKeyDB keydb, byte[] user_id)
		{
			try
			{
				if (!keydb.HaveConnectivity()) return false;

				DataSet ds = new DataSet();
				using (ds)
				{
					SqlParameter p_existing = new SqlParameter("@existing", SqlDbType.Bit);
					p_existing.Direction = ParameterDirection.Output;

					if (!keydb.ExecuteStoredProcedure(ds, "srkey..sk_kcm_user_delete",
						new SqlParameter("@guid", user_id),
						p_existing))
						return false;

					if (!(Boolean)p_existing.Value)
						return false;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}

			return true;
		}


		/// <summary>
		/// Re-encrypts every key in fck under password and a second key psh. The first key goes to
		/// sk_user_change_pwd with the authentication type and secret, and each later key goes to
		/// sk_kcm_change_pwd under its host GUID. Updates are sent one at a time and the first
		/// failure stops the loop, so earlier updates stay in place.
		/// </summary>
		public static Boolean SKUserChangePwd(ThreadMonitorKeyDB keydb, byte[] db_key, FDEKeyCollection fck, FDEUser fu, eCipherAuthType auth, byte[] password, byte[] secret)
		{
			try
			{
				// For velrabex authentication the password doubles as the second key; otherwise
				// the hash of the user's backup GUID string is used, and a null BackupPwd gives
				// false.
				byte[] psh = null;
				if (auth == eCipherAuthType.velrabex)
					psh = password; 
				else
					psh = GetBackupHashFromBackupPwd(fu.BackupPwd);

				if (psh == null) return false;

				if (!keydb.HaveConnectivity()) return false;

				Boolean first = true;
				// fck must start with the user key, as SKUserGetKeys builds it.
				foreach (FDEKey fk in fck)
				{
					if (fk == null) return false;

					// password and fk.KeyData must both be 64 bytes; otherwise the encode returns
					// null or throws, and either way the method returns false.
					byte[] encoded_hash = EncodeSecureHash(fk.KeyData, password, psh);
					if (encoded_hash == null) return false;

					using (DataSet ds = new DataSet())
					{
						
						SqlParameter p_existing = new SqlParameter("@existing", SqlDbType.Bit);
						p_existing.Direction = ParameterDirection.Output;

						if (first)
						{
							SqlParameter p_secret = new SqlParameter("@secret", SqlDbType.Image);
							// A null secret is stored as database NULL.
							if (secret == null)
								p_secret.SqlValue = DBNull.Value;
							else
								p_secret.SqlValue = secret;

							if (!keydb.ExecuteStoredProcedure(ds, "srkey..sk_user_change_pwd",
								new SqlParameter("@guid", fu.Guid),
								new SqlParameter("@kuc", encoded_hash),
								new SqlParameter("@authentication", auth),
								p_secret,
								p_existing))
								return false;

							first = false;
						}
						else if(!keydb.ExecuteStoredProcedure(ds, "srkey..sk_kcm_change_pwd",
							new SqlParameter("@userguid", fu.Guid),
							new SqlParameter("@hostguid", fk.Guid),
							new SqlParameter("@kcm", encoded_hash),
							p_existing))
							return false;

						if (!(Boolean)p_existing.Value)
							return false;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Signs the certificate's MD5 value on the card and hashes the signature with SHA-512 to
		/// get a 64-byte backup value, returned along with the card's encryption of it through
		/// secret. Any failed card step returns null, and an exception nulls both results. sc is
		/// set to null after a successful Close so that finally does not close it a second time.
		/// </summary>
		public static byte[] GetNewSmartCardAuthentication(ref byte[] secret, SmartCardCertificate scc, String pincode)
		{
			byte[] backuppwd = null;
			Scapi sc = null;
			try
			{
				sc = new Scapi();

				if (!sc.Open(scc.CSP))
					return null;

				if (!sc.SelectCertByMD5(scc.MD5))
					return null;

				if (!sc.SetPinCode(pincode))
					return null;

				byte[] signature = sc.Sign(scc.MD5);
				if (signature == null)
					return null;

				using (SHA512Managed sha512 = new SHA512Managed())
				{
					backuppwd = sha512.ComputeHash(signature);
				}

				secret = sc.Encrypt(backuppwd);
				if (secret == null)
					return null;

				// If Close fails, null is returned although secret already holds the encrypted
				// value.
				if (!sc.Close())
					return null;
				sc = null;
			}
			catch (Exception ex)
			{
				Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.eError);
				backuppwd = null;
				secret = null;
			}
			finally
			{
				if (sc != null)
					sc.Close();
			}
			return backuppwd;
		}
	}

	/// <summary>
	/// Loads the users matching the revoke filter into m_fuc on a worker thread, then runs m_update
	/// on the parent control's thread.
	/// </summary>
	internal class ThreadRequestUserList : ThreadMonitorKeyDB
	{
		internal delegate void UserListComputedThreadCallback();
		/// <summary>
		/// Used only to marshal the callback, which is skipped if its window handle does not exist
		/// yet.
		/// </summary>
		private Control m_parent;
		private UserListComputedThreadCallback m_update;

		private FDEUserCollection m_fuc;
		private FDETools.eRevokeQuery m_revoke;

		public ThreadRequestUserList(Control parent, UserListComputedThreadCallback update, FDEUserCollection fuc, FDETools.eRevokeQuery revoke)
		{
			m_parent = parent;
			m_update = update;

			m_fuc = fuc;
			m_revoke = revoke;
		}

		/// <summary>
		/// Without servers or a database key it returns with no callback. A failed list query
		/// clears m_fuc and still calls back, so the callback sees an empty list.
		/// </summary>
		public void ThreadProc()
		{
			try
			{
				ICollection<String> servers = FDETools.GetServersList();
				if (servers == null) return;

				/// Get DB Key
				byte[] db_key = FDETools.GetDBKey(servers);

				if (db_key == null) return;

				/// Fill FDEUserCollection
				if (!FDETools.SKUserGetList(this, db_key, m_revoke, m_fuc))
					m_fuc.Clear();

				if (m_update != null && m_parent.IsHandleCreated)
					m_parent.BeginInvoke(m_update);
			}
			catch (Exception ex)
			{ Logger.Instance.ShowException(ex); }
		}
	}

	/// <summary>
	/// Gathers the keys of every user in m_fuc into one collection; the callback receives null if
	/// any user's keys cannot be read.
	/// </summary>
	internal class ThreadRequestRecoverKeyFile : ThreadMonitorKeyDB
	{
		internal delegate void RecoverKeyFileThreadCallback(FDEKeyCollection fkc);
		private Control m_parent;
		private RecoverKeyFileThreadCallback m_update;
		private FDEUserCollection m_fuc;
		
		public ThreadRequestRecoverKeyFile(System.Windows.Forms.Control parent, RecoverKeyFileThreadCallback update, FDEUserCollection fuc)
		{
			m_parent = parent;
			m_update = update;
			m_fuc = fuc;
		}

		public void ThreadProc()
		{
			try
			{
				IEnumerable<String> servers = FDETools.GetServersList();
				if (servers == null) return;

				/// Get DB Key
				byte[] db_key = FDETools.GetDBKey(servers);

				// Returning here skips the callback entirely.
				if (db_key == null) return;

				/// Fill FDEKeyCollection
				FDEKeyCollection fkc2 = new FDEKeyCollection();

				Boolean succeed = true;
				foreach (FDEUser fu in m_fuc)
				{
					if (!FDETools.SKUserGetKeys(this, db_key, fu.Guid, fkc2))
					{
						succeed = false;
						break;
					}
				}

				if (!succeed)
					fkc2 = null;

				if (m_update != null && m_parent.IsHandleCreated)
					m_parent.BeginInvoke(m_update, fkc2);
			}
			catch (Exception ex)
			{ Logger.Instance.ShowException(ex); }
		}
	}

	/// <summary>
	/// Sets the revoke flag for each user in order and stops at the first failure; users already
	/// processed stay changed. No database key is needed, so the queries run directly.
	/// </summary>
	internal class ThreadRequestSetRevoke : ThreadMonitorKeyDB
	{
		internal delegate void RequestSetRevokeThreadCallback(Boolean succeed);
		private Control m_parent;
		private RequestSetRevokeThreadCallback m_update;
		private FDEUserCollection m_fuc;
		private Boolean m_revoked;

		public ThreadRequestSetRevoke(System.Windows.Forms.Control parent, RequestSetRevokeThreadCallback update, FDEUserCollection fuc, Boolean revoked)
		{
			m_parent = parent;
			m_update = update;
			m_fuc = fuc;
			m_revoked = revoked;
		}

		public void ThreadProc()
		{
			try
			{
				Boolean succeed = true;
				foreach (FDEUser fu in m_fuc)
				{
					if (!FDETools.SKUserSetRevoke(this, fu.Guid, m_revoked))
					{
						succeed = false;
						break;
					}
				}

				// The callback gets false after any failure.
				if (m_update != null && m_parent.IsHandleCreated)
					m_parent.BeginInvoke(m_update, succeed);
			}
			catch (Exception ex)
			{ Logger.Instance.ShowException(ex); }
		}
	}

	/// <summary>
	/// Deletes each user's records in order and stops at the first failure; users already deleted
	/// stay deleted, and the callback gets the overall result.
	/// </summary>
	internal class ThreadRequestUserDelete : ThreadMonitorKeyDB
	{
		internal delegate void RequestUserDeleteThreadCallback(Boolean succeed);
		private Control m_parent;
		private RequestUserDeleteThreadCallback m_update;
		private FDEUserCollection m_fuc;
		
		public ThreadRequestUserDelete(Control parent, RequestUserDeleteThreadCallback update, FDEUserCollection fuc)
		{
			m_parent = parent;
			m_update = update;
			m_fuc = fuc;
		}

		public void ThreadProc()
		{
			try
			{
				Boolean succeed = true;
				foreach (FDEUser fu in m_fuc)
				{
					if (!FDETools.SKKCMUserDelete(this, fu.Guid))
					{
						succeed = false;
						break;
					}
				}

				if (m_update != null && m_parent.IsHandleCreated)
					m_parent.BeginInvoke(m_update, succeed);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
	}

	/// Class for change Pwd FDE
	internal class ThreadRequestChangePwd : ThreadMonitorKeyDB
	{
		/// <summary>
		/// Re-encrypts each user's keys under the new password: for each user it reads the user and
		/// host keys into a fresh collection and then writes them back through SKUserChangePwd.
		/// </summary>
		internal delegate void RequestUserChangePwdCallBack(Boolean succeed);
		private Control m_parent;
		private RequestUserChangePwdCallBack m_update;
		private FDEUserCollection m_fuc;
		/// <summary>
		/// Passed unchanged to SKUserChangePwd, which needs 64 bytes.
		/// </summary>
		private byte[] m_password;
		private byte[] m_secret;
		private eCipherAuthType m_auth;

		public ThreadRequestChangePwd(Control parent, RequestUserChangePwdCallBack update, FDEUserCollection fuc, eCipherAuthType auth, byte[] password, byte[] secret)
		{
			m_parent = parent;
			m_update = update;
			m_fuc = fuc;
			m_auth = auth;
			m_password = password;
			m_secret = secret;
		}

		public void ThreadProc()
		{
			try
			{
				// Unlike the list and recover threads, a missing server list or database key still
				// reaches the callback, with false.
				Boolean succeed = true;

				byte[] backuppwd = null;

				ICollection<String> servers = FDETools.GetServersList();
				if (servers == null) succeed = false;

				if(succeed)
				{
					// backuppwd holds the database key from GetDBKey and is passed as db_key
					// below.
					backuppwd = FDETools.GetDBKey(servers);
					if (backuppwd == null) succeed = false;
				}

				FDEKeyCollection tmp;
				foreach (FDEUser fu in m_fuc)
				{
					if (!succeed)
						break;

					// A fresh collection per user keeps that user's key first, as SKUserChangePwd
					// needs.
					tmp = new FDEKeyCollection();
					if (succeed)
						succeed = FDETools.SKUserGetKeys(this, backuppwd, fu.Guid, tmp);

					if (succeed)
						succeed = FDETools.SKUserChangePwd(this, backuppwd, tmp, fu, m_auth, m_password, m_secret);
				}

				if (m_update != null && m_parent.IsHandleCreated)
					m_parent.BeginInvoke(m_update, succeed);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
	}
}
