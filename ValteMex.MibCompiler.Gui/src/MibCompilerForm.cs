/*
 * A window that compiles one chosen MIB file through UserMibImport on a thread-pool thread. Errors
 * and the final result are passed back to the window's thread with BeginInvoke. The error list is
 * filled one item per error, and the module list is reread from the MIB source table after every
 * compile and after clearing. SetBusy keeps Compile, Browse and Clear disabled while a compile
 * runs, so only one runs at a time.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace ValteMex.MibCompiler.Gui
{
    /// <summary>
    /// Lets the user pick a MIB file, compiles it against the modules in the MIB database, lists
    /// every error and, when it compiles cleanly, adds it to the database.
    /// </summary>
    internal sealed class MibCompilerForm : Form
    {
        private readonly TextBox _fileBox = new TextBox { Dock = DockStyle.Fill };
        private readonly Button _browseButton = new Button { Text = "Browse...", AutoSize = true };
        private readonly Button _compileButton = new Button { Text = "Compile", AutoSize = true };
        private readonly Button _clearButton = new Button { Text = "Clear database...", AutoSize = true };
        /// <summary>
        /// Columns are file, line, column, module and message; tooltips show messages that are too
        /// long for the column.
        /// </summary>
        private readonly ListView _errorList = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, ShowItemToolTips = true };
        private readonly ListBox _moduleList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly PictureBox _resultPicture = new PictureBox { Size = new Size(16, 16) };
        private readonly Label _resultLabel = new Label { AutoSize = true };
        /// <summary>
        /// Hidden until SetBusy(true) shows it for the length of a compile.
        /// </summary>
        private readonly ProgressBar _progress = new ProgressBar { Style = ProgressBarStyle.Marquee, Visible = false, Width = 120 };

        public MibCompilerForm()
        {
            Text = "MIB Compiler";
            Icon = Properties.Resources.MIBCompiler;
            ClientSize = new Size(1100, 460);

            var images = new ImageList();
            // The keys "ok" and "failed" are the image keys that AddError and ShowResult give
            // their list items.
            images.Images.Add("ok", Properties.Resources.ok_16x16);
            images.Images.Add("failed", Properties.Resources.failed_16x16);
            _errorList.SmallImageList = images;
            _errorList.Columns.Add("File", 110);
            _errorList.Columns.Add("Line", 45);
            _errorList.Columns.Add("Col", 40);
            _errorList.Columns.Add("Module", 110);
            _errorList.Columns.Add("Message", 590);

            var fileRow = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 4 };
            fileRow.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            fileRow.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            fileRow.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            fileRow.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            fileRow.Controls.Add(new Label { Text = "MIB file:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            fileRow.Controls.Add(_fileBox, 1, 0);
            fileRow.Controls.Add(_browseButton, 2, 0);
            fileRow.Controls.Add(_compileButton, 3, 0);

            var modules = new GroupBox { Text = "Modules in the MIB database", Dock = DockStyle.Right, Width = 200 };
            modules.Controls.Add(_moduleList);

            var status = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            status.Controls.AddRange(new Control[] { _resultPicture, _resultLabel, _progress, _clearButton });

            // _errorList is added first so that its Fill docking gets whatever space the top,
            // right and bottom panels added after it leave.
            Controls.Add(_errorList);
            Controls.Add(modules);
            Controls.Add(status);
            Controls.Add(fileRow);

            _browseButton.Click += (s, e) => Browse();
            _compileButton.Click += (s, e) => Compile();
            _clearButton.Click += (s, e) => ClearDatabase();
            // The module list is filled on Load, when the window exists, rather than in the
            // constructor.
            Load += (s, e) => ShowModules();
        }

        private void Browse()
        {
            using (var dlg = new OpenFileDialog { Filter = "MIB files (*.mib;*.my;*.txt)|*.mib;*.my;*.txt|All files (*.*)|*.*" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    _fileBox.Text = dlg.FileName;
                }
            }
        }

        private void Compile()
        {
            string path = _fileBox.Text.Trim();
            // File.Exists is also false for an empty box, so an empty path gets the same warning.
            if (!File.Exists(path))
            {
                MessageBox.Show(this, "Choose an existing MIB file.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _errorList.Items.Clear();
            // Disables the buttons before work starts, so no second compile or database clear can
            // start on top of this one.
            SetBusy(true);
            _resultPicture.Image = null;
            _resultLabel.Text = "Compiling...";

            // A new importer for each compile, so errors and ModuleName from an earlier run never
            // show here.
            var import = new UserMibImport();
            // Errors arrive on thread-pool threads and are handed to the window's thread.
            import.CompileError += (s, e) => BeginInvoke((Action)(() => AddError(e)));
            // Run waits until the compilation finishes, so it runs off the window's thread to keep
            // the window responsive.
            ThreadPool.QueueUserWorkItem(x =>
            {
                string failure = null;
                bool added;
                try
                {
                    added = import.Run(path);
                }
                catch (Exception ex)
                {
                    added = false;
                    failure = ex.Message;
                }
                // Posted after any errors this thread posted earlier, so those rows are added
                // before the result is shown.
                BeginInvoke((Action)(() => ShowResult(import, added, failure)));
            });
        }

        private void AddError(CompilerErrorArgs e)
        {
            int line, column;
            // Rereads the file for each error; a missing token or file leaves line and column at
            // 0, and these are shown as empty cells.
            UserMibImport.GetPosition(e.Filename, e.Token, out line, out column);
            var item = new ListViewItem(Path.GetFileName(e.Filename ?? string.Empty), "failed");
            item.SubItems.Add(line > 0 ? line.ToString() : string.Empty);
            item.SubItems.Add(column > 0 ? column.ToString() : string.Empty);
            item.SubItems.Add(e.Module ?? string.Empty);
            item.SubItems.Add(e.Message);
            _errorList.Items.Add(item);
        }

        private void ShowResult(UserMibImport import, bool added, string failure)
        {
            SetBusy(false);
            _resultPicture.Image = added ? Properties.Resources.ok_16x16 : Properties.Resources.failed_16x16;
            if (added)
            {
                _resultLabel.Text = "Succeeded: " + import.ModuleName + " was added to the MIB database.";
                // The success row uses the "ok" image and leaves the line and column cells empty.
                _errorList.Items.Add(new ListViewItem(new[] { Path.GetFileName(_fileBox.Text), "", "", import.ModuleName, "Compiled and added." }, "ok"));
            }
            else
            {
                // An exception message wins; otherwise the module name is used. For example, with
                // no exception and no module name the text is "Failed: the module was not added to
                // the MIB database."
                _resultLabel.Text = "Failed: " + (failure ?? (import.ModuleName ?? "the module") + " was not added to the MIB database.");
            }
            // The list is refreshed whether or not the module was added.
            ShowModules();
        }

        private void ClearDatabase()
        {
            if (MessageBox.Show(this, "Remove every module from the MIB database?", Text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // Runs only after Yes; the error rows and status of the previous compile are cleared
            // with it.
            MibDatabaseDAL.ClearDatabase();
            _errorList.Items.Clear();
            _resultPicture.Image = null;
            _resultLabel.Text = "The MIB database is empty.";
            ShowModules();
        }

        private void ShowModules()
        {
            _moduleList.Items.Clear();
            foreach (string name in MibSourceTextDAL.GetCompiledMibNames())
            {
                _moduleList.Items.Add(name);
            }
        }

        private void SetBusy(bool busy)
        {
            _progress.Visible = busy;
            // Clear is disabled as well, so the database cannot be emptied while a compile is
            // writing to it.
            _compileButton.Enabled = _browseButton.Enabled = _clearButton.Enabled = !busy;
        }
    }
}
