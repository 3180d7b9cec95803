using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Security.Cryptography;

namespace DalsaVio._Utils {

  /// <summary>Reads and verifies signed licence files.</summary>
  public sealed class CryptoUtils {

    /// <summary>Header of a version 2 licence.</summary>
    private const string sBEGIN2 = "-----BEGIN LICENCE-----\r\n";
    /// <summary>Footer of a version 2 licence.</summary>
    private const string sEND2 = "\r\n-----END LICENCE-----\r\n";
    /// <summary>Header of a version 1 licence.</summary>
    private const string sBEGIN = "-----BEGIN DALSAVIO-----\r\n";
    /// <summary>Footer of a version 1 licence.</summary>
    private const string sEND = "\r\n-----END DALSAVIO-----\r\n";
    /// <summary>Size of the salt.</summary>
    private const int iSALT = 16;
    /// <summary>Modulus of the licence public key.</summary>
    private static readonly byte[] publickey;
    /// <summary>Exponent of the licence public key.</summary>
    private static readonly byte[] exponent;
    /// <summary>The RSA provider holding the licence public key.</summary>
    private static RSACryptoServiceProvider _rsaProvider;

    /// <summary>Static constructor. Loads the licence public key.</summary>
    static CryptoUtils() {
      // The modulus must be 128 bytes, which matches the 128-byte signatures read below.
      publickey = new byte[128]; // LICENCE_PUBLIC_KEY_MODULUS_PLACEHOLDER
      // Exponent 65537 is in big-endian bytes, as RSAParameters expects.
      exponent = new byte[] { 1, 0, 1 };
      _rsaProvider = new RSACryptoServiceProvider();
      RSAParameters parameters = new RSAParameters();
      parameters.Modulus = publickey;
      parameters.Exponent = exponent;
      _rsaProvider.ImportParameters(parameters);
    }

    /// <summary>Not instanciable.</summary>
    private CryptoUtils() {
    }

    /// <summary>Extracts the base64 body between a header and a footer.</summary>
    /// <param name="lic">The licence text.</param>
    /// <param name="start">The header.</param>
    /// <param name="end">The footer.</param>
    /// <returns>The decoded body, or null if the header or the footer is missing.</returns>
    private static byte[] GetLicString(string lic, string start, string end) {
      char[] separators = new char[] { '\r', '\n' };
      // The header has to be at the very start, so leading whitespace or a byte-order mark makes
      // this return null.
      if (!lic.StartsWith(start)) {
        return null;
      }
      int endIndex = lic.IndexOf(end);
      if (endIndex < 0) {
        return null;
      }
      // The length here is endIndex minus the footer length, not minus start.Length, so the
      // substring can run past the body. CR and LF split out as empty strings, and joining them
      // removes all line breaks.
      string[] lines = lic.Substring(start.Length, endIndex - end.Length).Split(separators);
      string body = string.Empty;
      foreach (string line in lines) {
        body += line;
      }
      // Invalid base64 throws FormatException here, and that surfaces in DecryptData(byte[]) when
      // this is called outside a try.
      return Convert.FromBase64String(body);
    }

    /// <summary>Builds a version 1 licence text from data.</summary>
    /// <param name="data">The data to encode.</param>
    /// <returns>The licence as ASCII bytes.</returns>
    private static byte[] ToLicBuffer(byte[] data) {
      // This produces 32-character lines joined with CRLF, with no break after the last line. For
      // example, 80 characters give lines of 32, 32 and 16.
      int lineLength = 32;
      int offset = 0;
      string base64 = Convert.ToBase64String(data, 0, data.Length);
      string body = string.Empty;
      while (offset < base64.Length) {
        lineLength = Math.Min(lineLength, base64.Length - offset);
        body += base64.Substring(offset, lineLength);
        offset += lineLength;
        if (offset < base64.Length) {
          body += "\r\n";
        }
      }
      return Encoding.ASCII.GetBytes(sBEGIN + body + sEND);
    }

    /// <summary>Returns bytes as an hexadecimal string.</summary>
    /// <param name="bytes">The bytes.</param>
    /// <returns>The hexadecimal string.</returns>
    private static string BytesToString(byte[] bytes) {
      return BytesToString(bytes, bytes.Length);
    }

    /// <summary>Returns the first bytes as an hexadecimal string.</summary>
    /// <param name="bytes">The bytes.</param>
    /// <param name="length">Number of bytes to convert.</param>
    /// <returns>The hexadecimal string.</returns>
    private static string BytesToString(byte[] bytes, int length) {
      // The capacity is sized from the whole array, even when only length bytes are converted.
      StringBuilder sb = new StringBuilder(bytes.Length * 2);
      for (int i = 0; i < length; i++) {
        sb.Append(bytes[i].ToString("X2"));
      }
      return sb.ToString();
    }

