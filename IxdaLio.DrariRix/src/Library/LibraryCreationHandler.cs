/*
 * Adds a new library to a LibraryDatabase in one of three ways: from a title the user types into a
 * dialog, from a caller's title turned into a unique name, or from a caller's name and title that
 * must already be usable. The dialog overload passes its title to the title overload. The title
 * overload adjusts the name until it is unique, while the name-and-title overload throws
 * LibraryCreationException instead.
 */
using System;
using System.ComponentModel;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Library
{
    /// <summary>
    /// Library Creation Handler class.
    /// </summary>
    [Description("Library Creation Handler class.")]
    internal class LibraryCreationHandler
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private LibraryCreationHandler()
        {
        }

        /// <summary>
        /// Creates a new library
        /// </summary>
        [Description("Creates a new library")]
        internal static bool CreateLibrary(LibraryDatabase database)
        {
            LibraryNameEditor libraryNameEditor = new LibraryNameEditor();
            // If the user cancels, false is returned and the database is left unchanged.
            if (libraryNameEditor.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return false;
            }

            return CreateLibrary(database, libraryNameEditor.FriendlyName);
        }

        /// <summary>
        /// Creates a new library with the given title.
        /// </summary>
        [Description("Creates a new library with the given title.")]
        internal static bool CreateLibrary(LibraryDatabase database, string title)
        {
            Library newLibrary = new Library();

            // find unique name for library
            int nameCount = 0;
            // Spaces and hyphens are removed from the title, so "My Lib-2" becomes the name
            // "MyLib2"; if that is not a valid object name, "NewLibrary" is used.
            string name = title.Replace(" ", "").Replace("-", "");
            if (!ObjectNameGenerator.IsValidObjectName(name))
            {
                name = "NewLibrary";
            }

            newLibrary.Name = name;
            // If "MyLib2" is taken, the names "MyLib2_0", "MyLib2_1" and so on are tried in turn
            // until one is free.
            while (database.LibraryObjects.Contains(newLibrary.Name))
            {
                newLibrary.Name = name + "_" + nameCount.ToString();
                nameCount++;
            }

            // The title keeps the original text, spaces and hyphens included.
            newLibrary.LibraryInfo.Title = title;

            database.AddLibrary(newLibrary);

            return true;
        }

        /// <summary>
        /// Creates a new library with the given name and title.
        /// </summary>
        [Description("Creates a new library with the given name and title.")]
        internal static bool CreateLibrary(LibraryDatabase database, string name, string title)
        {
            // validate name
            if (database.LibraryObjects.Contains(name))
            {
                // The duplicate check runs first, so a name that is both taken and invalid is
                // reported as a duplicate.
                throw new LibraryCreationException(LibraryCreationSeverityType.Error, "Library with that name already exists");
            }
            if (!ObjectNameGenerator.IsValidObjectName(name))
            {
                throw new LibraryCreationException(LibraryCreationSeverityType.Error, "Library name is not a valid identifier");
            }

            Library newLibrary = new Library();

            newLibrary.Name = name;
            newLibrary.LibraryInfo.Title = title;

            database.AddLibrary(newLibrary);

            return true;
        }
    }
}
