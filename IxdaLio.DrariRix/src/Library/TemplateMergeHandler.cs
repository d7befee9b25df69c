/*
 * Merges a template carried in a clipboard or drag data object into a LibraryDatabase, and can
 * also list it in a Library by its object id. Each data-object path first copies the template's
 * referenced assemblies into the folder that holds the database's library file, then reads the
 * template out of the data object. CopyTemplateToLibrary asks the user, through a dialog, whether
 * to replace, rename or reuse when the object id or the name is already in the database. The
 * duplicate paths always add a copy renamed by CloneTemplate and EnsureUniqueTemplateName. False
 * is returned only when the user cancels a merge dialog.
 */
using System;

namespace IxdaLio.DrariRix.Library
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using IxdaLio.DrariRix.Clipboard;
    using IxdaLio.Utility;


    /// <summary>
    /// Internal class to handle merging templates.
    /// </summary>
    
    [Description("Template Merge Handler class.")]
    internal class TemplateMergeHandler
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private TemplateMergeHandler()
        {
        }

        /// <summary>
        /// Clones a template to a new template using the duplication rules.
        /// </summary>
        [Description("Clones a template to a new template using the duplication rules.")]
        internal static Template CloneTemplate(LibraryDatabase database, Template template)
        {
            // Only the name and title of the clone are changed here; EnsureUniqueTemplateName
            // picks them so the copy does not clash by name with templates already in the
            // database.
            Template retTemplate = template.Clone() as Template;
            EnsureUniqueTemplateName(database, retTemplate);
            return retTemplate;
        }

        #region Merge Template into a Library
        
        /// <summary>
        /// Copies the template in the given data object to the database.
        /// </summary>
        [Description("Copies the template in the given data object to the database.")]
        internal static bool CopyTemplateToLibrary(LibraryDatabase database, Library library, System.Windows.Forms.IDataObject dataObject, TemplateMergeAction action)
        {
            // copy to current folder
            string location = Path.GetDirectoryName(database.LibraryFilename);
            // The assemblies the template references are copied beside the library file before the
            // template itself is read from the data object.
            System.Collections.Specialized.StringCollection locations = TemplatePackageDataObject.GetTemplateReferencedAssemblyLocations(dataObject);
            AssemblyMover.CopyAssembliesToLocation(locations, location);

            Template newTemplate = TemplatePackageDataObject.GetTemplatePackageObject(dataObject);

            Template templateToAdd = null;
            // The object id is checked first, and the name only when the id is new, so a template
            // whose id and name are both known is handled by the id dialog.
            if (database.TemplateObjects.Contains(newTemplate.ObjectId))
            {
                // The dialog is told whether the data object came from a different process.
                TemplateMergeOptionDialog optionDialog = new TemplateMergeOptionDialog(action, !TemplatePackageDataObject.IsFromCurrentProcess(dataObject));
                // Any result other than OK returns false with the database and library untouched,
                // though the assemblies have already been copied.
                if (optionDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }

                switch (optionDialog.Option)
                {
                    case TemplateMergeOption.ReplaceExisting:
                        // A serialization copy of the incoming template takes the place of the
                        // entry with the same object id; the data object's own instance is not
                        // stored.
                        templateToAdd = newTemplate.SerializationClone();
                        database.RemoveTemplateById(newTemplate.ObjectId);
                        database.AddTemplate(templateToAdd);

                        break;

                    case TemplateMergeOption.CreateNew:
                        // CreateNew leaves the existing template in place and adds a renamed clone
                        // beside it.
                        templateToAdd = TemplateMergeHandler.CloneTemplate(database, newTemplate);
                        database.AddTemplate(templateToAdd);
                        break;

                    case TemplateMergeOption.UseExisting:
                        // UseExisting adds nothing to the database; the stored template is only
                        // linked into the library below.
                        templateToAdd = database.GetTemplate(newTemplate.ObjectId);
                        break;

                    default:
                        throw new Exception("Unhandled merge option");
                }
            }
            else if (database.TemplateObjects.Contains(newTemplate.Name))
            {
                TemplateNameMergeOptionDialog optionDialog = new TemplateNameMergeOptionDialog(action);

                if (optionDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }

                switch (optionDialog.Option)
                {
                    case TemplateNameMergeOption.ReplaceExisting:
                        // The ids differ in this branch, so the existing entry is looked up by
                        // name to find the id to remove.
                        Template existingTemplate = database.GetTemplate(newTemplate.Name);
                        templateToAdd = newTemplate.SerializationClone();
                        database.RemoveTemplateById(existingTemplate.ObjectId);
                        database.AddTemplate(templateToAdd);

                        break;

                    case TemplateNameMergeOption.CreateNewName:
                        // The copy is renamed before it is added, e.g. Report becomes
                        // CopyOfReport, or Copy2OfReport if CopyOfReport is taken.
                        templateToAdd = newTemplate.SerializationClone();
                        TemplateMergeHandler.EnsureUniqueTemplateName(database, templateToAdd);
                        database.AddTemplate(templateToAdd);
                        break;

                    case TemplateNameMergeOption.UseExisting:
                        templateToAdd = database.GetTemplate(newTemplate.Name);
                        break;

                    default:
                        throw new Exception("Unhandled merge option");
                }
            }
            else
            {
                // With no clash by id or by name, a serialization copy is added without asking the
                // user.
                templateToAdd = newTemplate.SerializationClone();
                database.AddTemplate(templateToAdd);
            }

            // The library holds template ids; the Contains check stops an id from being listed
            // twice, e.g. when UseExisting picks a template the library already lists. With a null
            // library the template goes into the database only.
            if (library != null && !library.Templates.Contains(templateToAdd.ObjectId))
            {
                library.Templates.Add(templateToAdd.ObjectId);
            }

            return true;
        }


        /// <summary>
        /// Copies the given template to the library as a duplicate.
        /// </summary>
        [Description("Copies the given template to the library as a duplicate.")]
        internal static bool CopyTemplateToLibraryAsDuplicate(LibraryDatabase database, Library library, Template existingTemplate, TemplateMergeAction action)
        {
            // Unlike the data-object overloads, this copies no assemblies and shows no dialog; the
            // template is cloned and renamed straight from memory.
            Template templateToAdd = TemplateMergeHandler.CloneTemplate(database, existingTemplate);
            database.AddTemplate(templateToAdd);

            if (library != null)
            {
                // This adds the id without first checking whether the library already lists it.
                library.Templates.Add(templateToAdd.ObjectId);
            }
            return true;
        }

        /// <summary>
        /// Copies the template in the given data object to the database as a duplicate.
        /// </summary>
        [Description("Copies the template in the given data object to the database as a duplicate.")]
        internal static bool CopyTemplateToLibraryAsDuplicate(LibraryDatabase database, Library library, System.Windows.Forms.IDataObject dataObject, TemplateMergeAction action)
        {
            // copy to current folder
            string location = Path.GetDirectoryName(database.LibraryFilename);
            System.Collections.Specialized.StringCollection locations = TemplatePackageDataObject.GetTemplateReferencedAssemblyLocations(dataObject);
            AssemblyMover.CopyAssembliesToLocation(locations, location);

            // The template is read after the assemblies are copied, as in CopyTemplateToLibrary,
            // but no id or name check or dialog follows.
            Template newTemplate = TemplatePackageDataObject.GetTemplatePackageObject(dataObject);

            // always copy as a new template.
            Template templateToAdd = TemplateMergeHandler.CloneTemplate(database, newTemplate);            
            database.AddTemplate(templateToAdd);

            if (library != null)
            {
                library.Templates.Add(templateToAdd.ObjectId);
            }

            return true;
        }
        #endregion

        #region Private Helpers
        /// <summary>
        /// Ensures the template has a unique name in the template database.
        /// </summary>
        [Description("Ensures the template has a unique name in the template database.")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1")]
        internal static void EnsureUniqueTemplateName(LibraryDatabase database, Template template)
        {
            // The original name and title are kept so each retry is built from them and not from
            // an already prefixed name.
            string templateName = template.Name;
            string templateTitle = template.Title;

            // The first candidate has no number; the loop below runs only if that name is already
            // taken.
            template.Name = "CopyOf" + templateName;
            template.Title = "Copy of " + templateTitle;

            int i = 2;
            // Only the name is tested for uniqueness, and the title follows the same counter.
            // Example: if Report, CopyOfReport and Copy2OfReport exist, the loop tries
            // Copy2OfReport and then Copy3OfReport, and stops there.
            while (database.TemplateObjects.Contains(template.Name))
            {
                // "Copy2Of<name>", "1" is omitted
                template.Name = string.Format("Copy{0}Of{1}", i, templateName);
                // i is post-incremented here, so the name and title set in one pass both use the
                // same number.
                template.Title = string.Format("Copy {0} of {1}", i++, templateTitle);
            }
        }
        #endregion
    }
}
