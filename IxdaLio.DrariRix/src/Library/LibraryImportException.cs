using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Library
{
   /// <summary>
   /// Library import exception.
   /// </summary>
   [Description("Library Import Exception class.")]
   public class LibraryImportException : Exception
   {
      /// <summary>
      /// The severity for the exception.
      /// </summary>
      [Description("The severity for the exception.")]
      private LibraryImportSeverityType severity;

      /// -----------------------------------------------------------------

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">The message.</param>
      [Description("Constructor.")]
      public LibraryImportException(string message)
         : base(message)
      {
         // Constructors without a severity argument always report Error, so an import failure is
         // treated as a full error unless the thrower asks for less.
         severity = LibraryImportSeverityType.Error;
      }

      /// -----------------------------------------------------------------

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="severity">The severity for the exception.</param>
      /// <param name="message">The message.</param>
      [Description("Constructor.")]
      public LibraryImportException(LibraryImportSeverityType severity, string message)
         : base(message)
      {
         // The first assignment is overwritten at once by the argument, so the caller's severity
         // always wins; Error is only the default in the overloads that take no severity.
         this.severity = LibraryImportSeverityType.Error;
         this.severity = severity;
      }

      /// -----------------------------------------------------------------

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="inner">The inner exception.</param>
      [Description("Constructor.")]
      public LibraryImportException(string message, Exception inner)
         : base(message, inner)
      {
         // Wrapping an inner exception does not copy its severity; the result is always Error.
         severity = LibraryImportSeverityType.Error;
      }

      /// -----------------------------------------------------------------

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="severity">The severity for the exception.</param>
      /// <param name="message">The message.</param>
      /// <param name="inner">The inner exception.</param>
      [Description("Constructor.")]
      public LibraryImportException(LibraryImportSeverityType severity, string message, Exception inner)
         : base(message, inner)
      {
         // As in the two-argument overload, the passed severity replaces this default, so the
         // Error value never survives here.
         this.severity = LibraryImportSeverityType.Error;
         this.severity = severity;
      }

      /// -----------------------------------------------------------------

      /// <summary>
      /// The severity for the exception.
      /// </summary>
      [Description("The severity for the exception.")]
      public LibraryImportSeverityType Severity
      {
         get
         {
            // Severity is read-only and set only in the constructors, so it cannot change after
            // the exception is thrown.
            return severity;
         }
      }

      /// -----------------------------------------------------------------
   }

   /// *********************************************************************
}
