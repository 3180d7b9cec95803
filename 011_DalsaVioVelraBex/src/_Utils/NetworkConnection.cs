/*
 * Carries request/reply exchanges with a server over the connection inherited from
 * NetworkBaseConnection. Each call sends a ModPeers command's buffer length as an int and then the
 * buffer. It then reads a length int and, when that is positive, reads that many bytes, parses
 * them into a ModPeers reply and checks it with checkAnswer. m_objLock serializes several of these
 * exchanges against a System.Timers.Timer, started on the first successful GetModCertInfo, whose
 * handler calls GetCurrentMaster every 4 seconds. The update path chains
 * BuildRequestUpdateMessage, DownloadUpdate and BuildUpdate to turn the server's patch reply into
 * a header file and a patch file in the temp directory.
 */
using System;
using System.Reflection;
using System.IO;
using System.Net;
using System.Text;
using System.Timers;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.Utils.Version;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex._Utils
{
	public sealed class NetworkConnection : NetworkBaseConnection
	{
		/// <summary>
		/// Keeps one request's send and its reply read from interleaving with another's; the poll
		/// handler, DownloadFile, GetFileStats, GetModCertInfo, CheckRootRenewal and
		/// UpdateConfigurationFileV4 all take it.
		/// </summary>
		private object m_objLock = new object();

		public NetworkConnection(eSecureProtocol protocol)
			: base(protocol)
		{
		}
		
		/// <summary>
		/// System.Timers.Timer raises Elapsed on a thread-pool thread, so taking m_objLock makes
		/// this GetCurrentMaster call wait for any exchange already in progress.
		/// </summary>
		private void _pollTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			lock( m_objLock ) {
				this.GetCurrentMaster( "" );
			}
		}

		/// <summary>
		/// Asks the modsynchro module for a file's contents and returns the reply's parameter
		/// bytes. Any exception, including one from checkAnswer, yields null, and so does a reply
		/// length of zero or less, so callers cannot tell a failed call from an empty reply.
		/// </summary>
		public byte[] DownloadFile(string filename)
		{
			// The lock's body is the whole try statement, so the lock is held through the send,
			// the receive and the catch.
			lock (m_objLock)
			try
			{
				using (NetMessage commandMessage = new NetMessage())
				{
					commandMessage.Add(filename, true);
					using (ModPeers command = new ModPeers(eModNames.modsynchro, eModFunctions.SyncSendFile, eModFunctions.receive_vmessage, commandMessage))
					{
						TrySend(command.Buffer.Length);
						TrySend(command.Buffer);
					}
				}

				int msglen = TryRecvInt();
				if (msglen > 0)
				{
					using ModPeers mpanswer = new ModPeers(TryRecvBytes(msglen));
					checkAnswer(mpanswer);
					return mpanswer.getParamMessage();
				}
			}
			catch (Exception)
			{
				return null;
			}
			return null;
		}

		/// <summary>
		/// Makes the same exchange as DownloadFile but with SyncFileStatus; returns the status
		/// reply's parameter bytes, or null on any error or an empty reply.
		/// </summary>
		public byte[] GetFileStats(string filename)
		{
			lock (m_objLock)
			try
			{
				using (NetMessage commandMessage = new NetMessage())
				{
					commandMessage.Add(filename, true);
					using (ModPeers command = new ModPeers(eModNames.modsynchro, eModFunctions.SyncFileStatus, eModFunctions.receive_vmessage, commandMessage))
					{
						TrySend(command.Buffer.Length);
						TrySend(command.Buffer);
					}
				}

				int msglen = TryRecvInt();
				if (msglen > 0)
				{
					using ModPeers mpanswer = new ModPeers(TryRecvBytes(msglen));
					checkAnswer(mpanswer);
					return mpanswer.getParamMessage();
				}
			}
			catch (Exception)
			{
				return null;
			}
			return null;
		}

		/// <summary>
		/// Sends the network ID to modtokenroot's monitoring_hosts function and returns the reply's
		/// parameter bytes; an error and a non-positive reply length both give null.
		/// </summary>
		public byte[] getMonitoredForNetwork( string NetworkID ) {
			try {
				using( NetMessage commandMessage = new NetMessage() ) {
					commandMessage.Add( NetworkID, true );
					using( ModPeers command = new ModPeers( eModNames.modtokenroot, eModFunctions.monitoring_hosts, eModFunctions.receive_vmessage, commandMessage ) ) {
						TrySend( command.Buffer.Length );
						TrySend( command.Buffer );
					}
				}

				int msglen = TryRecvInt( );
				if( msglen > 0 ) {
					using( ModPeers mpanswer = new ModPeers( TryRecvBytes( msglen ) ) ) {
						checkAnswer( mpanswer );
						return mpanswer.getParamMessage( );
					}
				}
			} catch( Exception ) {
				return null;
			}
			return null;
		}

		/// <summary>
		/// Sends a monitoring_network command with no parameter message. Unlike
		/// getMonitoredForNetwork, exceptions propagate to the caller, while a non-positive reply
		/// length still gives null.
		/// </summary>
		public byte[] getMonitoredNetwork( ) {
			try {
				using( ModPeers command = new ModPeers( eModNames.modtokenroot, eModFunctions.monitoring_network, eModFunctions.receive_vmessage ) ) {
					TrySend( command.Buffer.Length );
					TrySend( command.Buffer );
				}

				int msglen = TryRecvInt( );
				if( msglen > 0 ) {
					using( ModPeers mpanswer = new ModPeers( TryRecvBytes( msglen ) ) ) {
						checkAnswer( mpanswer );
						return mpanswer.getParamMessage( );
					}
				}
			} catch( Exception exc ) {
				throw exc;
			}
			return null;
		}

		/// <summary>
		/// Asks modtokenroot to delete a monitored host. The message is the host ID followed by a
		/// single zero byte. A non-positive reply length is turned into an exception, and failures
		/// reach the caller.
		/// </summary>
		public void DeleteMonitoringAgent(string hostId)
		{
			try
			{
				using (NetMessage commandMessage = new NetMessage())
				{
					commandMessage.Add(hostId, true);
					commandMessage.Add((byte)0);
					using (ModPeers command = new ModPeers(eModNames.modtokenroot, eModFunctions.monitoring_deletehost, commandMessage))
					{
						TrySend(command.Buffer.Length);
						TrySend(command.Buffer);
					}
				}

				int msglen = TryRecvInt();
				if (msglen > 0)
				{
					using ModPeers mpanswer = new ModPeers(TryRecvBytes(msglen));
					checkAnswer(mpanswer);
				}
				else
				{
					throw new Exception("An error occurred during the procedure.");
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}

		/// <summary>
		/// Fetches the root certificate information as text. The first successful call also starts
		/// the 4-second poll timer; later calls reuse it because _pollTimer is no longer null.
		/// </summary>
		public string GetModCertInfo()
		{
			lock (m_objLock)
			{
				using (ModPeers command = new ModPeers(eModNames.modrootcert, eModFunctions.get_cert_info, eModFunctions.receive_vmessage))
				{
					TrySend(command.Buffer.Length);
					TrySend(command.Buffer);
				}

				// A non-positive reply length returns an empty string and leaves the timer
				// untouched.
				int msglen = TryRecvInt();
				if (msglen > 0)
				{
					using ModPeers answer = new ModPeers(TryRecvBytes(msglen));
					checkAnswer(answer);
					// Elapsed is attached only when the timer is created, so the handler runs once
					// per tick however often this method is called.
					if ( _pollTimer == null ) {
						_pollTimer = new System.Timers.Timer( 4000 );
						
					_pollTimer.Elapsed += new System.Timers.ElapsedEventHandler( _pollTimer_Elapsed );
						_pollTimer.Start( );
					 
					}

					// The parameter bytes are decoded with Encoding.Default, the process's default
					// encoding, not a fixed one.
					return Encoding.Default.GetString( answer.getParamMessage() );
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Asks modrootcert whether the root certificate was renewed. The result stays Unknown when
		/// the reply length is not positive or the payload is not exactly one byte. A single byte
		/// of 1 gives True, and any other single byte, such as 0 or 2, gives False.
		/// </summary>
		public Types.ServersObjects.ERootCertRenewed CheckRootRenewal()
		{
			Types.ServersObjects.ERootCertRenewed res = Types.ServersObjects.ERootCertRenewed.Unknown;
			lock (m_objLock)
			{
				using (ModPeers command = new ModPeers(eModNames.modrootcert, eModFunctions.get_cert_renewed, eModFunctions.receive_vmessage))
				{
					TrySend(command.Buffer.Length);
					TrySend(command.Buffer);
				}

				int msglen = TryRecvInt();
				if (msglen > 0)
				{
					using ModPeers answer = new ModPeers(TryRecvBytes(msglen));
					byte[] data = answer.getParamMessage();
					if (data.Length == 1)
					{
						res = data[0] == 1 ? Types.ServersObjects.ERootCertRenewed.True : Types.ServersObjects.ERootCertRenewed.False;
					}
				}
			}

			return res;
		}

		/// <summary>
		/// Sends a GUI action to the host at Ip through modtokenroot and throws when no reply
		/// arrives; errors from the send, the receive or checkAnswer reach the caller.
		/// </summary>
		public void SetAction( string Ip, string param )
		{
			try
			{
				using (NetMessage commandMessage = new NetMessage())
				{
					commandMessage.Add(Ip, true);
					commandMessage.Add((byte)133); /* Action */
					commandMessage.Add((byte)0); /* Is a request */
					// The length field is one more than the number of characters in param: for
					// "restart", which has 7 characters, it is 8.
					commandMessage.Add((short)(param.Length + 1));
					commandMessage.Add(param, true);
					using (ModPeers command = new ModPeers(eModNames.modtokenroot, eModFunctions.gui_action_com, commandMessage))
					{
						TrySend(command.Buffer.Length);
						TrySend(command.Buffer);
					}
					}

				int msglen = TryRecvInt();
				if (msglen > 0)
				{
					using ModPeers mpanswer = new ModPeers(TryRecvBytes(msglen));
					checkAnswer(mpanswer);
				}
				else
				{
					throw new Exception("An error occurred during the procedure.");
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}

		/// <summary>
		/// Uploads every file in sync to modsynchro's SyncReceiveFiles in one message, then throws
		/// if no reply arrives. The poll timer is stopped first and is not restarted here, so
		/// polling ends with the first upload.
		/// </summary>
		public void UpdateConfigurationFileV4(ModSynchro sync)
		{
			if (_pollTimer != null)
			{
				_pollTimer.Stop();
			}

			if (_pollTimer != null)
			{
				do
				{
					// just wait
				}
				while (_pollTimer.Enabled);
			}

			lock (m_objLock)
			{
				try
				{
					int lenTotal = sync.GetLength();
					using (NetMessage commandMessage = new NetMessage())
					{
						// The header is a short 1, the file count and the total length from
						// sync.GetLength(), followed by one record per file.
						commandMessage.Add((short)1);
						commandMessage.Add(sync.Count);
						commandMessage.Add(lenTotal);
						foreach (ModSynchro.ModSynchroFile file in sync.Files)
						{
							// Each record holds the filename length plus one, the content length
							// as an int, sync.DBTime, the filename in Encoding.Default and the raw
							// content. A 200-byte file named "a.cfg" starts with 6 and 200.
							commandMessage.Add(file.Filename.Length + 1);
							commandMessage.Add((int)file.Mstream.Length);
							commandMessage.Add(sync.DBTime);
							commandMessage.Add(file.Filename, true, Encoding.Default);

							file.Mstream.Seek(0, SeekOrigin.Begin);
							commandMessage.Add(file.Mstream.ToArray());
						}

						using (ModPeers command = new ModPeers(eModNames.modsynchro, eModFunctions.SyncReceiveFiles, eModFunctions.receive_message, commandMessage))
						{
							TrySend(command.Buffer.Length);
							TrySend(command.Buffer);
						}
					}

					int msglen = TryRecvInt();
					if (msglen > 0)
					{
						using ModPeers mpanswer = new ModPeers(TryRecvBytes(msglen));
						checkAnswer(mpanswer);
					}
					else
					{
						throw new Exception("An error occurred during the procedure.");
					}
				}
				catch (Exception exc)
				{
					throw exc;
				}
			}
		}

		/// <summary>
		/// Sends a string buffer, prefixed by its length, to modconf's set_newconf; a non-positive
		/// reply length throws. It is private and marked obsolete.
		/// </summary>
		[Obsolete]
		private void UpdateConfigurationFileV2(string buffer)
		{
			NetMessage commandMessage = new NetMessage();
			commandMessage.Add(buffer.Length);
			commandMessage.Add(buffer);
			try
			{
				ModPeers command = new ModPeers(eModNames.modconf, eModFunctions.set_newconf, commandMessage);
				commandMessage.Dispose();
				TrySend( command.Buffer.Length );
				TrySend( command.Buffer );
				command.Dispose();

				int msglen = TryRecvInt( );
				if( msglen > 0 ) {
					ModPeers mpanswer = new ModPeers( TryRecvBytes( msglen ) );
					checkAnswer( mpanswer );
					mpanswer.Dispose();
				} else {
					throw new Exception( "An error occurred during the procedure." );
				}
			} catch( Exception exc ) {
				throw exc;
			}
		}

		/// <summary>
		/// Turns a raw update reply into two files. After checkAnswer, the payload is read as a
		/// 4-byte big-endian header length, a 4-byte big-endian patch length, the header bytes and
		/// then the patch bytes. It returns false when the payload is under 8 bytes, when either
		/// length is zero or negative, or when the lengths overrun the payload. Exceptions are
		/// logged and rethrown.
		/// </summary>
		private static bool BuildUpdate( byte[] param, int AssemblyVersionNumber, ref string GeneratedPatchFileName, ref string GeneratedHeaderFilename )
		{
			try {
				using( ModPeers loParam = new ModPeers( param ) ) {
					checkAnswer( loParam );
					byte[] loData = loParam.getParamMessage( );
					if( loData.Length < 8 )
						return false;
					int iHeaderLength = IPAddress.NetworkToHostOrder( BitConverter.ToInt32( loData, 0 ) );
					int iPatchLength = IPAddress.NetworkToHostOrder( BitConverter.ToInt32( loData, 4 ) );
					Logger.Instance.OutputDebug("Patch : {0} bytes, Header : {1}", iPatchLength, iHeaderLength );
					if( (iPatchLength == 0) || (iHeaderLength == 0) ) {
						Logger.Instance.OutputDebug("One of the values is null, aborting !");
						return false;
					}
					// 8L makes the sum a long, so two large lengths cannot wrap to a small value.
					// With a header of 100 bytes and a patch of 5000 bytes, the payload needs at
					// least 5108 bytes; the header is written from offset 8 and the patch from
					// offset 108.
					if( (iPatchLength < 0) || (iHeaderLength < 0) || (8L + iHeaderLength + iPatchLength > loData.Length) ) {
						Logger.Instance.OutputDebug("The values do not match the received data, aborting !");
						return false;
					}

					// Each name is the temp directory, patchname, osversion and the version
					// number, as in dalsavioconsole_win32_30215.sru for the patch and .srh for the
					// header. FileMode.Create overwrites any existing file.
					GeneratedPatchFileName = string.Format("{0}{1}_{2}_{3}.sru", StormConfiguration.TempDirectory, StormConfiguration.Default.patchname, StormConfiguration.Default.osversion, AssemblyVersionNumber);
					GeneratedHeaderFilename = string.Format("{0}{1}_{2}_{3}.srh", StormConfiguration.TempDirectory, StormConfiguration.Default.patchname, StormConfiguration.Default.osversion, AssemblyVersionNumber);
					Logger.Instance.OutputDebug("Writing File : {0}", GeneratedPatchFileName);
					Logger.Instance.OutputDebug("Writing File : {0}", GeneratedHeaderFilename);
					using( FileStream oStream = new FileStream( GeneratedHeaderFilename, FileMode.Create ) ) {
						using( BinaryWriter oWriter = new BinaryWriter( oStream ) ) {
							oWriter.Write( loData, 8, iHeaderLength );
						}
					}
					using( FileStream oStream = new FileStream( GeneratedPatchFileName, FileMode.Create ) ) {
						using( BinaryWriter oWriter = new BinaryWriter( oStream ) ) {
							oWriter.Write( loData, 8+iHeaderLength, iPatchLength );
						}
					}
				}
				return true;
			} catch( Exception ex ) {
				Logger.Instance.OutputDebug( ex.Message );
				throw ex;
			}
		}

		/// <summary>
		/// Builds the update request as five strings: the patch name, the OS version, the version,
		/// the nolimitversion constant and the revision. The version is Major.Minor followed by
		/// Build padded to two digits, so 3.2.5 gives "3.205". The caller owns the returned message
		/// and disposes it.
		/// </summary>
		private NetMessage BuildRequestUpdateMessage(Assembly assembly)
		{
			NetMessage commandMessage = new NetMessage();
			AssemblyName lAssemblyName = assembly.GetName( );
			Version assemblyVersion = assembly.ExtractVersionFromDalsavioAssembly( );
			commandMessage.Add( StormConfiguration.Default.patchname, true );
			commandMessage.Add( StormConfiguration.Default.osversion, true );
			commandMessage.Add( string.Format("{0}.{1}{2:00}", assemblyVersion.Major, assemblyVersion.Minor, assemblyVersion.Build), true);
			commandMessage.Add( StormConfiguration.Default.nolimitversion, true );
			commandMessage.Add( assemblyVersion.Revision.ToString(), true );

			return commandMessage;
		}

		/// <summary>
		/// Downloads the GUI patch and writes it to temp files through BuildUpdate. Returns false
		/// when the server sends nothing or BuildUpdate rejects the payload, and wraps any
		/// exception in a DalsaVioException that carries only its message.
		/// </summary>
		public bool GetGuiUpdate(Assembly assembly, ref string GeneratedPatchFileName, ref string GeneratedHeaderFilename)
		{
			bool res = false;
			try
			{
				AssemblyName lAssemblyName = assembly.GetName();

				int liAssemblyVersionNumber;
				// Packs the version into one number, Major*10000 + Minor*100 + Build, so 3.2.15
				// gives 30215 for the generated file names. This value comes from
				// AssemblyName.Version, while the request's version comes from
				// ExtractVersionFromDalsavioAssembly.
				liAssemblyVersionNumber = lAssemblyName.Version.Major * 10000;
				liAssemblyVersionNumber += lAssemblyName.Version.Minor * 100;
				liAssemblyVersionNumber += lAssemblyName.Version.Build;

				using NetMessage commandMessage = BuildRequestUpdateMessage(assembly);
				byte[] result = DownloadUpdate(commandMessage);
				if (result != null)
				{
					res = BuildUpdate(result, liAssemblyVersionNumber, ref GeneratedPatchFileName, ref GeneratedHeaderFilename);
				}
			}
			catch (Exception exc)
			{
				throw new DalsaVioException(exc.Message);
			}

			return res;			
		}	

		/// <summary>
		/// Asks the server for the latest patch version string for this assembly. False means no
		/// usable answer, and exceptions are rewrapped as DalsaVioException.
		/// </summary>
		public bool GetPatchVersionFromServer(Assembly assembly, out string PatchVersion)
		{
			try
			{
				using NetMessage commandMessage = BuildRequestUpdateMessage(assembly);
				if (!GetPatchVersionFromServer(commandMessage, out PatchVersion))
				{
					return false;
				}
			}
			catch (Exception exc)
			{
				throw new DalsaVioException(exc.Message);
			}

			return true;
		}

		/// <summary>
		/// The reply payload is a 4-byte big-endian length followed by that many ASCII bytes; a
		/// 9-byte payload whose length is 5 yields the text in bytes 4 to 8. An empty payload, a
		/// non-positive length or a length larger than the bytes left returns false with
		/// PatchVersion empty. A payload of 1 to 3 bytes makes BitConverter.ToInt32 throw.
		/// </summary>
		private bool GetPatchVersionFromServer(NetMessage msg, out string PatchVersion)
		{
			PatchVersion = string.Empty;

			using (ModPeers command = new ModPeers(eModNames.modmulti, eModFunctions.multi_get_patch_latest_version_as_string, eModFunctions.receive_vmessage, msg))
			{
				TrySend(command.Buffer.Length);
				TrySend(command.Buffer);
			}

			int msglen = TryRecvInt();
			if (msglen > 0)
			{
				using ModPeers answer = new ModPeers(TryRecvBytes(msglen));
				checkAnswer(answer);
				byte[] data = answer.getParamMessage();
				if (data.Length == 0)
				{
					return false;
				}

				int fileNameLength = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(data, 0));

				if (fileNameLength > 0 && fileNameLength <= data.Length - sizeof(int))
				{
					PatchVersion = Encoding.ASCII.GetString(data, sizeof(int), fileNameLength);
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns the raw reply bytes without parsing them, because BuildUpdate wraps them in
		/// ModPeers and checks them. A non-positive length gives null.
		/// </summary>
		private byte[] DownloadUpdate(NetMessage msg)
		{
			using (ModPeers command = new ModPeers(eModNames.modmulti, eModFunctions.multi_get_patch, eModFunctions.receive_vmessage, msg))
			{
				TrySend(command.Buffer.Length);
				TrySend(command.Buffer);
			}

			int msglen = TryRecvInt();
			if (msglen > 0)
			{
				return TryRecvBytes(msglen);
			}
			return null;
		}
	}
}
