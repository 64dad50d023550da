/*
 * Reads and writes the MIB database file through OleDb. Each public method gets its own connection
 * from OpenNewConnection, runs a parameterised command, and disposes both. OpenNewConnection first
 * copies a template database into place if the file is missing. OID nodes go into Tree and
 * enumeration members into Enums, and ClearDatabase also empties SourceFiles. Existence checks use
 * ExecuteScalar and treat both no row and a DBNull first column as absent.
 */
using System;
using System.IO;
using System.Data.OleDb;
using System.Collections.Generic;

namespace ValteMex.MibCompiler.Gui
{
    /// <summary>
    /// Utility functions for MIB database
    /// </summary>
    internal static class MibDatabaseDAL
    {
        #region Constants

        /// <summary>
        /// Format string for database connection string
        /// </summary>
        private const string DB_CONNECTION_FORMAT = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Database Password=<database-password>";

        #endregion

        #region Static_methods

        /// <summary>
        /// Machine-wide CommonApplicationData\ValteMex\ValteMexMIBs.mdb, unlike the per-user
        /// staging folder used by the compiler.
        /// </summary>
        public static string DatabasePath
        {
            get
            {
                string dbPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                dbPath = Path.Combine(dbPath, "ValteMex");
                dbPath = Path.Combine(dbPath, "ValteMexMIBs.mdb");
                return dbPath;
            }
        }

        /// <summary>
        /// Creates the database, if it doesn't already exist
        /// </summary>
        public static void EnsureDBExists()
        {
            // An existing file is never replaced, so stored rows survive restarts. Only a missing
            // file is recreated from the template.
            if (File.Exists(DatabasePath))
            {
                return;
            }

            // user's app data directory

            DirectoryInfo localAppData = Directory.CreateDirectory(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                );

            // These folders are made under per-user local app data, which is a different root from
            // the database folder.
            DirectoryInfo[] dirs = localAppData.GetDirectories("ValteMex");
            DirectoryInfo swDir;
            if (dirs == null || dirs.Length == 0)
            {
                swDir = localAppData.CreateSubdirectory("ValteMex");
            }
            else
            {
                swDir = dirs[0];
            }


            dirs = swDir.GetDirectories("MIBCompiler");
            DirectoryInfo compilerDir;
            if (dirs == null || dirs.Length == 0)
            {
                compilerDir = swDir.CreateSubdirectory("MIBCompiler");
            }
            else
            {
                compilerDir = dirs[0];
            }


            // CreateDirectory does nothing when the folder exists; it ensures the parent exists
            // before the template is written.
            Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
            File.WriteAllBytes(DatabasePath, Properties.Resources.MIBs_Template);
        }

        /// <summary>
        /// Deletes all rows from database
        /// </summary>
        public static void ClearDatabase()
        {
            // The three deletes share one connection and command, with only the text swapped
            // between them. They run in sequence without a transaction, so a failure partway
            // leaves the earlier tables already emptied.
            using (var conn = OpenNewConnection())
            using (var cmd = new OleDbCommand("DELETE FROM Tree", conn))
            {
                cmd.ExecuteNonQuery();

                cmd.CommandText = "DELETE FROM Enums";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "DELETE FROM SourceFiles";
                cmd.ExecuteNonQuery();
            }
        }

