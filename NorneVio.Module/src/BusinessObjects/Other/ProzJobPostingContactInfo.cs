/*
 * Holds the contact details shown on a job posting: contact type, e-mail, name, job title,
 * company, web address, postal address, country, phone and fax, with a show flag beside most of
 * them. The country is persisted only as a code string in country. country_int is a non-persistent
 * ProzCountry picked from the list SessionParametersProz supplies. OnLoaded rebuilds country_int
 * from the stored code, and the Changed handler copies a newly picked country's code back into
 * country. New objects are pre-filled from the first User the session returns, and Str supplies
 * the caption used as the default property.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.Collections.Generic;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.BusinessObjects.Other
{
    [VisibleInDashboards(false), VisibleInReports(false), DefaultProperty(nameof(Str))]
    [XafDisplayName("Contact info")]
    [ImageName("other.contact")]
    public class ProzJobPostingContactInfo : EntityBase
    {
        #region ctor

        public ProzJobPostingContactInfo(Session session) : base(session) 
        {
            // The handler stays attached for the object's lifetime and runs after every property
            // change raised through SetPropertyValue, including the ones made by AfterConstruction
            // and OnLoaded.
            Changed += ProzJobPostingContactInfo_Changed;
        }

        private void ProzJobPostingContactInfo_Changed(object sender, ObjectChangeEventArgs e)
        {
            // The sync is skipped while isRestrictedForEditing is set, for a change event that
            // carries no property name, and for a deleted object.
            if (isRestrictedForEditing || e.PropertyName.IsNullOrWhiteSpace() || IsDeleted) { return; }

            // The picked country's code is copied, and clearing country_int clears the stored
            // code. For example, picking an
            // entry whose country_code is "DE" writes "DE" into country. That assignment raises
            // Changed again with the name country, which does not match here, so it does not loop.
            if (e.PropertyName == nameof(country_int)) { country = country_int?.country_code; }
        }

        /// <summary>
        /// Rebuilds the non-persistent country_int from the persisted code, because XPO does not
        /// save country_int. When country_int is already set or the code is blank, nothing happens.
        /// </summary>
        protected override void OnLoaded()
        {
            base.OnLoaded();

            if (country_int == null && !country.IsNullOrWhiteSpace())
            {
                var countries = SessionParametersProz.GetProzCountries();

                if (countries != null)
                {
                    // The match is an exact, case-sensitive comparison, and the first match wins.
                    // If no entry matches, country_int stays null while country keeps its code.
                    country_int = countries.FirstOrDefault(x => x.country_code == country);
                }
            }
        }

        /// <summary>
        /// Builds the caption from the contact type, then adds the full name and the company, each
        /// only when it is not blank, joined by " / ". For example, full name X with a blank
        /// company gives "&lt;type&gt; / X". JsonIgnore keeps this computed text out of JSON.
        /// </summary>
        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        [JsonIgnore]
        public string Str
        {
            get
            {
                string value = type.ToString();

                if (!full_name.IsNullOrWhiteSpace()) { value += " / " + full_name; }
                if (!company.IsNullOrWhiteSpace()) { value += " / " + company; }

                return value;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// StringEnumConverter writes the contact type to JSON as its enum member name rather than
        /// its number.
        /// </summary>
        [XafDisplayName("Contact type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingContactType type
        {
            get { return ftype; }
            set { SetPropertyValue(nameof(type), ref ftype, value); }
        }

        private JobPostingContactType ftype;

        [XafDisplayName("E-mail")]
        public string email
        {
            get { return femail; }
            set { SetPropertyValue(nameof(email), ref femail, value); }
        }

        private string femail;

        [XafDisplayName("Show email")]
        public bool show_email
        {
            get { return fshow_email; }
            set { SetPropertyValue(nameof(show_email), ref fshow_email, value); }
        }

        private bool fshow_email;

        [XafDisplayName("Full name")]
        public string full_name
        {
            get { return ffull_name; }
            set { SetPropertyValue(nameof(full_name), ref ffull_name, value); }
        }

        private string ffull_name;

        [XafDisplayName("Show full name")]
        public bool show_full_name
        {
            get { return fshow_full_name; }
            set { SetPropertyValue(nameof(show_full_name), ref fshow_full_name, value); }
        }

        private bool fshow_full_name;

        [XafDisplayName("Job title")]
        public string job_title
        {
            get { return fjob_title; }
            set { SetPropertyValue(nameof(job_title), ref fjob_title, value); }
        }

        private string fjob_title;

        [XafDisplayName("Show job title")]
        public bool show_job_title
        {
            get { return fshow_job_title; }
            set { SetPropertyValue(nameof(show_job_title), ref fshow_job_title, value); }
        }

        private bool fshow_job_title;

        [XafDisplayName("Company")]
        public string company
        {
            get { return fcompany; }
            set { SetPropertyValue(nameof(company), ref fcompany, value); }
        }

        private string fcompany;

        [XafDisplayName("Show company")]
        public bool show_company
        {
            get { return fshow_company; }
            set { SetPropertyValue(nameof(show_company), ref fshow_company, value); }
        }

        private bool fshow_company;

        [XafDisplayName("URL")]
        public string url
        {
            get { return furl; }
            set { SetPropertyValue(nameof(url), ref furl, value); }
        }

        private string furl;

        [XafDisplayName("Show URL")]
        public bool show_url
        {
            get { return fshow_url; }
            set { SetPropertyValue(nameof(show_url), ref fshow_url, value); }
        }

        private bool fshow_url;

        /// <summary>
        /// Size(1000) gives the address column room for up to 1000 characters instead of XPO's
        /// default string length.
        /// </summary>
        [XafDisplayName("Address"), Size(1000)]
        public string address
        {
            get { return faddress; }
            set { SetPropertyValue(nameof(address), ref faddress, value); }
        }

        private string faddress;

        [XafDisplayName("Show address")]
        public bool show_address
        {
            get { return fshow_address; }
            set { SetPropertyValue(nameof(show_address), ref fshow_address, value); }
        }

        private bool fshow_address;

        [XafDisplayName("City")]
        public string city
        {
            get { return fcity; }
            set { SetPropertyValue(nameof(city), ref fcity, value); }
        }

        private string fcity;

        [XafDisplayName("Show city")]
        public bool show_city
        {
            get { return fshow_city; }
            set { SetPropertyValue(nameof(show_city), ref fshow_city, value); }
        }

        private bool fshow_city;

        [XafDisplayName("Region")]
        public string region
        {
            get { return fregion; }
            set { SetPropertyValue(nameof(region), ref fregion, value); }
        }

        private string fregion;

        [XafDisplayName("Show region")]
        public bool show_region
        {
            get { return fshow_region; }
            set { SetPropertyValue(nameof(show_region), ref fshow_region, value); }
        }

        private bool fshow_region;

        [XafDisplayName("Postal code")]
        public string postal_code
        {
            get { return fpostal_code; }
            set { SetPropertyValue(nameof(postal_code), ref fpostal_code, value); }
        }

        private string fpostal_code;

        [XafDisplayName("Show postal code")]
        public bool show_postal_code
        {
            get { return fshow_postal_code; }
            set { SetPropertyValue(nameof(show_postal_code), ref fshow_postal_code, value); }
        }

        private bool fshow_postal_code;

        /// <summary>
        /// country holds the persisted country code. It is hidden from views, and users change it
        /// only by picking country_int.
        /// </summary>
        [Browsable(false)]
        public string country
        {
            get { return fcountry; }
            set { SetPropertyValue(nameof(country), ref fcountry, value); }
        }

        private string fcountry;

        /// <summary>
        /// XPO does not save country_int. The lookup offers the items of countries, and a pick
        /// reaches country through the Changed handler.
        /// </summary>
        [XafDisplayName("Country"), NonPersistent, DataSourceProperty(nameof(countries))]
        public ProzCountry country_int
        {
            get { return fcountry_int; }
            set { SetPropertyValue(nameof(country_int), ref fcountry_int, value); }
        }

        private ProzCountry fcountry_int;

        [XafDisplayName("Show country")]
        public bool show_country
        {
            get { return fshow_country; }
            set { SetPropertyValue(nameof(show_country), ref fshow_country, value); }
        }

        private bool fshow_country;

        [XafDisplayName("Phone")]
        public string phone
        {
            get { return fphone; }
            set { SetPropertyValue(nameof(phone), ref fphone, value); }
        }

        private string fphone;

        [XafDisplayName("Show phone")]
        public bool show_phone
        {
            get { return fshow_phone; }
            set { SetPropertyValue(nameof(show_phone), ref fshow_phone, value); }
        }

        private bool fshow_phone;

        [XafDisplayName("Fax")]
        public string fax
        {
            get { return ffax; }
            set { SetPropertyValue(nameof(fax), ref ffax, value); }
        }

        private string ffax;

        [XafDisplayName("Show fax")]
        public bool show_fax
        {
            get { return fshow_fax; }
            set { SetPropertyValue(nameof(show_fax), ref fshow_fax, value); }
        }

        private bool fshow_fax;

        #endregion

        #region Others

        /// <summary>
        /// countries is read fresh from SessionParametersProz.GetProzCountries each time and is not
        /// cached here. OnLoaded allows for that call returning null.
        /// </summary>
        [NonPersistent, Browsable(false)]
        public List<ProzCountry> countries
        {
            get { return SessionParametersProz.GetProzCountries(); }
        }

        /// <summary>
        /// AfterConstruction runs for newly created objects, not loaded ones. It copies the contact
        /// fields from the first User the session query returns. With no user, every field keeps
        /// its default. No ordering is applied, so which user counts as first is not fixed here.
        /// Show flags, job title, region and country are not pre-filled, and each assignment passes
        /// through the Changed handler without touching country.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            var user = Session.Query<User>().FirstOrDefault();

            if (user == null) { return; }

            full_name = user.FullName;
            address = user.Address;
            city = user.City;
            postal_code = user.Zip;
            email = user.Email;
            fax = user.Fax;
            phone = user.Phone;
            company = user.CompanyName;
            url = user.Web;
        }

        #endregion
    }
}
