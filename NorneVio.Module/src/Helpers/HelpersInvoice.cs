/*
 * Flattens invoices into printable rows (NPInvoicePrintRow), either for one invoice or for every
 * Invoice in the object space. An invoice detail without a translation job becomes one row. A
 * detail with a job becomes one row per non-zero receivable, or, when there are no receivables,
 * one row per non-zero job detail line, scaled by the detail's PartialFactor percentage. Each row
 * carries the invoice's Tax1 and Tax2 rates and amounts. Two counters run through all invoices: ID
 * numbers the rows one by one, while Sort is shared by all rows that come from the same invoice
 * detail.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent;
using DevExpress.ExpressApp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio.Module.Helpers
{
    public static class HelpersInvoice
    {
        /// <summary>
        /// A non-null invoice is printed alone, numbered from 1, and objectSpace is not used.
        /// Otherwise every invoice in the object space is processed, continuing the counters from
        /// one invoice to the next.
        /// </summary>
        public static List<NPInvoicePrintRow> GetRowsToPrint(IObjectSpace objectSpace, Invoice invoice)
        {
            if (invoice != null) return GetRowsToPrintPerInvoice(invoice, 1, 1);
            var result = new List<NPInvoicePrintRow>();
            var totalCounter = 1;
            var sortCounter = 1;
            foreach (var item in objectSpace.GetObjects<Invoice>())
            {
                var invoicePrintRows = GetRowsToPrintPerInvoice(item, sortCounter, totalCounter);
                result.AddRange(invoicePrintRows);
                // IDs run consecutively from 1, so the next ID is always the row count plus one.
                // After 3 rows, the next invoice starts at 4.
                totalCounter = result.Count + 1;
                if (invoicePrintRows.Any())
                {
                    // The next invoice's Sort starts just past the highest Sort used so far. If
                    // the last rows had Sort 5, the next invoice starts at 6.
                    sortCounter = invoicePrintRows.Max(x => x.Sort) + 1;
                }
                else
                {
                    // An invoice that produced no rows keeps Sort at the highest value so far plus
                    // one, or 1 if there are no rows yet. Its unused starting value is not carried
                    // forward.
                    sortCounter = result.Any() ? result.Max(x => x.Sort) + 1 : 1;
                }
            }
            return result;
        }
        /// <summary>
        /// The counters passed in are starting values. The caller recomputes them from the returned
        /// rows, so nothing is handed back.
        /// </summary>
        private static List<NPInvoicePrintRow> GetRowsToPrintPerInvoice(Invoice invoice, int exSortCounter, int exTotalCounter)
        {
            var result = new List<NPInvoicePrintRow>();
            var sortCounter = exSortCounter;
            var totalCounter = exTotalCounter;
            // Details are processed by their Sort value, which fixes the order of both ID and Sort
            // in the output.
            foreach (var invoiceDetail in invoice.InvoiceDetailCollection.OrderBy(x => x.Sort).ToList())
            {
                if (invoiceDetail.TranslationJob == null)
                {
                    var tempRow = new NPInvoicePrintRow
                    {
                        Amount = invoiceDetail.Amount,
                        Description = invoiceDetail.Description,
                        Notes = invoiceDetail.Notes,
                        Price = invoiceDetail.Price,
                        Quantity = invoiceDetail.Quantity,
                        Unit = invoiceDetail.Unit,
                        ID = totalCounter,
                        WorkType = invoiceDetail.WorkType,
                        Sort = sortCounter,
                        Invoice = invoice
                    };
                    // Tax is rounded to 2 decimals with midpoints away from zero. An Amount of
                    // 2.50 at 5% gives 0.125, which becomes 0.13 (banker's rounding would give
                    // 0.12).
                    if (invoice.Tax1 != null)
                    {
                        tempRow.Tax1Rate = invoice.Tax1.Rate;
                        tempRow.Tax1Amount = Math.Round(tempRow.Amount * invoice.Tax1.Rate / 100, 2, MidpointRounding.AwayFromZero);
                    }
                    if (invoice.Tax2 != null)
                    {
                        tempRow.Tax2Rate = invoice.Tax2.Rate;
                        tempRow.Tax2Amount = Math.Round(tempRow.Amount * invoice.Tax2.Rate / 100, 2, MidpointRounding.AwayFromZero);
                    }
                    result.Add(tempRow);
                    // A plain detail uses one ID and one Sort value.
                    totalCounter++;
                    sortCounter++;
                    continue;
                }
                // Receivables take precedence: when any exist, the job's detail lines are not
                // printed for this invoice detail.
                if (invoiceDetail.TranslationJob.TranslationJobReceivableCollection.Any())
                {
                    // Quantities and amounts are rounded to the customer's Round setting, or to 2
                    // decimals when the job has no customer.
                    var customerRound = 2;
                    if (invoiceDetail.TranslationJob.Customer != null) customerRound = invoiceDetail.TranslationJob.Customer.Round;
                    foreach (var translationJobReceivable in invoiceDetail.TranslationJob.TranslationJobReceivableCollection.OrderBy(x => x.Sort).ToList())
                    {
                        // Zero-amount lines are skipped without using an ID, so IDs stay gapless.
                        if (translationJobReceivable.Amount == 0) continue;
                        var tempRow = new NPInvoicePrintRow
                        {
                            Amount = Math.Round(translationJobReceivable.Amount * invoiceDetail.PartialFactor / 100, customerRound, MidpointRounding.AwayFromZero),
                            Description = invoiceDetail.Description,
                            Notes = invoiceDetail.Notes.IsNullOrWhiteSpace() ? translationJobReceivable.Notes : invoiceDetail.Notes,
                            PriceWithoutDiscount = translationJobReceivable.Rate,
                            DiscountPercent = translationJobReceivable.DiscountMarkup,
                            Price = translationJobReceivable.RateWithDiscountMarkup <= 0 ? translationJobReceivable.Rate : translationJobReceivable.RateWithDiscountMarkup,
                            Quantity = Math.Round(translationJobReceivable.Quantity * invoiceDetail.PartialFactor / 100, customerRound, MidpointRounding.AwayFromZero),
                            Unit = translationJobReceivable.Unit,
                            ID = totalCounter,
                            WorkType = translationJobReceivable.WorkType,
                            Job = invoiceDetail.TranslationJob,
                            Sort = sortCounter,
                            Invoice = invoice
                        };
                        if (invoice.Tax1 != null)
                        {
                            tempRow.Tax1Rate = invoice.Tax1.Rate;
                            tempRow.Tax1Amount = Math.Round(tempRow.Amount * invoice.Tax1.Rate / 100, 2, MidpointRounding.AwayFromZero);
                        }
                        if (invoice.Tax2 != null)
                        {
                            tempRow.Tax2Rate = invoice.Tax2.Rate;
                            tempRow.Tax2Amount = Math.Round(tempRow.Amount * invoice.Tax2.Rate / 100, 2, MidpointRounding.AwayFromZero);
                        }
                        result.Add(tempRow);
                        totalCounter++;
                    }
                    // Sort advances once per invoice detail, so all rows from one job share a Sort
                    // value while their IDs differ.
                    sortCounter++;
                    continue;
                }
                // Used only when the job has no receivables. A job with neither kind of line adds
                // no rows and leaves both counters unchanged.
                if (invoiceDetail.TranslationJob.TranslationJobDetailCollection.Any())
                {
                    var customerRound = 2;
                    if (invoiceDetail.TranslationJob.Customer != null) customerRound = invoiceDetail.TranslationJob.Customer.Round;
                    foreach (var translationJobDetail in invoiceDetail.TranslationJob.TranslationJobDetailCollection.OrderBy(x => x.Sort).ToList())
                    {
                        if (translationJobDetail.Amount == 0) continue;
                        var tempRow = new NPInvoicePrintRow
                        {
                            Amount = Math.Round(translationJobDetail.Amount * invoiceDetail.PartialFactor / 100, customerRound, MidpointRounding.AwayFromZero),
                            Description = invoiceDetail.Description,
                            Notes = invoiceDetail.Notes.IsNullOrWhiteSpace() ? translationJobDetail.Notes : invoiceDetail.Notes,
                            PriceWithoutDiscount = translationJobDetail.Rate,
                            DiscountPercent = translationJobDetail.DiscountMarkup,
                            Price = translationJobDetail.RateWithDiscountMarkup == 0 ? translationJobDetail.Rate : translationJobDetail.RateWithDiscountMarkup,
                            Quantity = Math.Round(translationJobDetail.Quantity * invoiceDetail.PartialFactor / 100, customerRound, MidpointRounding.AwayFromZero),
                            Unit = translationJobDetail.Unit,
                            ID = totalCounter,
                            WorkType = translationJobDetail.WorkingType,
                            Job = invoiceDetail.TranslationJob,
                            Sort = sortCounter,
                            FuzzyType = translationJobDetail.FuzzyType,
                            Invoice = invoice
                        };
                        if (invoice.Tax1 != null)
                        {
                            tempRow.Tax1Rate = invoice.Tax1.Rate;
                            tempRow.Tax1Amount = Math.Round(tempRow.Amount * invoice.Tax1.Rate / 100, 2, MidpointRounding.AwayFromZero);
                        }
                        if (invoice.Tax2 != null)
                        {
                            tempRow.Tax2Rate = invoice.Tax2.Rate;
                            tempRow.Tax2Amount = Math.Round(tempRow.Amount * invoice.Tax2.Rate / 100, 2, MidpointRounding.AwayFromZero);
                        }
                        result.Add(tempRow);
                        totalCounter++;
                    }
                    sortCounter++;
                }
            }
            return result;
        }
    }
}
