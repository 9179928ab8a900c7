// Stand-in for Devart dotConnect for SQLite (assembly Devart.Data.SQLite), a commercial ADO.NET/EF provider no
// registry here serves. Only what this program uses: a connection built from a connection string that reaches
// EF6's DbContext(DbConnection, bool). Behind it works the served System.Data.SQLite provider.
using System;
using System.Data.Common;
using System.Linq;

namespace Devart.Data.SQLite
{
    public class SQLiteConnection
    {
        // Keys only Devart's provider knows (SQLCipher encryption and its licence); System.Data.SQLite would refuse them.
        private static readonly string[] DevartOnlyKeys = { "Encryption", "password", "Encryption License Key" };

        public SQLiteConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; }

        public static implicit operator DbConnection(SQLiteConnection connection)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connection.ConnectionString };
            foreach (var key in builder.Keys.Cast<string>().ToList())
            {
                if (DevartOnlyKeys.Contains(key, StringComparer.OrdinalIgnoreCase))
                    builder.Remove(key);
            }

            return new System.Data.SQLite.SQLiteConnection(builder.ConnectionString);
        }
    }
}
