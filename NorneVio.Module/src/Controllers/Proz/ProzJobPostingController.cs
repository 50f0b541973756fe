/*
 * Publishes the current job posting to the translator marketplace, imports existing postings back
 * into the local object space, and opens a list of saved contact records, each through its own
 * action on ProzJobPosting views. Publishing first checks every language pair against the cached
 * marketplace language list. It then builds a JSON document field by field from the current
 * object, posts it, and on success writes the returned status and external id back and commits.
 * Importing fetches postings, finds each local record by that same external id or creates one,
 * copies the fields across, links reference data found in the cached lists, and commits once at
 * the end. The controller keeps no state of its own beyond its actions.
 */
using System;
using System.ServiceModel.Channels;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Other;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using NorneVio.Module.BusinessObjects.NonPersistent;
using System.Dynamic;

namespace NorneVio.Module.Controllers.Proz
{
    /// <summary>
    /// Runs only for views whose objects are ProzJobPosting, as set in the constructor. Each action
    /// then narrows further to a detail or list view in InitializeComponent.
    /// </summary>
    public class ProzJobPostingController : ViewController
    {
        /// <summary>
        /// Container that owns the three actions, so Dispose releases them together with the
        /// controller.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private SimpleAction ProzJobPostingSend;
        private SimpleAction ProzJobPostingImportAction;
        private SimpleAction ProzJobPostingManageContactInfoAction;

