/*
 * Holds one job offer as an XPO persistent object and keeps three lookup choices beside plain
 * codes: the specific discipline, the required native language and the required country. When a
 * user picks or clears one of those objects, ProzJobPosting_Changed copies its code into the
 * matching code property, or writes 0 or an empty string when it is cleared. When a record is read
 * back, OnLoaded looks each stored code up in the lists from SessionParametersProz and puts the
 * matching object back. The same lists feed the lookup editors through the data-source properties,
 * and new records get starting dates, a unit and a status in AfterConstruction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NorneVio.Module.BusinessObjects.Other
{
    /// <summary>
    /// Shown under its own navigation group and kept out of dashboards and reports; persistence and
    /// the isRestrictedForEditing flag read by the change handler come from EntityBase.
    /// </summary>
    [NavigationItem("ProZ.com")]
    [XafDisplayName("ProZ.com job posting")]
    [ImageName("other.jobpost")]
    [VisibleInDashboards(false), VisibleInReports(false)]
    public class ProzJobPosting : EntityBase
    {
        /// <summary>
        /// The handler is attached in the constructor, so it is live for new and loaded instances
        /// alike, and every later SetPropertyValue call on this object reaches it.
        /// </summary>
        public ProzJobPosting(Session session)
            : base(session)
        {
            Changed += ProzJobPosting_Changed;
        }

        /// <summary>
        /// Keeps each code property in step with its lookup object, so only the code has to be
        /// relied on to find the object again after a reload.
        /// </summary>
        private void ProzJobPosting_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Nothing is synced while editing is restricted, when no property name is given or
            // once the object is deleted, so those states never rewrite the stored codes.
            if (this.isRestrictedForEditing || Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName) || this.IsDeleted) return;

            // The code is read from this.discipline rather than from e.NewValue; both hold the new
            // value here, because SetPropertyValue stores the value before raising Changed.
            if (e.PropertyName == "discipline")
            {
                // Example: picking a discipline whose disc_spec_id is 123 stores 123, and clearing
                // it stores 0, which OnLoaded treats as no discipline.
                if (e.NewValue != null)
                    this.disc_spec_id = this.discipline.disc_spec_id;
                else this.disc_spec_id = 0;
            }
            else if (e.PropertyName == "req_native_language")
            {
                // Clearing writes an empty string rather than null; OnLoaded's whitespace check
                // skips the lookup for both, so either means no native language.
                if (req_native_language != null)
                    req_native_language_id = req_native_language.language_code;
                else req_native_language_id = String.Empty;
            }
            else if (e.PropertyName == "req_country")
            {
                // Same rule as for the native language: the country code is set from the picked
                // country, or to an empty string when it is cleared.
                if (req_country != null)
                    req_country_id = req_country.country_code;
                else req_country_id = String.Empty;
            }
        }

        /// <summary>
        /// Runs only for newly created objects, not on load, so these defaults never overwrite
        /// stored values.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            time_posted = DateTime.Now;
            // Local time is used for both dates. Example: a posting created at 14:30 on the 3rd
            // expires at about 14:30 on the 10th.
            time_expires = DateTime.Now.AddDays(7);
            volume_unit = JobPostingUnit.word;
            status = JobPostingStatus.pending;
        }

        /// <summary>
        /// Rebuilds the lookup objects from the stored codes once the persistent values are in
        /// place.
        /// </summary>
        protected override void OnLoaded()
        {
            base.OnLoaded();

            // A code of 0 means no discipline, matching what the change handler writes on clear.
            if (disc_spec_id > 0)
            {
                // The list may be null; the discipline then stays null, but disc_spec_id is left
                // untouched.
                var disciplines = SessionParametersProz.GetProzDisciplinsSpecific();
                if (disciplines != null)
                    discipline = disciplines.FirstOrDefault(x => x.disc_spec_id == disc_spec_id);
            }

            if (!Helpers.Helpers.IsNullOrWhiteSpace(req_native_language_id))
            {
                // Same pattern: skipped for an empty code, tolerant of a null list, and a missing
                // match leaves the code as it is.
                var languages = SessionParametersProz.GetProzLanguages();
                if (languages != null)
                    req_native_language = languages.FirstOrDefault(x => x.language_code == req_native_language_id);
            }

            if (!Helpers.Helpers.IsNullOrWhiteSpace(req_country_id))
            {
                var countries = SessionParametersProz.GetProzCountries();
                if (countries != null)
                    req_country = countries.FirstOrDefault(x => x.country_code == req_country_id);
            }
        }

        #region ProZ.com API fields

        /// <summary>
        /// Hidden from the UI and left out of clones, so a copied posting does not carry this value
        /// over.
        /// </summary>
        [Browsable(false)]
        [NonCloneable]
        public int id_ext { get; set; }

        /// <summary>
        /// Hidden in the detail view and not cloned; unlike the auto-properties around it, it
        /// raises change notification through SetPropertyValue.
        /// </summary>
        [XafDisplayName("Posted")]
        [VisibleInDetailView(false)]
        [NonCloneable]
        public bool Posted
        {
            get => fPosted;
            set => SetPropertyValue(nameof(Posted), ref fPosted, value);
        }

        /// <summary>
        /// Read-only in the UI and not copied by cloning.
        /// </summary>
        [XafDisplayName("Job URL-address")]
        [ModelDefault("AllowEdit", "False")]
        [NonCloneable]
        public string web_url { get; set; }

        /// <summary>
        /// StringEnumConverter writes this enum to JSON by member name instead of by number; the
        /// same attribute on other enum properties does the same.
        /// </summary>
        [XafDisplayName("Job type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingType type { get; set; }

        /// <summary>
        /// Limits the database column to 200 characters.
        /// </summary>
        [Size(200)]
        [XafDisplayName("Short summary")]
        public string summary { get; set; }

        /// <summary>
        /// Size(-1) maps the column to unlimited length.
        /// </summary>
        [Size(-1)]
        [XafDisplayName("Detailed job description")]
        public string description { get; set; }

        /// <summary>
        /// Read-only in the UI; AfterConstruction sets it to pending for new objects.
        /// </summary>
        [XafDisplayName("Status")]
        [NonCloneable]
        [ModelDefault("AllowEdit", "False")]
        public JobPostingStatus status { get; set; }

        /// <summary>
        /// Filled with the creation time by AfterConstruction and read-only in the UI.
        /// </summary>
        [XafDisplayName("Post date")]
        [ModelDefault("AllowEdit", "False")]
        [NonCloneable]
        public DateTime time_posted { get; set; }

        /// <summary>
        /// Not cloned; AfterConstruction sets it seven days after creation.
        /// </summary>
        [XafDisplayName("Expire date")]
        [NonCloneable]
        public DateTime time_expires { get; set; }

        /// <summary>
        /// Nullable, so a posting can be saved without a delivery deadline.
        /// </summary>
        [XafDisplayName("Delivery deadline")]
        public DateTime? delivery_deadline { get; set; }

        [XafDisplayName("Job volume")]
        public int volume_amount { get; set; }

        [XafDisplayName("Volume units")]
        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingUnit volume_unit { get; set; }

        /// <summary>
        /// The persisted discipline code, hidden from the UI and written by the change handler; 0
        /// means none.
        /// </summary>
        [Browsable(false)]
        public int disc_spec_id
        {
            get => fdisc_spec_id;
            set => SetPropertyValue(nameof(disc_spec_id), ref fdisc_spec_id, value);
        }

        /// <summary>
        /// Not stored; OnLoaded restores it from disc_spec_id, and the editor offers the entries of
        /// the disciplines list.
        /// </summary>
        [XafDisplayName("Discipline")]
        [NonPersistent]
        [DataSourceProperty(nameof(disciplines))]
        public ProzDiscipline discipline
        {
            get => fDiscipline;
            set => SetPropertyValue(nameof(discipline), ref fDiscipline, value);
        }

        /// <summary>
        /// Free text used alongside the discipline lookup; nothing in this class links the two.
        /// </summary>
        [XafDisplayName("Other discipline")]
        [ToolTip("If default list does not contain necessary value")]
        public string disc_other
        {
            get => fdisc_other;
            set => SetPropertyValue(nameof(disc_other), ref fdisc_other, value);
        }

        /// <summary>
        /// Aggregated children belong to this posting and are deleted with it; JsonIgnore keeps the
        /// collection out of JSON output.
        /// </summary>
        [Association]
        [XafDisplayName("Required language services")]
        [JsonIgnore]
        [Aggregated]
        public XPCollection<ProzJobPostingLanguageService> ProzJobPostingLanguageServiceCollection => GetCollection<ProzJobPostingLanguageService>(nameof(ProzJobPostingLanguageServiceCollection));

        [XafDisplayName("Contact method")]
        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingContactMethod contact_method
        {
            get => fcontact_method;
            set => SetPropertyValue(nameof(contact_method), ref fcontact_method, value);
        }

        /// <summary>
        /// Assigned through SetPropertyValue, so replacing the contact info raises Changed, which
        /// the handler ignores for this property.
        /// </summary>
        [XafDisplayName("Contact info")]
        public ProzJobPostingContactInfo contact_info
        {
            get => fcontact_info;
            set => SetPropertyValue(nameof(contact_info), ref fcontact_info, value);
        }

        /// <summary>
        /// This rate field and the currency and unit fields below are left out of JSON output.
        /// </summary>
        [XafDisplayName("Rate")]
        [JsonIgnore]
        public float RateAmount
        {
            get => fRateAmount;
            set => SetPropertyValue(nameof(RateAmount), ref fRateAmount, value);
        }

        [XafDisplayName("Currency")]
        [JsonIgnore]
        public Currency RateCurrency
        {
            get => fRateCurrency;
            set => SetPropertyValue(nameof(RateCurrency), ref fRateCurrency, value);
        }

        [XafDisplayName("Unit")]
        [JsonIgnore]
        public JobPostingUnit RateUnit
        {
            get => fRateUnit;
            set => SetPropertyValue(nameof(RateUnit), ref fRateUnit, value);
        }

        [XafDisplayName("Only for ProZ.com members")]
        [JsonIgnore]
        public bool Req_proz_members_only
        {
            get => fReq_proz_members_only;
            set => SetPropertyValue(nameof(Req_proz_members_only), ref fReq_proz_members_only, value);
        }

        /// <summary>
        /// Null means the members-only requirement never expires; not cloned and, unlike the
        /// members-only flag, not excluded from JSON.
        /// </summary>
        [XafDisplayName("The date when the 'Only for ProZ.com members' requirement expires.")]
        [ToolTip("Leave empty if it never expires.")]
        [NonCloneable]
        public DateTime? Req_members_only_until
        {
            get => fReq_members_only_until;
            set => SetPropertyValue(nameof(Req_members_only_until), ref fReq_members_only_until, value);
        }

        /// <summary>
        /// Aggregated like the other requirement collections, so its rows are removed together with
        /// the posting.
        /// </summary>
        [Association]
        [XafDisplayName("General disciplines")]
        [JsonIgnore]
        [Aggregated]
        public XPCollection<ProzJobPostingSpecializationGeneral> ProzJobPostingSpecializationGeneralCollection => GetCollection<ProzJobPostingSpecializationGeneral>(nameof(ProzJobPostingSpecializationGeneralCollection));

        [XafDisplayName("Importance")]
        [JsonIgnore]
        public JobPostingImportance req_disc_gen_importance
        {
            get => freq_disc_gen_importance;
            set => SetPropertyValue(nameof(req_disc_gen_importance), ref freq_disc_gen_importance, value);
        }

        [Association]
        [XafDisplayName("Specific disciplines")]
        [JsonIgnore]
        [Aggregated]
        public XPCollection<ProzJobPostingSpecializationSpecific> ProzJobPostingSpecializationSpecificCollection => GetCollection<ProzJobPostingSpecializationSpecific>(nameof(ProzJobPostingSpecializationSpecificCollection));

        /// <summary>
        /// Neither aggregated nor JSON-ignored: its items are included in JSON output and are not
        /// deleted with the posting.
        /// </summary>
        [Association]
        [XafDisplayName("Language pairs")]
        public XPCollection<LanguageCombination> LanguageCombinationCollection => GetCollection<LanguageCombination>(nameof(LanguageCombinationCollection));

        [XafDisplayName("Importance")]
        [JsonIgnore]
        public JobPostingImportance req_disc_spec_importance
        {
            get => freq_disc_spec_importance;
            set => SetPropertyValue(nameof(req_disc_spec_importance), ref freq_disc_spec_importance, value);
        }

        [XafDisplayName("Credentials")]
        [ToolTip("Leave empty if credentials are not required")]
        [JsonIgnore]
        public JobPostingCredentials req_credentials
        {
            get => freq_credentials;
            set => SetPropertyValue(nameof(req_credentials), ref freq_credentials, value);
        }

        /// <summary>
        /// Hidden, persisted language code kept by the change handler; an empty string means none.
        /// </summary>
        [Browsable(false)]
        public string req_native_language_id
        {
            get => freq_native_language_id;
            set => SetPropertyValue(nameof(req_native_language_id), ref freq_native_language_id, value);
        }

        /// <summary>
        /// The editor offers the entries of the languages list; OnLoaded restores the object from
        /// req_native_language_id.
        /// </summary>
        [XafDisplayName("Native language")]
        [ToolTip("Leave empty if native language is not required")]
        [DataSourceProperty(nameof(languages))]
        public ProzLanguage req_native_language
        {
            get => freq_native_language;
            set => SetPropertyValue(nameof(req_native_language), ref freq_native_language, value);
        }

        [XafDisplayName("Importance")]
        [JsonIgnore]
        public JobPostingImportance req_native_language_importance
        {
            get => freq_native_language_importance;
            set => SetPropertyValue(nameof(req_native_language_importance), ref freq_native_language_importance, value);
        }

        [Association]
        [XafDisplayName("Software")]
        [JsonIgnore]
        [Aggregated]
        public XPCollection<ProzJobPostingSoftware> ProzJobPostingSoftwareCollection => GetCollection<ProzJobPostingSoftware>(nameof(ProzJobPostingSoftwareCollection));

        [XafDisplayName("Importance")]
        [ToolTip("Leave empty if not required")]
        [JsonIgnore]
        public JobPostingImportance req_software_importance
        {
            get => freq_software_importance;
            set => SetPropertyValue(nameof(req_software_importance), ref freq_software_importance, value);
        }

        /// <summary>
        /// Hidden, persisted country code kept by the change handler; an empty string means none.
        /// </summary>
        [Browsable(false)]
        public string req_country_id
        {
            get => freq_country_id;
            set => SetPropertyValue(nameof(req_country_id), ref freq_country_id, value);
        }

        /// <summary>
        /// The editor offers the entries of the countries list; OnLoaded restores the object from
        /// req_country_id.
        /// </summary>
        [XafDisplayName("Country")]
        [ToolTip("Leave empty if not required")]
        [DataSourceProperty(nameof(countries))]
        public ProzCountry req_country
        {
            get => freq_country;
            set => SetPropertyValue(nameof(req_country), ref freq_country, value);
        }

        [XafDisplayName("Importance")]
        [ToolTip("Leave empty if not required")]
        [JsonIgnore]
        public JobPostingImportance req_country_importance
        {
            get => freq_country_importance;
            set => SetPropertyValue(nameof(req_country_importance), ref freq_country_importance, value);
        }

        [XafDisplayName("Account type")]
        [ToolTip("Leave empty if not required")]
        [JsonIgnore]
        public JobPostingAccountType req_account_type
        {
            get => freq_account_type;
            set => SetPropertyValue(nameof(req_account_type), ref freq_account_type, value);
        }

        [XafDisplayName("Importance")]
        [JsonIgnore]
        public JobPostingImportance req_account_type_importance
        {
            get => freq_account_type_importance;
            set => SetPropertyValue(nameof(req_account_type_importance), ref freq_account_type_importance, value);
        }

        /// <summary>
        /// Limited to 500 characters and left out of JSON output.
        /// </summary>
        [XafDisplayName("Additional requirements")]
        [Size(500)]
        [JsonIgnore]
        public string req_additional_requirements
        {
            get => freq_additional_requirements;
            set => SetPropertyValue(nameof(req_additional_requirements), ref freq_additional_requirements, value);
        }

        /// <summary>
        /// Limited to 1000 characters.
        /// </summary>
        [XafDisplayName("Payment notes")]
        [Size(1000)]
        public string payment_notes
        {
            get => fpayment_notes;
            set => SetPropertyValue(nameof(payment_notes), ref fpayment_notes, value);
        }

        [XafDisplayName("Confidentiality level")]
        public JobPostingConfidentiality confidentiality
        {
            get => fconfidentiality;
            set => SetPropertyValue(nameof(confidentiality), ref fconfidentiality, value);
        }

        /// <summary>
        /// Limited to 2000 characters.
        /// </summary>
        [XafDisplayName("Text example")]
        [Size(2000)]
        public string text_excerpt
        {
            get => ftext_excerpt;
            set => SetPropertyValue(nameof(text_excerpt), ref ftext_excerpt, value);
        }

        [XafDisplayName("Require translation")]
        public bool text_excerpt_require_translation
        {
            get => ftext_excerpt_require_translation;
            set => SetPropertyValue(nameof(text_excerpt_require_translation), ref ftext_excerpt_require_translation, value);
        }

        #region Data-sources

        /// <summary>
        /// Each read calls SessionParametersProz again rather than caching the list on this object;
        /// a null result is possible, which OnLoaded guards against.
        /// </summary>
        [NonPersistent]
        [Browsable(false)]
        public List<ProzLanguage> languages => SessionParametersProz.GetProzLanguages();

        [NonPersistent]
        [Browsable(false)]
        public List<ProzDiscipline> disciplines => SessionParametersProz.GetProzDisciplinsSpecific();

        [NonPersistent]
        [Browsable(false)]
        public List<ProzCountry> countries => SessionParametersProz.GetProzCountries();

        #endregion

        #region Fields

        /// <summary>
        /// Backing fields for the SetPropertyValue properties; assign through the properties, since
        /// writing a field directly raises no Changed event and skips the code sync.
        /// </summary>
        private bool fPosted;
        private int fdisc_spec_id;
        private ProzDiscipline fDiscipline;
        private string fdisc_other;
        private JobPostingContactMethod fcontact_method;
        private ProzJobPostingContactInfo fcontact_info;
        private float fRateAmount;
        private Currency fRateCurrency;
        private JobPostingUnit fRateUnit;
        private bool fReq_proz_members_only;
        private DateTime? fReq_members_only_until;
        private JobPostingImportance freq_disc_gen_importance;
        private JobPostingImportance freq_disc_spec_importance;
        private JobPostingCredentials freq_credentials;
        private string freq_native_language_id;
        private ProzLanguage freq_native_language;
        private JobPostingImportance freq_native_language_importance;
        private JobPostingImportance freq_software_importance;
        private string freq_country_id;
        private ProzCountry freq_country;
        private JobPostingImportance freq_country_importance;
        private JobPostingAccountType freq_account_type;
        private JobPostingImportance freq_account_type_importance;
        private string freq_additional_requirements;
        private string fpayment_notes;
        private JobPostingConfidentiality fconfidentiality;
        private string ftext_excerpt;
        private bool ftext_excerpt_require_translation;

        #endregion

        #endregion
    }
}
