/*
 * Defines a user profile with a name, an SA flag and a role, along with a type converter that
 * shows and takes the role as text, and an empty collection type for users.
 */
using System;
using System.ComponentModel;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio._Controls;

#pragma warning disable 1591  //No documentation

namespace DalsaVio.VelraBex.Types.UserManagement
{
    /// <summary>
    /// Class which defines a user profile.
    /// </summary>
    public sealed class User
    {
        public string Name { get; set; }
        #region permission function

        public bool IsSA { get; set; }

        [EnumDisplayControl(new[] { "rights_rights" }, typeof(EnumDisplayControl), true, false, false, false)]
        [TypeConverter(typeof(GroupTypeConverter))]
        public SKUserRole Role
        {
            get { return _Role; }
            set { _Role = value; }
        }
        private SKUserRole _Role;
        #endregion
    }

    public sealed class GroupTypeConverter : CustomTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        /// <summary>
        /// Shows any entity by its Name, and anything else, including null, as an empty string.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            SKEntity p = value as SKEntity;
            if (p != null)
            { return p.Name; }
            return string.Empty;
        }

        /// <summary>
        /// Builds a new role named by the string, with no permissions attached; a value that is not
        /// a string yields a role with a null name.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return new SKUserRole(value as string);
        }

        /// <summary>
        /// Returns no list of standard values to pick from.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return null;
        }
    }

    /// <summary>
    /// The Collection accepting only USER objects
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers", Justification = "Name must be UserCollection")]
    public sealed class UserCollection : DalsaVioCollectionBase
    {
    }
}
