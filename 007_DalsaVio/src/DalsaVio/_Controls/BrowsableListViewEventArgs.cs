using DalsaVio.ComponentModel;
using System;

namespace DalsaVio._Controls
{
    public delegate void ListClickEventHandler(Object sender, ListClickEventArgs e);
    public delegate void PropertyListViewChangingDelegate(Object Sender, PropertyListViewChangingEventArgs e);
    public delegate void PropertyListViewBeginEditDelegate(Object Sender, PropertyListViewBeginEditEventArgs e);
    public delegate void PropertyListViewChangedDelegate(Object Sender, PropertyListViewChangedEventArgs e);

    /// <summary>
    /// Values are single bits, so states combine, for example ReadOnly | Locked = 0x09.
    /// </summary>
    [Flags]
    public enum eItemInfo
    {
        None = 0x00,
        ReadOnly = 0x01,
        DataItem = 0x02,
        OnEdit = 0x04,
        Locked = 0x08,
        SpecialLock = 0x10,
        DisplayControl = 0x20,
    }

    public interface IBrowsableListView
    {
        Int64 Module { get; set; }
        /// <summary>
        /// Write-only: the object to show is set here and cannot be read back.
        /// </summary>
        Object Object { set; }
        Boolean Locked { get; set; }
        BrowsableAttributeHandler CanBrowseItem { get; set; }
        void Show();
    }
}
