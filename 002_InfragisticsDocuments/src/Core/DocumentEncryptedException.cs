using System;
using System.Runtime.Serialization;

namespace Infragistics.Documents.Core
{
    /// <summary>
    /// Represents an exception during attempt to load, edit or save an encrypted document without being supplied
    /// proper credentials (such as the password to open it).
    /// </summary>
    [Serializable]
    public class DocumentEncryptedException : InvalidOperationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentEncryptedException"/> from a serialization info.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The serialization streaming context.</param>
        protected DocumentEncryptedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentEncryptedException"/> class.
        /// </summary>
        public DocumentEncryptedException()
            : base(Utilities.GetString("LE_DocumentEncryptedException_DefaultMessage"))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentEncryptedException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DocumentEncryptedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentEncryptedException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for this exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public DocumentEncryptedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
