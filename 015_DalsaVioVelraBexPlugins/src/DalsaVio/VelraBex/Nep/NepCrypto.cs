/*
 * Keeps the database key in static state and uses it to unwrap stored secrets. InitCrypto copies
 * the key, keeps its SHA-256 hash and builds an ECB decryptor without padding, so it must run
 * before DecryptBuffer. FlushCrypto disposes that decryptor. GetDBKey asks servers in turn and
 * accepts only a 32-byte key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Nep
{
  static class NepCrypto
  {
    internal const int AES_KEY_SIZE = 32;
    internal const int SHA_256_SIZE = 32;
    internal const int SHA_512_SIZE = 64;

    private static byte[] _db_key;
    private static byte[] _db_hash;

    public static void InitCrypto(byte[] key)
    {
      _db_key = new byte[key.Length];
      Buffer.BlockCopy(key, 0, _db_key, 0, _db_key.Length);

      using (SHA256 sha = SHA256.Create())
      {
        _db_hash = sha.ComputeHash(_db_key);
      }

      myRijndael = new RijndaelManaged();
      myRijndael.Mode = CipherMode.ECB;
      myRijndael.Padding = PaddingMode.None;

      decryptor = myRijndael.CreateDecryptor(_db_key, null);
    }

    public static void FlushCrypto()
    {
      if (decryptor != null)
      {
        decryptor.Dispose();
        decryptor = null;
      }

      if (myRijndael != null)
      {
        myRijndael.Clear();
        myRijndael = null;
      }
    }

    private static RijndaelManaged myRijndael;
    private static ICryptoTransform decryptor;

    /// <summary>
    /// Decrypts the whole buffer, then splits the plaintext. The last 32 bytes must equal the
    /// stored key hash or null is returned; otherwise the rest is returned. A 64-byte buffer yields
    /// 32 bytes, and a buffer under 32 bytes returns null at once.
    /// </summary>
    public static byte[] DecryptBuffer(byte[] data)
    {
      if (data == null || data.Length < AES_KEY_SIZE)
      {
        return null;
      }

      byte[] encryptedData = new byte[data.Length - AES_KEY_SIZE];
      byte[] hash = new byte[AES_KEY_SIZE];

      using (MemoryStream memoryStream = new MemoryStream(data))
      {
        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
        {
          cryptoStream.Read(encryptedData, 0, encryptedData.Length);
          cryptoStream.Read(hash, 0, hash.Length);
        }
      }

      if (!DalsavioComparer.ByteArrayEquals(hash, _db_hash))
      {
        return null;
      }

      return encryptedData;
    }

    public static byte[] GetDBKey(ICollection<string> servers, Action<int> progress)
    {
      byte[] key = null;
      ComNep comDriver = null;
      int totalServers = servers.Count;
      int currentServer = 0;

      try
      {
        comDriver = new ComNep();

        foreach (string serverName in servers)
        {
          // With 3 servers this reports 33, 66 and 100. An empty collection skips the loop, so
          // nothing divides by zero and null is returned.
          progress.Invoke(Math.Min(++currentServer * 100 / totalServers, 100));

          if (comDriver.CreateConnection(serverName, Services.Master.ServerPort, Core.Instance.Configuration.CertificateConfiguration))
          {
            key = comDriver.FDEGetNepDBKey();
            if (key != null)
            {
              break;
            }
            comDriver.Close();
          }
        }

        if (key == null)
        {
          return null;
        }
        // A key of any other length is rejected and null is returned, just as when no server gives
        // a key.
        if (key.Length != AES_KEY_SIZE)
        {
          key = null;
          return null;
        }

        return key;
      }
      catch (Exception ex)
      {
        Logger.Instance.ShowException(ex);
        return null;
      }
      finally
      {
        if (comDriver != null)
        {
          comDriver.Close();
        }
      }
    }
  }
}
