using DalsaVio._Utils;
using DalsaVio.VelraBex.Services;

namespace DalsaVio.VelraBex.Console
{
    /// <summary>
    /// The login values that OptionsLoginForm shows in its property grid: the SQL Server, the
    /// authentication, the user and the password handed to LoginService.Connect.
    /// </summary>
    public class ReconnectProperty
    {
        [Rank(0)]
        [LocalizableName("__g_server_name__")]
        public string Server { get; set; } = string.Empty;

        [Rank(1)]
        [LocalizableName("__g_label_authentication__")]
        public LoginService.EAuthenticationMode Authentication { get; set; } = LoginService.EAuthenticationMode.Sql;

        [Rank(2)]
        [LocalizableName("__g_label_login__")]
        public string User { get; set; } = string.Empty;

        [Rank(3)]
        [PasswordBoxAttribut(true)]
        [LocalizableName("__g_label_password__")]
        public string Password { get; set; } = string.Empty;
    }
}
