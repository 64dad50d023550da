/*
 * Compiles a set of MIB modules on the thread pool. Start empties the per-user staging folder of
 * .mib files and queues AsyncCompileAll. AsyncCompileAll unpacks every module stored in the
 * database into that folder, records each path, then queues a parse per module and, when the parse
 * succeeds, a validation. An optional file given to SetUserMib goes through the same two steps but
 * is kept in separate fields. A shared counter of unfinished modules drops once per module on
 * whichever path ends its work, and when it reaches zero a name clash with a stored module is
 * reported and CompileFinished fires.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;

namespace ValteMex.MibCompiler.Gui
{
    /// <summary>
    /// Manages tasks involving the compilation of a bunch of MIB files.
    /// Compilation and validation are done by a thread pool.
    /// </summary>
    internal sealed class MibCompilationManager
    {
        #region Member data

        // these dictionaries are populated by the asynchronous compilation methods and 
        // accessed by the traversal methods.  Therefore, each of them must have a mutex preventing 
        // access while a compilation is in process.

        // dictionaries of compiled modules
        private Dictionary<string, ModuleNode> _parseTrees;
        /// <summary>
        /// Holds an entry only for modules whose validation threw nothing and reported no undefined
        /// object or type.
        /// </summary>
        private Dictionary<string, MibValidator> _validators;

        // dictionary of filepaths for each module
        private Dictionary<string, string> _filePaths;

        /// <summary>
        /// Module names read from the SourceFiles table, in stored order. ModuleNames hands out
        /// copies of this list.
        /// </summary>
        private List<string> _mibNames;

        // external mib (one set by user) that needs to be compiled and included as often as 
        // not it will be a private MIB included in a device package
        private string _externalFilePath;
        /// <summary>
        /// Taken from the parsed module, so it stays null until the user file parses successfully.
        /// </summary>
        private string _externalMibName;
        private ModuleNode _externalMibParseTree;
        private MibValidator _externalValidator;

        /// <summary>
        /// Set once before any work is queued, then lowered only through Interlocked in
        /// DecrementOutstanding.
        /// </summary>
        private int _outstandingCompiles;

        #endregion

        #region Invariant members

        /// <summary>
        /// Per-user LocalApplicationData\ValteMex\MIBCompiler\SourceFiles folder that stored
        /// sources are unpacked into. The path is rebuilt on every read.
        /// </summary>
        public static string MibStagingFolder
        {
            get
            {
                string mibPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                mibPath = Path.Combine(mibPath, "ValteMex");
                mibPath = Path.Combine(mibPath, "MIBCompiler");
                mibPath = Path.Combine(mibPath, "SourceFiles");
                return mibPath;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Each event starts with an empty delegate, so it can be raised without a null check. All
        /// three are raised from thread-pool threads, not from the thread that called Start.
        /// </summary>
        public event EventHandler CompileFinished = delegate { };
        public event EventHandler<ProgressEventArgs> Progress = delegate { };
        public event EventHandler<CompilerErrorArgs> CompileError = delegate { };

        #endregion

        #region Properties

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets the MIB module names found in the database
        /// </summary>
        public IEnumerable<string> ModuleNames
        {
            get
            {
                lock (_mibNames)
                {
                    // Returns an array copy, so callers can enumerate it while ExtractCompiledMibs
                    // appends on a pool thread.
                    return _mibNames != null ? _mibNames.ToArray() : new string[0];
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a manager instance
        /// </summary>
        public MibCompilationManager()
        {
            _parseTrees = new Dictionary<string, ModuleNode>();
            _validators = new Dictionary<string, MibValidator>();
            _filePaths = new Dictionary<string, string>();
            _mibNames = new List<string>();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Read by AsyncCompileAll when it sets the counter and queues work, so a path set after
        /// that point is not compiled in that run. Null means there is no user module.
        /// </summary>
        public void SetUserMib(string filePath)
        {
            _externalFilePath = filePath;
        }

        public string UserMibName { get { return _externalMibName; } }
        public string UserMibFilePath { get { return _externalFilePath; } }
        public ModuleNode UserMibParseTree { get { return _externalMibParseTree; } }
        public MibValidator UserMibValidator { get { return _externalValidator; } }

        /// <summary>
        /// Returns as soon as the work is queued. Completion is signalled only through
        /// CompileFinished, and failures only through CompileError.
        /// </summary>
        public void Start()
        {
            EnsureMibStagingFolder();
            DirectoryInfo stagingDir = new DirectoryInfo(MibStagingFolder);
            // Only *.mib files are removed, so sources from an earlier run cannot linger beside
            // freshly extracted ones.
            foreach (var fi in stagingDir.GetFiles("*.mib"))
            {
                fi.Delete();
            }

            lock (_filePaths)
            {
                ThreadPool.QueueUserWorkItem(x => AsyncCompileAll());
            }
        }

        /// <summary>
        /// Blocking method to get a module parse tree.  Does not parse on demand; all
        /// modules must first be compiled.
        /// </summary>
        /// <param name="moduleName">Module name to find the parse tree for</param>
        /// <returns>Module parse tree or null if not found</returns>
        public ModuleNode GetParseTree(string moduleName)
        {
            lock(_parseTrees)
            {
                ModuleNode node;
                // Null is returned while a module is still compiling or when its parse failed.
                if (_parseTrees.TryGetValue(moduleName, out node))
                {
                    return node;
                }
            }

            // Checked after the stored modules, so a stored module with the same name as the user
            // module wins the lookup.
            if (string.Equals(moduleName, UserMibName))
            {
                return UserMibParseTree;
            }
            return null;
        }

        /// <summary>
        /// Same lookup order as GetParseTree. Null means validation is still running, failed, or
        /// found undefined symbols.
        /// </summary>
        public MibValidator GetValidator(string moduleName)
        {
            lock(_validators)
            {
                MibValidator val;
                if (_validators.TryGetValue(moduleName, out val))
                {
                    return val;
                }
            }

            if (string.Equals(moduleName, UserMibName))
            {
                return UserMibValidator;
            }
            return null;
        }

        /// <summary>
        /// Get mib source file path for a given mib name
        /// </summary>
        /// <param name="moduleName">Mib name to find mib path for</param>
        /// <returns>
        /// Path to mib source file for given module or if module name corresponds
        /// to user compiled mib, the path to that instead.
        /// </returns>
        public string GetFilePath(string moduleName)
        {
            lock(_filePaths)
            {
                string path;
                if (_filePaths.TryGetValue(moduleName, out path))
                {
                    return path;
                }
            }

            if (string.Equals(moduleName, UserMibName))
            {
                return UserMibFilePath;
            }
            return null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs on a pool thread. The database is read and every file is extracted before any
        /// module is queued, so the counter is known before any work can decrement it.
        /// </summary>
        private void AsyncCompileAll()
        {
            // start with mibs already compiled and inserted into the database
            ExtractCompiledMibs();

            // set outstanding compiles
            if (_externalFilePath != null)
            {
                // One extra slot covers the user file. For example, 12 stored modules plus a user
                // file give 13.
                _outstandingCompiles = _filePaths.Count + 1;
            }
            else
            {
                _outstandingCompiles = _filePaths.Count;
            }
            if (_outstandingCompiles == 0)
            {
                // Nothing is queued, so no item would ever take the count to zero.
                CompileFinished(this, EventArgs.Empty);
                return;
            }

            // asynchronously compile all mibs
            List<string> moduleNames;
            lock (_filePaths)
            {
                // The keys are copied so the loop does not enumerate the dictionary while other
                // threads take its lock.
                moduleNames = new List<string>(_filePaths.Keys);
            }
            foreach (string modName in moduleNames)
            {
                // parameter to thread pool thread
                string fpath;
                // The path is read into a local declared inside the loop, so each queued delegate
                // captures its own path and module name.
                lock (_filePaths)
                {
                    fpath = _filePaths[modName];
                }
                ThreadPool.QueueUserWorkItem(delegate
                                                 {
                                                     // DoCompilation has already raised CompileError on
                                                     // failure. The module then counts as finished, with
                                                     // no parse tree and no validator.
                                                     ModuleNode parsetree = DoCompilation(fpath);
                                                     if (parsetree == null)
                                                     {
                                                         DecrementOutstanding();
                                                         return;
                                                     }

                                                     // The tree is stored before validation is queued, so
                                                     // GetParseTree can return it while GetValidator
                                                     // still returns null.
                                                     lock (_parseTrees)
                                                     {
                                                         _parseTrees[modName] = parsetree;
                                                     }

                                                     // continue validation on the compiled module
                                                     ThreadPool.QueueUserWorkItem(delegate
                                                                                      {
                                                                                          MibValidator validator =
                                                                                              DoValidation(
                                                                                                  parsetree, fpath);
                                                                                          if (validator != null)
                                                                                          {
                                                                                              lock (_validators)
                                                                                                  _validators[
                                                                                                      modName] =
                                                                                                      validator;
                                                                                          }
                                                                                          // The counter drops only after the validator is
                                                                                          // stored, so handlers of CompileFinished see
                                                                                          // complete dictionaries.
                                                                                          DecrementOutstanding();
                                                                                      });
                                                 }
                    );
            }

            // asynchronously compile user mib, if necessary
            if(_externalFilePath == null)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(delegate
                                             {
                                                 // The user module lives in dedicated fields, never
                                                 // in the dictionaries, so the lookup methods reach
                                                 // it only through the name fallback.
                                                 _externalMibParseTree = DoCompilation(
                                                     _externalFilePath);
                                                 if (_externalMibParseTree == null)
                                                 {
                                                     DecrementOutstanding();
                                                     return;
                                                 }
                                                 _externalMibName = _externalMibParseTree.ModuleName.String;

                                                 ThreadPool.QueueUserWorkItem(delegate
                                                                                  {
                                                                                      _externalValidator =
                                                                                          DoValidation(
                                                                                              _externalMibParseTree,
                                                                                              _externalFilePath);
                                                                                      DecrementOutstanding();
                                                                                  });
                                             });
        }


        /// <summary>
        /// Each UnpackMibText call opens its own connection. A module's path is recorded whether or
        /// not a source row was found for it.
        /// </summary>
        private void ExtractCompiledMibs()
        {
            var mibNames = MibSourceTextDAL.GetCompiledMibNames();
            lock (_mibNames)
            {
                _mibNames.AddRange(mibNames);
            }

            if (!Directory.Exists(MibStagingFolder))
            {
                Directory.CreateDirectory(MibStagingFolder);
            }
            string fname;
            foreach (string mibName in mibNames)
            {
                // The staging file is named after the module, for example IF-MIB becomes
                // IF-MIB.mib.
                fname = Path.Combine(MibStagingFolder, mibName + ".mib");
                MibSourceTextDAL.UnpackMibText(mibName, fname);
                lock (_filePaths)
                {
                    _filePaths[mibName] = fname;
                }
            }
        }

        /// <summary>
        /// The lexer is disposed by the using block after the parse. Every failure is turned into a
        /// CompileError with an empty module name and a null result, so no exception reaches the
        /// pool thread.
        /// </summary>
        private ModuleNode DoCompilation(string filePath)
        {
            try
            {
                using (var lexer = new AsnDot1Lexer(filePath))
                {
                    var p = new ModuleParser();
                    HookLexerToParser(lexer, p);

                    return p.Parse();
                }
            }
            catch (ParserException ex)
            {
                CompileError(this, new CompilerErrorArgs(ex.Token, string.Empty, ex.Message, filePath));
                return null;
            }
            catch (LexerException ex)
            {
                // A lexer error carries only an offset, so a token with empty text is built at
                // that offset for the error position.
                var t = new Token(string.Empty, ex.Offset, default(LexemeType));
                CompileError(this, new CompilerErrorArgs(t, string.Empty, ex.Message, filePath));
                return null;
            }
            catch (Exception ex)
            {
                CompileError(this, new CompilerErrorArgs(Token.Empty, string.Empty, "Internal error: " + ex.Message, filePath));
                return null;
            }
        }

        /// <summary>
        /// Undefined objects and types are each reported while validation continues. Any one of
        /// them makes the result null, as does a thrown exception.
        /// </summary>
        private MibValidator DoValidation(ModuleNode n, string filename)
        {
            var val = new MibValidator();
            try
            {
                // Let linker continue but don't allow it to inject if
                // it encounters undefined objects.
                bool undefFound = false;
                // The flag is captured by both handlers and checked after Validate returns.
                val.UndefinedObjectFound += (o, e) =>
                {
                    RaiseUndefinedObject(e.Token, filename, n.ModuleName.String);
                    undefFound = true;
                };
                val.UndefinedTypeFound += (o, e) =>
                {
                    undefFound = true;
                    RaiseUndefinedType(e.Token, filename, n.ModuleName.String);
                };

                val.Validate(n);
                if (undefFound)
                {
                    return null;
                }
                return val;
            }
            catch (LinkerException ex)
            {
                CompileError(this, new CompilerErrorArgs(ex.Token, n.ModuleName.String, ex.Message, filename));
                return null;
            }
            catch (Exception ex)
            {
                CompileError(this, new CompilerErrorArgs(Token.Empty, n.ModuleName.String, "Internal error: " + ex.Message, filename));
                return null;
            }
        }

        /// <summary>
        /// Attaches new event handlers to a given lexer and parser so that they can be lexed/parsed
        /// at the same time. The same lexer instance cannot be used from two parsers at once.
        /// </summary>
        /// <typeparam name="T">Type of parser</typeparam>
        /// <param name="lexer">Lexer reference</param>
        /// <param name="parser">Parser reference</param>
        private void HookLexerToParser<T>(AsnDot1Lexer lexer, ParserBase<T> parser) where T : ParseTreeNode
        {
            // Peek yields the most recently produced token and reads from the lexer only when none
            // exists yet; Read always advances the lexer and updates that cache. For example, on a
            // fresh lexer Peek gives A, then Read gives B, and a later Peek gives B again. When
            // the lexer is disposed or exhausted, e.Token is left unset.
            Token cur = null;
            parser.TokenPeekRequested += (o, e) =>
            {
                if (lexer.IsDisposed)
                {
                    return;
                }
                if (cur != null)
                {
                    e.Token = cur;
                    return;
                }

                if (!lexer.Read())
                {
                    return;
                }
                e.Token = cur = new Token(lexer.Token, lexer.Offset, lexer.LexedType);
            };
            parser.TokenReadRequested += (o, e) =>
            {
                if (lexer.IsDisposed)
                {
                    return;
                }
                if (!lexer.Read())
                {
                    return;
                }
                e.Token = cur = new Token(lexer.Token, lexer.Offset, lexer.LexedType);
            };
        }

        private void RaiseUndefinedObject(Token t, string filename, string moduleName)
        {
            var args = new CompilerErrorArgs(t, moduleName, string.Format(
                "Object \"{0}\" is undefined and is not referenced in the IMPORTS section.", t.String), filename);
            CompileError(this, args);
        }

        private void RaiseUndefinedType(Token t, string filename, string moduleName)
        {
            var args = new CompilerErrorArgs(t, moduleName, string.Format(
                "Type \"{0}\" is undefined and is not referenced in the IMPORTS section.", t.String), filename);
            CompileError(this, args);
        }

        /// <summary>
        /// Interlocked keeps concurrent pool threads from losing decrements. Only the call that
        /// brings the count to zero or below goes on; for example, with 3 outstanding the counts
        /// run 2, 1, 0, and only the last caller continues.
        /// </summary>
        private void DecrementOutstanding()
        {
            int outstanding = Interlocked.Decrement(ref _outstandingCompiles);

            if (outstanding > 0)
            {
                return;
            }

            // check for a vendor-supplied MIB that is already in the DB
            if (_externalMibName != null)
            {
                lock (_filePaths)
                {
                    // The clash is reported only; the user module's tree and validator remain,
                    // though lookups by that name return the stored module.
                    if (_filePaths.ContainsKey(_externalMibName))
                    {
                        CompileError(this, new CompilerErrorArgs(
                            _externalMibParseTree == null ? Token.Empty : _externalMibParseTree.ModuleName,
                            _externalMibName,
                            "A MIB module named \"" + _externalMibName + "\" has already been compiled into the MIB database.",
                            _externalFilePath));
                    }
                }
            }

            // Raised on the pool thread that finished last.
            CompileFinished(this, EventArgs.Empty);
        }

        private void EnsureMibStagingFolder()
        {
            // ensure staging folder exists
            DirectoryInfo di = new DirectoryInfo(MibStagingFolder);
            if (di.Exists)
            {
                return;
            }
            // Missing folders are collected from the leaf up to the first existing ancestor, then
            // created parent first. For example, with only the local app data folder present,
            // ValteMex, MIBCompiler and SourceFiles are created in that order.
            Stack<DirectoryInfo> dirHierarchy = new Stack<DirectoryInfo>();
            while (!di.Exists)
            {
                dirHierarchy.Push(di);
                di = di.Parent;
            }

            while (dirHierarchy.Count > 0)
            {
                di = dirHierarchy.Pop();
                di.Create();
            }
        }

        #endregion
    }

    /// <summary>
    /// Module is empty for parse-stage errors, because the module name is unknown until parsing
    /// succeeds. The constructor takes token, module, message and then file.
    /// </summary>
    internal sealed class CompilerErrorArgs : EventArgs
    {
        public Token Token { get; private set; }
        public string Message { get; private set; }
        public string Filename { get; private set; }
        public string Module { get; private set; }

        public CompilerErrorArgs(Token t, string module, string msg, string fname)
        {
            this.Module = module;
            this.Token = t;
            this.Message = msg;
            this.Filename = fname;
        }
    }

    /// <summary>
    /// Stores the two counts as given, with no range check.
    /// </summary>
    internal sealed class ProgressEventArgs : EventArgs
    {
        public int Current { get; private set; }
        public int Total { get; private set; }

        public ProgressEventArgs(int cur, int total)
        {
            Current = cur;
            Total = total;
        }
    }
}