        /// <summary>
        /// InitializeComponent must run first because it creates the actions that OnActivated later
        /// reaches through their Model.
        /// </summary>
        public ProzJobPostingController()
        {
            InitializeComponent();
            TargetObjectType = typeof(ProzJobPosting);
        }
        protected override void OnActivated()
        {

            // Base activation runs first. Then the import and send actions are marked in the
            // application model as needing a postback, so in the web UI they run through a full
            // postback. The contact action is left as it is.
            base.OnActivated();
            ProzJobPostingImportAction.Model.SetValue("IsPostBackRequired", true);
            ProzJobPostingSend.Model.SetValue("IsPostBackRequired", true);
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        /// <summary>
        /// Publishing path: validate, build the JSON, post, then write the result back. The request
        /// is sent only when every language pair passes validation; any failure shows a message and
        /// returns before anything is posted or changed.
        /// </summary>
        private void ProzJobPostingSend_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            ProzJobPosting currentObject = (ProzJobPosting)View.CurrentObject;

            // Nothing is sent when the detail view has no current object.
            if (currentObject == null) return;

            //Check if language pairs are nonempty and correspond to ProZ
            var accepted_languages = SessionParametersProz.GetProzLanguages();

            // Checks run per pair in a fixed order: missing source, missing target, unknown
            // source, unknown target. The first failure ends the whole action. An empty collection
            // passes untouched and later leaves language_pairs out of the payload.
            foreach (var lc in currentObject.LanguageCombinationCollection)
            {
                if (lc.LanguageSource is null)
                {
                    Helpers.Helpers.ShowMessage(Application, "In the list of languages, language pair " + lc.Name + " has no source language specified");
                    return;
                }
                else if (lc.LanguageTarget is null)
                {
                    Helpers.Helpers.ShowMessage(Application, "In the list of languages, language pair " + lc.Name + " has no target language specified");
                    return;
                }
                else if (accepted_languages.FirstOrDefault(x => (string.Equals(x.language_name, lc.LanguageSource.Name, StringComparison.CurrentCultureIgnoreCase) || string.Equals(x.language_code, lc.LanguageSource.Name, StringComparison.CurrentCultureIgnoreCase) || string.Equals(x.language_code, lc.LanguageSource.Iso2, StringComparison.CurrentCultureIgnoreCase) || string.Equals(x.language_code, lc.LanguageSource.Iso3, StringComparison.CurrentCultureIgnoreCase))) == null)
                {
                    // A language counts as known when any of four comparisons against the cached
                    // list succeeds, ignoring case in the current culture. Either the list name
                    // equals the local Name, or the list code equals the local Name, Iso2 or Iso3.
                    // For example, a local language whose Iso3 is ger matches a list entry with
                    // code ger even if the names differ.
                    Helpers.Helpers.ShowMessage(Application, "It was not possible to find a language in the ProZ.com list of languages, which corresponds to source language in " + lc.Name + " language pair. Please check if language name (" + lc.LanguageSource.Name + ") or Iso2 language code (" + lc.LanguageSource.Iso2 + ") or Iso3 language code (" + lc.LanguageSource.Iso3 + ") are correct language code (eng, ger, rus, etc.).");
                    return;
                }
                else if (accepted_languages.FirstOrDefault(x => (string.Equals(x.language_name, lc.LanguageTarget.Name, StringComparison.CurrentCultureIgnoreCase) || string.Equals(x.language_code, lc.LanguageTarget.Name, StringComparison.CurrentCultureIgnoreCase) || string.Equals(x.language_code, lc.LanguageTarget.Iso2, StringComparison.CurrentCultureIgnoreCase) || string.Equals(x.language_code, lc.LanguageTarget.Iso3, StringComparison.CurrentCultureIgnoreCase))) == null)
                {
                    // The target language goes through the same four comparisons as the source.
                    Helpers.Helpers.ShowMessage(Application, "It was not possible to find a language in the ProZ.com list of languages, which corresponds to target language in " + lc.Name + " language pair. Please check if language name (" + lc.LanguageTarget.Name + ") or Iso2 language code (" + lc.LanguageTarget.Iso2 + ") or Iso3 language code (" + lc.LanguageTarget.Iso3 + ") are correct language code (eng, ger, rus, etc.).");
                    return;
                }
            }

            // Top-level payload. type, summary, description, status and time_expires are always
            // sent, and enum values go out as their ToString names.
            JObject json_all = new JObject();
            json_all.Add("type", currentObject.type.ToString());
            json_all.Add("summary", currentObject.summary);
            json_all.Add("description", currentObject.description);
            json_all.Add("status", currentObject.status.ToString());
            json_all.Add("time_expires", currentObject.time_expires);

            // The deadline key is added only when a value is set, so a null deadline is left out
            // rather than sent empty.
            if (currentObject.delivery_deadline != null)
                json_all.Add("delivery_deadline", currentObject.delivery_deadline);

            // The validation loop above guarantees that both languages of every pair are non-null
            // by this point.
            if (currentObject.LanguageCombinationCollection.Any())
            {
                JArray json_array_langs = new JArray();
                foreach (var lc in currentObject.LanguageCombinationCollection)
                {
                    // Each pair is sent as the list code matched for the source, an underscore, then
                    // the list code matched for the target, whichever field matched during
                    // validation; eng and rus give eng_rus. The import action splits this format
                    // back by position.
                    var matchedSrc = accepted_languages.First(x => (string.Equals(x.language_name, lc.LanguageSource.Name, StringComparison.CurrentCultureIgnoreCase) || string.Equals(x.language_code, lc.LanguageSource.Name, StringComparison.CurrentCultureIgnoreCase) || string.Equals(x.language_code, lc.LanguageSource.Iso2, StringComparison.CurrentCultureIgnoreCase) || string.Equals(x.language_code, lc.LanguageSource.Iso3, StringComparison.CurrentCultureIgnoreCase)));
                    var matchedTrg = accepted_languages.First(x => (string.Equals(x.language_name, lc.LanguageTarget.Name, StringComparison.CurrentCultureIgnoreCase) || string.Equals(x.language_code, lc.LanguageTarget.Name, StringComparison.CurrentCultureIgnoreCase) || string.Equals(x.language_code, lc.LanguageTarget.Iso2, StringComparison.CurrentCultureIgnoreCase) || string.Equals(x.language_code, lc.LanguageTarget.Iso3, StringComparison.CurrentCultureIgnoreCase)));
                    json_array_langs.Add(matchedSrc.language_code + "_" + matchedTrg.language_code);
                }
                json_all.Add("language_pairs", json_array_langs);
            }

            // An amount that is not above zero is left out, while the unit below is sent
            // regardless.
            if (currentObject.volume_amount > 0)
                json_all.Add("volume_amount", currentObject.volume_amount);

            json_all.Add("volume_unit", currentObject.volume_unit.ToString());



            // A specialization id of zero means none was chosen, and it is not sent.
            if (currentObject.disc_spec_id > 0)
                json_all.Add("disc_spec_id", currentObject.disc_spec_id);

            // The free-text fields here and below are added only when Helpers.IsNullOrWhiteSpace
            // returns false for them.
            if (!Helpers.Helpers.IsNullOrWhiteSpace(currentObject.disc_other))
                json_all.Add("disc_other", currentObject.disc_other);

            // Services, software and specializations are sent by their Code values. An empty
            // collection omits its key entirely.
            if (currentObject.ProzJobPostingLanguageServiceCollection.Any())
            {
                JArray json_array_service = new JArray();
                foreach (var ls in currentObject.ProzJobPostingLanguageServiceCollection)
                {
                    json_array_service.Add(ls.Code);
                }
                json_all.Add("language_service_ids", json_array_service);
            }

            // contact_method is always sent, by enum name.
            json_all.Add("contact_method", currentObject.contact_method.ToString());

            // No contact_info object is sent when the posting has no linked contact record.
            if (currentObject.contact_info != null)
            {
                // Email and country are always included. Every other contact field, together with
                // its show flag, is added only when that flag is true, so hidden fields are not
                // sent at all. show_email and show_country likewise appear only when true.
                JObject json_contactinfo = new JObject();
                json_contactinfo.Add("type", currentObject.contact_info.type.ToString());
                json_contactinfo.Add("email", currentObject.contact_info.email);
                if (currentObject.contact_info.show_email)
                    json_contactinfo.Add("show_email", currentObject.contact_info.show_email);

                if (currentObject.contact_info.show_full_name)
                {
                    json_contactinfo.Add("full_name", currentObject.contact_info.full_name);
                    json_contactinfo.Add("show_full_name", currentObject.contact_info.show_full_name);
                }

                if (currentObject.contact_info.show_job_title)
                {
                    json_contactinfo.Add("job_title", currentObject.contact_info.job_title);
                    json_contactinfo.Add("show_job_title", currentObject.contact_info.show_job_title);
                }

                if (currentObject.contact_info.show_company)
                {
                    json_contactinfo.Add("company", currentObject.contact_info.company);
                    json_contactinfo.Add("show_company", currentObject.contact_info.show_company);
                }

                if (currentObject.contact_info.show_url)
                {
                    json_contactinfo.Add("url", currentObject.contact_info.url);
                    json_contactinfo.Add("show_url", currentObject.contact_info.show_url);
                }

                if (currentObject.contact_info.show_address)
                {
                    json_contactinfo.Add("address", currentObject.contact_info.address);
                    json_contactinfo.Add("show_address", currentObject.contact_info.show_address);
                }

                if (currentObject.contact_info.show_city)
                {
                    json_contactinfo.Add("city", currentObject.contact_info.city);
                    json_contactinfo.Add("show_city", currentObject.contact_info.show_city);
                }

                if (currentObject.contact_info.show_region)
                {
                    json_contactinfo.Add("region", currentObject.contact_info.region);
                    json_contactinfo.Add("show_region", currentObject.contact_info.show_region);
                }

                if (currentObject.contact_info.show_postal_code)
                {
                    json_contactinfo.Add("postal_code", currentObject.contact_info.postal_code);
                    json_contactinfo.Add("show_postal_code", currentObject.contact_info.show_postal_code);
                }

                // Country is added before its flag check, so it goes out even when show_country is
                // false.
                json_contactinfo.Add("country", currentObject.contact_info.country);
                if (currentObject.contact_info.show_country)
                    json_contactinfo.Add("show_country", currentObject.contact_info.show_country);


                if (currentObject.contact_info.show_phone)
                {
                    json_contactinfo.Add("phone", currentObject.contact_info.phone);
                    json_contactinfo.Add("show_phone", currentObject.contact_info.show_phone);
                }

                if (currentObject.contact_info.show_fax)
                {
                    json_contactinfo.Add("fax", currentObject.contact_info.fax);
                    json_contactinfo.Add("show_fax", currentObject.contact_info.show_fax);
                }

                json_all.Add("contact_info", json_contactinfo);
            }


            // Software codes are sent twice: here at top level as software_ids, and again under
            // provider_requirements as software.
            if (currentObject.ProzJobPostingSoftwareCollection.Any())
            {
                JArray json_array_soft = new JArray();
                foreach (var ls in currentObject.ProzJobPostingSoftwareCollection)
                {
                    json_array_soft.Add(ls.Code);
                }
                json_all.Add("software_ids", json_array_soft);
            }


            // offered_rate is always attached and always carries the unit. The amount is skipped
            // when it is not above zero, and the currency is skipped when none is linked; when
            // present, the currency is sent by its Name.
            JObject json_rate = new JObject();

            if (currentObject.RateAmount > 0f)
                json_rate.Add("amount", currentObject.RateAmount);

            if (currentObject.RateCurrency != null)
                json_rate.Add("currency", currentObject.RateCurrency.Name);
            json_rate.Add("unit", currentObject.RateUnit.ToString());

            json_all.Add("offered_rate", json_rate);

            if (!Helpers.Helpers.IsNullOrWhiteSpace(currentObject.payment_notes))
                json_all.Add("payment_notes", currentObject.payment_notes);

            // Public is left out; any other level is sent by name.
            if (currentObject.confidentiality != JobPostingConfidentiality.Public)
                json_all.Add("confidentiality", currentObject.confidentiality.ToString());


            // provider_requirements is always attached and always carries proz_members_only. Each
            // other requirement appears only when it differs from its neutral value (NotImportant,
            // None or Any), or, for ids and text, when it is non-blank.
            JObject json_requirements = new JObject();
            json_requirements.Add("proz_members_only", currentObject.Req_proz_members_only);
            if (currentObject.Req_members_only_until != null)
                json_requirements.Add("members_only_until", currentObject.Req_members_only_until);
            if (currentObject.ProzJobPostingSpecializationGeneralCollection.Any())
            {
                JArray json_array_disc_gen = new JArray();
                foreach (var ls in currentObject.ProzJobPostingSpecializationGeneralCollection)
                {
                    json_array_disc_gen.Add(ls.Code);
                }
                json_requirements.Add("disc_gen_ids", json_array_disc_gen);
            }

            if (currentObject.req_disc_gen_importance != JobPostingImportance.NotImportant)
                json_requirements.Add("disc_gen_importance", currentObject.req_disc_gen_importance.ToString());

            if (currentObject.ProzJobPostingSpecializationSpecificCollection.Any())
            {
                JArray json_array_disc_spec = new JArray();
                foreach (var ls in currentObject.ProzJobPostingSpecializationSpecificCollection)
                {
                    json_array_disc_spec.Add(ls.Code);
                }
                json_requirements.Add("disc_spec_ids", json_array_disc_spec);
            }

            if (currentObject.req_disc_spec_importance != JobPostingImportance.NotImportant)
                json_requirements.Add("disc_spec_importance", currentObject.req_disc_spec_importance.ToString());

            if (currentObject.req_credentials != JobPostingCredentials.None)
                json_requirements.Add("credentials", currentObject.req_credentials.ToString());

            // Native language and country go out as the stored id strings, with no lookup against
            // the cached lists.
            if (!Helpers.Helpers.IsNullOrWhiteSpace(currentObject.req_native_language_id))
                json_requirements.Add("native_language", currentObject.req_native_language_id);

            if (currentObject.req_native_language_importance != JobPostingImportance.NotImportant)
                json_requirements.Add("native_language_importance", currentObject.req_native_language_importance.ToString());

            if (currentObject.ProzJobPostingSoftwareCollection.Any())
            {
                JArray json_array_software = new JArray();
                foreach (var ls in currentObject.ProzJobPostingSoftwareCollection)
                {
                    json_array_software.Add(ls.Code);
                }
                json_requirements.Add("software", json_array_software);
            }

            if (currentObject.req_software_importance != JobPostingImportance.NotImportant)
                json_requirements.Add("software_importance", currentObject.req_software_importance.ToString());

            if (!Helpers.Helpers.IsNullOrWhiteSpace(currentObject.req_country_id))
                json_requirements.Add("country", currentObject.req_country_id);

            if (currentObject.req_country_importance != JobPostingImportance.NotImportant)
                json_requirements.Add("country_importance", currentObject.req_country_importance.ToString());

            if (currentObject.req_account_type != JobPostingAccountType.Any)
                json_requirements.Add("account_type", currentObject.req_account_type.ToString());

            if (currentObject.req_account_type_importance != JobPostingImportance.NotImportant)
                json_requirements.Add("account_type_importance", currentObject.req_account_type_importance.ToString());

            if (!Helpers.Helpers.IsNullOrWhiteSpace(currentObject.req_additional_requirements))
                json_requirements.Add("additional_requirements", currentObject.req_additional_requirements);

            json_all.Add("provider_requirements", json_requirements);

            // The excerpt and its translation flag travel together, so a blank excerpt drops both.
            if (!Helpers.Helpers.IsNullOrWhiteSpace(currentObject.text_excerpt))
            {
                json_all.Add("text_excerpt", currentObject.text_excerpt);
                json_all.Add("text_excerpt_require_translation", currentObject.text_excerpt_require_translation);
            }


            // The progress indicator surrounds only the request and is stopped as soon as PostJob
            // returns, before the result is examined.
            LongOperations.StartLongTermOperation(Application, "Publishing a job...");

            // PostJob returns a key/value pair. Key reports success, and Value carries either the
            // posted job or the error details shown at the end.
            var response = ProzIntegration.PostJob(json_all.ToString());
            LongOperations.StopLongOperation(Application);
            // Success needs both a true Key and a ProzJobPostingDomain value. Anything else takes
            // the error path, where Value's ToString becomes the message.
            if (response.Key && response.Value is ProzJobPostingDomain)
            {
                var posted_job = (ProzJobPostingDomain)response.Value;
                currentObject.status = posted_job.status;
                // Storing the returned id in id_ext links this record to the remote posting. The
                // import action matches on the same field, so a later import updates this object
                // instead of creating a second one.
                currentObject.id_ext = posted_job.id;
                // status and id_ext raise no change notification, so a posting saved before
                // publishing is marked modified here to have them stored.
                ObjectSpace.SetModified(currentObject);

                // Changes are committed only on success. After a failure the edits remain
                // uncommitted in the view's object space.
                ObjectSpace.CommitChanges();
                Helpers.Helpers.ShowMessage(Application, "Job posting has been successfully submitted to ProZ.com.", InformationType.Success);
                return;
            }

            Helpers.Helpers.ShowMessage(Application, "The following error(s) occurred while posting a job:" + Environment.NewLine + Environment.NewLine + response.Value.ToString());
        }

