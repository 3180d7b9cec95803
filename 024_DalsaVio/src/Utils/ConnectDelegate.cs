/*
 * Declares a parameterless, void-returning delegate type for callbacks that pass no data.
 */
namespace dalsavio.Utils
{
    public delegate void ConnectDelegate();
}
