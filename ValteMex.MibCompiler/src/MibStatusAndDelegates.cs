using System;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// MIB file status attribute
    /// </summary>
    public enum MibStatus
    {
        /// <summary>
        /// Current symbol
        /// </summary>
        Current     =   5,
        /// <summary>
        /// Deprecated symbol
        /// </summary>
        Deprecated  =   4,
        /// <summary>
        /// Obsolete symbol
        /// </summary>
        Obsolete    =   3,
        /// <summary>
        /// Mandatory symbol
        /// </summary>
        Mandatory   =   1,
        /// <summary>
        /// Optional symbol
        /// </summary>
        Optional    =   2,
    }

    /// <summary>
    /// This delegate represents a function object that reads the next token in a
    /// collection.
    /// </summary>
    /// <returns>The next token, or null if there are no more tokens to read</returns>
    public delegate Token TokenFunc();

    /// <summary>
    /// This delegate represents a function object that is used in passing a
    /// parsing step to a helper
    /// </summary>
    public delegate void Invoker();
}
