using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization.Formatters.Soap;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
    /// Library Export Exception class.
	/// </summary>
	/// <exclude/>
    [Description("Library Export Exception class.")]
    public class LibraryExportException : Exception
	{
		/// <summary>
        /// The severity for the exception.
		/// </summary>
		/// <exclude/>
        [Description("The severity for the exception.")]
        private LibraryExportSeverityType severity = LibraryExportSeverityType.Error;

		/// <summary>
		/// Creates a <see cref="LibraryExportException"/>.
		/// </summary>
        [Description("Constructor.")]
		public LibraryExportException(string message) : base(message)
		{
		}

		/// <summary>
		/// Creates a <see cref="LibraryExportException"/>.
		/// </summary>
        [Description("Constructor.")]
		public LibraryExportException(LibraryExportSeverityType severity, string message) : base(message)
		{
			// Only the constructors taking a severity replace the field default of Error. The
			// others keep Error.
			this.severity = severity;
		}

		/// <summary>
		/// Creates a <see cref="LibraryExportException"/>.
		/// </summary>
        [Description("Constructor.")]
		public LibraryExportException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Creates a <see cref="LibraryExportException"/>.
		/// </summary>
        [Description("Constructor.")]
		public LibraryExportException(LibraryExportSeverityType severity, string message, Exception inner) : base(message, inner)
		{
			this.severity = severity;
		}

		/// <summary>
        /// The severity for the exception.
		/// </summary>
		/// <exclude/>
        [Description("The severity for the exception.")]
        public LibraryExportSeverityType Severity 
		{ 
			// There is no setter, so the severity is fixed once the exception is built.
			get { return severity; } 
		}
	}

	/// <summary>
    /// ExportLibraryItem
	/// </summary>
	/// <exclude/>
    [Description("ExportLibraryItem")]
    public class ExportLibraryItem
	{
		/// <summary>
        /// The library object descriptor for the library item.
		/// </summary>
		/// <exclude/>
        [Description("The library object descriptor for the library item.")]
        private LibraryObjectDescriptor descriptor;

		/// <summary>
		/// Creates a <see cref="ExportLibraryItem"/>.
		/// </summary>
		/// <param name="descriptor">The <see cref="LibraryObjectDescriptor"/> for this library item.</param>
        [Description("Constructor.")]
		public ExportLibraryItem(LibraryObjectDescriptor descriptor)
		{
			// The descriptor is not checked for null. A null value is stored and only fails later,
			// when ToString or the title is used.
			this.descriptor = descriptor;
		}

		/// <summary>
		/// Returns this library items title.
		/// </summary>
		/// <returns>The library items title.</returns>
		public override String ToString()
		{
			// This is the display text for the item. It throws NullReferenceException when the
			// descriptor is null.
			return descriptor.Title;
		}

		/// <summary>
        /// The Library for this export library item.
		/// </summary>
        [Description("The Library for this export library item.")]
        public LibraryObjectDescriptor Descriptor
        {
            get { return descriptor; }
        }
	}	
}
