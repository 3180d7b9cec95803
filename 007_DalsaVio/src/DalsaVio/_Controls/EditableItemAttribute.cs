using System;

namespace DalsaVio._Controls
{
    /// <summary>
    /// Attribute à attribuer à la classe utilisée pour remplir les éléments des PropertyListView
    /// pour identifier une property comme éditable ou pas
    /// </summary>
    public sealed class EditableItemAttribute : Attribute
    {
        /// <summary>
        /// Property access or modifier une propriété editable d'attribute EditableItem
        /// </summary>
        public Boolean Editable { get { return _Editable; } }
        /// <summary>
        /// The default of true is always overwritten, because the only constructor sets it.
        /// </summary>
        private Boolean _Editable = true;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="editable">value initial de la propriété Editable du EditableItem</param>
        public EditableItemAttribute(Boolean editable)
        {
            this._Editable = editable;
        }
    }
}
