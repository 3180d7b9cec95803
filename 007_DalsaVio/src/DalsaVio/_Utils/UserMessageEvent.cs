using System;

namespace DalsaVio._Utils
{
    /// <summary>
    /// Delegate the message event 
    /// </summary>
    /// <remarks>
    /// For Messages on Client Console
    /// </remarks>
    public delegate void UserMessageEventHandler(UserMessageEventArgs args);
}
