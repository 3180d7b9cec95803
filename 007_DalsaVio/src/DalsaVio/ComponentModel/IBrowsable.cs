using System;

namespace DalsaVio.ComponentModel
{
    /// <summary>
    /// Defines an interface for objects that need additional browsability logic 
    /// when displayed in a PropertyGridEditForm.
    /// </summary>
    public interface IBrowsable
    {
        /// <summary>
        /// Allows any object to add conditional browsability 
        /// when displayed in a PropertyGridEditForm
        /// </summary>
        /// <param name="sender">Object treated by PropertyGridEditForm</param>
        /// <param name="name">Name of the property</param>
        /// <returns>Indication wether the property identified 
        /// by <c>name</c> should be displayed or not.
        /// </returns>
        bool IsBrowsable(Object sender, String name);
    }
    /// <summary>
    /// Defines an generic interface for objects that need additional browsability logic 
    /// when displayed in a PropertyGridEditForm.
    /// </summary>
    /// <typeparam name="T">Class implementing the interface</typeparam>
    public interface IBrowsable<T> where T : new()
    {
        /// <summary>
        /// The new() constraint applies only to T; this method does nothing to create instances.
        /// </summary>
        bool IsBrowsable(T sender, String name);
    }
}
