/*
 * Chooses per-server-version SQL for the installer: SQLQueries2000 reports success without
 * contacting the server, while SQLQueries2005 checks whether a login could be created by creating
 * it inside a transaction that ends in a rollback.
 */
namespace DalsaVio.VelraBex.DBInstaller
{
    using DalsaVio._Utils;

    abstract class SQLQueries
    {
        public abstract bool createLogin(IDatabaseClient connection, string login, string password);
    }

    sealed class SQLQueries2000 : SQLQueries
    {
        public override bool createLogin(IDatabaseClient connection, string login, string password)
        {
            return true;
        }
    }

    sealed class SQLQueries2005 : SQLQueries
    {
        public override bool createLogin(IDatabaseClient connection, string login, string password)
        {
            // Quotes are doubled for the N'...' literal and closing brackets for the [...]
            // identifier. Any existing sk- login of that name is dropped before the create, all
            // inside the transaction ending in ROLLBACK, and the result is ExecuteQuery's return
            // value.
            string query = string.Format(
                System.Globalization.CultureInfo.InvariantCulture, 
                @"BEGIN TRANSACTION testlogin 
							IF exists (select * FROM sys.syslogins where name = 'sk-{0}')
							DROP LOGIN [sk-{0}]
                            CREATE LOGIN [sk-{0}] with password = N'{1}' 
                            ROLLBACK TRANSACTION testlogin", 
                login.Replace("'", "''").Replace("]", "]]"), 
                password.Replace("'", "''").Replace("]", "]]")
            );
            return connection.ExecuteQuery(query, false);
        }
    }
}
