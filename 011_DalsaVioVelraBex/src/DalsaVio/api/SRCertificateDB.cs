/*
 * Stores ElGamal key sets in a database through stored procedures and uses them to check short
 * hexadecimal codes. Get reads the key set for one version into an SRElgamal. GenerateNew has
 * SKElgamalKey create a key set, stores it, and records the version the database returns.
 * GetCurrentVersion asks the database for the current version number. DecryptMessage takes the
 * two-digit version from a code and loads that key set through Get. It then rebuilds the
 * ciphertext around a fixed block, decrypts it, and turns the three numbers it yields into a short
 * MD5 hex string and a stop count.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using DalsaVio._Utils;
using System.Security.Cryptography;

namespace DalsaVio.api
{
    public sealed class SRCertificateDB
    {
        private SRCertificateDB()
        {
            // no instancing here!
        }

        /// <summary>
        /// Returns null if the stored procedure call fails. Otherwise the four key strings come
        /// from output parameters, and a DBNull in any of them becomes null through the as-string
        /// cast.
        /// </summary>
        public static SRElgamal Get(IDatabaseClient Client, short Version)
        {
            // Output parameters need an explicit type and size, so each key is read back as text
            // of at most 255 characters.
            SqlParameter _Prim = new SqlParameter("@prime_key", SqlDbType.NVarChar, 255);
            SqlParameter _Alpha = new SqlParameter("@alpha_key", SqlDbType.NVarChar, 255);
            SqlParameter _Beta = new SqlParameter("@beta_key", SqlDbType.NVarChar, 255);
            SqlParameter _Priv = new SqlParameter("@priv_key", SqlDbType.NVarChar, 255);
            SqlParameter _Version = new SqlParameter("@CertifVersion", Version);

            _Prim.Direction = ParameterDirection.Output;
            _Alpha.Direction = ParameterDirection.Output;
            _Beta.Direction = ParameterDirection.Output;
            _Priv.Direction = ParameterDirection.Output;

            if (Client.ExecuteStoredProcedure(
                "sk_get_certif",
                _Prim, _Alpha, _Beta, _Priv, _Version) == false)
            {
                Trace.WriteLine("sk_get_certif error", "[:::CONSOLE:::]");
                return null;
            }

            return new SRElgamal(
                _Prim.Value as string,
                _Alpha.Value as string,
                _Beta.Value as string,
                _Priv.Value as string);
        }

        /// <summary>
        /// Key generation runs first, so a failed generation writes nothing to the database. On
        /// success, the four static key values of SKElgamalKey are sent, and the new version comes
        /// back in the output parameter.
        /// </summary>
        public static bool GenerateNew(IDatabaseClient Client)
        {
            // first generate the certif
            if (DalsaVio.VelraBex.Types.SKElgamalKey.Generate() == false)
            {
                Trace.WriteLine("Generate error!", "[:::CONSOLE:::]");
                return false;
            }

            SqlParameter _Prim = new SqlParameter("@prime_key", DalsaVio.VelraBex.Types.SKElgamalKey.Primary);
            SqlParameter _Alpha = new SqlParameter("@alpha_key", DalsaVio.VelraBex.Types.SKElgamalKey.Alpha);
            SqlParameter _Beta = new SqlParameter("@beta_key", DalsaVio.VelraBex.Types.SKElgamalKey.Beta);
            SqlParameter _Priv = new SqlParameter("@priv_key", DalsaVio.VelraBex.Types.SKElgamalKey.Private);
            SqlParameter _Version = new SqlParameter("@CertifVersion", SqlDbType.SmallInt);

            _Version.Direction = ParameterDirection.Output;

            if (Client.ExecuteStoredProcedure(
                "sk_add_certif",
                _Prim, _Alpha, _Beta, _Priv, _Version) == false)
            {
                Trace.WriteLine("sk_add_certif error", "[:::CONSOLE:::]");
                return false;
            }

            // The version is kept as text, so a short 7 becomes "7". A DBNull result becomes an
            // empty string through Convert.ToString.
            DalsaVio.VelraBex.Types.SKElgamalKey.Version = Convert.ToString(_Version.Value);

            return true;
        }

        /// <summary>
        /// Fixed eight-byte block placed between the two halves of the code before decryption.
        /// </summary>
        private static readonly byte[] _magic_size = { 0x30, 0x30, 0x30, 0x30, 0x30, 0x30, 0x30, 0x33 };

        /// <summary>
        /// Expects exactly 18 characters: two for the version and sixteen hex digits. Each failed
        /// check returns false and leaves Md5Hex and StopCount untouched.
        /// </summary>
        public static bool DecryptMessage(IDatabaseClient Client, string Message, ref string Md5Hex, ref byte StopCount)
        {
            if (Message.Length != 18)
            {
                return false;
            }

            // get the version
            Int16 Version = Convert.ToInt16(Message[0] - '0');
            // The first two characters are read as digits, so "07" gives 0*10+7 = 7. Unlike the
            // rest, they are not checked against '0'..'9'.
            Version *= 10;
            Version += Convert.ToInt16(Message[1] - '0');

            if (Version > 99)
            {
                return false;
            }

            // validate the message pattern
            for (int i = 2; i < Message.Length; i++)
            {
                // Only digits and uppercase A-F pass, so lowercase hex such as 'a' is rejected.
                if (Message[i] < '0' || Message[i] > '9')
                {
                    if (Message[i] < 'A' || Message[i] > 'F')
                    {
                        return false;
                    }
                }
            }

            // ok, get the decryption context
            SRElgamal context = Get(Client, Version);

            if (context == null)
            {
                return false;
            }

            // reconstruct our message
            byte[] msg = ASCIIEncoding.ASCII.GetBytes(Message);
            // The buffer is 24 bytes. Characters 2-9 go to offsets 0-7, the fixed block to 8-15,
            // and characters 10-17 to 16-23.
            byte[] msgEnc = new byte[(msg.Length - 2) + _magic_size.Length];
            System.Buffer.BlockCopy(msg, 2, msgEnc, 0, 8);
            System.Buffer.BlockCopy(_magic_size, 0, msgEnc, 8, _magic_size.Length);
            System.Buffer.BlockCopy(msg, 10, msgEnc, 8 + _magic_size.Length, 8);

            // The decrypted text is read as space-separated decimal numbers, and each one is
            // converted to a single byte.
            string[] strdata = context.Decrypt(
                ASCIIEncoding.ASCII.GetString(msgEnc)).Split(new char[] { ' ' });

            // Exactly three numbers must come out. For example, "12 200 5" gives the bytes {12,
            // 200, 5}.
            byte[] data = new byte[strdata.Length];

            for (int i = 0; i < strdata.Length; i++)
            {
                // Convert.ToByte throws on text that is not a number from 0 to 255, so such output
                // ends the call with an exception rather than false.
                data[i] = Convert.ToByte(strdata[i]);
            }

            // validate it
            if (data == null || data.Length != 3)
            {
                return false;
            }

            // compute a md5 here
            using (MD5 md5 = new MD5CryptoServiceProvider())
            {
                byte[] hash = md5.ComputeHash(data);
                Md5Hex = String.Empty;

                // Only the first five hash bytes are used, each as two lowercase hex digits,
                // giving a 10-character string.
                for (int i = 0; i < 5; i++)
                {
                    Md5Hex = string.Format("{0}{1:x2}", Md5Hex, hash[i]);
                }
            }

            // The third decrypted number (5 in the example above) becomes the stop count.
            StopCount = data[2];

            return true;
        }

        /// <summary>
        /// Returns 0 both when the call fails and when the database holds no version, so callers
        /// cannot tell those cases apart.
        /// </summary>
        public static short GetCurrentVersion(IDatabaseClient Client)
        {
            SqlParameter _Version = new SqlParameter("@CertifVersion", SqlDbType.SmallInt);
            _Version.Direction = ParameterDirection.Output;

            if (Client.ExecuteStoredProcedure("sk_get_current_certif_version", _Version) == false)
            {
                Trace.WriteLine("sk_get_current_certif_version execute error!", "[:::CONSOLE:::]");
                return 0;
            }

            if (_Version.Value == DBNull.Value)
            {
                return 0;
            }
            else
            {
                // The boxed output value is unboxed directly as a short, which matches the
                // SmallInt type declared for the parameter.
                return (Int16)_Version.Value;
            }
        }
    }
}
