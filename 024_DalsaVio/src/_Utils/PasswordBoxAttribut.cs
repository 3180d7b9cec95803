/*
 * Property-only attribute holding one flag, Ispassword, set at construction and read through a
 * getter-only property.
 */
using System;


namespace DalsaVio._Utils
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PasswordBoxAttribut : Attribute
    {
        private bool _Ispassword;

        public bool Ispassword { get { return _Ispassword; } }

        public PasswordBoxAttribut(bool ispassword)
        {
            this._Ispassword = ispassword;
        }
    }
}
