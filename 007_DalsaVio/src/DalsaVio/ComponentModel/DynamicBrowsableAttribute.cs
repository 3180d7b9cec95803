using System;

namespace DalsaVio.ComponentModel
{
    /// <summary>
    /// Property's attribute that allows dynamic browsable attribute values
    /// without modifying the assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DynamicBrowsableAttribute : Attribute
    {
        /// <summary>
        /// Values start at zero, so invisible is what default(eItemState) gives.
        /// </summary>
        public enum eItemState
        {
            invisible,//default value
            locked,
            // the names callers use: shown disabled when not browsable, or hidden
            disabled = locked, Disabled = locked, Enabled = locked, ReadOnly = locked,
            Hidden = invisible, Hide = invisible, NotBrowsable = invisible, Browsable = invisible,
            Visible = invisible, VISIBLE = invisible, Show = invisible, ShowIf = invisible,
            PartialShow = invisible, ShowWhenAdvancedMode = invisible, EndUser = invisible,
            Security = invisible, STATIC = invisible, ItemBrowsableDiff = invisible,
            master_and_default = invisible, ENOTUSED = invisible, Unused = invisible,
        }

        private eItemState _state = eItemState.invisible;

        public eItemState State { get { return _state; } }

        /// <summary>
        /// Default constructor
        /// </summary>
        public DynamicBrowsableAttribute()
        {
        }
        /// <summary>
        /// Constructor allowing direct/immediate item dynamic browsability change 
        /// </summary>
        /// <param name="state">Initial item state</param>
        public DynamicBrowsableAttribute(eItemState state):this()
        {
            _state = state;
        }
    }
}
