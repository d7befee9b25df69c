/*
 * Checks that the target library and the template are non-null and present in the database by
 * ObjectId. If either check fails, it throws TemplateDuplicateException with Failure severity.
 * Otherwise it hands the copy to TemplateMergeHandler with the Duplicate action and returns that
 * call's result. The private constructor leaves only the static method usable.
 */
namespace IxdaLio.DrariRix.Library
{
    using System;
    using System.ComponentModel;

    [Description("Template Duplicate Handler class.")]
    internal class TemplateDuplicateHandler
    {
        [Description("Constructor.")]
        private TemplateDuplicateHandler()
        {
        }

        [Description("Duplicates the given template to the given library.")]
        internal static bool DuplicateTemplate(LibraryDatabase database, Library library, Template template)
        {
            // The library is checked first, so when both arguments are invalid the exception names
            // the library.
            if ((library == null) || !database.LibraryObjects.Contains(library.ObjectId))
            {
                throw new TemplateDuplicateException(TemplateDuplicateSeverityType.Failure, "Invalid library object");
            }
            if ((template == null) || !database.TemplateObjects.Contains(template.ObjectId))
            {
                throw new TemplateDuplicateException(TemplateDuplicateSeverityType.Failure, "Invalid template object");
            }
            return TemplateMergeHandler.CopyTemplateToLibraryAsDuplicate(database, library, template, TemplateMergeAction.Duplicate);
        }
    }
}
