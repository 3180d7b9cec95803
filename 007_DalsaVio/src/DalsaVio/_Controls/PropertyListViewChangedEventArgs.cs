using DalsaVio._Utils;
using System;

namespace DalsaVio._Controls
{
    /// <summary>
    /// Raised before a change; setting Cancel to true lets a handler reject NewText.
    /// </summary>
    public sealed class PropertyListViewChangingEventArgs : PropertyListViewChangedEventArgs
    {
        public Boolean Cancel { get; set; }

        public PropertyListViewChangingEventArgs(ListViewItemEx item, PropertyHandlerInfo handler, String newtext)
            : base(item, handler, newtext)
        {
        }
    }

    /// <summary>
    /// Represente la value d'un objet PropertyListView qu'on veut editer
    /// </summary>
    public class PropertyListViewBeginEditEventArgs : EventArgs
    {
        public ListViewItemEx Item { get; private set; }
        public Int32 CellIndex { get; private set; }

        /// <summary>
        /// CellIndex picks the column of Item that is about to be edited.
        /// </summary>
        public PropertyListViewBeginEditEventArgs(ListViewItemEx item, Int32 cellIndex)
        {
            CellIndex = cellIndex;
            Item = item;
        }
    }

    public class PropertyListViewChangedEventArgs : EventArgs
    {
        /// <summary>
        /// L'item dont on souhaite changer la value
        /// </summary>
        public ListViewItemEx Item { get; set; }
        /// <summary>
        /// Classe qui fait le lien entre la property de l'item et la colonne concernée
        /// </summary>
        public PropertyHandlerInfo Handler { get; set; }
        /// <summary>
        /// Nouvelle value de l'item
        /// </summary>
        public String NewText { get; private set; }

        public PropertyListViewChangedEventArgs(ListViewItemEx item, PropertyHandlerInfo handler, String newtext)
        {
            Handler = handler;
            Item = item;
            NewText = newtext;
        }
    }
}
