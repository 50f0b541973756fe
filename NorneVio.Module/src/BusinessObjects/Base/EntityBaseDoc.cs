/*
 * Base for dated documents. It adds a document date, audit stamps of who created and last changed
 * the record and when, and the date's place in the financial year. OnSaving fills the stamps on
 * each save, and FinancialYearDate shifts Date back by the offset of the financial-year start read
 * from SessionParametersUser.
 */
using System;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using DevExpress.XtraEditors;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Enums;
using System.Linq.Expressions;
using System.Reflection;
using DevExpress.Xpo.Metadata;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.BusinessObjects.Base
{
    [NonPersistent]
    public class EntityBaseDoc : EntityBase
    {
        private DateTime fDate;
        private string fCreatedBy;
        private DateTime? fCreatedAt;
        private string fModifiedBy;
        private DateTime? fModifiedAt;

        public EntityBaseDoc(Session session) : base(session)
        {
        }

        /// <summary>
        /// NonCloneable keeps a copied document from taking the source's date. ImmediatePostData
        /// posts edits at once, so the financial year and month refresh in the view.
        /// </summary>
        [XafDisplayName("Date")]
        [ImmediatePostData]
        [NonCloneable]
        public DateTime Date
        {
            get => fDate;
            set => SetPropertyValue(nameof(Date), ref fDate, value);
        }

        [XafDisplayName("Created by"), VisibleInDetailView(false)]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public string CreatedBy
        {
            get => fCreatedBy;
            set => SetPropertyValue(nameof(CreatedBy), ref fCreatedBy, value);
        }

        [XafDisplayName("Created at"), VisibleInDetailView(false)]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public DateTime? CreatedAt
        {
            get => fCreatedAt;
            set => SetPropertyValue(nameof(CreatedAt), ref fCreatedAt, value);
        }

        [XafDisplayName("Modified by"), VisibleInDetailView(false)]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public string ModifiedBy
        {
            get => fModifiedBy;
            set => SetPropertyValue(nameof(ModifiedBy), ref fModifiedBy, value);
        }

        [XafDisplayName("Modified at"), VisibleInDetailView(false)]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public DateTime? ModifiedAt
        {
            get => fModifiedAt;
            set => SetPropertyValue(nameof(ModifiedAt), ref fModifiedAt, value);
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            // Creator and creation time are set only while CreatedBy is blank, so the first save
            // stamps them and later saves leave them alone. The modified pair is overwritten on
            // every save with the current user name and local time.
            if (Helpers.Helpers.IsNullOrWhiteSpace(this.CreatedBy))
            {
                this.CreatedBy = DevExpress.ExpressApp.SecuritySystem.CurrentUserName;
                this.CreatedAt = DateTime.Now;
            }
            this.ModifiedBy = DevExpress.ExpressApp.SecuritySystem.CurrentUserName;
            this.ModifiedAt = DateTime.Now;
        }

        [XafDisplayName("Date in financial year")]
        [VisibleInDetailView(false), VisibleInListView(false)]
        public DateTime FinancialYearDate
        {
            get
            {
                DateTime financialYearStart = SessionParametersUser.FinancialYearStart;
                DateTime yearStart = new DateTime(Date.Year, 1, 1);
                // The shift is the number of days from 1 January to the financial-year start
                // within Date's own year. For a 1 April start that is 90 days in a non-leap year,
                // so 10 May moves back to 9 February (financial month 2), and 15 March moves back
                // to 15 December of the previous calendar year (month 12 of the prior financial
                // year). In a leap year the same start is 91 days away.
                double shiftDays = (new DateTime(Date.Year, financialYearStart.Month, financialYearStart.Day) - yearStart).TotalDays;
                return Date.AddDays(-shiftDays);
            }
        }

        [XafDisplayName("Financial year")]
        [VisibleInDetailView(false), VisibleInListView(false)]
        public int FinancialYear { get => FinancialYearDate.Year; }

        [XafDisplayName("Financial month")]
        [VisibleInDetailView(false), VisibleInListView(false)]
        public int FinancialMonth { get => FinancialYearDate.Month; }
    }
}
