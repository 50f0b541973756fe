/*
 * Pairs a date with a nullable availability value, so a day can carry no value at all rather than
 * zero.
 */
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using System;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent]
    [Browsable(false)]
    public class ProzAvailability
    {
        public DateTime date { get; set; }
        public int? availability { get; set; }
    }
}
