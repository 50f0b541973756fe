/*
 * Builds XtraReport objects from report layouts stored as ReportDataV2 records, found by display
 * name, and supplies the criteria or parameters that select their data. GenerateInvoice picks a
 * template through a fallback chain, names the report with GetReportFileName and filters its data
 * source to one invoice by Id. AttachInvoiceFile then exports that report to PDF and links it to
 * the invoice, using the report's DisplayName as the file name. GenerateVendorsReport loads a
 * fixed layout and passes a contractor and a date range through report parameters. All methods
 * read the static SessionParameters and SessionParametersUser settings, and SessionParameters.app
 * must be set before a report is generated.
 */
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq;
using DevExpress.Data.Linq.Helpers;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.DomainLogics;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.TreeListEditors;
using DevExpress.ExpressApp.Validation;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Controllers;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.Persistent;
using DevExpress.Persistent.Validation;
using DevExpress.XtraReports.UI;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects;
using Newtonsoft.Json.Linq;
using DevExpress.Persistent.BaseImpl;

namespace NorneVio.Module.Helpers
{
    public static class HelpersReports
    {
        /// <summary>
        /// Returns null when the invoice is null or no stored report has the chosen display name,
        /// so callers must check the result.
        /// </summary>
        public static XtraReport GenerateInvoice(Invoice inv)
        {
            if (inv == null)
                return null;

            // The template is the customer's default, then the user's setting, then "Invoice v1";
            // a customer with a blank default and a user with no setting get "Invoice v1".
            string templateName = "";
            if (inv.Customer != null && !Helpers.IsNullOrWhiteSpace(inv.Customer.DefaultInvoiceTemplate))
            {
                templateName = inv.Customer.DefaultInvoiceTemplate;
            }

            if (Helpers.IsNullOrWhiteSpace(templateName))
            {
                templateName = SessionParametersUser.SetInvoiceVariant;
            }

            if (Helpers.IsNullOrWhiteSpace(templateName))
            {
                templateName = "Invoice v1";
            }
  
            // The first detail line with a translation job supplies the PO number for the file
            // name; with none, the job is null and that part is empty.
            TranslationJob fjob = inv.InvoiceDetailCollection.Where(x=>x.TranslationJob!=null).Select(x => x.TranslationJob).FirstOrDefault();
            
            // The display name must match exactly, and each call opens a new object space for the
            // lookup.
            IObjectSpace reportObjectSpace = ReportDataProvider.ReportObjectSpaceProvider.CreateObjectSpace(typeof(ReportDataV2));
            IReportDataV2 reportData = reportObjectSpace.FindObject<ReportDataV2>(CriteriaOperator.Parse("[DisplayName] = ?", templateName));

            if (reportData == null) { reportObjectSpace.Dispose(); return null; }



            XtraReport report = ReportDataProvider.ReportsStorage.LoadReport(reportData);

            var reportsModule = ReportsModuleV2.FindReportsModule(SessionParameters.app.Modules);

            // Passed to SetupBeforePrint below, this criterion limits the report's data source to
            // the single invoice with this Id.
            CriteriaOperator invoiceCriteria = CriteriaOperator.Parse("Id = ?", inv.Id);
            
            // Set before printing because AttachInvoiceFile uses DisplayName as the PDF file name.
            report.DisplayName = GetReportFileName(inv.Customer, inv.Number, inv.Date, fjob);

            reportsModule.ReportsDataSourceHelper.SetupBeforePrint(report, null, invoiceCriteria);
            reportObjectSpace.Dispose();
  

            return report;
        }

