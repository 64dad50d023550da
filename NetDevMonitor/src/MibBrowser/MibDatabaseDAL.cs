using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;

namespace NetDevMonitor.MibBrowser
{
    /// <summary>
    /// Reads the MIB database that the MIB compiler program writes (the same shared file).
    /// Every failure is logged and read as "not found".
    /// </summary>
    public static class MibDatabaseDAL
    {
        private const string DB_CONNECTION_FORMAT = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Database Password=<database-password>";

        private const string TREE_COLUMNS = "OID, Name, Description, MIB, TypeI, TypeS, Enum, Access, Units, [Primary]";

        public static string DatabasePath
        {
            get
            {
                string dbPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                dbPath = Path.Combine(dbPath, "ValteMex");
                return Path.Combine(dbPath, "ValteMexMIBs.mdb");
            }
        }

        /// <summary>
        /// The Tree row for this OID (a leading dot is ignored), the primary one when several match; null when none.
        /// </summary>
        public static OidValue Get(string oid)
        {
            oid = CleanOid(oid);
            if (oid == null)
            {
                return null;
            }
            OidValue found = null;
            foreach (KeyValuePair<OidValue, bool> row in ReadTree("SELECT " + TREE_COLUMNS + " FROM Tree WHERE OID = ?", oid))
            {
                if (found == null || row.Value)
                {
                    found = row.Key;
                }
                if (row.Value)
                {
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Label to value for one enumeration; empty when it has none.
        /// </summary>
        public static Dictionary<string, int> GetEnum(string enumName)
        {
            Dictionary<string, int> result = new Dictionary<string, int>();
            if (!string.IsNullOrEmpty(enumName))
            {
                Read("SELECT Enum, [Value] FROM Enums WHERE Name = ?", enumName,
                    reader => result[Convert.ToString(reader.GetValue(0))] = Convert.ToInt32(reader.GetValue(1)));
            }
            return result;
        }

        /// <summary>
        /// The nearest strict ancestor present in the database, or null.
        /// </summary>
        public static OidValue GetBestParent(string oid)
        {
            oid = CleanOid(oid);
            while (oid != null && oid.LastIndexOf('.') > 0)
            {
                oid = oid.Substring(0, oid.LastIndexOf('.'));
                OidValue val = Get(oid);
                if (val != null)
                {
                    return val;
                }
            }
            return null;
        }

        /// <summary>
        /// The rows directly below oid, in their index order.
        /// </summary>
        public static IEnumerable<OidValue> GetChildren(string oid)
        {
            List<OidValue> children = new List<OidValue>();
            oid = CleanOid(oid);
            if (oid != null)
            {
                foreach (KeyValuePair<OidValue, bool> row in ReadTree("SELECT " + TREE_COLUMNS + " FROM Tree WHERE ParentOID = ? ORDER BY [Index]", oid))
                {
                    children.Add(row.Key);
                }
            }
            return children;
        }

        private static string CleanOid(string oid)
        {
            if (oid == null)
            {
                return null;
            }
            oid = oid.Trim().TrimStart('.');
            if (oid.Length == 0 || oid.EndsWith(".") || oid.Contains(".."))
            {
                return null;
            }
            foreach (char c in oid)
            {
                if (c != '.' && (c < '0' || c > '9'))
                {
                    return null;
                }
            }
            return oid;
        }

        /// <summary>
        /// Rows of the query with one OID parameter, each paired with its Primary flag.
        /// </summary>
        private static List<KeyValuePair<OidValue, bool>> ReadTree(string sql, string oid)
        {
            List<KeyValuePair<OidValue, bool>> rows = new List<KeyValuePair<OidValue, bool>>();
            Read(sql, oid, reader =>
            {
                OidValue val = new OidValue();
                val.Oid = Text(reader, 0);
                val.Name = Text(reader, 1);
                val.Description = Text(reader, 2);
                val.Mib = Text(reader, 3);
                val.DataType = (MibDataType)Number(reader, 4);
                val.TypeString = Text(reader, 5);
                val.Enum = Text(reader, 6);
                val.Access = (MibAccess)Number(reader, 7);
                val.Units = Text(reader, 8);
                rows.Add(new KeyValuePair<OidValue, bool>(val, !reader.IsDBNull(9) && Convert.ToBoolean(reader.GetValue(9))));
            });
            return rows;
        }

        /// <summary>
        /// Runs the query with its one parameter and hands each row to readRow; a missing database reads no rows.
        /// </summary>
        private static void Read(string sql, string parameter, Action<OleDbDataReader> readRow)
        {
            if (!File.Exists(DatabasePath))
            {
                return;
            }
            try
            {
                using (OleDbConnection conn = new OleDbConnection(string.Format(DB_CONNECTION_FORMAT, DatabasePath)))
                {
                    conn.Open();
                    using (OleDbCommand cmd = new OleDbCommand(sql, conn))
                    {
                        cmd.Parameters.AddWithValue("@p", parameter);
                        using (OleDbDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                readRow(reader);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("MibDatabaseDAL: " + ex.Message);
            }
        }

        private static string Text(OleDbDataReader reader, int i)
        {
            return reader.IsDBNull(i) ? string.Empty : Convert.ToString(reader.GetValue(i));
        }

        private static int Number(OleDbDataReader reader, int i)
        {
            return reader.IsDBNull(i) ? 0 : Convert.ToInt32(reader.GetValue(i));
        }
    }
}
