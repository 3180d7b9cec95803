/*
 * Declares the event signatures of the property list view (click, before-change, begin-edit and
 * after-change), the eItemInfo flags that describe a row, and IBrowsableListView. That interface
 * is the contract of a view that shows one object, can be locked, and takes a
 * BrowsableAttributeHandler.
 */
using DalsaVio.ComponentModel;
using System;

namespace DalsaVio._Controls
{
    public delegate void ListClickEventHandler(Object sender, ListClickEventArgs e);
    public delegate void PropertyListViewChangingDelegate(Object Sender, PropertyListViewChangingEventArgs e);
    public delegate void PropertyListViewBeginEditDelegate(Object Sender, PropertyListViewBeginEditEventArgs e);
    public delegate void PropertyListViewChangedDelegate(Object Sender, PropertyListViewChangedEventArgs e);

    /// <summary>
    /// Flags let bits combine, so ReadOnly | Locked is 0x09; test single bits with &amp; because
    /// several may be set at once.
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

        // The names callers use for the same states; the display-only ones carry no flag.
        NONE = None, Normal = None, normal = None, NormalFlag = None, noinfo = None, Text = None,
        /// <summary>
        /// These aliases all equal None (0), so HasFlag with any of them returns true for every
        /// value, and at run time they cannot be told apart from None.
        /// </summary>
        text = None, TEXT = None, TextItem = None, Property = None, Undefined = None, Empty = None,
        Value = None, Typed = None, AUTO = None, EDITOR = None, List = None, Rank = None,
        Enabled = None, Editable = None, ReadWrite = None, Modifiable = None, Readable = None,
        Position = None, Icon = None, Image = None, Img = None, Logo = None, Bold = None,
        Italic = None, Itallic = None, Red = None, DarkGray = None, Important = None, Info = None,
        flag = None, filled = None, number = None, NUMBER = None, Segment = None, MD5 = None,
        computer_name = None, TYPE = None, Positive = None, Small = None, Font = None, H1 = None,
        kFlat = None, SortAsc = None, Switchable = None, Controler = None, Combo = None,
        TextBox = None, TAG_FORMAT = None, TXT_ED = None, STRINGARRAY = None, NOTIFY_FIRST = None,
        ItemHasLaunchAction = None, Unaffected = None, Unused = None, cannotBrowse = None,
        CanNotCheck = None, InvisibleFlag = None, Hidden = None, eItemInfoString = None, eUnEditable = None,
        /// <summary>
        /// These aliases equal ReadOnly (0x01), and DATA equals DataItem (0x02); a switch cannot
        /// list two names that share one value.
        /// </summary>
        eReadOnly = ReadOnly, Readonly = ReadOnly, Read_Only = ReadOnly,
        ReadonlyUnslaved = ReadOnly, ReadonlyGrayed = ReadOnly, Unmodifiable = ReadOnly,
        NotRHSEditable = ReadOnly, Protected = ReadOnly, Title = ReadOnly,
        Disabled = ReadOnly, Disable = ReadOnly, Grayed = ReadOnly, GRAYED = ReadOnly,
        Inactivated = ReadOnly, Inherited = ReadOnly,
        DATA = DataItem,
    }

    public interface IBrowsableListView
    {
        Int64 Module { get; set; }
        /// <summary>
        /// Object is write-only, so the shown object cannot be read back through this interface.
        /// </summary>
        Object Object { set; }
        Boolean Locked { get; set; }
        BrowsableAttributeHandler CanBrowseItem { get; set; }
        void Show();
    }
}
