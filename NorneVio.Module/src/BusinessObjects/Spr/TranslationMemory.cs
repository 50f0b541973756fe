/*
 * Describes a translation memory file: its path, the CAT tool it belongs to and its language pair.
 * Whenever the path changes, the record's Name is taken from the file name.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using System.IO;


namespace NorneVio.Module.BusinessObjects.Spr
{
    [XafDisplayName("Translation resource")]
    [ImageName("other.tresource")]
    public class TranslationMemory : EntityBaseSpr
    {
        #region Свойства
        string fFilePath;
        /// <summary>
        /// ImmediatePostData writes the chosen path to the object at once, so the change handler
        /// can refresh Name while the view is still open.
        /// </summary>
        [ImmediatePostData]
        [XafDisplayName("File path")]
        [Size(2000)]
        [EditorAlias(EditorAliasStrings.FileSelector)]
        public string FilePath
        {
            get { return fFilePath; }
            set { SetPropertyValue(nameof(FilePath), ref fFilePath, value); }
        }


        CATTool fCatTool;
        [XafDisplayName("CAT Tool")]
        public CATTool CatTool
        {
            get { return fCatTool; }
            set { SetPropertyValue(nameof(CatTool), ref fCatTool, value); }
        }

        private LanguageCombination fLanguagePair;
        [XafDisplayName("Language pair")]
        [Association]
        public LanguageCombination LanguagePair
        {
            get { return fLanguagePair; }
            set { SetPropertyValue(nameof(LanguagePair), ref fLanguagePair, value); }
        }
        #endregion

        #region Реализация
        public TranslationMemory(Session session) : base(session)
        {
            Changed += TranslationMemory_Changed;
        }

        /// <summary>
        /// Skips changes made while isRestrictedForEditing is set, changes with no property name,
        /// and changes on deleted objects. A non-blank path such as D:\tm\legal.tmx sets Name to
        /// legal, replacing any typed name. A blank path leaves Name alone. If Path rejects the
        /// string, for example because it holds characters invalid in a path, the exception is
        /// swallowed and Name stays as it was.
        /// </summary>
        private void TranslationMemory_Changed(object sender, ObjectChangeEventArgs e)
        {
            if (isRestrictedForEditing || Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName) || IsDeleted) return;

            if (e.PropertyName == nameof(FilePath))
            {
                if (!Helpers.Helpers.IsNullOrWhiteSpace(FilePath))
                {
                    try
                    {
                        Name = Path.GetFileNameWithoutExtension(FilePath);
                    }
                    catch { }
                }
            }
        }

        #endregion
    }
}
