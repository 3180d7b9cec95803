using System;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Ordered by the numeric rank of its database name within ePermissions, so a sorted collection
	/// lists permissions by their enum value rather than by name.
	/// </summary>
	public sealed class Permission : skEntity, IComparable, IComparable<Permission>
	{
		/// <summary>
		/// The permission whose presence and grant marks a user as holding the extended permission
		/// set; IsPermitted looks it up before deciding how to treat a request for All.
		/// </summary>
		public const ePermissions DynamicPermissions = ePermissions.ExtendedXP;

		#region properties
		private string _dbName = String.Empty;
		private ePermit _permit;

		/// <summary>
		/// Name of the corresponding item in the database
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string dbName
		{
			get
			{
				return _dbName;
			}
			// Setting the database name also sets Name, so the two stay equal and IsPermitted,
			// which matches on Name, finds the item.
			set
			{
				_dbName = value;

				Name = value;
			}
		}

		/// <summary>
		/// Rank of the permission.
		/// </summary>
		private int PermissionRank
		{
			// Enum.Parse is case-sensitive here, so a database name that differs from an
			// ePermissions member in case or spelling ranks -1 and sorts before every known
			// permission. Example: "PolicyApply" gives 64.
			get
			{
				try
				{
					// A comma-separated list or a number in the name also parses, giving the
					// combined flag value as the rank.
					return (int) Enum.Parse(typeof (ePermissions), _dbName);
				}
				catch (ArgumentException)
				{
					return -1;
				}
			}
		}

		/// <summary>
		/// Permission granted / Permission not granted
		/// </summary>
		[DalsaVio._Utils.EnumDisplayControlAttribute(new object[] { 				DalsaVio._Controls.StaticImageList.eImages.greenvalidation, 				DalsaVio._Controls.StaticImageList.eImages.redcross }, typeof(_Types.ePermit), typeof(DalsaVio._Controls.EnumDisplayControl), false, true, true, true)]
		public ePermit permit
		{
			get
			{
				return _permit;
			}
			set
			{
				_permit = value;
			}
		}

		/// <summary>
		/// Permission referencing a disabled object
		/// </summary>
		[DalsaVio._Utils.EnumDisplayControlAttribute(new object[] { 				DalsaVio._Controls.StaticImageList.eImages.action_lock, 				DalsaVio._Controls.StaticImageList.eImages.action_lock }, typeof(_Types.ePermitDisabled), typeof(DalsaVio._Controls.EnumDisplayControl), false, true, true, true)]
		public ePermitDisabled disabledPermit
		{
			// Casts the stored ePermit to ePermitDisabled; the cast keeps the underlying number,
			// so both enums must keep their values aligned for the display to match.
			get
			{
				return (ePermitDisabled)_permit;
			}
		}
		#endregion properties

		public Permission() : base()
		{
		}

		public int CompareTo(object obj)
		{
			return CompareTo(obj as Permission);
		}

		/// <summary>
		/// A null argument compares as -1, so this instance sorts before null, the reverse of the
		/// usual rule where null sorts first.
		/// </summary>
		public int CompareTo(Permission perm)
		{
			// return -1 if null
			if (null == perm)
			{
				return -1;
			}

			// compare the rank
			return PermissionRank.CompareTo(perm.PermissionRank);
		}
	}

	/// <summary>
	/// Summary description for PermissionCollection.
	/// </summary>
	public sealed class PermissionCollection : DalsaVioCollectionBase
	{
		#region methods
		/// <summary>
		/// Sorting relies on Permission.CompareTo, which orders by enum rank.
		/// </summary>
		public void sort()
		{
			this.List.Sort();
		}
		#endregion methods

		public PermissionCollection() : base()
		{
		}

		/// <summary>
		/// A request for All returns true when ExtendedXP is absent or not granted, so the screen
		/// is still built, in read-only mode. When ExtendedXP is granted, All falls through and
		/// needs an item literally named "All" with permit true.
		/// </summary>
		public bool IsPermitted(ePermissions epermission)
		{
			Permission dynPerm = this.Find(ePermissions.ExtendedXP);

			// If an all is requested, for a standard permission set, it will be accepted, the user will just be in read-only mode
			if (epermission == ePermissions.All)
			{
				// If the dynamic permission was not received (standard permission) or if a DevRight=false has been received (Standard Permission)
				if (dynPerm == null || dynPerm.permit == ePermit._false)	// do not check on DataRight (could be false when advanced).
				{
					return true; // just allow to build the GUI (which will be in read-only)
				}
				// else, do not return, will check on each item individually later on.
			}

			//if the requested permission is present and granted, return true
			foreach (Permission po in List)
			{
				// This match is ordinal and case-sensitive on Name, while Find ignores case on
				// dbName; an item whose name differs only in case is found by Find but not granted
				// here.
				if (po.Name == epermission.ToString() && po.permit == ePermit._true)
                    return true;
			}

            return false;
		}

        /// <summary>
        /// All listed permissions must be granted. An empty array returns true; a null array
        /// throws.
        /// </summary>
        public bool IsPermitted(ePermissions[] requiredPermissionsList)
		{
			if (requiredPermissionsList == null)
			{
				throw new ArgumentNullException("requiredPermissionsList");
			}
			foreach (ePermissions p in requiredPermissionsList)
			{
				if (!IsPermitted(p))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Tries to find the corresponding permission based on the provided name
		/// </summary>
		/// <param name="name">Name of the permission item that needs will be tested.</param>
		/// <returns>The corresponding Permission or NULL if not found.</returns>
		public Permission Find(ePermissions name)
		{
			// Look for the corresponding permission item
			foreach (Permission p in List)
			{
				// Test the 'db' name
				if (String.Compare(p.dbName, name.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
				{
					// Found!
					return p;
				}
			}

			// Not found
			return null;
		}
	}
}
