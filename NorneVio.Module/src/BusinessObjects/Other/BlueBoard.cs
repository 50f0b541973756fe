/*
 * Stores one agency entry from an external ratings directory: its numeric directory id, profile
 * page address, name and country, four LWA figures, and local fields for dates, notes and a Marked
 * flag. The records are plain data. No defaults, validation or derived values are defined, so
 * DateAdded and DateUpdate stay at DateTime.MinValue until something sets them, and nothing here
 * computes or checks the rating figures.
 */
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using System;

namespace NorneVio.Module.BusinessObjects.Other
{
    /// <summary>
    /// Listed in navigation through DefaultClassOptions under its own group, but hidden from
    /// reports and dashboards.
    /// </summary>
    [DefaultClassOptions]
    [NavigationItem("ProZ.com")]
    [ImageName("other.bb")]
    [VisibleInReports(false)]
    [VisibleInDashboards(false)]
    public class BlueBoard : EntityBase
    {
        private DateTime fDateAdded;
        [XafDisplayName("Date added")]
        public DateTime DateAdded
        {
            get { return fDateAdded; }
            set { SetPropertyValue("DateAdded", ref fDateAdded, value); }
        }

        private DateTime fDateUpdate;
        [XafDisplayName("Update date")]
        public DateTime DateUpdate
        {
            get { return fDateUpdate; }
            set { SetPropertyValue("DateUpdate", ref fDateUpdate, value); }
        }

        private bool fMarked;
        [XafDisplayName("Marked")]
        [ToolTip("Allows to mark a record for future use")]
        public bool Marked
        {
            get { return fMarked; }
            set { SetPropertyValue("Marked", ref fMarked, value); }
        }

        /// <summary>
        /// Directory identifier; no uniqueness rule is declared, so the same ProzId can be stored
        /// twice.
        /// </summary>
        private int fProzId;
        [XafDisplayName("ProZ Id")]
        public int ProzId
        {
            get { return fProzId; }
            set { SetPropertyValue("ProzId", ref fProzId, value); }
        }

        /// <summary>
        /// Name and Url allow up to 500 characters, while Country and Notes fall back to XPO's
        /// default string size.
        /// </summary>
        private string fUrl;
        [XafDisplayName("Profile page")]
        [Size(500)]
        public string Url
        {
            get { return fUrl; }
            set { SetPropertyValue("Url", ref fUrl, value); }
        }

        private string fName;
        [XafDisplayName("Name")]
        [Size(500)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        private string fCountry;
        [XafDisplayName("Country")]
        public string Country
        {
            get { return fCountry; }
            set { SetPropertyValue("Country", ref fCountry, value); }
        }

        private float fLwaOverall;
        [XafDisplayName("LWA, overall")]
        public float LwaOverall
        {
            get { return fLwaOverall; }
            set { SetPropertyValue("LwaOverall", ref fLwaOverall, value); }
        }

        /// <summary>
        /// Entry counts are stored as float like the ratings themselves, so nothing restricts them
        /// to whole numbers.
        /// </summary>
        private float fLWAEntries;
        [XafDisplayName("LWA, no. of entries")]
        public float LWAEntries
        {
            get { return fLWAEntries; }
            set { SetPropertyValue("LWAEntries", ref fLWAEntries, value); }
        }

        private float fLWA12Months;
        [XafDisplayName("LWA, last 12 months")]
        public float LWA12Months
        {
            get { return fLWA12Months; }
            set { SetPropertyValue("LWA12Months", ref fLWA12Months, value); }
        }

        private float fLWAEntries12;
        [XafDisplayName("LWA, no. of entries in the last 12 months")]
        public float LWAEntries12
        {
            get { return fLWAEntries12; }
            set { SetPropertyValue("LWAEntries12", ref fLWAEntries12, value); }
        }

        private string fNotes;
        [XafDisplayName("Notes")]
        public string Notes
        {
            get { return fNotes; }
            set { SetPropertyValue("Notes", ref fNotes, value); }
        }

        public BlueBoard(Session session) : base(session) { }
    }
}
