/*
 * False branch result whose Name is the localized form of a fixed key, while InvariantLabel keeps
 * the untranslated key.
 */
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ResultTypes
{
    [ImageName("generic_notification_denied")]
    public sealed class ResultFalse : Result, IInvariantLabel
    {
        private string _InvariantLabel;

        public ResultFalse()
        {
            // Kept untranslated so InvariantLabel is the same in every UI language.
            _InvariantLabel = "result false";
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
