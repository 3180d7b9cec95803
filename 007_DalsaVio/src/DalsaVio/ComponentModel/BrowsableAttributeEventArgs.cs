/*
 * Carries one property's name, with a browsable flag and an item state, to a
 * BrowsableAttributeHandler so the handler can read or change how that property is shown. Name is
 * fixed at construction. Browsable starts true and State starts invisible unless a constructor
 * sets them, and a handler may overwrite both.
 */
using System;
using System.ComponentModel;

namespace DalsaVio.ComponentModel
{
    /// <summary>
    /// Base argument class for BrowsableAttribute event overrides
    /// </summary>
    public class BrowsableAttributeEventArgs: EventArgs
    {
        /// <summary>
        /// Browsable(false) keeps these members out of a PropertyGrid that shows the args
        /// themselves.
        /// </summary>
        [Browsable(false)]
        public Boolean Browsable { get; set; } = true;

        private DynamicBrowsableAttribute.eItemState _state = DynamicBrowsableAttribute.eItemState.invisible;
        [Browsable(false)]
        public DynamicBrowsableAttribute.eItemState State { get => _state; set => _state = value; }

        [Browsable(false)]
        public String Name { get; } = String.Empty;

        public BrowsableAttributeEventArgs(String name)
        {
            Name = name;
        }
        public BrowsableAttributeEventArgs(String name, bool browsable) : this(name)
        {
            Browsable = browsable;
        }

        public BrowsableAttributeEventArgs(String name, DynamicBrowsableAttribute.eItemState state) : this(name)
        {
            _state = state;
        }

        public BrowsableAttributeEventArgs(String name, Boolean browsable, DynamicBrowsableAttribute.eItemState state) : this(name, browsable)
        {
            _state = state;
        }
    }
}