        /// <summary>
        /// Import path: fetch the postings, then update or create each one in this list view's
        /// object space, resolving references against the cached marketplace lists, and commit once
        /// after the loop.
        /// </summary>
        private void ProzJobPostingImportAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            LongOperations.StartLongTermOperation(Application, "Loading jobs...");

            List<ProzJobPostingDomain> job_records = null;

            // If fetching throws, the indicator is stopped and the action ends with no message and
            // without touching the object space.
            try
            {
                job_records = ProzIntegration.GetJobPostings(1);
            }
            catch
            {
                LongOperations.StopLongOperation(Application);
                return;
            }

            // The reference lists are read once, before the loop, and reused for every posting.
            var accepted_languages = SessionParametersProz.GetProzLanguages();
            var accepted_specific = SessionParametersProz.GetProzDisciplinsSpecific();
            var accepted_general = SessionParametersProz.GetProzDisciplinesGeneral();
            var accepted_services = SessionParametersProz.GetProzLanguageServices();
            var accepted_software = SessionParametersProz.GetProzSoftware();

            foreach (var job in job_records)
            {
                // An existing local posting with the same id_ext is updated in place; otherwise a
                // new one is created.
                var current_job_posting = ObjectSpace.GetObjects<ProzJobPosting>().FirstOrDefault(x => x.id_ext == job.id);
                if (current_job_posting == null)
                {
                    current_job_posting = ObjectSpace.CreateObject<ProzJobPosting>();
                }

                // Every imported record is marked Posted, whether it is new or updated.
                current_job_posting.Posted = true;

                current_job_posting.id_ext = job.id;
                current_job_posting.type = job.type;
                current_job_posting.summary = job.summary;
                current_job_posting.description = job.description;
                current_job_posting.status = job.status;
                current_job_posting.time_posted = job.time_posted;
                current_job_posting.time_expires = job.time_expires;
                current_job_posting.delivery_deadline = job.delivery_deadline;

                // Each pair string is split by position: characters 0 to 2 are the source code and
                // 4 to 6 the target, skipping the separator, so eng_rus gives eng and rus. The
                // codes map to names through the cached list. Only an existing LanguageCombination
                // with matching source and target names is linked; none is created, and pairs with
                // no match are dropped without notice.
                foreach (var lc in job.language_pairs)
                {
                    string lcsrc = lc.ToString().Substring(0, 3);
                    string lctrg = lc.ToString().Substring(4, 3);
                    var lanSrc = accepted_languages.FirstOrDefault(x => x.language_code == lcsrc);
                    var lanTrg = accepted_languages.FirstOrDefault(x => x.language_code == lctrg);
                    if ((lanTrg != null) && (lanSrc != null))
                    {
                        var current_lc = ObjectSpace.GetObjects<LanguageCombination>().FirstOrDefault(x => x.LanguageSource != null && x.LanguageSource.Name == lanSrc.language_name && x.LanguageTarget != null && x.LanguageTarget.Name == lanTrg.language_name);
                        if (current_lc != null)
                            current_job_posting.LanguageCombinationCollection.Add(current_lc);
                    }
                }

                current_job_posting.volume_amount = job.volume_amount;
                // volume_unit may be absent on the incoming job, in which case the local unit
                // keeps its current value.
                if (job.volume_unit != null)
                    current_job_posting.volume_unit = job.volume_unit.Value;

                current_job_posting.disc_spec_id = job.disc_spec_id;
                current_job_posting.disc_other = job.disc_other;

                // A service is added only if its id is in the cached list and the posting has no
                // entry with that Code yet, so repeated imports do not duplicate it. Each addition
                // creates its own service object rather than reusing a shared one.
                foreach (var service in job.language_service_ids)
                {
                    var serv = accepted_services.FirstOrDefault(x => x.lang_service_id == service);
                    if (serv != null && current_job_posting.ProzJobPostingLanguageServiceCollection.FirstOrDefault(x => x.Code == serv.lang_service_id) == null)
                    {
                        var current_service = ObjectSpace.CreateObject<ProzJobPostingLanguageService>();
                        current_service.Code = serv.lang_service_id;
                        current_service.Name = serv.lang_service_name;
                        current_job_posting.ProzJobPostingLanguageServiceCollection.Add(current_service);
                    }
                }


                if (job.contact_info != null)
                {
                    // Contact records are shared between postings and matched by email. A new
                    // record is filled from the incoming data, while an existing match is linked
                    // as it is and its fields are not overwritten.
                    var current_contact_info = ObjectSpace.GetObjects<ProzJobPostingContactInfo>().FirstOrDefault(x => x.email == job.contact_info.email);
                    if (current_contact_info == null)
                    {
                        current_contact_info = ObjectSpace.CreateObject<ProzJobPostingContactInfo>();
                        current_contact_info.email = job.contact_info.email;
                        current_contact_info.show_email = job.contact_info.show_email;
                        current_contact_info.address = job.contact_info.address;
                        current_contact_info.show_address = job.contact_info.show_address;
                        current_contact_info.city = job.contact_info.city;
                        current_contact_info.show_city = job.contact_info.show_city;
                        current_contact_info.company = job.contact_info.company;
                        current_contact_info.show_company = job.contact_info.show_company;
                        current_contact_info.country = job.contact_info.country;
                        current_contact_info.show_country = job.contact_info.show_country;
                        current_contact_info.fax = job.contact_info.fax;
                        current_contact_info.show_fax = job.contact_info.show_fax;
                        current_contact_info.full_name = job.contact_info.full_name;
                        current_contact_info.show_full_name = job.contact_info.show_full_name;
                        current_contact_info.job_title = job.contact_info.job_title;
                        current_contact_info.show_job_title = job.contact_info.show_job_title;
                        current_contact_info.phone = job.contact_info.phone;
                        current_contact_info.show_phone = job.contact_info.show_phone;
                        current_contact_info.postal_code = job.contact_info.postal_code;
                        current_contact_info.show_postal_code = job.contact_info.show_postal_code;
                        current_contact_info.region = job.contact_info.region;
                        current_contact_info.show_region = job.contact_info.show_region;
                        current_contact_info.url = job.contact_info.url;
                        current_contact_info.show_url = job.contact_info.show_url;
                    }


                    current_job_posting.contact_info = current_contact_info;
                }

                // Software follows the same rule as services: the id must be known and not already
                // present on the posting.
                foreach (var jobSoftwareId in job.software_ids)
                {
                    var soft = accepted_software.FirstOrDefault(x => x.software_id == jobSoftwareId);
                    if (soft != null && current_job_posting.ProzJobPostingSoftwareCollection.FirstOrDefault(x => x.Code == soft.software_id) == null)
                    {
                        var current_software = ObjectSpace.CreateObject<ProzJobPostingSoftware>();
                        current_software.Code = soft.software_id;
                        current_software.Name = soft.software_name;
                        current_job_posting.ProzJobPostingSoftwareCollection.Add(current_software);
                    }
                }

                // Rate fields change only when the job has an offered rate. The currency is
                // matched to a local Currency by name, ignoring case, so USD matches usd. With no
                // match, RateCurrency becomes null.
                if (job.offered_rate != null)
                {
                    current_job_posting.RateUnit = job.offered_rate.unit;
                    current_job_posting.RateAmount = job.offered_rate.amount;

                    if (!Helpers.Helpers.IsNullOrWhiteSpace(job.offered_rate.currency))
                        current_job_posting.RateCurrency = ObjectSpace.GetObjects<Currency>().FirstOrDefault(x => x.Name.ToLower() == job.offered_rate.currency.ToLower());
                }

                current_job_posting.payment_notes = job.payment_notes;

                // Requirements are copied only when present; otherwise the local requirement
                // fields keep their current values.
                if (job.provider_requirements != null)
                {
                    current_job_posting.req_country_id = job.provider_requirements.country;
                    current_job_posting.req_country_importance = job.provider_requirements.country_importance;

                    current_job_posting.Req_proz_members_only = job.provider_requirements.proz_members_only;
                    current_job_posting.Req_members_only_until = job.provider_requirements.members_only_until;

                    // Specific and general specializations use the same membership rule as
                    // services, each checked against its own cached list.
                    foreach (var discSpecId in job.provider_requirements.disc_spec_ids)
                    {
                        var spec = accepted_specific.FirstOrDefault(x => x.disc_spec_id == discSpecId);
                        if (spec != null && current_job_posting.ProzJobPostingSpecializationSpecificCollection.FirstOrDefault(x => x.Code == spec.disc_spec_id) == null)
                        {
                            var current_spec = ObjectSpace.CreateObject<ProzJobPostingSpecializationSpecific>();
                            current_spec.Code = discSpecId;
                            current_spec.Name = spec.disc_spec_name;
                            current_job_posting.ProzJobPostingSpecializationSpecificCollection.Add(current_spec);
                        }
                    }

                    current_job_posting.req_disc_spec_importance = job.provider_requirements.disc_spec_importance;

                    foreach (var discGenId in job.provider_requirements.disc_gen_ids)
                    {
                        var spec = accepted_general.FirstOrDefault(x => x.disc_gen_id == discGenId);
                        if (spec != null && current_job_posting.ProzJobPostingSpecializationGeneralCollection.FirstOrDefault(x => x.Code == spec.disc_gen_id) == null)
                        {
                            var current_spec = ObjectSpace.CreateObject<ProzJobPostingSpecializationGeneral>();
                            current_spec.Code = spec.disc_gen_id;
                            current_spec.Name = spec.disc_gen_name;
                            current_job_posting.ProzJobPostingSpecializationGeneralCollection.Add(current_spec);
                        }
                    }

                    current_job_posting.req_disc_gen_importance = job.provider_requirements.disc_gen_importance;
                    current_job_posting.req_credentials = job.provider_requirements.credentials;
                    current_job_posting.req_native_language_id = job.provider_requirements.native_language;
                    current_job_posting.req_native_language_importance = job.provider_requirements.native_language_importance;
                    current_job_posting.req_software_importance = job.provider_requirements.software_importance;

                    current_job_posting.req_country_id = job.provider_requirements.country;
                    current_job_posting.req_country_importance = job.provider_requirements.country_importance;
                    current_job_posting.req_account_type = job.provider_requirements.account_type;
                    current_job_posting.req_account_type_importance = job.provider_requirements.account_type_importance;
                    current_job_posting.req_additional_requirements = job.provider_requirements.additional_requirements;
                }

                // Confidentiality may be missing on the incoming job, and the local value is then
                // left unchanged.
                if (job.confidentiality.HasValue)
                {
                    current_job_posting.confidentiality = job.confidentiality.Value;
                }

                current_job_posting.text_excerpt = job.text_excerpt;
                current_job_posting.text_excerpt_require_translation = job.text_excerpt_require_translation;


            }

