/*
 * Shows a permission collection in a tree and switches it between enabled and disabled states,
 * changing the tree's background to match.
 */
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using System.Windows.Media;
using System.Windows.Controls;
using SRDraw = DalsaVio._Controls.Drawing;

namespace DalsaVio.VelraBex.Plugins._5_RoleManager
{
	/// <summary>
	/// Interaction logic for PermissionsManagerPanel.xaml
	/// </summary>
	public partial class PermissionsManagerPanel : UserControl
	{
        /// <summary>
        /// Write-only: stores the collection and binds the tree to it; Lock and Unlock act on
        /// whatever was set last and need it set first.
        /// </summary>
        public DalsaVio.VelraBex.Types.UserManagement.Permissions.PermissionCollection Permissions
        {
            set
            {
                _permissions = value;
                this.treeViewPermissions.ItemsSource = _permissions;
            }
        }
        #region Variables
        private PermissionCollection _permissions;
		private SolidColorBrush _lockedColor, _unlockedColor;
		#endregion // Variables

		#region Methods
		/// <summary>
		/// Copies alpha, red, green and blue from a System.Drawing color into a WPF brush.
		/// </summary>
		private SolidColorBrush ColorConversion(System.Drawing.Color colorIn)
		{
			return new SolidColorBrush(System.Windows.Media.Color.FromArgb(colorIn.A, colorIn.R, colorIn.G, colorIn.B));
		}

		public void Lock()
		{
			_permissions.SetEnabledStates(false);
			this.treeViewPermissions.Background = _lockedColor;
		}

		public void Unlock()
		{
			_permissions.SetEnabledStates(true);
			this.treeViewPermissions.Background = _unlockedColor;
		}
		#endregion // Methods

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public PermissionsManagerPanel()
		{
			InitializeComponent();

			// No collection has been set yet, so the tree starts with no items.
			this.treeViewPermissions.ItemsSource = _permissions;

			_lockedColor = this.ColorConversion(SRDraw.Colors.Control);
			_unlockedColor = this.ColorConversion(SRDraw.Colors.Window);
		}
		#endregion // Constructors
	}
}
