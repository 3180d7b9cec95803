/*
 * Event data that carries one Interfaces.IPlugin, stored by the constructor and replaceable
 * through the public setter.
 */
using System;

namespace DalsaVio.VelraBex._Controls
{
    public class VelraBexPluginSelectionEventArgs : EventArgs
    {
        public Interfaces.IPlugin Plugin { get; set; }

        /// <summary>
        /// Stores the argument as given, null included.
        /// </summary>
        public VelraBexPluginSelectionEventArgs( Interfaces.IPlugin plugin )
        {
            this.Plugin = plugin;
        }
    }
}
