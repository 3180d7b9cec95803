/*
 * Attribute holding one read-only boolean, which its only constructor sets from the caller's
 * value.
 */
using System;

namespace DalsaVio._Controls
{
    public sealed class EditableItemAttribute : Attribute
    {
        public bool Editable { get { return _Editable; } }
        bool _Editable = true;

        public EditableItemAttribute(bool editable)
        {
            _Editable = editable;
        }
    }
}
