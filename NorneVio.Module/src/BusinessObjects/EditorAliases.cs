/*
 * Names of the program's own property editor aliases, as passed to [EditorAlias]. The Windows
 * Forms module registers editors under these names (UneditableLabel*, FileSelector, TimeEditor);
 * PopupCriteriaPropertyEditor is the criteria editor's alias. EditorAliasStrings holds the same
 * FileSelector name for the classes that use that spelling.
 */

namespace NorneVio.Module.BusinessObjects
{
    public static class EditorAliases
    {
        public const string UneditableLabel = "UneditableLabel";
        public const string FileSelector = "FileSelector";
        public const string TimeEditor = "TimeEditor";
        public const string PopupCriteriaPropertyEditor = "PopupCriteriaPropertyEditor";
    }

    public static class EditorAliasStrings
    {
        public const string FileSelector = "FileSelector";
    }
}
