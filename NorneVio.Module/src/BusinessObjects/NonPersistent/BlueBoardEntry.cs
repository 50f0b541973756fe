/*
 * Holds rating entries about an outsourcer, along with the small JSON shapes around them: contact
 * details, country codes, link objects, a single-entry wrapper and its list of Lwa records.
 * BlueBoardEntry is both read from JSON and written back. Json.NET calls its ShouldSerialize
 * methods by name, one per matching property, to decide which fields go out, so server-supplied
 * data such as the user summary is read in but never sent. The computed date, the *_full strings
 * and RatingDetailedAvailable carry JsonIgnore and exist only for display in XAF views. Customer
 * links an entry to the local customer record and is never serialized.
 */
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    /// <summary>
    /// XAF edits this object in its views and Json.NET posts it as JSON. Property names are used as
    /// JSON keys exactly as written, so renaming a property changes the wire format as well as the
    /// UI binding.
    /// </summary>
    [DomainComponent]
    [XafDisplayName("Blue Board entry")]
    [VisibleInReports(false)]
    [VisibleInDashboards(false)]
    public class BlueBoardEntry
    {
        #region Properties for SetBlueBoardRating and SetBlueBoardRemoval
        [Browsable(false)]
        public int id { get; set; }
        /// <summary>
        /// An unset id is the int default 0, and the JSON leaves it out. A non-zero id, e.g. 152,
        /// is written.
        /// </summary>
        public bool ShouldSerializeid() { if (id == 0) return false; return true; }

        /// <summary>
        /// blueboard_link, blueboard_id, user and the user_* fields are filled from incoming JSON.
        /// Their ShouldSerialize methods always return false, so none of them is ever written back.
        /// </summary>
        [Browsable(false)]
        public string blueboard_link { get; set; }
        public bool ShouldSerializeblueboard_link() { return false; }

        [Browsable(false)]
        public int blueboard_id { get; set; }
        public bool ShouldSerializeblueboard_id() { return false; }

        /// <summary>
        /// time_created has no ShouldSerialize method and no JsonIgnore, so it is always
        /// serialized. The read-only date property below is derived from it.
        /// </summary>
        [Browsable(false)]
        public string time_created { get; set; }

        [XafDisplayName("Date")]
        [JsonIgnore]
        public DateTime date
        {
            get
            {
                // DateTime.Parse uses the current culture. A null or unparseable time_created
                // throws inside the try, and the catch maps it to DateTime.MinValue, so the view
                // shows that value instead of failing.
                try
                {
                    return DateTime.Parse(time_created);
                }
                catch (Exception)
                {
                    return DateTime.MinValue;
                }
            }
        }

        public ProzUserSummary user { get; set; }
        public bool ShouldSerializeuser() { return false; }

        [XafDisplayName("User is ProZ.com member")]
        [VisibleInDetailView(false)]
        public bool user_is_proz_member { get; set; }
        public bool ShouldSerializeuser_is_proz_member() { return false; }

        [XafDisplayName("User is verified")]
        [VisibleInDetailView(false)]
        public bool user_is_id_verified { get; set; }
        public bool ShouldSerializeuser_is_id_verified() { return false; }

        [XafDisplayName("User registration date")]
        [VisibleInDetailView(false)]
        public string user_date_registered { get; set; }
        public bool ShouldSerializeuser_date_registered() { return false; }

        /// <summary>
        /// did_work_for, lwa, comment and comment_reply have no ShouldSerialize methods. They are
        /// always sent, even when false or 0.
        /// </summary>
        [XafDisplayName("I have worked for this outsourcer")]
        public bool did_work_for { get; set; }

        [XafDisplayName("LWA")]
        [EditorAlias("RatingEditor")]
        public int lwa { get; set; }

        [XafDisplayName("Comment")]
        [Size(200)]
        public string comment { get; set; }

        [XafDisplayName("Customer's reply")]
        [VisibleInDetailView(false)]
        public string comment_reply { get; set; }

        [XafDisplayName("Rating")]
        [EditorAlias("RatingEditor")]
        public int rating_ease { get; set; }
        /// <summary>
        /// A rating of 0 counts as not given and is left out of the JSON; only values above 0 are
        /// written. The other four rating_* fields follow the same rule, so no rating of 0 can ever
        /// be posted.
        /// </summary>
        public bool ShouldSerializerating_ease() { if (rating_ease > 0) return true; return false; }

        /// <summary>
        /// The rating_*_comment fields have no ShouldSerialize methods, so they are always
        /// serialized. They only show up in the matching *_full text when that rating is above 0.
        /// </summary>
        [XafDisplayName("Comment")]
        [Size(200)]
        public string rating_ease_comment { get; set; }

        /// <summary>
        /// Unlike the other four *_full properties, this one has no VisibleInDetailView(false), so
        /// it also appears in detail views.
        /// </summary>
        [XafDisplayName("Easy/enjoyable to work with")]
        [JsonIgnore]
        public string rating_ease_full
        {
            get
            {
                // Example: rating_ease 4 with comment "Fast" gives "4 (Fast)". A rating of 4 with
                // a blank comment gives "4 (", then the localized AvailableOnlyForPlusSubscribers
                // text from Captions\messages, then ")". A rating of 0 gives that localized text
                // alone. The other *_full properties follow the same three cases with their own
                // rating and comment.
                if (rating_ease > 0)
                {
                    var t = rating_ease.ToString();
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(rating_ease_comment))
                        t += " (" + rating_ease_comment + ")";
                    else
                        t += " (" + CaptionHelper.GetLocalizedText(@"Captions\messages", "AvailableOnlyForPlusSubscribers") + ")";
                    return t;
                }
                else
                    return CaptionHelper.GetLocalizedText(@"Captions\messages", "AvailableOnlyForPlusSubscribers");
            }
        }

        [XafDisplayName("Rating")]
        [EditorAlias("RatingEditor")]
        public int rating_quality { get; set; }
        public bool ShouldSerializerating_quality() { if (rating_quality > 0) return true; return false; }

        [XafDisplayName("Comment")]
        [Size(200)]
        public string rating_quality_comment { get; set; }

        /// <summary>
        /// Same three-way formatting as rating_ease_full, driven by rating_quality and
        /// rating_quality_comment.
        /// </summary>
        [XafDisplayName("Considers quality")]
        [VisibleInDetailView(false)]
        [JsonIgnore]
        public string rating_quality_full
        {
            get
            {
                if (rating_quality > 0)
                {
                    var t = rating_quality.ToString();
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(rating_quality_comment))
                        t += " (" + rating_quality_comment + ")";
                    else
                        t += " (" + CaptionHelper.GetLocalizedText(@"Captions\messages", "AvailableOnlyForPlusSubscribers") + ")";
                    return t;
                }
                else
                    return CaptionHelper.GetLocalizedText(@"Captions\messages", "AvailableOnlyForPlusSubscribers");
            }
        }

        [XafDisplayName("Rating")]
        [EditorAlias("RatingEditor")]
        public int rating_onboarding { get; set; }
        public bool ShouldSerializerating_onboarding() { if (rating_onboarding > 0) return true; return false; }

        [XafDisplayName("Comment")]
        [Size(200)]
        public string rating_onboarding_comment { get; set; }

        [XafDisplayName("Straightforward on-boarding")]
        [VisibleInDetailView(false)]
        [JsonIgnore]
        public string rating_onboarding_full
        {
            get
            {
                if (rating_onboarding > 0)
                {
                    var t = rating_onboarding.ToString();
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(rating_onboarding_comment))
                        t += " (" + rating_onboarding_comment + ")";
                    else
                        t += " (" + CaptionHelper.GetLocalizedText(@"Captions\messages", "AvailableOnlyForPlusSubscribers") + ")";
                    return t;
                }
                else
                    return CaptionHelper.GetLocalizedText(@"Captions\messages", "AvailableOnlyForPlusSubscribers");
            }
        }

        [XafDisplayName("Rating")]
        [EditorAlias("RatingEditor")]
        public int rating_adheres_terms { get; set; }
        public bool ShouldSerializerating_adheres_terms() { if (rating_adheres_terms > 0) return true; return false; }

        [XafDisplayName("Comment")]
        [Size(200)]
        public string rating_adheres_terms_comment { get; set; }

        [XafDisplayName("Adheres to terms")]
        [VisibleInDetailView(false)]
        [JsonIgnore]
        public string rating_adheres_terms_full
        {
            get
            {
                if (rating_adheres_terms > 0)
                {
                    var t = rating_adheres_terms.ToString();
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(rating_adheres_terms_comment))
                        t += " (" + rating_adheres_terms_comment + ")";
                    else
                        t += " (" + CaptionHelper.GetLocalizedText(@"Captions\messages", "AvailableOnlyForPlusSubscribers") + ")";
                    return t;
                }
                else
                    return CaptionHelper.GetLocalizedText(@"Captions\messages", "AvailableOnlyForPlusSubscribers");
            }
        }


        [XafDisplayName("Rating")]
        [EditorAlias("RatingEditor")]
        public int rating_payment_terms { get; set; }
        public bool ShouldSerializerating_payment_terms() { if (rating_payment_terms > 0) return true; return false; }

        [XafDisplayName("Comment")]
        [Size(200)]
        public string rating_payment_terms_comment { get; set; }

        [XafDisplayName("Reasonable payment terms")]
        [VisibleInDetailView(false)]
        [JsonIgnore]
        public string rating_payment_terms_full
        {
            get
            {
                if (rating_payment_terms > 0)
                {
                    var t = rating_payment_terms.ToString();
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(rating_payment_terms_comment))
                        t += " (" + rating_payment_terms_comment + ")";
                    else
                        t += " (" + CaptionHelper.GetLocalizedText(@"Captions\messages", "AvailableOnlyForPlusSubscribers") + ")";
                    return t;
                }
                else
                    return CaptionHelper.GetLocalizedText(@"Captions\messages", "AvailableOnlyForPlusSubscribers");
            }
        }

        [XafDisplayName("Alert about new entries")]
        public bool alert_new_entries { get; set; }
        /// <summary>
        /// alert_new_entries, saw_office and met_in_person are written only when true. A false
        /// value is left out of the JSON rather than sent.
        /// </summary>
        public bool ShouldSerializealert_new_entries() { return (alert_new_entries); }

        [XafDisplayName("I visited this outsourcer's office")]
        public bool saw_office { get; set; }
        public bool ShouldSerializesaw_office() { return (saw_office); }

        [XafDisplayName("I met a member of the outsourcer's staff in person")]
        public bool met_in_person { get; set; }
        public bool ShouldSerializemet_in_person() { return (met_in_person); }

        [XafDisplayName("Estimate of the size of the outsourcer's company")]
        [EditorAlias("BlueboardCompanySizeEditor")]
        public string company_size_estimate { get; set; }
        /// <summary>
        /// The estimate is written only when Helpers.Helpers.IsNullOrWhiteSpace reports false, so
        /// blank text is never sent.
        /// </summary>
        public bool ShouldSerializecompany_size_estimate() { return (!Helpers.Helpers.IsNullOrWhiteSpace(company_size_estimate)); }

        [XafDisplayName("Number of years the outsourcer has been in business")]
        [EditorAlias("BlueboardYearsInBusinessEditor")]
        public int years_in_business { get; set; }
        /// <summary>
        /// Zero passes this &gt;= 0 check and is sent, unlike the ratings. Only a negative value,
        /// e.g. -1, is left out. num_projects uses the same rule.
        /// </summary>
        public bool ShouldSerializeyears_in_business() { if (years_in_business >= 0) return true; return false; }

        [XafDisplayName("The number of projects I have completed for the outsourcer")]
        [EditorAlias("BlueboardNumberOfProjectsEditor")]
        public int num_projects { get; set; }
        public bool ShouldSerializenum_projects() { if (num_projects >= 0) return true; return false; }

        /// <summary>
        /// vet_status is hidden from the detail view but has no ShouldSerialize method, so it is
        /// still serialized.
        /// </summary>
        [XafDisplayName("Vetting status")]
        [VisibleInDetailView(false)]
        public string vet_status { get; set; }

        [XafDisplayName("Details available")]
        [JsonIgnore]
        public bool RatingDetailedAvailable
        {
            get
            {
                // Only the five detailed ratings count. An entry with lwa 5 and every rating_* at
                // 0 reports false.
                if (rating_quality > 0 || rating_ease > 0 || rating_onboarding > 0 || rating_adheres_terms > 0 || rating_payment_terms > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// op and removal_reason have no ShouldSerialize methods, so they travel with every
        /// serialized entry, whatever their value.
        /// </summary>
        [Browsable(false)]
        public string op { get; set; }

        /// <summary>
        /// Remove or flag the entry
        /// </summary>
        [XafDisplayName("Removal reason")]
        [Browsable(false)]
        public string removal_reason { get; set; }
        #endregion

        /// <summary>
        /// The customer record the BlueBoardEntry belongs to
        /// </summary>
        [Browsable(false)]
        [JsonIgnore]
        public Customer Customer { get; set; }
    }

    /// <summary>
    /// Plain contact shape with no logic. Json.NET matches its snake_case property names to JSON
    /// keys directly. ContactDetails below carries the same ten fields in a different order.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class BlueBoardContactInfo
    {
        public string name { get; set; }
        public string contact_name { get; set; }
        public string address { get; set; }
        public string city { get; set; }
        public string region { get; set; }
        public string postal_code { get; set; }
        public string country { get; set; }
        public string uri { get; set; }
        public string phone { get; set; }
        public string fax { get; set; }
    }

    [DomainComponent]
    [Browsable(false)]
    public class CountryCode
    {
        public string country_code { get; set; }
        public string country_name { get; set; }
    }

    /// <summary>
    /// self, next and prev each wrap an object holding one href string. When the JSON omits one of
    /// them, that property stays null.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class Link
    {
        public LinkHref self { get; set; }
        public LinkHref next { get; set; }
        public LinkHref prev { get; set; }
    }

    [DomainComponent]
    [Browsable(false)]
    public class LinkHref
    {
        public string href { get; set; }
    }

    /// <summary>
    /// Bundles one entry's contact_fields with its list of Lwa records. Either stays null when the
    /// JSON omits it.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class BlueBoardSingleEntry
    {
        public ContactDetails contact_fields { get; set; }
        public System.Collections.Generic.List<Lwa> lwas { get; set; }
    }

    [DomainComponent]
    [Browsable(false)]
    public class ContactDetails
    {
        public string address { get; set; }
        public string city { get; set; }
        public string contact_name { get; set; }
        public string country { get; set; }
        public string fax { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
        public string postal_code { get; set; }
        public string region { get; set; }
        public string uri { get; set; }
    }

    /// <summary>
    /// One Lwa record holds the provider's identity and standing fields, the comment with its
    /// reply, and the integer lwa value. time is kept as a raw string and nothing here parses it.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class Lwa
    {
        public Int32 provider_id { get; set; }
        public string provider_uuid { get; set; }
        public string provider_name { get; set; }
        public string provider_account_type { get; set; }
        public string provider_profile_image { get; set; }
        public string provider_kudoz { get; set; }
        public Int32 provider_browniz { get; set; }
        public bool provider_is_member { get; set; }
        public bool provider_is_verified { get; set; }
        public string time { get; set; }
        public string comment { get; set; }
        public string comment_reply { get; set; }
        public Int32 lwa { get; set; }
    }

}
