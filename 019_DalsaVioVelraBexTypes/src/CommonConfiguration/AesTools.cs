using System;
using System.Security.Cryptography;
using System.Text;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
	/// <summary>
	/// Class Security
	/// </summary>
	public static class AesTools
	{
		/// <summary>
		/// Encrypts the password with the key.
		/// </summary>
		/// <param name="passwordToEncrypt">The password to encrypt.</param>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public static string EncryptWithAes(string passwordToEncrypt, string key)
		{
			// Null or empty plaintext returns an empty string rather than ciphertext, and
			// DecryptAesString maps empty input back to empty. So "" survives a round trip without
			// a key.
			if (string.IsNullOrEmpty(passwordToEncrypt))
				return string.Empty;

			// The key is checked only after the plaintext check, so an empty password with a null
			// key returns empty instead of throwing.
			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException("key");

			using (RijndaelManaged RijndaelCipher = new RijndaelManaged())
			{
				// These four settings must stay identical in DecryptAesString, or stored
				// ciphertext can no longer be read back.
				RijndaelCipher.KeySize = 256;
				RijndaelCipher.BlockSize = 128;
				RijndaelCipher.Mode = CipherMode.CBC;
				RijndaelCipher.Padding = PaddingMode.PKCS7;

				// The salt is fixed, so one key always derives the same IV and Key. That is what
				// lets decryption rebuild them, and it also makes equal plaintexts give equal
				// ciphertexts.
				byte[] salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");
				using (PasswordDeriveBytes secretKey = new PasswordDeriveBytes(key, salt))
				{
					// The IV (16 bytes) is read before the Key (32 bytes) from the same derived
					// stream, and DecryptAesString must keep this order. PKCS7 pads to a multiple
					// of 16: a 5-byte input gives 16 bytes, which is 24 Base64 characters.
					RijndaelCipher.IV = secretKey.GetBytes(128 / 8);
					RijndaelCipher.Key = secretKey.GetBytes(256 / 8);

					//Turn the input into a UTF-8 encoded byte array.
					byte[] Input = System.Text.Encoding.UTF8.GetBytes(passwordToEncrypt);

					// Encrypt the input plaintext string into a byte array using the 
					// crypto key and the Initialization Vector/ Nonce.
					byte[] Output = RijndaelCipher.CreateEncryptor().TransformFinalBlock(Input, 0, Input.Length);

					//Return the cipher output as a base 64 string.
					return Convert.ToBase64String(Output);
				}
			}
		}

		/// <summary>
		/// Decrypts the password with the key.
		/// </summary>
		/// <param name="passwordEncrypted">The encrypted password.</param>
		/// <param name="key">The key.</param>
		/// <returns>Plainpassword.</returns>
		public static string DecryptAesString(string passwordEncrypted, string key)
		{
			if (string.IsNullOrEmpty(passwordEncrypted))
				return string.Empty;

			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException("key");

			using (RijndaelManaged RijndaelCipher = new RijndaelManaged())
			{
				RijndaelCipher.KeySize = 256;
				RijndaelCipher.BlockSize = 128;
				RijndaelCipher.Mode = CipherMode.CBC;
				RijndaelCipher.Padding = PaddingMode.PKCS7;

				byte[] salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");
				using (PasswordDeriveBytes secretKey = new PasswordDeriveBytes(key, salt))
				{
					RijndaelCipher.IV = secretKey.GetBytes(128 / 8);
					RijndaelCipher.Key = secretKey.GetBytes(256 / 8);

					// Decodes the storage base 64 encoded string into
					// an array of bytes. 
					byte[] EncryptedData = Convert.FromBase64String(passwordEncrypted);

					// Return the corresponding byte array.
					byte[] plainText = RijndaelCipher.CreateDecryptor().TransformFinalBlock(EncryptedData, 0, EncryptedData.Length);

					// Convert the plaintext value into a string.
					return System.Text.Encoding.UTF8.GetString(plainText);
				}
			}
		}
	}
}
