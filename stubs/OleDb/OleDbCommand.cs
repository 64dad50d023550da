// Stand-in for System.Data.OleDb.OleDbCommand over Mono.Data.Sqlite. As with OLE DB, parameters are
// bound by position: every @name or ? placeholder outside quotes and brackets is taken in order of
// appearance, and the i-th added parameter fills the i-th placeholder. The SQL is otherwise run as given.
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal sealed class OleDbCommand : IDisposable
    {
        private readonly OleDbParameterCollection _parameters = new OleDbParameterCollection();
        private readonly OleDbConnection _connection;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            _connection = connection;
        }

        public string CommandText { get; set; }

        public OleDbParameterCollection Parameters
        {
            get { return _parameters; }
        }

        public int ExecuteNonQuery()
        {
            using (var cmd = Prepare())
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar()
        {
            using (var cmd = Prepare())
            {
                return cmd.ExecuteScalar();
            }
        }

        public OleDbDataReader ExecuteReader()
        {
            var cmd = Prepare();
            return new OleDbDataReader(cmd, cmd.ExecuteReader());
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Builds the SQLite command: placeholders renamed @p0..@pN in order, values bound by position.
        /// </summary>
        private SqliteCommand Prepare()
        {
            var sql = new StringBuilder();
            int count = 0;
            string text = CommandText;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                char close = c == '\'' ? '\'' : c == '"' ? '"' : c == '[' ? ']' : '\0';
                if (close != '\0')
                {
                    int end = text.IndexOf(close, i + 1);
                    end = end < 0 ? text.Length - 1 : end;
                    sql.Append(text, i, end - i + 1);
                    i = end;
                }
                else if (c == '?' || (c == '@' && i + 1 < text.Length && (char.IsLetterOrDigit(text[i + 1]) || text[i + 1] == '_')))
                {
                    while (c == '@' && i + 1 < text.Length && (char.IsLetterOrDigit(text[i + 1]) || text[i + 1] == '_'))
                    {
                        i++;
                    }
                    sql.Append("@p").Append(count++);
                }
                else
                {
                    sql.Append(c);
                }
            }

            // Too few parameters, or a null Value below, throw InvalidOperationException with
            // Jet's wording, whereas the real OleDbCommand reports both as an OleDbException.
            if (_parameters.Count < count)
            {
                throw new InvalidOperationException("No value given for one or more required parameters.");
            }

            var cmd = new SqliteCommand(sql.ToString(), _connection.Sqlite);
            for (int i = 0; i < count; i++)
            {
                OleDbParameter p = _parameters[i];
                if (p.Value == null)
                {
                    cmd.Dispose();
                    throw new InvalidOperationException("Parameter " + p.ParameterName + " has no default value.");
                }
                cmd.Parameters.Add(new SqliteParameter("@p" + i, p.Value));
            }
            return cmd;
        }
    }
}
