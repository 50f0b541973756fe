/*
 * Job postings on ProZ.com: a posting prepared from a job and published (the ProZ.com list of the
 * account gets it, the posting keeps its id), and the account's postings imported into local ones
 * with their services, software, specializations and contact.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using Newtonsoft.Json.Linq;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.Doc;
using NorneVio.Module.Controllers.Proz;
using Xunit;

namespace NorneVio.Tests.Proz
{
    /// <summary>
    /// Two tests run the job list's action and then publish from the popup. The others import
    /// postings through the posting list's action. Results are read from app.Me.JobPostings or from
    /// the local postings.
    /// </summary>
    public class ProzJobPostingTests
    {
        /// <summary>
        /// Builds a language pair with German ("ger") as its target and leaves committing to the
        /// caller. The source name and ISO 639-3 code can be varied to test how the language is
        /// matched.
        /// </summary>
        private static LanguageCombination PairToGerman(IObjectSpace os, string sourceName = "English", string sourceIso3 = "eng")
        {
            LanguageCombination pair = os.CreateObject<LanguageCombination>();
            pair.LanguageSource = os.CreateObject<Language>();
            pair.LanguageSource.Name = sourceName;
            pair.LanguageSource.Iso3 = sourceIso3;
            pair.LanguageTarget = os.CreateObject<Language>();
            pair.LanguageTarget.Name = "German";
            pair.LanguageTarget.Iso3 = "ger";
            return pair;
        }

        /// <summary>Prepares a posting from a job as the job list's action does and publishes it; returns the posting.</summary>
        private static ProzJobPosting PrepareAndPublish(ProzTestApp app, string sourceName, string sourceIso3, string contactCountry, bool saveFirst = false)
        {
            IObjectSpace os = app.CreateObjectSpace();
            ProzJobPostingContactInfo contact = os.CreateObject<ProzJobPostingContactInfo>();
            contact.email = "pm@agency.example";
            contact.country = contactCountry;
            TranslationJob job = os.CreateObject<TranslationJob>();
            job.ProjectName = "Pump manual";
            job.Notes = "Operating manual of a water pump, 20 pages.";
            job.LanguageCombination = PairToGerman(os, sourceName, sourceIso3);
            job.Field = os.CreateObject<WorkingField>();
            job.Field.Name = "Engineering (general)";
            os.CommitChanges();
            ListView jobs = app.CreateListView(os, typeof(TranslationJob), true);
            var controller = app.Show(new TranslationJobController(), jobs);
            // The job must be the list's current object, because the action prepares the posting
            // from it.
            jobs.CurrentObject = job;

            ProzTestApp.Run(controller, "JobCreateProzJobPostingAction");
            var posting = (ProzJobPosting)app.Popup.View.CurrentObject;
            // With saveFirst the posting is committed before it is sent. The second test then
            // checks that the stored posting still receives the id from ProZ.com.
            if (saveFirst)
                app.Popup.View.ObjectSpace.CommitChanges();
            ProzTestApp.Run(app.Popup.GetController<ProzJobPostingController>(), "ProzJobPostingSend");
            return posting;
        }

        [Fact]
        public void APostingPreparedFromAJobIsPublished()
        {
            using (var app = new ProzTestApp(typeof(ProzJobPostingController)))
            {
                ProzJobPosting posting = PrepareAndPublish(app, "English", "eng", "DE");

                JObject sent = app.Me.JobPostings.Single();
                Assert.Equal("Pump manual", (string)sent["summary"]);
                Assert.Equal("Operating manual of a water pump, 20 pages.", (string)sent["description"]);
                // The pair is sent as the source and target codes joined by an underscore:
                // eng_ger.
                Assert.Equal(new[] { "eng_ger" }, sent["language_pairs"].Values<string>());
                Assert.Equal(new[] { 1 }, sent["language_service_ids"].Values<int>());
                // Spec id 4 is the specialization that the import test reads back as "Engineering
                // (general)", the job's field.
                Assert.Equal(4, (int)sent["disc_spec_id"]);
                Assert.Equal("pm@agency.example", (string)sent["contact_info"]["email"]);
                Assert.Equal("ger", (string)sent["provider_requirements"]["native_language"]);
                Assert.Equal("freelancers", (string)sent["provider_requirements"]["account_type"]);
                // The posting keeps the id ProZ.com gave it and takes the pending status. It is
                // saved, so it is no longer a new object.
                Assert.Equal((int)sent["id"], posting.id_ext);
                Assert.Equal(JobPostingStatus.pending, posting.status);
                Assert.False(posting.Session.IsNewObject(posting));
            }
        }

        [Fact]
        public void APostingSavedBeforePublishingKeepsItsProzComId()
        {
            using (var app = new ProzTestApp(typeof(ProzJobPostingController)))
            {
                PrepareAndPublish(app, "English", "eng", "DE", true);

                using (IObjectSpace os = app.CreateObjectSpace())
                    Assert.Equal((int)app.Me.JobPostings.Single()["id"], os.GetObjects<ProzJobPosting>().Single().id_ext);
            }
        }

        [Fact]
        public void ALanguageKnownByItsNameIsSentWithTheProzComCode()
        {
            using (var app = new ProzTestApp(typeof(ProzJobPostingController)))
            {
                // The ISO code "xxx" matches nothing, so the language must be found by its name
                // "English", and it is still sent as eng.
                ProzJobPosting posting = PrepareAndPublish(app, "English", "xxx", "DE");

                JObject sent = app.Me.JobPostings.Single();
                Assert.Equal(new[] { "eng_ger" }, sent["language_pairs"].Values<string>());
                Assert.Equal((int)sent["id"], posting.id_ext);
            }
        }

        [Theory]
        [InlineData("Klingon", "tlh", "DE", "It was not possible to find a language")]
        [InlineData("English", "eng", "ZZ", "contact_info.country: unknown country ZZ")]
        public void APostingThatProzComCannotTakeIsNotPublished(string sourceName, string sourceIso3, string contactCountry, string message)
        {
            using (var app = new ProzTestApp(typeof(ProzJobPostingController)))
            {
                ProzJobPosting posting = PrepareAndPublish(app, sourceName, sourceIso3, contactCountry);

                // When a posting is refused, nothing reaches the account, id_ext stays 0, and the
                // refusal text is shown.
                Assert.Empty(app.Me.JobPostings);
                Assert.Equal(0, posting.id_ext);
                Assert.Contains(app.Messages, x => x.Contains(message));
            }
        }

        private static JObject Posting(int id, string summary)
        {
            // The template lists two service ids, but the test expects only "Translation" on the
            // imported posting. The id and summary are set per call.
            JObject posting = JObject.Parse(@"{ 'status': 'pending', 'time_posted': '2024-05-02T09:00:00', 'time_expires': '2024-05-09T09:00:00',
                'language_pairs': [ 'eng_ger' ], 'volume_amount': 5000, 'volume_unit': 'word', 'disc_spec_id': 4,
                'language_service_ids': [ 1, 99 ], 'software_ids': [ 2 ],
                'contact_info': { 'email': 'pm@agency.example', 'show_email': true, 'company': 'Agency' },
                'offered_rate': { 'amount': 0.08, 'currency': 'EUR', 'unit': 'word' },
                'provider_requirements': { 'proz_members_only': false, 'disc_gen_ids': [ 1 ], 'disc_spec_ids': [ 4 ], 'software': [ 2 ],
                                           'native_language': 'ger', 'native_language_importance': 'required' } }");
            posting["id"] = id;
            posting["summary"] = summary;
            return posting;
        }

        [Fact]
        public void TheAccountsPostingsAreImportedOnceWithTheirReferences()
        {
            using (var app = new ProzTestApp())
            {
                // A page size of 1 makes the two postings come on two pages.
                app.Proz.PageSize = 1;
                app.Me.JobPostings.Add(Posting(501, "Pump manual"));
                app.Me.JobPostings.Add(Posting(502, "Safety sheet"));
                IObjectSpace os = app.CreateObjectSpace();
                LanguageCombination pair = PairToGerman(os);
                os.CommitChanges();
                ListView list = app.CreateListView(os, typeof(ProzJobPosting), true);
                var controller = app.Show(new ProzJobPostingController(), list);

                ProzTestApp.Run(controller, "ProzJobPostingImportAction");
                // Running the import twice must still leave exactly 501 and 502, so a second
                // import adds no copies.
                ProzTestApp.Run(controller, "ProzJobPostingImportAction");

                var postings = os.GetObjects<ProzJobPosting>().OrderBy(x => x.id_ext).ToList();
                Assert.Equal(new[] { 501, 502 }, postings.Select(x => x.id_ext));
                ProzJobPosting first = postings[0];
                Assert.Equal("Pump manual", first.summary);
                Assert.True(first.Posted);
                // The imported pair is the same object as the existing English>German pair, found
                // by its codes; no new pair is created.
                Assert.Same(pair, first.LanguageCombinationCollection.Single());
                Assert.Equal(new[] { "Translation" }, first.ProzJobPostingLanguageServiceCollection.Select(x => x.Name));
                Assert.Equal(new[] { "memoQ" }, first.ProzJobPostingSoftwareCollection.Select(x => x.Name));
                Assert.Equal(new[] { "Engineering (general)" }, first.ProzJobPostingSpecializationSpecificCollection.Select(x => x.Name));
                Assert.Equal(new[] { "Tech/Engineering" }, first.ProzJobPostingSpecializationGeneralCollection.Select(x => x.Name));
                Assert.Equal(JobPostingImportance.required, first.req_native_language_importance);
                // Both postings carry identical contact data and share one contact object, so it
                // is not created twice.
                Assert.Same(first.contact_info, postings[1].contact_info);
                Assert.Equal("Agency", first.contact_info.company);
                // RateAmount comes from offered_rate.amount.
                Assert.Equal(0.08f, first.RateAmount);
            }
        }
    }
}
