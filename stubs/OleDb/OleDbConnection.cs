// Stand-in for System.Data.OleDb (Jet/OLE DB does not exist under Mono): a connection to the
// SQLite file named by the connection string's Data Source, through Mono.Data.Sqlite. Compiled as
// source into each project that uses it. The Jet provider and password parts are ignored.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal sealed class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            var given = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // As with Jet, a missing file is an error rather than a new empty database.
            var builder = new SqliteConnectionStringBuilder { DataSource = (string)given["Data Source"], FailIfMissing = true };
            Sqlite = new SqliteConnection(builder.ConnectionString);
        }

        public void Open()
        {
            Sqlite.Open();
        }

        public void Dispose()
        {
            Sqlite.Dispose();
        }
    }
}
