/*
 * Extends the database client with a login by connection string, a logout, and a way to attach a
 * handler for connection state changes.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio._Utils
{
    public interface IManageableDBClient : IDatabaseClient
    {
        bool Login([SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")] string connectionString);
        
        void Logout();
        
        void SetConnectionStateModifier(StateChangeEventHandler handler);
    }
}
