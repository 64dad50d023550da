// Stand-in for System.Data.OleDb.OleDbDataReader: hands every read to the Mono.Data.Sqlite reader
// (see OleDbCommand.cs) and disposes its command with it. SQLite integers are Int64; GetInt32 and
// GetInt16 convert them as Jet's Long/Integer columns would be read.
using System.Collections;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqliteCommand _cmd;
        private readonly SqliteDataReader _r;

        internal OleDbDataReader(SqliteCommand cmd, SqliteDataReader reader)
        {
            _cmd = cmd;
            _r = reader;
        }

        public override int Depth { get { return _r.Depth; } }
        public override int FieldCount { get { return _r.FieldCount; } }
        public override bool HasRows { get { return _r.HasRows; } }
        public override bool IsClosed { get { return _r.IsClosed; } }
        public override int RecordsAffected { get { return _r.RecordsAffected; } }
        public override object this[int ordinal] { get { return _r[ordinal]; } }
        public override object this[string name] { get { return _r[name]; } }

        public override bool Read() { return _r.Read(); }
        public override bool NextResult() { return _r.NextResult(); }
        /// <summary>
        /// Converts whatever is stored, such as SQLite's integer 0 or 1, whereas the real
        /// OleDbDataReader casts and throws InvalidCastException when the column is not Boolean.
        /// </summary>
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(_r.GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return _r.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return _r.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return _r.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return _r.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return _r.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return _r.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return _r.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return _r.GetDouble(ordinal); }
        public override Type GetFieldType(int ordinal) { return _r.GetFieldType(ordinal); }
        public override float GetFloat(int ordinal) { return _r.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return _r.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(_r.GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(_r.GetValue(ordinal)); }
        /// <summary>
        /// Also converts, so any numeric value or numeric string is accepted, whereas the real
        /// reader throws InvalidCastException unless the column is Int64.
        /// </summary>
        public override long GetInt64(int ordinal) { return Convert.ToInt64(_r.GetValue(ordinal)); }
        public override string GetName(int ordinal) { return _r.GetName(ordinal); }
        public override int GetOrdinal(string name) { return _r.GetOrdinal(name); }
        public override string GetString(int ordinal) { return _r.GetString(ordinal); }
        public override object GetValue(int ordinal) { return _r.GetValue(ordinal); }
        public override int GetValues(object[] values) { return _r.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return _r.IsDBNull(ordinal); }
        public override IEnumerator GetEnumerator() { return _r.GetEnumerator(); }

        public override void Close()
        {
            _r.Close();
            _cmd.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
    }
}
