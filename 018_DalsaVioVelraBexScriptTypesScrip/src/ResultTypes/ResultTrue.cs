/*
 * True branch result whose Name is the localized form of a fixed key, while InvariantLabel keeps
 * the untranslated key.
 */
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ResultTypes
{
    [ImageName("generic_notification_allowed")]
    public sealed class ResultTrue : Result, IInvariantLabel
    {
        private string _InvariantLabel;

        public ResultTrue()
        {
            // Kept untranslated so InvariantLabel is the same in every UI language.
            _InvariantLabel = "result true";
            Name = Messages.GetString(_InvariantLabel, true);
        }

        public string InvariantLabel
        {
            get
            {
                return _InvariantLabel;
            }
        }
    }
}
