/*
 * Lists dialog answers, including apply-to-all choices, where Cancel reuses None's value.
 */
namespace DalsaVio._Controls
{
    public enum ExtendedDialogResult
    {
        None = 0,
        Yes = 1,
        No = 2,
        YesToAll = 3,
        NoToAll = 4,
        // no answer given yet
        Cancel = None
    };
}
