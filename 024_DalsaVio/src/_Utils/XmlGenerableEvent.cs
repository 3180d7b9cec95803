/*
 * Event arguments holding only the inherited Cancel flag, which starts false.
 */
using System.ComponentModel;

namespace DalsaVio._Utils
{
    public class XmlGenerableEvent : CancelEventArgs
    {
    }
}