        public static void InsertOid(string mib, string name, string oid, BaseTypeEnum baseType, string typeString,
            string description, MibAccess access, MibStatus status, string enumName, string units)
        {
            const string insertNodeCmd =
            @"
INSERT INTO Tree (MIB, Name, [Primary], ParentOID, [Index], OID, TypeI, TypeS, Description, Access, 
    Status, Enum, Parse, Units, IndexBy, Calculation)
VALUES (@mib, @name, TRUE, @parentoid, @index, @oid, @typei, @types, @desc, @access,
    @status, @enum, '', @units, NULL, NULL)
";

            using (var conn = OpenNewConnection())
            using (var cmd = new OleDbCommand(insertNodeCmd, conn))
            {
                // OleDb binds parameters by position, so these calls must stay in the same order
                // as the placeholders in VALUES.
                cmd.Parameters.AddWithValue("@mib", mib);
                cmd.Parameters.AddWithValue("@name", name);
                cmd.Parameters.AddWithValue("@parentoid", oid.Contains(".") ? oid.Substring(0, oid.LastIndexOf('.')) : string.Empty);
                // int.Parse throws when the last arc is empty, is not numeric or exceeds int
                // range, and the row is then not inserted.
                cmd.Parameters.AddWithValue("@index", int.Parse(oid.Contains(".") ? oid.Substring(oid.LastIndexOf('.') + 1) : oid));
                cmd.Parameters.AddWithValue("@oid", oid);
                cmd.Parameters.AddWithValue("@typei", (int)baseType);
                cmd.Parameters.AddWithValue("@types", typeString);
                cmd.Parameters.AddWithValue("@desc", description);
                cmd.Parameters.AddWithValue("@access", (int)access);
                cmd.Parameters.AddWithValue("@status", (int)status);
                cmd.Parameters.AddWithValue("@enum", enumName);
                cmd.Parameters.AddWithValue("@units", units);

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// SELECT * makes ExecuteScalar return the first column of the first matching row.
        /// </summary>
        public static bool EnumExists(string enumName)
        {
            const string getEnum =
                @"
SELECT * FROM Enums WHERE Name = @name
";
            using (var conn = OpenNewConnection())
            using (var cmd = new OleDbCommand(getEnum, conn))
            {
                cmd.Parameters.AddWithValue("@name", enumName);
                var scalar = cmd.ExecuteScalar();
                return scalar != null && (DBNull.Value != scalar);
            }
        }

        /// <summary>
        /// Inserts one Enums row per dictionary entry, all sharing the same Name. An empty
        /// dictionary inserts nothing.
        /// </summary>
        public static void WriteEnum(string mib, string name, Dictionary<string, int> names)
        {
            const string insertEnum =
            @"
INSERT INTO Enums (Name, [Value], Enum)
VALUES (@name, @value, @enum)
";

            using (var conn = OpenNewConnection())
            using (var cmd = new OleDbCommand(insertEnum, conn))
            {
                cmd.Parameters.AddWithValue("@name", name);

                // The value and enum parameters are created once and refilled on each pass. They
                // are added after @name to match the positional order of the VALUES list.
                var valueParam = cmd.Parameters.Add("@value", OleDbType.Integer);
                var enumParam = cmd.Parameters.Add("@enum", OleDbType.VarChar);

                foreach (var kv in names)
                {
                    valueParam.Value = kv.Value;
                    enumParam.Value = kv.Key;
                    cmd.ExecuteNonQuery();
                }

            }
        }

        public static bool OidExists(string oid)
        {
            const string getNode =
            @"SELECT OID FROM Tree WHERE (OID = @oid)";

            using (var conn = OpenNewConnection())
            using (var cmd = new OleDbCommand(getNode, conn))
            {
                cmd.Parameters.AddWithValue("@oid", oid);

                object scalar = cmd.ExecuteScalar();
                return scalar != null && (DBNull.Value != scalar);
            }
        }

        /// <summary>
        /// Returns the first Tree name not yet used in this MIB: the plain name, then name-1,
        /// name-2 and so on. For example, if ifEntry and ifEntry-1 exist, ifEntry-2 is returned.
        /// </summary>
        public static string GetAlias(string mib, string name)
        {
            using (var conn = OpenNewConnection())
            using (var cmd = new OleDbCommand("SELECT * FROM Tree WHERE (MIB LIKE @mib) AND ([Name] LIKE @name)", conn))
            {
                cmd.Parameters.AddWithValue("@mib", mib);
                cmd.Parameters.Add("@name", OleDbType.VarChar);

                int count = 0;
                // The first pass uses no suffix; later passes use the count of names already found
                // taken, and the loop ends only when a free name is found.
                for (string alias = String.Empty; ; alias = "-" + count)
                {
                    cmd.Parameters["@name"].Value = name + alias;
                    var scalar = cmd.ExecuteScalar();
                    if (scalar == null || (DBNull.Value == scalar))
                    {
                        return name + alias;
                    }
                    count++;
                }
            }
        }

        /// <summary>
        /// Writes the same rows as WriteEnum. The order of assignments inside the loop does not
        /// matter, but the order of Add calls does.
        /// </summary>
        public static void InsertEnum(string enumName, Dictionary<string, int> enumVals)
        {
            using (var conn = OpenNewConnection())
            using (var cmd = new OleDbCommand("INSERT INTO Enums (Name, [Value], Enum) VALUES (@name, @value, @enum)", conn))
            {
                cmd.Parameters.AddWithValue("@name", enumName);
                var valueParam = cmd.Parameters.Add("@value", OleDbType.Integer);
                var nameParam = cmd.Parameters.Add("@enum", OleDbType.VarChar);
                foreach (var kv in enumVals)
                {
                    nameParam.Value = kv.Key;
                    valueParam.Value = kv.Value;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Opens a new connection to the MIB database
        /// </summary>
        /// <returns>Open OleDbConnection instance</returns>
        public static OleDbConnection OpenNewConnection()
        {
            // Runs on every call, so a deleted database file is recreated from the template before
            // the next command. The caller owns the returned open connection and must dispose it.
            EnsureDBExists();
            var conn = new OleDbConnection(ConnectionString);
            conn.Open();
            return conn;
        }

        #endregion

        #region Private_methods

        /// <summary>
        /// Rebuilt on each read from the current DatabasePath.
        /// </summary>
        private static string ConnectionString
        {
            get
            {
                return string.Format(
                    DB_CONNECTION_FORMAT, DatabasePath);
            }
        }

        #endregion
    }
}
