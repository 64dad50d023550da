using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Data.OleDb;
using ICSharpCode.SharpZipLib.Zip;

namespace ValteMex.MibCompiler.Gui
{
    /// <summary>
    /// Service layer to simplify access to source files table
    /// </summary>
    public static class MibSourceTextDAL
    {
        /// <summary>
        /// Gets a list of mib names corresponding to all rows in the source files table
        /// ordered by their insert order.
        /// </summary>
        /// <returns>List of mib names</returns>
        public static List<string> GetCompiledMibNames()
        {
            // Each call opens and disposes its own connection. Names come back in Id order, and an
            // empty table gives an empty list.
            using (var conn = MibDatabaseDAL.OpenNewConnection())
            {
                using (var cmd = new OleDbCommand("SELECT MibName FROM SourceFiles ORDER BY Id", conn))
                using (OleDbDataReader rdr = cmd.ExecuteReader())
                {
                    List<string> mibNames = new List<string>();

                    while (rdr.Read())
                    {
                        mibNames.Add(rdr.GetString(0));
                    }

                    return mibNames;
                }
            }
        }

        /// <summary>
        /// Unpacks and decompresses the source text for the given mib name and
        /// writes it to a file at the give path
        /// </summary>
        /// <param name="mibName">Name of module to find</param>
        /// <param name="targetFilename">
        /// Path to file that will contain extracted mib source</param>
        public static void UnpackMibText(string mibName, string targetFilename)
        {
            using (var conn = MibDatabaseDAL.OpenNewConnection())
            using (var cmd = new OleDbCommand("SELECT ZippedText FROM SourceFiles WHERE MibName = @MibName", conn))
            {
                // OleDb binds parameters by position and ignores their names, so parameters must
                // be added in the order their placeholders appear in the SQL.
                cmd.Parameters.AddWithValue("@MibName", mibName);
                using (var rdr = cmd.ExecuteReader())
                {
                    // With no matching row nothing is written, and any file already at the target
                    // path is left as it was.
                    if (!rdr.Read())
                    {
                        return;
                    }
                    // database code can only be retrieved as sequential binary stream, therefore the
                    // following stream processing is implemented

                    WriteZippedBytesToFile(mibName, rdr, targetFilename);
                }
            }
        }

        /// <summary>
        /// Writes the contents of the mib source text to the source files table.
        /// </summary>
        /// <param name="mibName">Name of compiled module</param>
        /// <param name="sourceFilename">Path to mib source text file</param>
        public static void WriteMibSourceTextToDb(string mibName, string sourceFilename)
        {
            using (var conn = MibDatabaseDAL.OpenNewConnection())
            using (var cmd = new OleDbCommand(
                "INSERT INTO SourceFiles (MibName, ZippedText) VALUES(@MibName,@ZippedText)", conn))
            {
                cmd.Parameters.AddWithValue("@MibName", mibName);
                string zipFilename = Path.GetTempFileName();
                try
                {
                    // The archive holds a single entry named after the module. The reader extracts
                    // only the first entry it finds.
                    ZipEntry singleEntry = new ZipEntry(mibName + ".mib");
                    using (ZipOutputStream zout = new ZipOutputStream(File.OpenWrite(zipFilename)))
                    {
                        zout.PutNextEntry(singleEntry);
                        var bytes = File.ReadAllBytes(sourceFilename);
                        zout.Write(bytes, 0, bytes.Length);
                        zout.Finish();
                    }
                    // The temp file is read only after the using block above has finished the
                    // archive, so the bytes form a complete zip.
                    cmd.Parameters.AddWithValue("@ZippedText", File.ReadAllBytes(zipFilename));
                }
                finally
                {
                    // The temp file is removed even if zipping fails. Its bytes are already held
                    // by the parameter when the insert runs below.
                    if (File.Exists(zipFilename))
                    {
                        File.Delete(zipFilename);
                    }
                }
                cmd.ExecuteNonQuery();
            }
        }

        #region Private methods

        /// <summary>
        /// Call this from a reader that has executed a query on the ZippedText field only.
        /// </summary>
        /// <param name="mibName">
        /// Name of mib module.  Only used for constructing file path and extension.
        /// Does not actually query database for the zip data.
        /// </param>
        /// <param name="rdr">
        /// Data reader with executed query on the ZippedText field</param>
        /// <param name="filename"></param>
        private static void WriteZippedBytesToFile(
            string mibName, IDataReader rdr, string filename)
        {
            // The blob is copied to a temp file first because the reader hands the column out only
            // in chunks, and ZipFile opens the archive from a file path.
            const int bufferSize = 4096;
            byte[] buffer = new byte[bufferSize];
            string zipFilename = Path.GetTempFileName();
            try
            {
                // Path.GetTempFileName has already created the file, so FileMode.Truncate succeeds
                // and the file starts empty.
                using (
                    FileStream fs = new FileStream(zipFilename, FileMode.Truncate)
                    )
                {
                    int startIndex = 0;
                    long num = long.MaxValue;
                    while (num > 0)
                    {
                        // GetBytes returns 0 once the offset passes the end of the blob, which
                        // ends the loop. For example, a 10000-byte blob is read as 4096, 4096,
                        // 1808, then 0.
                        num = rdr.GetBytes(0, startIndex, buffer, 0, buffer.Length);
                        fs.Write(buffer, 0, (int)num);
                        startIndex += (int)num;
                    }
                }

                using (ZipFile z = new ZipFile(zipFilename))
                {
                    foreach (ZipEntry ze in z)
                    {
                        using (Stream s = z.GetInputStream(ze))
                        using (FileStream fs = File.Open(filename, FileMode.Create))
                        {
                            int bytesRead = Int32.MaxValue;
                            while (bytesRead > 0)
                            {
                                bytesRead = s.Read(buffer, 0, buffer.Length);
                                fs.Write(buffer, 0, bytesRead);
                            }
                        }
                        // Only the first entry is extracted, because WriteMibSourceTextToDb stores
                        // exactly one.
                        break;
                    }
                }
            }
            finally
            {
                if (File.Exists(zipFilename))
                {
                    File.Delete(zipFilename);
                }
            }
        }

        #endregion
    }
}
