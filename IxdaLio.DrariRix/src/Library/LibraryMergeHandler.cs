using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.Utility;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Clipboard;

namespace IxdaLio.DrariRix.Library
{
    /// <summary>
    /// Library Merge Handler class.
    /// </summary>
    [Description("Library Merge Handler class.")]
    internal class LibraryMergeHandler
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private LibraryMergeHandler()
        {
        }

        /// <summary>
        /// Clones a library to a new library using the duplication rules.
        /// </summary>
        [Description("Clones a library to a new library using the duplication rules.")]
        internal static Library CloneLibrary(LibraryDatabase database, Library library)
        {
            // create clone
            Library clone = new Library();

            // set name to original name
            clone.Name = library.Name;
            // set library info copy
            clone.LibraryInfo = (library.LibraryInfo.Clone() as LibraryInfo);

            // Renames the clone to CopyOf<name>, or Copy2Of<name>, Copy3Of<name> and so on, so it
            // cannot collide by name with the library it was cloned from.
            EnsureUniqueLibraryName(database, clone);

            return clone;
        }

        /// <summary>
        /// Clones a template to a new template using the duplication rules.
        /// </summary>
        [Description("Clones a template to a new template using the duplication rules.")]
        internal static Template CloneTemplate(LibraryDatabase database, Template template)
        {
            // create clone
            Template clone = template.Clone() as Template;
            // The clone keeps whatever id Clone gives it; only the name and title are changed
            // here, to the first free CopyOf/CopyNOf form.
            EnsureUniqueTemplateName(database, clone);

            return clone;
        }

