/*
 * Maps each listed GpoType to a localization message id and resolves that id to display text
 * through Messages.GetString.
 */
using System.Collections.Generic;

namespace DalsaVio.VelraBex.Types
{
    using DalsaVio._Localization;

    public static class GpoName
    {
        /// <summary>
        /// Read-only after type initialization; lookups only read it.
        /// </summary>
        private static readonly Dictionary<GpoType, string> msg_id_table = new Dictionary<GpoType, string>
        {
            { GpoType.ServerConfiguration , "__g_gpo_enum_ServerConfiguration__"},
            { GpoType.AgentConfiguration , "__g_gpo_enum_AgentConfiguration__"},
            { GpoType.Cipher , "__g_gpo_enum_Cipher__"},
            { GpoType.Script , "__g_gpo_enum_Script__"},
            { GpoType.TemporaryActions , "__g_gpo_enum_TemporaryActions__"},
            { GpoType.SecurityPolicy , "__g_gpo_enum_SecurityPolicy__"},
            { GpoType.Test , "__g_gpo_enum_Test__"},
            { GpoType.Action , "__g_gpo_enum_Action__"},
            { GpoType.ActionOnDetection , "__g_gpo_enum_ActionOnDetection__"}
        };

        public static string GetMessageId(GpoType type)
        {
            string msg_id;
            // A type missing from the table yields an empty id rather than an exception.
            if (!msg_id_table.TryGetValue(type, out msg_id))
            {
                msg_id = "";  // default value for unknwown gpo type
            }
            return msg_id;
        }

        public static string GetLocalized(GpoType type)
        {
            // Unknown types reach Messages.GetString with the empty id.
            return Messages.GetString(GetMessageId(type), true);
        }
    }
}
