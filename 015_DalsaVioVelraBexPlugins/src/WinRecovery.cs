using System;
using System.Runtime.InteropServices;

using DalsaVio.VelraBex._Utils;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio.VelraBex._Controls;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// This class is an interface between the Winrecovery C++ DLL and the WinRecovery GUI
    /// </summary>
    public sealed class WinRecovery
    {
        /// <summary>
        /// Imports the winrecovery dll.
        /// Stop the recovery
        /// </summary>
        [DllImport("winrecovery.dll", EntryPoint = "stop_recovery", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void StopRecovery();

        /// <summary>
        /// Imports the winrecovery dll.
        /// Start the recovery
        /// </summary>
        /// <param name="i">Initialize the progressbar</param>
        /// <param name="u">Update the progressbar</param>
        /// <param name="d">Finalize the progressbar</param>
        /// <param name="key">Key: with which the RNG is initialized</param>
        /// <param name="drive">Drive: The drive to recover</param>
        [DllImport("winrecovery.dll", EntryPoint = "start_recovery", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern int start_recovery(
            InitProgressBarDelegate i,
            UpdateProgressBarDelegate u,
            DoneProgressBarDelegate d,
            byte[] key,
            char drive);

        /// <summary>
        /// Imports the winrecovery dll.
        /// Random sequence generator
        /// </summary>
        /// <param name="ouputSequence">output sequence</param>
        /// <param name="key">key sequence</param>
        /// <param name="seed">seed sequence</param>
        /// <param name="sequence">fragment size</param>
        [DllImport("winrecovery.dll", EntryPoint = "sr_srng_seq", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        extern static int sr_srng_seq(
            byte[] ouputSequence,
            byte[] key,
            byte[] seed,
            uint sequence);

        /// <summary>
        /// Private constructor: the class is only a holder for static native entry points and is
        /// never instantiated.
        /// </summary>
        private WinRecovery()
        {
        }

        /// <summary>
        /// Public interface of StartRecovery
        /// </summary>
        /// <param name="i">Initialize the progressbar</param>
        /// <param name="u">Update the progressbar</param>
        /// <param name="d">Finalize the progressbar</param>
        /// <param name="key">Key: with which the RNG is initialized</param>
        /// <param name="drive">Drive: The drive to recover</param>
        /// <returns></returns>
        public static int StartRecovery(
            InitProgressBarDelegate i,
            UpdateProgressBarDelegate u,
            DoneProgressBarDelegate d,            
            byte[] key,
            char drive)
        {
            // The native routine is called only with a 32-byte key; any other length returns -1
            // without calling the DLL. A null key throws here, since Length is read directly.
            if (key.Length != 32)
            {
                return -1;
            }
            // The delegates are passed straight to native code. They stay referenced here only for
            // the duration of this call, which matters if the DLL calls them back after it
            // returns.
            return WinRecovery.start_recovery(i, u, d, key, drive);
        }

        /// <summary>
        /// Public interface of sr_ssrng_seq
        /// </summary>
        /// <param name="ouputSequence">output sequence</param>
        /// <param name="key">key sequence</param>
        /// <param name="seed">seed sequence</param>
        /// <param name="sequence">fragment size</param>
        /// <returns></returns>
        public static bool RandomSequenceGenerator(byte[] ouputSequence, byte[] key, byte[] seed, uint sequence)
        {
            // The output buffer must be exactly 16 bytes because the native routine writes into
            // it. Other sizes return false before the call.
            if (ouputSequence.Length != 16)
            {
                return false;
            }
            // The key only needs to be at least 16 bytes, so longer keys such as the 32-byte
            // recovery key are accepted.
            if (key.Length < 16)
            {
                return false;
            }
            if (seed.Length != 16)
            {
                return false;
            }
            // The native return value of zero is treated as failure; any non-zero value counts as
            // success.
            if (sr_srng_seq(ouputSequence, key, seed, sequence) == 0)
            {
                return false;
            }
            return true;
 
        }
    }
}
