/*
 * Holds the state of the user-creation form and the validation rules that gate it. The constructor
 * selects the SQL user type and registers rules that tie each field to a localized error key. The
 * password rules apply only while the SQL type is selected. Changing the user type toggles which
 * inputs are enabled and empties both passwords for Active Directory users. It also re-announces
 * the password and role properties so bound views re-read them. Collections, configuration and
 * commands are set from outside.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.UserManagement;
using ConsoleConfiguration = DalsaVio.VelraBex._Types.ConsoleConfiguration;
using DalsaVio.VelraBex.WpfUI.Infrastructure;

namespace DalsaVio.VelraBex.Plugins
{
    public class UserCreationViewModel : ViewModelBase<UserCreationViewModel>
    {
        UserService userService;

        public UserCreationViewModel(UserService userService)
        {
            this.userService = userService;
            // Set through the property, so PasswordEnabled is true and SearchEnabled is false from
            // the start.
            SelectedUserType = EUserType.SqlUser;

            AddValidationFor(m => m.Login, Rules.IsNotWhiteSpace, "__addUserForm_errorMessageLoginEmpty");
            AddValidationFor(m => m.Password, (x) => SelectedUserType == EUserType.SqlUser ? Rules.IsNotWhiteSpace(x) : true, "__addUserForm_errorMessagePasswordEmpty");
            // Caps the password at 128 characters. It holds for both user types, and the empty
            // password given to Active Directory users passes.
            AddValidationFor(m => m.Password, (x) => x.Length <= 128, "__message_error_bad_password_length__", 128);
            AddValidationFor(m => m.PasswordConfirm, (x) => SelectedUserType == EUserType.SqlUser ? Rules.IsNotWhiteSpace(x) : true, "__addUserForm_errorMessagePasswordConfirmEmpty");
            // The confirmation must equal Password exactly. For Active Directory users the rule
            // passes regardless.
            AddValidationFor(m => m.PasswordConfirm, (x) => SelectedUserType == EUserType.SqlUser ? x == Password : true, "__addUserForm_errorMessagePasswordConfirmMismatch");
            AddValidationFor(m => m.SelectedRole, Rules.IsNotNull, "__addUserForm_errorMessageRoleEmpty");
        }

        private string login;
        public string Login
        {
            get { return login; }
            set { SetField(ref login, value, () => Login); }
        }

        private EUserType selectedUserType;
        public EUserType SelectedUserType
        {
            get { return selectedUserType; }
            set
            {
                SetField(ref selectedUserType, value, () => SelectedUserType);
                // Password entry is only for SQL users, and directory search only for the other
                // type.
                PasswordEnabled = value == EUserType.SqlUser;
                SearchEnabled = value != EUserType.SqlUser;

                // If using Active Directory-based user, set password to an empty string
                if (value == EUserType.ActiveDirectoryUser)
                {
                    // Cleared through the setters, so change notifications fire and the password
                    // rules see the empty values.
                    Password = "";
                    PasswordConfirm = "";
                }

                // Raised even when nothing changed, so views re-read these three values under the
                // new user type.
                OnPropertyChanged(() => Password);
                OnPropertyChanged(() => PasswordConfirm);
                OnPropertyChanged(() => SelectedRole);
            }
        }

        private ObservableCollection<CheckableItem<EUserType>> userTypes;
        public ObservableCollection<CheckableItem<EUserType>> UserTypes
        {
            get { return userTypes; }
            set { SetField(ref userTypes, value, () => UserTypes); }
        }

        private ObservableCollection<CheckableItem<SKEnvironment>> environments;
        public ObservableCollection<CheckableItem<SKEnvironment>> Environments
        {
            get { return environments; }
            set { SetField(ref environments, value, () => Environments); }
        }

        public ObservableCollection<SKUserRole> RolesAvailable { get; set; }

        private SKUserRole selectedRole;
        public SKUserRole SelectedRole
        {
            get { return selectedRole; }
            set { SetField(ref selectedRole, value, () => SelectedRole); }
        }

        private string password;
        public string Password
        {
            get { return password; }
            set
            {
                SetField(ref password, value, () => Password);
                // PasswordConfirm is re-announced because its match rule compares it against
                // Password.
                OnPropertyChanged(() => PasswordConfirm);
            }
        }

        private string passwordConfirm;
        public string PasswordConfirm
        {
            get { return passwordConfirm; }
            set { SetField(ref passwordConfirm, value, () => PasswordConfirm); }
        }

        private bool passwordEnabled;
        public bool PasswordEnabled
        {
            get { return passwordEnabled; }
            set { SetField(ref passwordEnabled, value, () => PasswordEnabled); }
        }

        private bool searchEnabled;
        public bool SearchEnabled
        {
            get { return searchEnabled; }
            set { SetField(ref searchEnabled, value, () => SearchEnabled); }
        }

        public ConsoleConfiguration Configuration { get; set; }

        public ICommand CreateUserCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand SearchInActiveDirectoryCommand { get; set; }

        #region Sub classes
        public enum EUserType
        {
            SqlUser,
            ActiveDirectoryUser
        }
        #endregion
    }
}
