/*
 * Groups a named native error code as an integer constant.
 */
namespace JalviLia
{
    internal struct NATIVE_ERROR
    {
        public const int ERROR_NO_APP_ASSOCIATED = 1155;
    }
}
