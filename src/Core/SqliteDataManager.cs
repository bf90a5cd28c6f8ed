/*
 * Wraps one SQLite file and runs its embedded schema script each time it is opened. It hands out
 * statements on the shared connection and offers record helpers built on them: soft delete, hard
 * delete by text or int ID, and a single-integer query.
 */
using System;
using System.IO;
using System.Text;
using Mono.Data.Sqlite;

namespace Lanvoza.Core
{
    /// <summary>IDataManager on one SQLite database file, its schema created when it is opened.</summary>
    public class SqliteDataManager : IDataManager
    {
        private readonly SqliteConnection _connection;

        public SqliteDataManager(string file, string schema)
        {
            _connection = new SqliteConnection(string.Format("Data Source={0}", file));
            // The connection has to be open before the schema script runs on it.
            _connection.Open();
            // For schema "System" the resource is Lanvoza.Core.Schema.System.sql. It runs on every
            // construction, so on a reopen it meets an existing file.
            using (Stream stream = typeof(SqliteDataManager).Assembly.GetManifestResourceStream(string.Format("Lanvoza.Core.Schema.{0}.sql", schema)))
            using (StreamReader reader = new StreamReader(stream))
            using (SqliteCommand command = new SqliteCommand(reader.ReadToEnd(), _connection))
                command.ExecuteNonQuery();
        }

        public IDataStatement CreateStatement(string sql)
        {
            return (new SqliteDataStatement(new SqliteCommand(sql, _connection)));
        }

        /// <summary>Soft delete: the row stays, flagged as deleted and to go up at the next upload.</summary>
        public void DisableRecord(string id, string table)
        {
            StringBuilder sb = new StringBuilder(120);

            // The table name is put into the SQL text; only the state values and ID are bound as
            // parameters.
            sb.AppendFormat("update {0} set IsDeleted = 1,", table);
            // Only an OK row becomes Required. A New row stays New and a Required row stays
            // Required, so neither loses its pending state.
            sb.Append("  InSync = case when InSync = ? then ? else InSync end");
            sb.Append(" where ID = ?");
            IDataStatement statement = CreateStatement(sb.ToString());
            statement.AddParameterWithInt((int)SyncState.OK);
            statement.AddParameterWithInt((int)SyncState.Required);
            statement.AddParameterWithString(id);
            statement.ExecuteNonQuery();
            statement.Close();
        }

        public void DeleteRecord(string id, string table)
        {
            IDataStatement statement = CreateStatement(string.Format("delete from {0} where ID = ?", table));
            statement.AddParameterWithString(id);
            statement.ExecuteNonQuery();
            statement.Close();
        }

        public void DeleteRecord(int id, string table)
        {
            // The int is matched as text, so 7 finds ID '7'.
            DeleteRecord(id.ToString(), table);
        }

        public int ExecuteValue(string sql)
        {
            // ExecuteScalar gives null when no row comes back, and Convert.ToInt32 turns that into
            // 0.
            using (SqliteCommand command = new SqliteCommand(sql, _connection))
                return (Convert.ToInt32(command.ExecuteScalar()));
        }

        public string Clone(string value)
        {
            return (value == null ? null : string.Copy(value));
        }
    }
}
