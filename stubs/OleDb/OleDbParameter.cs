// Stand-in for System.Data.OleDb parameters (see OleDbCommand.cs): a name and a value. The name is only
// used in messages; binding is by position, and the type given to Add is not needed. A null Value is
// refused at execution, DBNull.Value stores NULL.
using System.Collections.Generic;

namespace System.Data.OleDb
{
    internal enum OleDbType
    {
        Integer = 3,
        VarChar = 200
    }

    internal sealed class OleDbParameter
    {
        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; private set; }

        public object Value { get; set; }
    }

    internal sealed class OleDbParameterCollection
    {
        private readonly List<OleDbParameter> _items = new List<OleDbParameter>();

        public int Count
        {
            get { return _items.Count; }
        }

        public OleDbParameter this[int index]
        {
            get { return _items[index]; }
        }

        public OleDbParameter this[string name]
        {
            get { return _items.Find(p => p.ParameterName == name); }
        }

        public OleDbParameter AddWithValue(string name, object value)
        {
            var p = new OleDbParameter(name, value);
            _items.Add(p);
            return p;
        }

        public OleDbParameter Add(string name, OleDbType type)
        {
            return AddWithValue(name, null);
        }
    }
}
