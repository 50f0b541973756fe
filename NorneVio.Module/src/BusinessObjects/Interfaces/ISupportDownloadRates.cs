/*
 * Declares what a document offers to the currency-rate editor: the currency it is in and the date
 * it is dated, so the editor can fetch the rate of that currency for that day.
 */
using System;
using NorneVio.Module.BusinessObjects.Spr;

namespace NorneVio.Module.BusinessObjects.Interfaces
{
    public interface ISupportDownloadRates
    {
        /// <summary>
        /// May be null while the document has no currency yet; the editor then fetches nothing
        /// for it.
        /// </summary>
        Currency Currency { get; }

        DateTime Date { get; }
    }
}
