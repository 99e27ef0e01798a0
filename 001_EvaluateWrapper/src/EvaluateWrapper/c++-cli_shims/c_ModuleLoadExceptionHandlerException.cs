/*
 * Declares a module-load exception that carries two causes: the primary one as InnerException, and
 * a second one, raised while handling the first, in NestedException. ToString puts the type, the
 * message and both causes into one text with labelled start and end markers. Serialization writes
 * NestedException under a fixed key, and the protected constructor reads it back by the same key.
 * Changing the key in only one place would lose the nested exception.
 */
using System;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;

namespace c
{
    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        #region Constants
        /// <summary>
        /// The same text appears as a literal in ToString, so changing this constant does not
        /// change the output.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
        #endregion
        private Exception _memberNestedException;
        #region Constructors
        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key and type must match those written in GetObjectData.
            this.NestedException = (Exception)info.GetValue("NestedException", typeof(System.Exception));
            GC.KeepAlive(this);
        }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            this.NestedException = nestedException;
        }
        #endregion
        #region Methods
        #region Properties
        public Exception NestedException
        {
            get
            {
                return this._memberNestedException;
            }

            set
            {
                this._memberNestedException = value;
            }
        }
        #endregion
        #region FrameworkOverrides
        public override string ToString()
        {
            string text;
            string text2;
            string text3;
            // A null cause becomes an empty string, so both blocks are always printed. For
            // example, "fail" with no causes prints the type and "fail" followed by two empty
            // marked sections.
            if (this.InnerException != null)
            {
                text3 = this.InnerException.ToString();
            }
            else
            {
                text3 = string.Empty;
            }
            if (this.NestedException != null)
            {
                text2 = this.NestedException.ToString();
            }
            else
            {
                text2 = string.Empty;
            }
            text = System.String.Format("\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n", new object[] { base.GetType(), ((this.Message != null) ? this.Message : string.Empty), ((text3 != null) ? text3 : string.Empty), ((text2 != null) ? text2 : string.Empty) });
            GC.KeepAlive(this);
            return text;
        }
        #endregion
        #region GetObjectData
        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stored after the base data under the key that the protected constructor reads.
            info.AddValue("NestedException", this.NestedException, typeof(System.Exception));
            GC.KeepAlive(this);
        }
        #endregion
        #endregion
    }
}
