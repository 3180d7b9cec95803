/*
 * Defines a user entity holding its environments and role, plus a converter that shows any
 * skEntity by its Name and turns a string into a new skGroup carrying only that name.
 */
using System.ComponentModel;
using System.DirectoryServices;
using System.Security.Principal;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// User.
	/// </summary>
	public sealed class User : skEntity
	{
        private EnvironmentCollection _environments;
		private skGroup _Role;

		public static int PasswordMaxLengh
		{
			get
			{
				// A fixed limit of 20, returned on every call.
				return 20;
			}
		}

        public EnvironmentCollection environments
		{
			get
			{
				return _environments;
			}
			set
			{
				_environments = value;
			}
		}


		[TypeConverter(typeof(GroupTypeConverter))]
		[DalsaVio._Utils.EnumDisplayControlAttribute(new object[] { DalsaVio._Controls.StaticImageList.eImages.group }, typeof(DalsaVio.VelraBex._Types.eRole), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		public skGroup Role
		{
			get
			{
				return _Role;
			}
			set
			{
				_Role = value;
			}
		}






		public User()
		{
		}
	}
	
	public sealed class GroupTypeConverter : DalsaVio._Types.CustomTypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			// Conversion from any source type is refused here, although ConvertFrom below still
			// builds a group when it is called directly.
			return false;
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			// Any skEntity, not only skGroup, is shown by its Name, and null or any other value
			// gives an empty string, whatever destinationType is requested.
			skEntity name = value as skEntity;
			if (name != null)
			{
				return name.Name;
			}

			return string.Empty;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			skGroup username = new skGroup();
			// A value that is not a string leaves Name null, because as yields null.
			username.Name = value as string;
			return username;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return null;
		}
	}
}
