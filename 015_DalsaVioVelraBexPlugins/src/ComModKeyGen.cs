/*
 * Sends key-management requests over the connection inherited from NetworkBaseConnection and
 * returns the reply payload. Each public method packs its parameters into a NetMessage and wraps
 * them in a ModPeers request addressed to the keygen back-office module. It writes that request as
 * a length followed by the buffer. It then reads the reply as an int size and that many bytes,
 * parses it into a ModPeers, and passes it to checkAnswer. The byte[] methods return the reply's
 * parameter message, and the bool methods only test whether it is non-empty. Any exception, or a
 * reply size of zero or less, gives null or false.
 */
using System;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// Plugin for generating key and contacting the local back office
    /// </summary>
    public class ComModKeyGen : NetworkBaseConnection
    {
        /// <summary>
        /// Request SGA to recover a key
        /// </summary>
        /// <param name="SrID">SRID to recover</param>
        /// <returns> return salt of key begin recover, recover null on failed. </returns>
        public byte[] Recover(byte[] SrID)
        {
            // Sending, receiving, parsing and checkAnswer all sit in one try, so any exception
            // they throw ends in the catch and returns null to the caller.
            try
            {
                int datasize;
                // The message and request are disposed as soon as the buffer is written, before
                // the reply is read.
                using (NetMessage p_Msg = new NetMessage())
                {
                    p_Msg.Add(SrID);
                    // The request carries the keygen module name, the recover function code, the
                    // answer code and SrID as its only parameter.
                    using (ModPeers p_ClientToAgent = new ModPeers(eModNames.__BACKOFFICE_COM_KEYGEN__, eModFunctions.__RECOVER__, eModFunctions.__BACKOFFICE_MOD_ANSWER__, p_Msg, false, 0))
                    {
                        // The length is written before the buffer, matching how the reply is read
                        // below.
                        this.TrySend(p_ClientToAgent.Buffer.Length);
                        this.TrySend(p_ClientToAgent.Buffer);
                    }
                }
                // The reply is read as an int size and then, when the size is positive, exactly
                // that many bytes; for example, a size of 48 reads 48 bytes.
                datasize = this.TryRecvInt();
                // A size of zero or less skips parsing and falls through to the final return null.
                if (datasize > 0)
                {
                    byte[] recvedindata = this.TryRecvBytes(datasize);
                    using (ModPeers p_AgentToClient = new ModPeers(recvedindata))
                    {
                        // checkAnswer runs before the payload is taken, so if it throws, the catch
                        // turns that into null.
                        checkAnswer(p_AgentToClient);
                        // The payload is obtained while the reply object is still open, and
                        // disposal runs after this value is taken.
                        return p_AgentToClient.getParamMessage();
                    }
                }
            }
            catch (System.Exception)
            {
                return null;
            }
            // Reached only when the reply size was not positive.
            return null;
        }

        /// <summary>
        /// Request SGA to Get the FDE Database Key
        /// </summary>
        /// <returns>return FDE DB KEY</returns>
        public byte[] FDEGetDBKey()
        {
            try
            {
                int datasize;
                using (NetMessage p_Msg = new NetMessage())
                {
                    // No parameters are added, so the request carries an empty message and only
                    // the function code selects the operation.
                    using (ModPeers p_ClientToAgent = new ModPeers(eModNames.__BACKOFFICE_COM_KEYGEN__, eModFunctions.__FDEGETDBKEY__, eModFunctions.__BACKOFFICE_MOD_ANSWER__, p_Msg, false, 0))
                    {
                        this.TrySend(p_ClientToAgent.Buffer.Length);
                        this.TrySend(p_ClientToAgent.Buffer);
                    }
                }
                datasize = this.TryRecvInt();
                if (datasize > 0)
                {
                    byte[] recvedindata = this.TryRecvBytes(datasize);
                    using (ModPeers p_AgentToClient = new ModPeers(recvedindata))
                    {
                        checkAnswer(p_AgentToClient);
                        return p_AgentToClient.getParamMessage();
                    }
                }
            }
            catch (System.Exception)
            {
                return null;
            }
            return null;
        }


        /// <summary>
        /// Request SGA the salt of key begin recover
        /// </summary>
        /// <param name="VolumeID">Volume ID to get back recover salt</param>
        /// <returns> return salt of key begin recover, recover null on failed. </returns>
        public byte[] Download(byte[] VolumeID)
        {
            try
            {
                int datasize;
                using (NetMessage p_Msg = new NetMessage())
                {
                    // VolumeID is the only parameter of the download request.
                    p_Msg.Add(VolumeID);
                    using (ModPeers p_ClientToAgent = new ModPeers(eModNames.__BACKOFFICE_COM_KEYGEN__, eModFunctions.__DOWNLOAD__, eModFunctions.__BACKOFFICE_MOD_ANSWER__, p_Msg, false, 0))
                    {
                        this.TrySend(p_ClientToAgent.Buffer.Length);
                        this.TrySend(p_ClientToAgent.Buffer);
                    }
                }
                datasize = this.TryRecvInt();
                if (datasize > 0)
                {
                    byte[] recvedindata = this.TryRecvBytes(datasize);
                    using (ModPeers p_AgentToClient = new ModPeers(recvedindata))
                    {
                        checkAnswer(p_AgentToClient);
                        return p_AgentToClient.getParamMessage();
                    }
                }
            }
            catch (System.Exception)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Pas de callback. Envoi du paquet (_KEYGEN/UPLOAD)
        /// </summary>
        /// <param name="ExportData"></param>
        /// <returns>Return true si la reponse n'est pas vide</returns>
        public bool Upload(byte[] ExportData)
        {
            try
            {
                int datasize;
                using (NetMessage p_Msg = new NetMessage())
                {
                    p_Msg.Add(ExportData);
                    using (ModPeers p_ClientToAgent = new ModPeers(eModNames.__BACKOFFICE_COM_KEYGEN__, eModFunctions.__UPLOAD__, eModFunctions.__BACKOFFICE_MOD_ANSWER__, p_Msg, false, 0))
                    {
                        this.TrySend(p_ClientToAgent.Buffer.Length);
                        this.TrySend(p_ClientToAgent.Buffer);
                    }
                }
                datasize = this.TryRecvInt();
                if (datasize > 0)
                {
                    byte[] recvedindata = this.TryRecvBytes(datasize);
                    using (ModPeers p_AgentToClient = new ModPeers(recvedindata))
                    {
                        checkAnswer(p_AgentToClient);
                        // Returns true only when the reply's parameter message is non-empty. A
                        // null message would throw inside the try and so also yield false.
                        return (p_AgentToClient.getParamMessage().Length != 0);
                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            return false;
        }


        /// <summary>
        /// Request SGA to enforce normal PassPhrase
        /// </summary>
        /// <param name="VolumeID">Volume ID to get back enforced PassPhrase</param>
        /// <returns>return true on success.</returns>
        public bool EnforcePassPhrase(byte[] VolumeID, byte[] PassPhrase)
        {
            try
            {
                int datasize;
                using (NetMessage p_Msg = new NetMessage())
                {
                    // VolumeID is added before PassPhrase, so they appear in the request in that
                    // order.
                    p_Msg.Add(VolumeID);
                    p_Msg.Add(PassPhrase);
                    using (ModPeers p_ClientToAgent = new ModPeers(eModNames.__BACKOFFICE_COM_KEYGEN__, eModFunctions.__ENFORCEPASSPHRASE__, eModFunctions.__BACKOFFICE_MOD_ANSWER__, p_Msg, false, 0))
                    {
                        this.TrySend(p_ClientToAgent.Buffer.Length);
                        this.TrySend(p_ClientToAgent.Buffer);
                    }
                }
                datasize = this.TryRecvInt();
                if (datasize > 0)
                {
                    byte[] recvedindata = this.TryRecvBytes(datasize);
                    using (ModPeers p_AgentToClient = new ModPeers(recvedindata))
                    {
                        checkAnswer(p_AgentToClient);
                        // As in Upload, success means the payload is non-empty once checkAnswer
                        // has returned.
                        return (p_AgentToClient.getParamMessage().Length != 0);
                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            // False also covers a reply size of zero or less, while exceptions return false from
            // the catch above.
            return false;
        }


    }
}
