using System;

namespace DalsaVio.ComponentModel
{
    /// <summary>
    /// Defines Event Handler with BrowsableAttributeEventArgs parameter
    /// </summary>
    public delegate void BrowsableAttributeHandler(Object sender, BrowsableAttributeEventArgs e);

    /// <summary>
    /// Provides additional information about property browsability
    /// </summary>
    public interface IDynamicBrowsable
    {
        /// <summary>
        /// Method called to change item's browsable attribute
        /// </summary>
        /// <param name="sender">Object whose item attribute we want to update</param>
        /// <param name="e">Item argument and Browsable attribute argument</param>
        void UpdateBrowsableAttrib(Object sender, BrowsableAttributeEventArgs e);
    }
}
