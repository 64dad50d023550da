using System;
using System.Diagnostics;

namespace ValteMex.Logging
{
    /// <summary>
    /// The maker's debug log: one time-stamped line per message on the trace listeners.
    /// </summary>
    public class Log
    {
        private readonly string _source;

        public Log(string source)
        {
            _source = source;
        }

        public void Debug(string message)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, _source, message));
        }
    }
}
