/*
 * Declares the exception used when a C++ module fails to load. Its constructors only pass their
 * arguments to Exception, and Nested holds a fixed message for a failure that follows the first
 * one.
 */
using System;
using System.Runtime.Serialization;

namespace c
{
    [Serializable]
    internal class ModuleLoadException : Exception
    {
        #region Constants
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";
        #endregion
        #region Constructors
        /// <summary>
        /// Used by serialization to rebuild the exception from stored data.
        /// </summary>
        protected ModuleLoadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public ModuleLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ModuleLoadException(string message)
            : base(message)
        {
        }
        #endregion
    }
}