        /// <summary>
        /// Copies the library in the given data object to the database.
        /// </summary>
        [Description("Copies the library in the given data object to the database.")]
        internal static bool CopyLibraryToDatabase(LibraryDatabase database, IDataObject dataObject,
                                                    LibraryMergeAction action)
        {
            // only copy assemblies if not in the same application processs
            if (!LibraryPackageDataObject.IsFromCurrentProcess(dataObject))
            {
                // copy the assemblies required to the database location
                AssemblyMover.CopyAssembliesToLocation(LibraryPackageDataObject.GetLibraryReferencedAssemblyLocations(dataObject),
                                                        Path.GetDirectoryName(database.LibraryFilename));
            }

            // get package object from clipboard
            LibraryPackage libraryPackage = LibraryPackageDataObject.GetLibraryPackageObject(dataObject);

            // create new library
            Library newLibrary = null;

            // first handle duplicate library ids
            if (database.LibraryObjects.Contains(libraryPackage.Library.ObjectId))
            {
                // ask the user to resolve the library conflict
                LibraryMergeOptionDialog mergeOptionDialog = new LibraryMergeOptionDialog(action,
                                                                !LibraryPackageDataObject.IsFromCurrentProcess(dataObject));
                // Cancelling the library conflict dialog aborts the whole paste before anything is
                // added, so no templates are merged either.
                if (mergeOptionDialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                switch (mergeOptionDialog.Option)
                {
                    // The existing library is removed by id before the clone is added, so both
                    // never sit in the database under the same id at once.
                    case LibraryMergeOption.ReplaceExisting:
                        // clear the previous library
                        database.RemoveLibraryById(libraryPackage.Library.ObjectId);

                        // clone the library
                        newLibrary = libraryPackage.Library.Clone() as Library;

                        // clear the copied templates
                        newLibrary.Templates.Clear();

                        // add the library
                        database.AddLibrary(newLibrary);
                        break;
                    // CloneLibrary builds a fresh Library with only the name and a copy of the
                    // info, so it carries no templates; the loop below fills them.
                    case LibraryMergeOption.CreateNew:
                        // clone the library
                        newLibrary = CloneLibrary(database, libraryPackage.Library);

                        // add the library
                        database.AddLibrary(newLibrary);
                        break;
                    // Templates from the package are then added to the library already in the
                    // database, next to the ones it holds.
                    case LibraryMergeOption.UseExisting:
                        // no need to add library, just grab existing one
                        newLibrary = database.GetLibrary(libraryPackage.Library.ObjectId);
                        break;
                    default:
                        // Any option added to the enum must get a case here, or the paste fails
                        // after the dialog closes.
                        throw new Exception("Unhandled merge option");
                }
            }
            // second handle duplicate library names
            else if (database.LibraryObjects.Contains(libraryPackage.Library.Name))
            {
                // ask the user to resolve the library conflict
                LibraryNameMergeOptionDialog nameMergeOptionDialog = new LibraryNameMergeOptionDialog(action);
                // The name conflict is only checked when the id is new, so a package matching both
                // id and name gets the id dialog alone.
                if (nameMergeOptionDialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                switch (nameMergeOptionDialog.Option)
                {
                    // The library is looked up by name because its id differs from the incoming
                    // one; the incoming id is kept for the new library.
                    case LibraryNameMergeOption.ReplaceExisting:
                        // get existing library
                        Library existingLibrary = database.GetLibrary(libraryPackage.Library.Name);
                        // clear the previous library
                        database.RemoveLibraryById(existingLibrary.ObjectId);

                        // clone the library
                        newLibrary = libraryPackage.Library.Clone() as Library;

                        // clear the copied templates
                        newLibrary.Templates.Clear();

                        // add the library
                        database.AddLibrary(newLibrary);
                        break;
                    // Templates are cleared so that only the ids the loop below accepts end up in
                    // the library.
                    case LibraryNameMergeOption.CreateNewName:
                        // clone the library
                        newLibrary = libraryPackage.Library.Clone() as Library;

                        // clear the copied templates
                        newLibrary.Templates.Clear();

                        // ensure unique name
                        EnsureUniqueLibraryName(database, newLibrary);

                        // add the library
                        database.AddLibrary(newLibrary);
                        break;
                    case LibraryNameMergeOption.UseExisting:
                        // no need to add library, just grab existing one
                        newLibrary = database.GetLibrary(libraryPackage.Library.Name);
                        break;
                    default:
                        throw new Exception("Unhandled merge option");
                }
            }
            else
            {
                // clone the library
                newLibrary = libraryPackage.Library.Clone() as Library;

                // clear the copied templates
                newLibrary.Templates.Clear();

                // add the library
                database.AddLibrary(newLibrary);
            }

            // now deal with templates
            LibraryTemplateMergeOption templateOption = LibraryTemplateMergeOption.AskUser;
            // Both choices start as AskUser and only change when the user ticks apply to all,
            // which then holds for the rest of this paste.
            LibraryTemplateNameMergeOption templateNameOption = LibraryTemplateNameMergeOption.AskUser;

            // iterate through loaded templates
            foreach (Template loadedTemplate in libraryPackage.Templates)
            {
                // The loaded template is cloned so that the object put into the database is not
                // the one held by the package.
                Template template = loadedTemplate.SerializationClone();

                // check for duplicate template ids
                if (database.TemplateObjects.Contains(template.ObjectId))
                {
                    // ask user if they haven't already chosen to apply resolution for remaining cases
                    LibraryTemplateMergeOption mergeOption = templateOption;
                    // The template dialogs cannot be cancelled, so every clashing template gets
                    // some resolution and the paste always runs to the end.
                    if (mergeOption == LibraryTemplateMergeOption.AskUser)
                    {
                        LibraryTemplateMergeOptionDialog mergeOptionDialog = new LibraryTemplateMergeOptionDialog(template.Name);
                        mergeOptionDialog.AllowCancel = false;
                        mergeOptionDialog.ShowDialog();

                        mergeOption = mergeOptionDialog.Option;

                        if (mergeOptionDialog.ApplyToAll)
                        {
                            templateOption = mergeOption;
                        }
                    }

                    switch (mergeOption)
                    {
                        case LibraryTemplateMergeOption.Skip:
                            // do nothing
                            break;
                        case LibraryTemplateMergeOption.ReplaceExisting:
                            // Remove must come before add, since both objects share the same id.
                            database.RemoveTemplateById(template.ObjectId);
                            database.AddTemplate(template);

                            // add to library
                            newLibrary.Templates.Add(template.ObjectId);
                            break;
                        case LibraryTemplateMergeOption.CreateNew:
                            // create new template, essentially a duplicate
                            Template newTemplate = CloneTemplate(database, template);
                            database.AddTemplate(newTemplate);

                            // add to library
                            newLibrary.Templates.Add(newTemplate.ObjectId);
                            break;
                        case LibraryTemplateMergeOption.UseExisting:
                            // just add the same one
                            newLibrary.Templates.Add(template.ObjectId);
                            break;
                    }
                }
                // check for duplicate template names
                else if (database.TemplateObjects.Contains(template.Name))
                {
                    // ask user if they haven't already chosen to apply resolution for remaining cases
                    LibraryTemplateNameMergeOption mergeOption = templateNameOption;
                    // Name clashes keep their own apply to all choice apart from the id clash
                    // choice, so one never sets the other.
                    if (mergeOption == LibraryTemplateNameMergeOption.AskUser)
                    {
                        LibraryTemplateNameMergeOptionDialog mergeOptionDialog = new LibraryTemplateNameMergeOptionDialog(template.Name);
                        mergeOptionDialog.AllowCancel = false;
                        mergeOptionDialog.ShowDialog();

                        mergeOption = mergeOptionDialog.Option;

                        if (mergeOptionDialog.ApplyToAll)
                        {
                            templateNameOption = mergeOption;
                        }
                    }

                    switch (mergeOption)
                    {
                        case LibraryTemplateNameMergeOption.Skip:
                            // do nothing
                            break;
                        case LibraryTemplateNameMergeOption.ReplaceExisting:
                            // get existing template
                            Template existingTemplate = database.GetTemplate(template.Name);

                            database.RemoveTemplateById(existingTemplate.ObjectId);
                            database.AddTemplate(template);

                            // add to library
                            newLibrary.Templates.Add(template.ObjectId);
                            break;
                        case LibraryTemplateNameMergeOption.CreateNewName:
                            // ensure unique name
                            EnsureUniqueTemplateName(database, template);

                            // add template
                            database.AddTemplate(template);

                            // add to library
                            newLibrary.Templates.Add(template.ObjectId);
                            break;
                        case LibraryTemplateNameMergeOption.UseExisting:
                            // add to library
                            Template useExistingTemplate = database.GetTemplate(template.Name);
                            newLibrary.Templates.Add(useExistingTemplate.ObjectId);
                            break;
                    }
                }
                else
                {
                    // just add template
                    database.AddTemplate(template);

                    // add to library
                    newLibrary.Templates.Add(template.ObjectId);
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the given library to the database as a duplicate.
        /// </summary>
        [Description("Copies the given library to the database as a duplicate.")]
        internal static bool CopyLibraryToDatabaseAsDuplicate(LibraryDatabase database, Library existingLibrary,
                                                                LibraryMergeAction action)
        {
            // With no templates there is nothing to choose, so the dialog is skipped and the false
            // default does no harm.
            bool duplicateTemplates = false;

            if (existingLibrary.Templates.Count > 0)
            {
                LibraryDuplicateOptionDialog duplicateOptionsDialog = new LibraryDuplicateOptionDialog();
                if (duplicateOptionsDialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                switch (duplicateOptionsDialog.Option)
                {
                    case LibraryDuplicateOption.ReferenceExisting:
                        duplicateTemplates = false;
                        break;
                    case LibraryDuplicateOption.CreateDuplicate:
                        duplicateTemplates = true;
                        break;
                }
            }

            // clone the library
            Library libraryClone = CloneLibrary(database, existingLibrary);

            // Ids are read from the source library, so each template must already be in the
            // database for GetTemplate to find it.
            foreach (Guid templateId in existingLibrary.Templates)
            {
                Template existingTemplate = database.GetTemplate(templateId);

                if (duplicateTemplates)
                {
                    // clone the template
                    Template templateClone = CloneTemplate(database, existingTemplate);
                    database.AddTemplate(templateClone);

                    libraryClone.Templates.Add(templateClone.ObjectId);
                }
                else
                {
                    libraryClone.Templates.Add(existingTemplate.ObjectId);
                }
            }

            // The library is added last, after all its templates are in the database.
            database.AddLibrary(libraryClone);

            return true;
        }

        /// <summary>
        /// Copies the library in the given data object to the database as a duplicate.
        /// </summary>
        [Description("Copies the library in the given data object to the database as a duplicate.")]
        internal static bool CopyLibraryToDatabaseAsDuplicate(LibraryDatabase database, IDataObject dataObject,
                                                                LibraryMergeAction action)
        {
            // only copy assemblies if not in the same application processs
            if (!LibraryPackageDataObject.IsFromCurrentProcess(dataObject))
            {
                // copy the assemblies required to the database location
                AssemblyMover.CopyAssembliesToLocation(LibraryPackageDataObject.GetLibraryReferencedAssemblyLocations(dataObject),
                                                        Path.GetDirectoryName(database.LibraryFilename));
            }

            // get package object from clipboard
            LibraryPackage libraryPackage = LibraryPackageDataObject.GetLibraryPackageObject(dataObject);

            // Stays false when the package has no templates, since the loop below then does
            // nothing.
            bool duplicateTemplates = false;

            if (libraryPackage.Templates.Count > 0)
            {
                LibraryDuplicateOptionDialog duplicateOptionsDialog = new LibraryDuplicateOptionDialog();
                if (duplicateOptionsDialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                switch (duplicateOptionsDialog.Option)
                {
                    case LibraryDuplicateOption.ReferenceExisting:
                        duplicateTemplates = false;
                        break;
                    case LibraryDuplicateOption.CreateDuplicate:
                        duplicateTemplates = true;
                        break;
                }
            }

            // clone the library
            Library libraryClone = CloneLibrary(database, libraryPackage.Library);

            // deal with templates
            foreach (Template loadedTemplate in libraryPackage.Templates)
            {
                // Templates whose id is new are always added as they are; the duplicate choice
                // only affects templates already present.
                if (database.TemplateObjects.Contains(loadedTemplate.ObjectId))
                {
                    if (duplicateTemplates)
                    {
                        // clone the template
                        Template templateClone = CloneTemplate(database, loadedTemplate);
                        database.AddTemplate(templateClone);

                        libraryClone.Templates.Add(templateClone.ObjectId);
                    }
                    else
                    {
                        // References the template already in the database by id; the packaged copy
                        // is not stored.
                        libraryClone.Templates.Add(loadedTemplate.ObjectId);
                    }
                }
                else
                {
                    // The clone keeps the loaded id, which is also the id the library records on
                    // the next line.
                    database.AddTemplate(loadedTemplate.SerializationClone());
                    libraryClone.Templates.Add(loadedTemplate.ObjectId);
                }
            }

            database.AddLibrary(libraryClone);

            return true;
        }

        #region Helper Functions

        /// <summary>
        /// Ensures the library has a unique name in the library database.
        /// </summary>
        [Description("Ensures the library has a unique name in the library database.")]
        internal static void EnsureUniqueLibraryName(LibraryDatabase database, Library library)
        {
            // keep track of original values
            string nameOriginal = library.Name;
            string titleOriginal = library.Title;

            // Library and title are renamed together so both use the same counter; the first try
            // has no number, then 2, 3 and so on.
            library.Name = "CopyOf" + nameOriginal;
            library.Title = "Copy of " + titleOriginal;

            int countIndex = 2;
            // Only the name is checked for uniqueness; the title just follows the same count.
            while (database.LibraryObjects.Contains(library.Name))
            {
                library.Name = string.Format("Copy{0}Of{1}", countIndex, nameOriginal);
                // The counter is only advanced in the title call, after the name has used the same
                // value, so Copy2OfX goes with Copy 2 of X.
                library.Title = string.Format("Copy {0} of {1}", countIndex++, titleOriginal);
            }
        }

        /// <summary>
        /// Ensures the template has a unique name in the template database.
        /// </summary>
        [Description("Ensures the template has a unique name in the template database.")]
        internal static void EnsureUniqueTemplateName(LibraryDatabase database, Template template)
        {
            // keep track of original values
            string nameOriginal = template.Name;
            string titleOriginal = template.Title;

            // Same scheme as for libraries, checked against the template names in the database.
            template.Name = "CopyOf" + nameOriginal;
            template.Title = "Copy of " + titleOriginal;

            int countIndex = 2;
            while (database.TemplateObjects.Contains(template.Name))
            {
                template.Name = string.Format("Copy{0}Of{1}", countIndex, nameOriginal);
                // The counter advances here, after both strings have taken the same value.
                template.Title = string.Format("Copy {0} of {1}", countIndex++, titleOriginal);
            }
        }

        #endregion
    }
}
