/*
 * Attribute carrying one boolean, Visible, fixed at construction and readable only through its
 * getter.
 */
using System;


namespace DalsaVio._Utils
{
    public sealed class HiddenWhenGrouppedAttribute : Attribute
    {

        private bool _Visible;

        public HiddenWhenGrouppedAttribute(bool Visible)
        {
            _Visible = Visible;
        }

        public bool Visible
        {
            get
            {
                return _Visible;
            }
        }

    }

}
