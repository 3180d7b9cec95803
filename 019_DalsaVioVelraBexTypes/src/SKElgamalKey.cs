/*
 * Holds one ElGamal key set in static state and runs an external elgamal.exe to generate keys and
 * to encrypt or decrypt text. Generate parses the tool's output lines into Primary, Alpha, Beta
 * and Private. Encrypt then passes the three public parts and Decrypt also the private part, each
 * argument quoted by QuoteArgument and the tool run through RunProcess. Generate, or setting the
 * properties, must come before the other two, since they read them.
 */
#region Using Directives

using System;
using System.Diagnostics;

#endregion

namespace DalsaVio.VelraBex.Types
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Elgamal")]
    public static class SKElgamalKey
    {
        static System.Security.SecureString PrivateKey;

        #region Properies

        public static string Primary
        {
            get;
            set;
        }

        public static string Alpha
        {
            get;
            set;
        }

        public static string Beta
        {
            get;
            set;
        }

        public static string Private
        {
            get
            {
                // The unmanaged BSTR copy is zeroed and freed in finally, so it is released even
                // if the conversion throws.
                IntPtr bstr = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(PrivateKey);
                try
                {
                    return System.Runtime.InteropServices.Marshal.PtrToStringUni(bstr);
                }
                finally
                {
                    System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(bstr);
                }
            }

            set
            {
                if (value == null)
                {
                    return;
                }
                // A read-only instance cannot take more characters, so every set after the first
                // starts a fresh SecureString; a null value leaves the old key in place.
                if (PrivateKey == null || (PrivateKey != null && PrivateKey.IsReadOnly()))
                {
                    PrivateKey = new System.Security.SecureString();
                }
                String str = value.ToString();
                for (int i = 0; i < str.Length; ++i)
                {
                    char c = str[i];
                    PrivateKey.AppendChar(c);
                }
                PrivateKey.MakeReadOnly();
            }
        }

        public static string Version
        {
            get;
            set;
        }

        #endregion

        #region Internal members

        private static int RunProcess(string processName, string arguments, ref string output)
        {
            // output must be non-null on entry and is overwritten with all of standard output.
            if (output == null)
            {
                throw new ArgumentNullException("output");
            }
            int ret = -1;
            using (var process = new Process())
            {
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.FileName = processName;
                process.StartInfo.Arguments = arguments;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                // Standard output is read to the end before WaitForExit; waiting first can block
                // once the child fills the pipe buffer.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                ret = process.ExitCode;
            }
            return (ret);
        }

        private static string QuoteArgument(string value)
        {
            // Values with no whitespace or quote, and null or empty ones, come back unchanged.
            // Otherwise the value is quoted by the Windows command-line rules: backslashes before
            // a quote become 2n+1, trailing ones are doubled because the closing quote follows.
            // Example: a\"b becomes "a\\\"b"; c:\x y\ becomes "c:\x y\\".
            if (string.IsNullOrEmpty(value) || value.IndexOfAny(new[] { ' ', '\t', '\n', '\r', '\v', '"' }) < 0)
            {
                return (value);
            }
            var builder = new System.Text.StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                builder.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                builder.Append(c);
                backslashes = 0;
            }
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return (builder.ToString());
        }
        #endregion

        #region Encrypt/Decrypt Data

        public static bool Generate()
        {
            string errCode = String.Empty;

            // A zero exit code is taken as failure here. With any other code, carriage returns are
            // dropped, the output is split on line feeds, and its first four lines become Primary,
            // Alpha, Beta and Private in that order, so fewer than four lines throws.
            if (RunProcess(System.Windows.Forms.Application.StartupPath + @"\elgamal.exe", "generate", ref errCode) == 0)
            {
                return (false);
            }
            errCode = errCode.Replace("\r", string.Empty);
            string[] tokens = errCode.Split('\n');
            SKElgamalKey.Primary = tokens[0];
            SKElgamalKey.Alpha = tokens[1];
            SKElgamalKey.Beta = tokens[2];
            SKElgamalKey.Private = tokens[3];
            // Drops the array's reference to the private line once it is stored in the
            // SecureString.
            tokens[3] = string.Empty;
            return (true);
        }

        public static string Encrypt(string input)
        {
            string errCode = string.Empty;
            string arguments = "encrypt ";

            arguments += QuoteArgument(SKElgamalKey.Primary);
            arguments += " ";
            arguments += QuoteArgument(SKElgamalKey.Alpha);
            arguments += " ";
            arguments += QuoteArgument(SKElgamalKey.Beta);
            arguments += " ";
            arguments += QuoteArgument(input);
            // As in Generate, exit code zero counts as failure, which is traced and yields an
            // empty string; otherwise the tool's whole standard output is the result.
            if (RunProcess("elgamal.exe", arguments, ref errCode) == 0)
            {
                System.Diagnostics.Trace.WriteLine("error while encrypting", "[:::CONSOLE:::]");
                return (string.Empty);
            }
            return (errCode);
        }

        public static string Decrypt(string input)
        {
            string errCode = string.Empty;
            string arguments = "decrypt ";

            arguments += QuoteArgument(SKElgamalKey.Primary);
            arguments += " ";
            arguments += QuoteArgument(SKElgamalKey.Alpha);
            arguments += " ";
            arguments += QuoteArgument(SKElgamalKey.Beta);
            arguments += " ";
            arguments += QuoteArgument(SKElgamalKey.Private);
            arguments += " ";
            arguments += QuoteArgument(input);
            // Same contract as Encrypt, with the private key inserted before the input.
            if (RunProcess("elgamal.exe", arguments, ref errCode) == 0)
            {
                System.Diagnostics.Trace.WriteLine("error while decrypting", "[:::CONSOLE:::]");
                return (string.Empty);
            }
            return (errCode);
        }
        #endregion
    }
}
