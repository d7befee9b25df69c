/*
 * Carries a message, an optional inner exception and a severity for a duplicate found in a
 * library. The severity is fixed when the exception is built and can only be read afterwards.
 */
using System;
using System.ComponentModel;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix.Library
{
    /// <summary>
    /// Defines an exception object for a duplicate object exception in a library.
    /// </summary>
    [Description("Library Duplicate Exception class.")]
    [Serializable()]
    public class LibraryDuplicateException : Exception
    {
        [Description("The severity for the exception.")]
        LibraryDuplicateSeverityType severity;

        /// <summary>
        /// Without a severity argument, the exception reports Error.
        /// </summary>
        [Description("Constructor.")]
        public LibraryDuplicateException(string message)
            : base(message)
        {
            this.severity = LibraryDuplicateSeverityType.Error;
        }

        [Description("Constructor.")]
        public LibraryDuplicateException(LibraryDuplicateSeverityType severity, string message)
            : base(message)
        {
            this.severity = LibraryDuplicateSeverityType.Error;
            this.severity = severity;
        }

        /// <summary>
        /// Like the message-only form, this keeps Error as the severity while wrapping the inner
        /// exception.
        /// </summary>
        [Description("Constructor.")]
        public LibraryDuplicateException(string message, Exception inner)
            : base(message, inner)
        {
            this.severity = LibraryDuplicateSeverityType.Error;
        }

        /// <summary>
        /// The severity passed in replaces the Error default, so it is what Severity returns.
        /// </summary>
        [Description("Constructor.")]
        public LibraryDuplicateException(LibraryDuplicateSeverityType severity, string message, Exception inner)
            : base(message, inner)
        {
            this.severity = LibraryDuplicateSeverityType.Error;
            this.severity = severity;
        }

        /// <summary>
        /// The property has no setter, so code that catches the exception can read the severity but
        /// not change it.
        /// </summary>
        [Description("The severity for the exception.")]
        public LibraryDuplicateSeverityType Severity
        {
            get
            {
                return this.severity;
            }
        }
    }
}
