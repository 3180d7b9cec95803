/*
 * Holds an ElGamal key set as four strings and hands key generation, encryption and decryption to
 * an external elgamal.exe run as a child process. RunProcess starts the tool with arguments built
 * from the keys, captures its standard output and returns its exit code. Generate parses that
 * output into the keys, while Encrypt and Decrypt return it unchanged.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace DalsaVio.api
{
    public class SRElgamal
    {
        private string PrimKey;
        private string AlphaKey;
        private string BetaKey;
        private string PrivKey;

        public SRElgamal()
        {
        }

        /// <summary>
        /// Standard output is read to the end before WaitForExit, so the child cannot block on a
        /// full output pipe. The console window is suppressed, and the captured text is returned
        /// through the ref parameter.
        /// </summary>
        private static int RunProcess(string ProcessName, string arguments, ref string output)
        {
            int exitcode = -1;

            using (Process p = new Process())
            {
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.FileName = ProcessName;
                p.StartInfo.Arguments = arguments;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                output = p.StandardOutput.ReadToEnd();

                p.WaitForExit();

                exitcode = p.ExitCode;
            }

            return exitcode;
        }

        public SRElgamal(
            string prime,
            string alpha,
            string beta,
            string priv)
        {
            this.PrimKey = prime;
            this.AlphaKey = alpha;
            this.BetaKey = beta;
            this.PrivKey = priv;
        }

        public SRElgamal(
            string prime,
            string alpha,
            string beta)
        {
            this.PrimKey = prime;
            this.AlphaKey = alpha;
            this.BetaKey = beta;
            this.PrivKey = "";
        }

        /// <summary>
        /// Carriage returns are removed and the output is split into lines. The first four lines
        /// become the prime, alpha, beta and private key in that order, and fewer than four lines
        /// makes the indexing throw.
        /// </summary>
        public bool Generate()
        {
            string data = "";

            // Generate looks for the tool in the application's startup folder, whereas Encrypt and
            // Decrypt pass only the file name.
            if (RunProcess(Application.StartupPath + @"\elgamal.exe", "generate", ref data) == 0)
            {
                return false;
            }

            data = data.Replace("\r", "");

            string[] v = data.Split(new char[] { '\n' });

            this.PrimKey = v[0];
            this.AlphaKey = v[1];
            this.BetaKey = v[2];
            this.PrivKey = v[3];

            return true;
        }

        /// <summary>
        /// Arguments are the word encrypt, the three public values and the input, joined by single
        /// spaces. An input containing spaces therefore reaches the tool as several arguments.
        /// </summary>
        public string Encrypt(string input)
        {
            string data = "";
            string argv = "encrypt ";
            argv += this.PrimKey; argv += " ";
            argv += this.AlphaKey; argv += " ";
            argv += this.BetaKey; argv += " ";
            argv += input;

            if (RunProcess("elgamal.exe", argv, ref data) == 0)
            {
                Trace.WriteLine("error while encrypting", "[:::CONSOLE:::]");
                return "";
            }

            return data;
        }

        /// <summary>
        /// Same layout as Encrypt, with the private key added before the input. The tool's raw
        /// output, including any trailing newline, is returned.
        /// </summary>
        public string Decrypt(string input)
        {
            string data = "";
            string argv = "decrypt ";
            argv += this.PrimKey; argv += " ";
            argv += this.AlphaKey; argv += " ";
            argv += this.BetaKey; argv += " ";
            argv += this.PrivKey; argv += " ";
            argv += input;

            if (RunProcess("elgamal.exe", argv, ref data) == 0)
            {
                Trace.WriteLine("error while decrypting", "[:::CONSOLE:::]");
                return "";
            }

            return data;
        }

        /// <summary>
        /// The copy carries the three public values and an empty private key.
        /// </summary>
        public SRElgamal ExtractPublicContext()
        {
            return new SRElgamal(this.PrimKey, this.AlphaKey, this.BetaKey);
        }

        public string Prim { get { return this.PrimKey; } }
        public string Alpha { get { return this.AlphaKey; } }
        public string Beta { get { return this.BetaKey; } }
        public string Priv { get { return this.PrivKey; } }
    }
}
