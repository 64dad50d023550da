/*
 * Runs the MIB import path against the real MIB database file. StandardModulesFixture saves and
 * removes any existing database, compiles six standard modules in dependency order through
 * UserMibImport, records a result line for each, and restores the original file when the class is
 * done. UserMibImportTests share that one fixture, so every test sees the same six compiled
 * modules, and a failing import must leave them as they are, which RunModule checks by row count
 * and module count. Queries use a new OleDb connection each time. MibCompilerFormTests runs the
 * compiler window on its own STA thread and reads its result label and error list.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ValteMex.MibCompiler.Gui
{
    /// <summary>
    /// Starts from no MIB database, compiles the standard modules one after the other as a user
    /// would, and puts back whatever database was there before.
    /// </summary>
    public sealed class StandardModulesFixture : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file at once; Dispose deletes it whether or not a
        /// backup was copied into it.
        /// </summary>
        private readonly string _backup = Path.GetTempFileName();
        /// <summary>
        /// Field initializers run before the constructor body deletes the file, so this records
        /// whether a database existed, which Dispose uses to choose between restoring and deleting.
        /// </summary>
        private readonly bool _hadDatabase = File.Exists(MibDatabaseDAL.DatabasePath);

        public StandardModulesFixture()
        {
            if (_hadDatabase)
            {
                File.Copy(MibDatabaseDAL.DatabasePath, _backup, true);
                // Deleting the file means the first import starts with no database.
                File.Delete(MibDatabaseDAL.DatabasePath);
            }
            // IF-MIB takes snmpTraps from SNMPv2-MIB, so that module goes in first.
            foreach (string name in new[] { "SNMPv2-SMI", "SNMPv2-TC", "SNMPv2-CONF", "IANAifType-MIB", "SNMPv2-MIB", "IF-MIB" })
            {
                // A new UserMibImport for each module means Errors holds only that module's
                // messages.
                var import = new UserMibImport();
                bool added = import.Run(MibFile(name));
                // Each entry reads either "name: added" or the name followed by that module's
                // error messages joined with newlines.
                Results.Add(name + ": " + (added ? "added" : string.Join("\n", import.Errors.Select(e => e.Message))));
            }
        }

        /// <summary>
        /// The property initializer runs before the constructor body, so the list already exists
        /// when the loop above adds to it.
        /// </summary>
        public List<string> Results { get; } = new List<string>();

        public static string MibFile(string name)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test output folder to the first ancestor that has a tests/.mibs
            // folder; the module file itself is not checked for existence.
            while (!Directory.Exists(Path.Combine(dir.FullName, "tests", ".mibs")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "tests", ".mibs", name + ".mib");
        }

        public void Dispose()
        {
            if (_hadDatabase)
            {
                // Overwrites whatever the tests left with the saved copy; when there was no
                // earlier database, the compiled one is removed instead.
                File.Copy(_backup, MibDatabaseDAL.DatabasePath, true);
            }
            else
            {
                File.Delete(MibDatabaseDAL.DatabasePath);
            }
            File.Delete(_backup);
        }
    }

    public class UserMibImportTests : IClassFixture<StandardModulesFixture>
    {
        private readonly StandardModulesFixture _fixture;

        public UserMibImportTests(StandardModulesFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void StandardModulesAreAddedWithTheirObjectsEnumsAndSources()
        {
            Assert.Equal(new[]
            {
                "SNMPv2-SMI: added", "SNMPv2-TC: added", "SNMPv2-CONF: added", "IANAifType-MIB: added",
                "SNMPv2-MIB: added", "IF-MIB: added"
            }, _fixture.Results);
            // ifInOctets is column 10 under ifEntry; TypeI and TypeS pair a numeric type code with
            // a type name, and Enum is empty for a counter.
            Assert.Equal(new object[] { "IF-MIB", "ifInOctets", "1.3.6.1.2.1.2.2.1", 10L, 65L, "Counter32", "" },
                Row("SELECT MIB, Name, ParentOID, [Index], TypeI, TypeS, Enum FROM Tree WHERE OID = '1.3.6.1.2.1.2.2.1.10'"));
            Assert.Equal(new object[] { "ifTable", 48L, "SEQUENCE OF IfEntry" },
                Row("SELECT Name, TypeI, TypeS FROM Tree WHERE OID = '1.3.6.1.2.1.2.2'"));
            Assert.Equal(new object[] { "ifEntry", 48L, "IfEntry" },
                Row("SELECT Name, TypeI, TypeS FROM Tree WHERE OID = '1.3.6.1.2.1.2.2.1'"));
            // For an enumerated column, Enum holds the name under which its labels are stored in
            // the Enums table.
            Assert.Equal(new object[] { "ifAdminStatus", 2L, "ifAdminStatus" },
                Row("SELECT Name, TypeI, Enum FROM Tree WHERE OID = '1.3.6.1.2.1.2.2.1.7'"));
            // The labels come back sorted by value, which gives up=1 down=2 testing=3.
            Assert.Equal("up=1 down=2 testing=3", string.Join(" ",
                Rows("SELECT Enum, [Value] FROM Enums WHERE Name = 'ifAdminStatus' ORDER BY [Value]").Select(r => r[0] + "=" + r[1])));
            // The comparison is ordered: the stored module names must come back in exactly the
            // order the fixture compiled them.
            Assert.Equal(new[] { "SNMPv2-SMI", "SNMPv2-TC", "SNMPv2-CONF", "IANAifType-MIB", "SNMPv2-MIB", "IF-MIB" },
                MibSourceTextDAL.GetCompiledMibNames());
        }

        [Fact]
        public void ModuleAlreadyInTheDatabaseIsReportedAndNotAddedAgain()
        {
            var import = new UserMibImport();

            // The fixture already compiled IF-MIB, so a second import is refused with an error and
            // Run returns false.
            Assert.False(import.Run(StandardModulesFixture.MibFile("IF-MIB")));
            Assert.Contains(import.Errors, e => e.Message.Contains("already been compiled into the MIB database"));
            // This Single overload passes only if IF-MIB appears exactly once among the names.
            Assert.Single(MibSourceTextDAL.GetCompiledMibNames(), "IF-MIB");
        }

        [Fact]
        public void SyntaxErrorIsReportedAtItsLineAndNothingIsWritten()
        {
            // The brace after 4242 is never closed, so the parser fails at END on the fourth line
            // of the module text.
            string error = Assert.Single(RunModule(
                "BAD-MIB DEFINITIONS ::= BEGIN\n" +
                "IMPORTS mib-2 FROM SNMPv2-SMI;\n" +
                "badNode OBJECT IDENTIFIER ::= { mib-2 4242\n" +
                "END\n"));
            Assert.StartsWith("4: ", error);
        }

        /// <summary>
        /// In the first case the module named in IMPORTS is not in the database. In the second,
        /// SNMPv2-SMI does not supply fooRoot, so fooChild on the third line has no parent OID.
        /// </summary>
        [Theory]
        [InlineData("fooRoot FROM NO-SUCH-MIB", "2: \"fooRoot\" is imported from module \"NO-SUCH-MIB\", which is not in the MIB database")]
        [InlineData("fooRoot FROM SNMPv2-SMI", "3: The OID of \"fooChild\" cannot be resolved.")]
        public void ImportThatTheDatabaseCannotResolveIsReportedAndNothingIsWritten(string import, string message)
        {
            string error = Assert.Single(RunModule(
                "IMPORT-MIB DEFINITIONS ::= BEGIN\n" +
                "IMPORTS " + import + ";\n" +
                "fooChild OBJECT IDENTIFIER ::= { fooRoot 1 }\n" +
                "END\n"));
            Assert.StartsWith(message, error);
        }

        [Fact]
        public void CompilingAnEmptyDatabaseWithoutAUserMibFinishes()
        {
            // This test empties the shared database, so it copies the file first and puts it back
            // in finally, leaving the fixture's modules in place for the other tests.
            string backup = Path.GetTempFileName();
            File.Copy(MibDatabaseDAL.DatabasePath, backup, true);
            try
            {
                MibDatabaseDAL.ClearDatabase();
                var mgr = new MibCompilationManager();
                using (var finished = new ManualResetEvent(false))
                {
                    // The handler is subscribed before Start, so even a compile that ends at once
                    // is seen.
                    mgr.CompileFinished += (o, e) => finished.Set();
                    mgr.Start();
                    // Waits at most 30 seconds, so a compile that never raises CompileFinished
                    // fails the test instead of hanging the run.
                    Assert.True(finished.WaitOne(30000), "CompileFinished was not raised");
                }
            }
            finally
            {
                File.Copy(backup, MibDatabaseDAL.DatabasePath, true);
                File.Delete(backup);
            }
        }

        /// <summary>
        /// Runs a hand-written module that must fail, checks that the database is unchanged and
        /// returns the module's errors as "line: message".
        /// </summary>
        private static List<string> RunModule(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            // The Tree row count before and after must match, showing the failed import wrote
            // nothing.
            long before = (long)Row("SELECT COUNT(*) FROM Tree")[0];
            var import = new UserMibImport();
            try
            {
                Assert.False(import.Run(path));
                Assert.Equal(before, (long)Row("SELECT COUNT(*) FROM Tree")[0]);
                // Six is the fixture's module count; a failed module must not add its source text.
                Assert.Equal(6, MibSourceTextDAL.GetCompiledMibNames().Count);
                // Only errors whose Filename is the temp file are kept, and each error's token is
                // turned into a line number by GetPosition.
                return import.Errors.Where(e => e.Filename == path).Select(e =>
                {
                    int line, column;
                    UserMibImport.GetPosition(path, e.Token, out line, out column);
                    return line + ": " + e.Message;
                }).ToList();
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static object[] Row(string sql)
        {
            // Single fails the test unless the query returns exactly one row.
            return Rows(sql).Single();
        }

        private static List<object[]> Rows(string sql)
        {
            var rows = new List<object[]>();
            using (var conn = MibDatabaseDAL.OpenNewConnection())
            using (var cmd = new OleDbCommand(sql, conn))
            using (var rdr = cmd.ExecuteReader())
            {
                // GetValues fills the array in select-list order, so callers compare values by
                // column position.
                while (rdr.Read())
                {
                    var row = new object[rdr.FieldCount];
                    rdr.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }
    }

    public class MibCompilerFormTests
    {
        private static Control[] All(Control parent)
        {
            // Flattens the control tree recursively, each control followed by its descendants, so
            // nested labels, lists and buttons can all be searched.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();
        }

        [Fact]
        public void WindowListsTheErrorOfTheChosenFileAtItsLineAndColumn()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "BAD-MIB DEFINITIONS ::= BEGIN\nbadNode OBJECT IDENTIFIER ::= { iso 4242\nEND\n");
            string result = null;
            string[] row = null;
            // WinForms needs an STA thread with its own message loop; Application.Run blocks this
            // thread until the form closes.
            var ui = new Thread(() =>
            {
                var form = new MibCompilerForm();
                var watch = new System.Windows.Forms.Timer { Interval = 200 };
                watch.Tick += delegate
                {
                    // The timer polls every 200 ms for a label starting with Failed or Succeeded,
                    // which marks the end of the compile.
                    result = All(form).OfType<Label>().Select(l => l.Text).FirstOrDefault(t => t.StartsWith("Failed") || t.StartsWith("Succeeded"));
                    if (result != null)
                    {
                        watch.Stop();
                        // Reads only the first error row as text: file name, line, column, an
                        // empty fourth column, then the message.
                        row = All(form).OfType<ListView>().Single().Items.Cast<ListViewItem>().Take(1)
                            .SelectMany(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text)).ToArray();
                        form.Close();
                    }
                };
                // The path is filled in and Compile is clicked only once the form is shown, so its
                // controls exist and the click runs on the UI thread.
                form.Shown += delegate
                {
                    All(form).OfType<TextBox>().Single().Text = path;
                    All(form).OfType<Button>().Single(b => b.Text == "Compile").PerformClick();
                    watch.Start();
                };
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            try
            {
                // Join gives up after 60 seconds if the window never closes, so the test fails
                // instead of waiting forever.
                Assert.True(ui.Join(60000), "the window did not end");
                Assert.StartsWith("Failed", result);
                Assert.Equal(new[] { Path.GetFileName(path), "3", "1", "" }, row.Take(4));
                Assert.StartsWith("Identifier END", row[4]);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
