using DalsaVio._Localization;

namespace NepRecovery
{
    /// <summary>
    /// Reads every string of the dialogs once the culture is set, so the language resources are
    /// loaded before a disk is locked or rewritten.
    /// </summary>
    internal static class StringPreloader
    {
        /// <summary>
        /// Some entries are plain texts rather than __g_ keys and are looked up as written. A
        /// string missing from this list is only loaded on first use, possibly after the disk is
        /// locked.
        /// </summary>
        private static readonly string[] s_keys =
        {
            "__g_nep_recovery_title__", "__g_nep_recovery_location__", "__g_nep_show_password__", "__g_label_password__",
            "__g_button_open__", "__g_button_cancel__", "__g_button_close__", "__g_button_replace__", "__g_nep_current_keyboard_layout__",
            "__g_nep_invalid_caracters_in_password__", "__g_nep_invalid_password_or_corrupted_file__", "__g_nep_recovery_closing_message__",
            "__g_nep_invalid_KeyBoard_Layout__", "__g_nep_select_disk__", "__g_column_hostname__", "__g_label_productid__",
            "__g_label_vendorid__", "__g_label_serialid__", "__g_column_creation_date__", "__g_nep_lock_infos__", "__g_nep_free_infos__",
            "__g_nep_select_action__", "recoverycontrol_desc", "__g_nep_change_user_password__", "__g_label_confirmpassword__",
            "__g_nep_select_button__", "__g_nep_recover_button__", "__g_nep_no_disks_to_decrypt__", "__g_nep_no_physical_drive__",
            "__g_nep_no_matching_drive__", "__dbinstall__g_label_badpassword__", "__g_nep_confirm_disk_dont_match__", "__g_nep_confirm_title__",
            "__g_nep_confirm_recover__", "__g_nep_confirm_change_user_password__", "the operation completed successfully.", "operation completed.",
            "__g_nep_recovery_change_password_too_weak__", "__g_nep_error_message__", "operation failed.", "an error occurred :",
            "__g_nep_performing_recovery__", "__g_nep_performing_user_password_change__", "__g_nep_more_than_24h__", "__g_nep_less_than_5s__",
            "__g_nep_computing_eta__"
        };

        public static void PreloadStrings()
        {
            // The returned strings are discarded; the lookup itself is what loads the resources.
            foreach (string key in s_keys)
                Messages.GetString(key, true);
        }
    }
}
