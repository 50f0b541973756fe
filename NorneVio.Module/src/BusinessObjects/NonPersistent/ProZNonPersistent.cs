/*
 * Holds records read from and written to the translator community API as JSON; they live only in
 * memory and are shown in XAF list and detail views. WIWOEntry is the main record. Its plain
 * string fields are filled from JSON and shown in lists, while JsonIgnore'd companions with an
 * _edit suffix appear only in detail views. ShouldSerialize methods keep server-supplied fields
 * out of outgoing JSON. Its picture is downloaded on first read and announced through
 * PropertyChanged once it arrives. The small wrapper classes mirror the API's response envelopes,
 * such as WIWOEntries for a list page and WIWOSingle for one entry.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    #region WIWO
    /// <summary>
    /// Implements IObjectSpaceLink so XAF can hand it an object space. Its IXafEntityObject hooks
    /// are empty, so creating, loading and saving run no logic of their own.
    /// </summary>
    [DomainComponent]
    [NavigationItem("ProZ.com")]
    [XafDisplayName("WIWO")]
    [ImageName("other.wiwo")]
    public class WIWOEntry : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        public WIWOEntry()
        {
        }
        /// <summary>
        /// Backing store for the explicit IObjectSpaceLink.ObjectSpace property below; only that
        /// property reads or writes it.
        /// </summary>
        IObjectSpace objectSpace;

        [Browsable(false)]
        public int id { get; set; }
        [Browsable(false)]
        public string self_link { get; set; }
        /// <summary>
        /// Newtonsoft calls ShouldSerialize plus the exact property name before writing a property.
        /// Returning false always drops self_link from outgoing JSON but still lets it be read in,
        /// so renaming the property without renaming this method would send it again.
        /// </summary>
        public bool ShouldSerializeself_link() { return false; }
        /// <summary>
        /// Hidden from the detail view, so the date shows only in lists.
        /// </summary>
        [VisibleInDetailView(false)]
        [XafDisplayName("Date")]
        public DateTime time { get; set; }
        public bool ShouldSerializetime() { return false; }
        /// <summary>
        /// JsonIgnore means time_updated is never filled from the API response.
        /// </summary>
        [Browsable(false)]
        [JsonIgnore()]
        public DateTime time_updated { get; set; }
        public bool ShouldSerializetime_updated() { return false; }
        [Browsable(false)]
        public int user_eid { get; set; }
        public bool ShouldSerializeuser_eid() { return false; }
        [Browsable(false)]
        public string user_link { get; set; }
        public bool ShouldSerializeuser_link() { return false; }
        [XafDisplayName("Text")]
        public string message { get; set; }
        [Browsable(false)]
        public string message_language { get; set; }

        /// <summary>
        /// The string form is filled from JSON and shown in lists; the typed _edit form below is
        /// what the detail view edits.
        /// </summary>
        [XafDisplayName("Source language")]
        [VisibleInDetailView(false)]
        public string source_language { get; set; }
        /// <summary>
        /// JsonIgnore keeps this out of JSON in both directions, and nothing in this class copies
        /// between it and source_language, so the two agree only if a caller sets both.
        /// </summary>
        [XafDisplayName("Source language")]
        [JsonIgnore()]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(true)]
        public ProzLanguage source_language_edit { get; set; }

        [XafDisplayName("Target language")]
        [VisibleInDetailView(false)]
        public string target_language { get; set; }
        [XafDisplayName("Target language")]
        [JsonIgnore()]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(true)]
        public ProzLanguage target_language_edit { get; set; }
        [XafDisplayName("Word count")]
        public int wordcount { get; set; }
        [XafDisplayName("Discipline")]
        [EditorAlias("ProzDiscipline")]
        public string discipline { get; set; }
        [XafDisplayName("CAT Tool")]
        [VisibleInDetailView(false)]
        public string cat_tool { get; set; }
        [XafDisplayName("CAT Tool")]
        [JsonIgnore()]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(true)]
        public ProzSoftware cat_tool_edit { get; set; }
         
        /// <summary>
        /// True if the entry is publicly visible (according to the user settings)
        /// </summary>
        [JsonProperty("public")]
        [XafDisplayName("Public visible")]
        public bool is_public { get; set; }

        [XafDisplayName("% complete")]
        public int percent_complete { get; set; }
        /// <summary>
        /// Receives the whole nested location object as an untyped value.
        /// </summary>
        [Browsable(false)]
        public object location { get; set; }
        /// <summary>
        /// JsonProperty names are matched as whole keys, so this takes a top-level key written
        /// exactly as location.latitude.
        /// </summary>
        [JsonProperty("location.latitude")]
        [Browsable(false)]
        public float location_latitude { get; set; }
        [JsonProperty("location.longitude")]
        [Browsable(false)]
        public float location_longitude { get; set; }
        [JsonProperty("location.show_location")]
        [Browsable(false)]
        public bool location_show_location { get; set; }
        /// <summary>
        /// The array form comes from JSON and is shown in lists; the single-string form below,
        /// edited with the ProzTerms editor, is shown in the detail view and never read from or
        /// written to JSON.
        /// </summary>
        [XafDisplayName("Representative terms")]
        [VisibleInDetailView(false)]
        public String[] representative_terms { get; set; }
        [JsonIgnore()]
        [VisibleInListView(false)]
        [XafDisplayName("Representative terms")]
        [EditorAlias("ProzTerms")]
        public String representative_terms_edit { get; set; }

        [Browsable(false)]
        public object from_platform { get; set; }
        [JsonProperty("from_platform.label")]
        [Browsable(false)]
        public string from_platform_label { get; set; }
        [JsonProperty("from_platform.url")]
        [Browsable(false)]
        public string from_platform_url { get; set; }


        [XafDisplayName("No. of replies")]
        [VisibleInDetailView(false)]
        public int num_replies { get; set; }
        [Browsable(false)]
        public int image_media_id { get; set; }
        [VisibleInDetailView(false)]
        [Browsable(false)]
        public string image_url { get; set; }
        /// <summary>
        /// Lazy loader. A cached image is returned at once. With no image_url it returns null.
        /// Otherwise it starts an asynchronous download and returns null straight away. The bound
        /// editor then gets the picture on its next read, after the PropertyChanged raised on
        /// completion. Any read made before a download finishes starts another one.
        /// </summary>
        [ImageEditor(DetailViewImageEditorFixedHeight = 300, DetailViewImageEditorFixedWidth = 300)]
        public Image Image
        {
            get
            {
                if (fImage != null)
                {
                    return fImage;
                }
                else if (Helpers.Helpers.IsNullOrWhiteSpace(image_url))
                {
                    return null;
                }
                else
                {
                    using (WebClient c = new WebClient())
                    {
                        c.DownloadDataCompleted += (s, e) =>
                        {
                            // A failed or cancelled download leaves fImage null, so the next read
                            // tries again.
                            if (e.Error != null || e.Cancelled)
                                return;
                            // The stream is not disposed because an Image created with
                            // Image.FromStream needs its stream for as long as the image is used.
                            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(e.Result);
                            fImage = Image.FromStream(memoryStream);
                            // Tells bound views to read Image again; that read now hits the cached
                            // fImage.
                            OnPropertyChanged(nameof(Image));
                        };
                        c.DownloadDataAsync(new Uri(image_url));
                        return null;
                    }
                }
            }

            // Assigning null clears the cache, so the next read downloads again whenever image_url
            // is set.
            set
            {
                fImage = value;
                OnPropertyChanged(nameof(Image));
            }
        }
        private Image fImage;
        [Browsable(false)]
        public List<WIWOReply> replies { get; set; }
        [JsonIgnore()]
        [XafDisplayName("User")]
        [VisibleInDetailView(false)]
        public string username { get; set; }
        /// <summary>
        /// Link to a TranslationJob; JsonIgnore keeps it out of the API data.
        /// </summary>
        [JsonIgnore()]
        [Browsable(false)]
        public TranslationJob Job { get; set; }

        void IXafEntityObject.OnCreated()
        {
        }
        void IXafEntityObject.OnLoaded()
        {
        }
        void IXafEntityObject.OnSaving()
        {
        }

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }

        /// <summary>
        /// Only Image raises this; the other auto-properties change without any notification.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        // Create the OnPropertyChanged method to raise the event
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
            PropertyChanged?.Invoke(this, args);
        }
    }

    /// <summary>
    /// One reply to an entry; wiwo_id and wiwo_link point back to the parent entry.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class WIWOReply
    {
        public int id { get; set; }
        public string self_link { get; set; }
        public int wiwo_id { get; set; }
        public string wiwo_link { get; set; }
        public DateTime time { get; set; }
        public DateTime time_updated { get; set; }
        public int user_eid { get; set; }
        public string user_link { get; set; }
        public string message { get; set; }
        public string message_language { get; set; }
        public object from_platform { get; set; }
        [JsonProperty("from_platform.label")]
        public string from_platform_label { get; set; }
        [JsonProperty("from_platform.url")]
        public string from_platform_url { get; set; }
    }

    /// <summary>
    /// Envelope for a list response. The users list sits beside wiwos, and nothing in these classes
    /// matches the two.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class WIWOEntries
    {
        public Link _links { get; set; }
        public List<WIWOEntry> wiwos { get; set; }
        public List<ProzUserSummary> users { get; set; }
    }

    /// <summary>
    /// Envelope for a response carrying one entry under the wiwo key.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class WIWOSingle
    {
        public WIWOEntry wiwo { get; set; }
    }
    #endregion

    /// <summary>
    /// Full user record with nested contact details and membership state.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class ProzUser
    {
        public string uuid { get; set; }
        public string site_name { get; set; }
        public string email { get; set; }
        public string profile_url { get; set; }
        public ProzUserContactInfo contact_info { get; set; }
        public ProzMembership proz_membership { get; set; }
    }

    /// <summary>
    /// Short user record as it appears in the users list of WIWOEntries.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class ProzUserSummary
    {
        public string uuid { get; set; }
        public string self_link { get; set; }
        [XafDisplayName("Name")]
        public string site_name { get; set; }
        public int account_type { get; set; }
        public string freelancer_profile_link { get; set; }
        public string profile_url { get; set; }
        public string image_url { get; set; }
        public bool is_proz_member { get; set; }
        public string proz_membership_type { get; set; }
        public bool is_cpn { get; set; }
        public string cpn_language_pair { get; set; }
        public List<string> native_languages { get; set; }
        public string timezone { get; set; }
        public string country { get; set; }
        public string skype { get; set; }
    }

    [DomainComponent]
    [Browsable(false)]
    public class ProzLanguagePair
    {
        public string language_pair_code { get; set; }
        public string language_pair_name { get; set; }
    }


    [DomainComponent]
    [Browsable(false)]
    public class ProzLanguageCode
    {
        public string language_code { get; set; }
        public string language_name { get; set; }
    }

    [DomainComponent]
    [Browsable(false)]
    public class ProzLanguageService
    {
        /// <summary>
        /// Key makes lang_service_id the identity XAF uses for these objects; it is hidden in lists
        /// and lookups, so only the service name shows.
        /// </summary>
        [XafDisplayName("Id"), VisibleInListView(false), VisibleInLookupListView(false), Key]
        public int lang_service_id { get; set; }
        [XafDisplayName("Service name")]
        public string lang_service_name { get; set; }
    }

    [DomainComponent]
    [Browsable(false)]
    public class ProzUserContactInfo
    {
        public string email { get; set; }
        public string first_name { get; set; }
        public string middle_name { get; set; }
        public string last_name { get; set; }
    }

    /// <summary>
    /// The dates are nullable, so a membership without an expiry date leaves them null instead of
    /// giving DateTime.MinValue.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class ProzMembership
    {
        public string status { get; set; }
        public DateTime? expiration_date { get; set; }
        public DateTime? expired_date { get; set; }
        public string certified_pro_network_status { get; set; }
        public bool plus_package { get; set; }
    }

    /// <summary>
    /// Envelope for a client-rating search: paging links plus one page of summaries.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class BlueBoardRequestResult
    {
        public Link _links { get; set; }
        public List<BlueBoardSummary> data { get; set; }
    }

    [DomainComponent]
    [Browsable(false)]
    public class BlueBoardSummary
    {
        public int id { get; set; }
        [XafDisplayName("URL")]
        public string web_url { get; set; }
        [XafDisplayName("Name")]
        public string name { get; set; }
        [XafDisplayName("Country")]
        public string country { get; set; }
        /// <summary>
        /// Averages and record counts are all read as float, so a count such as 12 arrives as 12.0.
        /// </summary>
        [XafDisplayName("LWA")]
        public float overall_lwa_avg { get; set; }
        [XafDisplayName("LWA, number of records")]
        public float overall_lwa_num_entries { get; set; }
        /// <summary>
        /// The JSON keys begin with a digit, which a C# identifier cannot, so the properties take a
        /// leading underscore and JsonProperty restores the key.
        /// </summary>
        [JsonProperty("12mo_lwa_avg")]
        [XafDisplayName("LWA, last 12 months")]
        public float _12mo_lwa_avg { get; set; }
        [JsonProperty("12mo_lwa_num_entries")]
        [XafDisplayName("LWA, records last 12 months")]
        public float _12mo_lwa_num_entries { get; set; }
    }

    /// <summary>
    /// Envelope for fetching one client rating record in full.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class BlueBoardEntryFullResponse
    {
        public BlueBoardRecord data { get; set; }
    }

    /// <summary>
    /// Combines the summary figures, contact details and individual entries for one client.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class BlueBoardRecord
    {
        public BlueBoardSummary summary { get; set; }
        public BlueBoardContactInfo contact { get; set; }
        public List<BlueBoardEntry> entries { get; set; }
    }

    /// <summary>
    /// Envelope for the response to posting an entry; data holds the entry the API sends back.
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class BlueBoardEntryPostResponse
    {
        public BlueBoardEntry data { get; set; }
    }

}
