/*
 * Four message kinds, numbered from zero with Error as the default.
 */
namespace DalsaVio.VelraBex._Controls
{
  public enum MessageFormType
  {
    Error,
    Warn,
    Info,
    What
  }
}
