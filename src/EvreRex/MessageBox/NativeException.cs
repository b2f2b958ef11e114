using System;

namespace EvreRex.MessageBox {
    /// <summary>
    /// Native Exception
    /// </summary>
    public class NativeException : Exception {
        /// <summary>
        /// Initializes a new instance of the Exception class with a specified error message.
        /// </summary>
        /// <param name="sMessage">The error message that explains the reason for the exception. </param>
        public NativeException(string sMessage)
            : base(sMessage) {
        }

        /// <summary>
        /// Initializes a new instance of the Exception class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If <paramref name="innerException"/> is not a null reference, the current exception is raised in a catch block that handles the inner exception. </param>
        /// <param name="sMessage">The error message that explains the reason for the exception. </param>
        public NativeException(string sMessage, Exception innerException)
            : base(sMessage, innerException) {
        }

        /// <summary>
        /// Initializes a new instance of the Exception class.
        /// </summary>
        public NativeException() {
        }
    }
}
