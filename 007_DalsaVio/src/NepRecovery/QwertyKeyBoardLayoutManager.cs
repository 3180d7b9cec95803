/*
 * Finds an input language for the English culture id and, when none is installed, loads the QWERTY
 * keyboard layout through user32. That layout is unloaded again by UnloadKBLayout or Dispose. The
 * instance tracks whether it loaded the layout itself, so it only unloads a layout it loaded. A
 * failure to load brings up a warning at most once per instance.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace NepRecovery
{
    internal class QwertyKeyBoardLayoutManager:IDisposable
    {
        private IntPtr m_hkl = IntPtr.Zero;
        private bool m_hklLoaded;

        #region KBLayout
        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr LoadKeyboardLayout(String pwszKLID, UInt32 Flags);

        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool UnloadKeyboardLayout(IntPtr hkl);

        private const UInt32 KLF_REPLACELANG = 0x00000010;
        private const UInt32 KLF_NOTELLSHELL = 0x00000080;
        private const string HKL_QWERTY_NAME = "04090409";
        private const int ENGLISH_CULTURE_ID = 1033;
        #endregion

        private InputLanguage m_qwertyInputLanguage;
        private bool m_messagePrinted;

        public InputLanguage QwertyInputLanguage
        {
            get
            {
                // The lookup is redone on every read, so a layout installed since the last read is
                // found; the property can still return null after a failed load.
                m_qwertyInputLanguage = InputLanguage.FromCulture(CultureInfo.GetCultureInfo(ENGLISH_CULTURE_ID));

                if (m_qwertyInputLanguage == null)
                {
                    if (LoadKBLayout())
                    {
                        m_qwertyInputLanguage = InputLanguage.FromCulture(CultureInfo.GetCultureInfo(ENGLISH_CULTURE_ID));
                    }
                    else if (!m_messagePrinted) // Needs to warn the user that the Qwerty keyboard layout is not installed.
                    {
                        MessageBoxes.ShowErrorOK_NoTranslate(null, Messages.FormatString("__g_nep_invalid_KeyBoard_Layout__"));
                        m_messagePrinted = true;
                    }

                }

                return m_qwertyInputLanguage;
            }
        }

        private bool LoadKBLayout()
        {
            // A second load is skipped once this instance has loaded the layout.
            if (m_hklLoaded)
                return true;

            m_hkl = LoadKeyboardLayout(HKL_QWERTY_NAME, KLF_NOTELLSHELL|KLF_REPLACELANG);

            // A zero handle from LoadKeyboardLayout means the load failed.
            m_hklLoaded = !m_hkl.Equals(IntPtr.Zero);

            return m_hklLoaded;
        }

        private void Reset()
        {
            m_hkl = IntPtr.Zero;
            m_hklLoaded = false;
            m_qwertyInputLanguage = null;
        }

        public bool UnloadKBLayout()
        {
            bool success = true;

            // Nothing is unloaded when this instance did not load the layout, and that counts as
            // success. Otherwise, state is reset even if the unload fails, so the next read of
            // QwertyInputLanguage starts afresh.
            if (!m_hklLoaded)
                return success;

            if (!m_hkl.Equals(IntPtr.Zero))
                success = UnloadKeyboardLayout(m_hkl);

            Reset();

            return success;
        }

        public void Dispose()
        {
            UnloadKBLayout();
        }
    }
}