        public static XtraReport GenerateVendorsReport(Contractor contractor, DateTime startDate, DateTime endDate)
        {
            if (contractor == null)
                return null;


            // The layout name is fixed here, so renaming the stored report makes this method
            // return null.
            IObjectSpace reportObjectSpace = ReportDataProvider.ReportObjectSpaceProvider.CreateObjectSpace(typeof(ReportDataV2));
            IReportDataV2 reportData = reportObjectSpace.FindObject<ReportDataV2>(CriteriaOperator.Parse("[DisplayName] = 'Contractors - List of jobs with ratings'"));

            if (reportData == null)
            {
                reportObjectSpace.Dispose();
                return null;
            }

            XtraReport report = ReportDataProvider.ReportsStorage.LoadReport(reportData);

            var reportsModule = ReportsModuleV2.FindReportsModule(SessionParameters.app.Modules);
            
            report.DisplayName = "Vendor report - " + contractor.FullName;


            // Each parameter is assigned only if the layout defines it, so a layout without one
            // still prints with that parameter's own value; Contractor receives the Id, not the
            // object.
            if (report.Parameters["Contractor"] !=null)
                report.Parameters["Contractor"].Value = contractor.Id;
            if (report.Parameters["DateStart"] != null)
                report.Parameters["DateStart"].Value = startDate;
            if (report.Parameters["DateEnd"] != null)
                report.Parameters["DateEnd"].Value = endDate;
            // No criteria is passed, so any filtering depends on the parameters set above.
            reportsModule.ReportsDataSourceHelper.SetupBeforePrint(report);
            reportObjectSpace.Dispose();
            
            return report;
        }

        /// <summary>
        /// Creates the attachment and file in the given object space without committing, so the
        /// caller saves the changes.
        /// </summary>
        public static void AttachInvoiceFile(IObjectSpace os, Invoice invoice, XtraReport rep)
        {
            if (rep == null)
                return;

            InternalFileAttachment attachment = os.CreateObject<InternalFileAttachment>();
            attachment.FileType = PredefinedData.GetFileTypeInvoice(os);
            
            using (MemoryStream ms = new MemoryStream())
            {
                rep.ExportToPdf(ms);
                // Rewinds after export, since reading from the end position would store an empty
                // file.
                ms.Position = 0;

                FileData fileData = os.CreateObject<FileData>();
                fileData.LoadFromStream(rep.DisplayName + ".pdf", ms);

                attachment.File = fileData;

                // Replaces the invoice's file reference; the previous attachment object is left in
                // place here.
                invoice.InvoiceFile = attachment;

            }
            
           

        }

        /// <summary>
        /// Pattern arguments are {0} invoice number, {1} date, {2} customer code, {3} category code
        /// and {4} PO number; "{2}-{0}" with code "K12" and number "15/7" gives "K12-15/7", then
        /// "K12-15_7".
        /// </summary>
        public static string GetReportFileName(Customer customer, string invoiceNumber, DateTime invoiceDate, TranslationJob job)
        {
            string format = SessionParametersUser.InvoiceFileName;
            // A null or blank pattern becomes "{0}", so the name is just the invoice number.
            if (format == null || Helpers.IsNullOrWhiteSpace(format.Trim()))
                format = "{0}";

            string customerCode = "";
            if (customer != null)
            {
                // Code is preferred, NameShort is the fallback, and otherwise the code stays
                // empty.
                if (!Helpers.IsNullOrWhiteSpace(customer.Code))
                    customerCode = customer.Code;
                else if (!Helpers.IsNullOrWhiteSpace(customer.NameShort))
                    customerCode = customer.NameShort;
            }

            string customerCategoryCode = string.Empty;

            if (customer != null && customer.Category != null && !Helpers.IsNullOrWhiteSpace(customer.Category.Code))
            {
                customerCategoryCode = customer.Category.Code;
            }

            string jobPONumber = string.Empty;

            if (job != null)
            {
                jobPONumber = job.PONumber;
            }

            string result = "";

            try
            {
                // A pattern string.Format rejects, such as "{5}" or an unbalanced brace, falls
                // back to the invoice number.
                result = string.Format(format, invoiceNumber, invoiceDate, customerCode, customerCategoryCode, jobPONumber);
            }
            catch (Exception)
            {
                result = invoiceNumber;
            }

            // Every character the file system forbids in a file name becomes an underscore.
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            foreach (char invalidFileNameChar in invalidFileNameChars)
            {
                result = result.Replace(invalidFileNameChar, '_');
            }

            return result;
        }

    }
}
