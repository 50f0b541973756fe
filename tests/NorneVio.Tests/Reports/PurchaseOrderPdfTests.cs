/*
 * Purchase orders: "Generate POs" on the assignment list (AssignmentController) prints each selected
 * assignment with its contractor's PO template (else the user's, else "Purchase order") and attaches
 * the PDF to the assignment as a PO file named after the assignment's number; the PDF holds the PO's
 * number, the buyer and the supplier, the lines and the total.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.Doc;
using NorneVio.Module.Helpers;
using Xunit;

namespace NorneVio.Tests.Reports
{
    public class PurchaseOrderPdfTests
    {
        [Fact]
        public void GeneratePosAttachesThePurchaseOrderOfTheAssignment()
        {
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                // Vendor supplies the user whose company name the PO prints as the buyer.
                ReportsTestApp.Vendor(os);
                Currency eur = ReportsTestApp.Currency(os, "EUR");
                Contractor anna = os.CreateObject<Contractor>();
                anna.Name = "Anna";
                anna.LastName = "Berg";
                WorkingType translation = os.CreateObject<WorkingType>();
                translation.Name = "Translation";
                Unit words = os.CreateObject<Unit>();
                words.Name = "words";
                TranslationAssignment assignment = os.CreateObject<TranslationAssignment>();
                assignment.Contractor = anna;
                assignment.Currency = eur;
                assignment.PONumber = "PO-2024-031";
                assignment.JobName = "Supply contract";
                TranslationAssignmentPayable line = os.CreateObject<TranslationAssignmentPayable>();
                // The amount is set directly to 160, matching 2000 words at 0.08. The PDF prints
                // the quantity as 2,000.00 and the rate as 0.0800.
                line.TranslationAssignment = assignment;
                line.WorkType = translation;
                line.Unit = words;
                line.Quantity = 2000;
                line.Rate = 0.08m;
                line.Amount = 160;
                // This second assignment has the same contractor but is not selected, so it must
                // get no attachment. Its PO number must not appear in the printed PO.
                TranslationAssignment other = os.CreateObject<TranslationAssignment>();
                other.Contractor = anna;
                other.PONumber = "PO-2024-099";
                os.CommitChanges();

                ListView list = app.CreateListView(os, typeof(TranslationAssignment), true);
                var controller = new AssignmentController();
                app.Show(list, controller);
                list.CurrentObject = assignment;
                // Only the current object of the list is turned into a PO.
                ReportsTestApp.Run(controller, "AssignmentCreatePOAction");

                // Single fails if the action attached nothing or more than one file.
                InternalFileAttachment po = assignment.InternalFileAttachmentCollection.Single();
                // The file type marks the attachment as a PO, apart from other files an assignment
                // may carry.
                Assert.Equal(PredefinedData.IdFileTypePO, po.FileType.Id);
                // The file name is built from DocNum, not from the PONumber that the PDF prints.
                Assert.Equal("PO_" + assignment.DocNum + ".pdf", po.File.FileName);
                Assert.Empty(other.InternalFileAttachmentCollection);
                string text = ReportsTestApp.PdfText(po.File.Content);
                Assert.Contains("PURCHASE ORDER", text);
                Assert.Contains("PO No. PO-2024-031", text);
                Assert.Contains("Novak Translations", text);
                Assert.Contains(anna.FullName, text);
                Assert.Contains("Job: Supply contract", text);
                Assert.Contains("Translation", text);
                Assert.Contains("2,000.00", text);
                Assert.Contains("0.0800", text);
                Assert.Contains("160.00", text);
                Assert.DoesNotContain("PO-2024-099", text);
            }
        }
    }
}
