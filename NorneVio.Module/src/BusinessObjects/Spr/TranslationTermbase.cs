/*
 * Describes a termbase file with its CAT tool and a set of language rows. Each row maps a language
 * index name used in the file to a Language record. Setting the path renames the record after the
 * file. DoTransactions rebuilds the Languages summary from the rows, so that text is only as
 * current as the last call.
 */
using System.Linq;
using System.Reflection;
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
using DevExpress.Persistent.Validation;

namespace NorneVio.Module.BusinessObjects.Spr
{
    [VisibleInReports(false)]
    [VisibleInDashboards(false)]
    [XafDisplayName("Termbase")]
    
    [ImageName("spr.termbase")]
    public class TranslationTermbase : EntityBaseSpr
    {
        #region Свойства
        string fFilePath;
        /// <summary>
        /// Posted immediately so the change handler can rename the record while the view is open;
        /// up to 1000 characters are stored.
        /// </summary>
        [ImmediatePostData]
        [XafDisplayName("File path")]
        [Size(1000)]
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
        
        /// <summary>
        /// Summary text produced by DoTransactions rather than typed by the user, which is why it
        /// is hidden from the detail view. Any edit to it is overwritten on the next call.
        /// </summary>
        string fLanguages;
        [XafDisplayName("Languages")]
        [Size(500)]
        [VisibleInDetailView(false)]
        public string Languages
        {
            get { return fLanguages; }
            set { SetPropertyValue(nameof(Languages), ref fLanguages, value); }
        }
        #endregion

        #region Реализация
        public TranslationTermbase(Session session) : base(session)
        {
            Changed += TranslationTermbase_Changed;
        }

        /// <summary>
        /// Returns early while isRestrictedForEditing is set, for unnamed changes, and for deleted
        /// objects. A non-blank FilePath such as D:\terms\medical.tbx sets Name to medical,
        /// overwriting the previous name. A path that Path rejects throws inside the try, and Name
        /// is left unchanged.
        /// </summary>
        private void TranslationTermbase_Changed(object sender, ObjectChangeEventArgs e)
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

        /// <summary>
        /// Runs the base steps first, then joins the Language names of the rows with "; " in
        /// collection order, skipping rows with no Language. Rows for English, none and German give
        /// "English; German", and no usable rows give an empty string. A Language with a null Name
        /// adds an empty entry between separators.
        /// </summary>
        public override void DoTransactions()
        {
            base.DoTransactions();

            Languages = string.Join("; ",
                    TranslationTermbaseLanguageCollection.Where(x => x.Language != null)
                    .Select(x => x.Language.Name).ToList());
        }
        #region Ассоциации


        /// <summary>
        /// Aggregated, so language rows are edited inside the termbase and deleted with it.
        /// </summary>
        [Association]
        [XafDisplayName("Language correspondence")]
        [Aggregated]
        public XPCollection<TranslationTermbaseLanguage> TranslationTermbaseLanguageCollection
        {
            get { return GetCollection<TranslationTermbaseLanguage>(nameof(TranslationTermbaseLanguageCollection)); }
        }

        
       
        #endregion
        #endregion
    }

    [VisibleInReports(false)]
    [VisibleInDashboards(false)]
    [ImageName("spr.cat_lang")]
    public class TranslationTermbaseLanguage : EntityBase
    {
        #region Свойства
        TranslationTermbase fTermbase;
        [Association]
        [XafDisplayName("Termbase")]
        [VisibleInListView(false)]
        public TranslationTermbase Termbase
        {
            get { return fTermbase; }
            set { SetPropertyValue(nameof(Termbase), ref fTermbase, value); }
        }

        /// <summary>
        /// Free text naming the language as the termbase file labels it. Nothing here checks it
        /// against the linked Language.
        /// </summary>
        string fLanguageIndex;
        [XafDisplayName("Language index name")]
        public string LanguageIndex
        {
            get { return fLanguageIndex; }
            set { SetPropertyValue(nameof(LanguageIndex), ref fLanguageIndex, value); }
        }

        Language fLanguage;
        [Association]
        [XafDisplayName("Corresponding language")]
        public Language Language
        {
            get { return fLanguage; }
            set { SetPropertyValue(nameof(Language), ref fLanguage, value); }
        }

        #endregion

        #region Реализация

        public TranslationTermbaseLanguage(Session session) : base(session) { }

        #endregion
    }
}
