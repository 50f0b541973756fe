/*
 * Shapes a job posting for JSON exchange. ProzJobPostingDomain carries the posting itself and
 * nests contact info, an offered rate and provider requirements. Every enum-typed property uses
 * StringEnumConverter, so enums are written and read as member names rather than numbers, and
 * renaming a member of JobPostingType or the other enums changes the wire format. Disciplines,
 * language services and software are referenced by integer id lists.
 */
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.ExpressApp.DC;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent]
    [Browsable(false)]
    public class ProzJobPostingDomain
    {
        public int id { get; set; }
        public string web_url { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingType type { get; set; }
        public string summary { get; set; }
        public string description { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingStatus status { get; set; }
        public DateTime time_posted { get; set; }
        public DateTime time_expires { get; set; }
        /// <summary>
        /// delivery_deadline is nullable, but time_posted and time_expires are not. Only the
        /// deadline can be null; a missing posted or expiry time reads as DateTime.MinValue.
        /// </summary>
        public DateTime? delivery_deadline { get; set; }
        public List<string> language_pairs { get; set; }
        public int volume_amount { get; set; }

        /// <summary>
        /// volume_unit and confidentiality are nullable enums and can stay null. The non-nullable
        /// enums in these classes fall back to the enum value 0 when the JSON omits them.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingUnit? volume_unit { get; set; }
        /// <summary>
        /// The posting names a single specific discipline id here, while provider_requirements
        /// holds lists of specific and general discipline ids.
        /// </summary>
        public int disc_spec_id { get; set; }
        public string disc_other { get; set; }
        public List<int> language_service_ids { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingContactMethod contact_method { get; set; }
        public ProzJobPostingContactInfoDomain contact_info { get; set; }
        public List<int> software_ids { get; set; }
        public ProzJobPostingRateDomain offered_rate { get; set; }
        public string payment_notes { get; set; }
        public ProzJobPostingRequirementsDomain provider_requirements { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingConfidentiality? confidentiality { get; set; }
        public string text_excerpt { get; set; }
        public bool text_excerpt_require_translation { get; set; }
    }

    [DomainComponent]
    [Browsable(false)]
    public class ProzJobPostingContactInfoDomain
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingContactType type { get; set; }
        /// <summary>
        /// Each contact field sits next to its own show_* flag, e.g. email with show_email. The
        /// flags are separate booleans, so filling in a value does not set its flag, and a flag can
        /// be true while the value is empty.
        /// </summary>
        public string email { get; set; }
        public bool show_email { get; set; }
        public string full_name { get; set; }
        public bool show_full_name { get; set; }
        public string job_title { get; set; }
        public bool show_job_title { get; set; }
        public string company { get; set; }
        public bool show_company { get; set; }
        public string url { get; set; }
        public bool show_url { get; set; }
        public string address { get; set; }
        public bool show_address { get; set; }
        public string city { get; set; }
        public bool show_city { get; set; }
        public string region { get; set; }
        public bool show_region { get; set; }
        public string postal_code { get; set; }
        public bool show_postal_code { get; set; }
        public string country { get; set; }
        public bool show_country { get; set; }
        public string phone { get; set; }
        public bool show_phone { get; set; }
        public string fax { get; set; }
        public bool show_fax { get; set; }
    }

    [DomainComponent]
    [Browsable(false)]
    public class ProzJobPostingRateDomain
    {
        /// <summary>
        /// amount is a float, unlike the decimal amounts in ProzInvoice, so a value such as 0.1 is
        /// stored only approximately.
        /// </summary>
        public float amount { get; set; }
        public string currency { get; set; }

        /// <summary>
        /// unit uses JobPostingUnit, the same enum as the posting's volume_unit, but here it is not
        /// nullable, so an absent unit becomes the enum value 0.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingUnit unit { get; set; }
    }

    [DomainComponent]
    [Browsable(false)]
    public class ProzJobPostingRequirementsDomain
    {
        /// <summary>
        /// members_only_until is nullable, so members-only can be set without an end date.
        /// </summary>
        public bool proz_members_only { get; set; }
        public DateTime? members_only_until { get; set; }
        public List<int> disc_gen_ids { get; set; }

        /// <summary>
        /// Disciplines, native language, software, country and account type each pair their value
        /// with their own JobPostingImportance field, sent by member name.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingImportance disc_gen_importance { get; set; }
        public List<int> disc_spec_ids { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingImportance disc_spec_importance { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingCredentials credentials { get; set; }
        public string native_language { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingImportance native_language_importance { get; set; }
        /// <summary>
        /// software is a list of integer ids, like the posting's software_ids.
        /// </summary>
        public List<int> software { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingImportance software_importance { get; set; }
        public string country { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingImportance country_importance { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingAccountType account_type { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public JobPostingImportance account_type_importance { get; set; }
        /// <summary>
        /// Free text for any requirement that the typed fields above do not cover.
        /// </summary>
        public string additional_requirements { get; set; }
    }
}