            // The indicator stops once the loop has finished; nothing has been saved at this
            // point.
            LongOperations.StopLongOperation(Application);

            // An empty result commits nothing, shows no message and leaves the list as it is.
            // Otherwise every created and updated object is saved in a single commit, and the list
            // view reloads to show the changes.
            if (job_records.Any())
            {
                ObjectSpace.CommitChanges();
                Helpers.Helpers.ShowMessage(Application, "Successfully finished to process your job postings.", InformationType.Success);
                View.Refresh(true);
            }
        }

        /// <summary>
        /// Opens the contact records list in a new object space, separate from the current view's,
        /// so edits made there are committed on their own. The true argument makes the list a root
        /// view.
        /// </summary>
        private void ProzJobPostingManageContactInfoAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var objectSpace = Application.CreateObjectSpace();
            var lv = Application.CreateListView(objectSpace, typeof(ProzJobPostingContactInfo), true);
            e.ShowViewParameters.CreatedView = lv;
        }

        /// <summary>
        /// Disposing the container also disposes the actions it owns; base disposal follows.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the three actions inside the components container, sets their captions,
        /// categories and images, binds each one to its Execute handler and registers them with the
        /// controller. Send is limited to detail views and import to list views. The contact action
        /// has no view-type limit, so it appears in both.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ProzJobPostingSend = new SimpleAction(this.components);
            this.ProzJobPostingImportAction = new SimpleAction(this.components);
            this.ProzJobPostingManageContactInfoAction = new SimpleAction(this.components);
            // 
            // ProzJobPostingSend
            // 
            this.ProzJobPostingSend.Caption = "Publish this job";
            this.ProzJobPostingSend.Category = "Edit";
            this.ProzJobPostingSend.ConfirmationMessage = null;
            this.ProzJobPostingSend.Id = "ProzJobPostingSend";
            this.ProzJobPostingSend.ImageName = "Actions_Send";
            this.ProzJobPostingSend.TargetViewType = ViewType.DetailView;
            this.ProzJobPostingSend.ToolTip = null;
            this.ProzJobPostingSend.TypeOfView = typeof(DetailView);
            this.ProzJobPostingSend.Execute += new SimpleActionExecuteEventHandler(this.ProzJobPostingSend_Execute);
            // 
            // ProzJobPostingImportAction
            // 
            this.ProzJobPostingImportAction.Caption = "Import job postings";
            this.ProzJobPostingImportAction.Category = "ObjectsCreation";
            this.ProzJobPostingImportAction.ConfirmationMessage = null;
            this.ProzJobPostingImportAction.Id = "ProzJobPostingImportAction";
            this.ProzJobPostingImportAction.ImageName = "Import";
            this.ProzJobPostingImportAction.TargetViewType = ViewType.ListView;
            this.ProzJobPostingImportAction.ToolTip = "Allows to download previously created job postings into EvvaVo database";
            this.ProzJobPostingImportAction.TypeOfView = typeof(ListView);
            this.ProzJobPostingImportAction.Execute += new SimpleActionExecuteEventHandler(this.ProzJobPostingImportAction_Execute);
            // 
            // ProzJobPostingManageContactInfoAction
            // 
            this.ProzJobPostingManageContactInfoAction.Caption = "Manage contact info";
            this.ProzJobPostingManageContactInfoAction.Category = "Edit";
            this.ProzJobPostingManageContactInfoAction.ConfirmationMessage = null;
            this.ProzJobPostingManageContactInfoAction.Id = "ProzJobPostingManageContactInfoAction";
            this.ProzJobPostingManageContactInfoAction.ImageName = "other.contact";
            this.ProzJobPostingManageContactInfoAction.ToolTip = null;
            this.ProzJobPostingManageContactInfoAction.Execute += new SimpleActionExecuteEventHandler(this.ProzJobPostingManageContactInfoAction_Execute);
            // 
            // ProzJobPostingController
            // 
            this.Actions.Add(this.ProzJobPostingSend);
            this.Actions.Add(this.ProzJobPostingImportAction);
            this.Actions.Add(this.ProzJobPostingManageContactInfoAction);
        }
    }
}