    /// <summary>Verifies a version 2 licence.</summary>
    /// <param name="encrypteddata">The licence text.</param>
    /// <returns>The licence content, or null if it is not valid.</returns>
    private static byte[] DecryptDataV2(byte[] encrypteddata) {
      try {
        encrypteddata = GetLicString(Encoding.ASCII.GetString(encrypteddata), sBEGIN2, sEND2);
        byte[] signature = new byte[128];
        // The layout is a 128-byte signature followed by the content. A body shorter than 128
        // bytes throws, and the catch turns that into null.
        Buffer.BlockCopy(encrypteddata, 0, signature, 0, signature.Length);
        byte[] content = new byte[encrypteddata.Length - signature.Length];
        Buffer.BlockCopy(encrypteddata, signature.Length, content, 0, content.Length);
        using (HashAlgorithm sha1 = new SHA1CryptoServiceProvider()) {
          // The SHA-1 hash of the content is checked against a PKCS#1 v1.5 signature made with the
          // licence public key.
          byte[] hash = sha1.ComputeHash(content);
          RSAPKCS1SignatureDeformatter deformatter = new RSAPKCS1SignatureDeformatter(_rsaProvider);
          deformatter.SetHashAlgorithm("SHA1");
          if (deformatter.VerifySignature(hash, signature)) {
            return content;
          }
        }
      }
      catch (Exception e) { Trace.WriteLine(e.Message, "[:::CONSOLE:::]"); }
      return null;
    }

    /// <summary>Decrypts and verifies a version 1 licence.</summary>
    /// <param name="encrypteddata">The licence text.</param>
    /// <returns>The licence content, or null if it is not valid.</returns>
    private static byte[] DecryptDataV1(byte[] encrypteddata) {
      try {
        _rsaProvider.ExportParameters(false);
        byte[] decrypted;
        // The decryption password is derived from the public modulus, so it depends on publickey
        // staying exactly as loaded.
        string password = Convert.ToBase64String(publickey);
        encrypteddata = GetLicString(Encoding.ASCII.GetString(encrypteddata), sBEGIN, sEND);
        if (encrypteddata == null) {
          return null;
        }
        // The outer layout is a 16-byte salt followed by the ciphertext.
        byte[] salt = new byte[iSALT];
        byte[] cipher = new byte[encrypteddata.Length - iSALT];
        Buffer.BlockCopy(encrypteddata, 0, salt, 0, iSALT);
        Buffer.BlockCopy(encrypteddata, iSALT, cipher, 0, cipher.Length);
        PasswordDeriveBytes derived = new PasswordDeriveBytes(password, salt);
        // A 32-byte key and a 16-byte IV come from the same PasswordDeriveBytes stream, in that
        // order. Swapping the two calls changes both values.
        using (ICryptoTransform decryptor = SymmetricAlgorithm.Create("Rijndael").CreateDecryptor(derived.GetBytes(32), derived.GetBytes(iSALT))) {
          using (MemoryStream input = new MemoryStream(cipher)) {
            using (CryptoStream crypto = new CryptoStream(input, decryptor, CryptoStreamMode.Read)) {
              byte[] buffer = new byte[cipher.Length];
              // This uses a single Read, so the output is only whatever that one call returns.
              int read = crypto.Read(buffer, 0, buffer.Length);
              input.Close();
              crypto.Close();
              Encoding.UTF8.GetString(buffer, 0, read);
              decrypted = new byte[read];
              Buffer.BlockCopy(buffer, 0, decrypted, 0, read);
            }
          }
        }
        // The decrypted layout is a 16-byte inner salt, then a 128-byte signature, then the
        // content. For example, 200 bytes leave 56 bytes of content. Zero or less means the
        // licence is rejected.
        long contentLength = decrypted.Length - iSALT - 128;
        if (contentLength <= 0L) {
          return null;
        }
        byte[] innerSalt = new byte[iSALT];
        byte[] signature = new byte[128];
        byte[] content = new byte[contentLength];
        Buffer.BlockCopy(decrypted, 0, innerSalt, 0, iSALT);
        Buffer.BlockCopy(decrypted, iSALT, signature, 0, 128);
        Buffer.BlockCopy(decrypted, iSALT + 128, content, 0, content.Length);
        using (HashAlgorithm sha1 = new SHA1CryptoServiceProvider()) {
          byte[] hash = sha1.ComputeHash(content);
          RSAPKCS1SignatureDeformatter deformatter = new RSAPKCS1SignatureDeformatter(_rsaProvider);
          deformatter.SetHashAlgorithm("SHA1");
          if (deformatter.VerifySignature(hash, signature)) {
            return content;
          }
        }
      }
      catch (Exception e) { Trace.WriteLine(e.Message, "[:::CONSOLE:::]"); }
      return null;
    }

    /// <summary>Reads a licence of either version.</summary>
    /// <param name="encrypteddata">The licence text.</param>
    /// <returns>The licence content, or null if it is not valid.</returns>
    public static byte[] DecryptData(byte[] encrypteddata) {
      // Version 1 is tried first. A text with neither header returns null. Invalid base64 throws
      // out of this method, because there is no try here.
      if (GetLicString(Encoding.ASCII.GetString(encrypteddata), sBEGIN, sEND) != null) {
        return DecryptDataV1(encrypteddata);
      }
      if (GetLicString(Encoding.ASCII.GetString(encrypteddata), sBEGIN2, sEND2) != null) {
        return DecryptDataV2(encrypteddata);
      }
      return null;
    }

    /// <summary>Reads a licence file of either version.</summary>
    /// <param name="filename">The licence file.</param>
    /// <returns>The licence content, or null if it is not valid.</returns>
    public static byte[] DecryptData(string filename) {
      try {
        using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read)) {
          // The whole file is read with one Read call into a buffer of the file's length. Any
          // failure, such as a missing file, is traced and null is returned.
          byte[] data = new byte[stream.Length];
          stream.Read(data, 0, (int)stream.Length);
          return DecryptData(data);
        }
      }
      catch (Exception e) { Trace.WriteLine(e.Message, "[:::CONSOLE:::]"); }
      return null;
    }

  }

}
