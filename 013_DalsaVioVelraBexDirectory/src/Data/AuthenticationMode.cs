using System;
using System.Security.Principal;

namespace DalsaVio.VelraBex.Directory.Data
{
    /// <summary>
    /// Type of authentication
    /// </summary>
    public enum AuthenticationMode
    {
        /// <summary>
        /// Anonymous
        /// </summary>
        Anonymous,
        /// <summary>
        /// Windows Authentication
        /// </summary>
        Windows,
        /// <summary>
        /// Specific credentials
        /// </summary>
        Specific
    }
}
