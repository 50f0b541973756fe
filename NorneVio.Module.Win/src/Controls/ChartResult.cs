/*
 * Declares a logic-free internal record pairing a date with a decimal amount, filled through
 * public setters after parameterless construction.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using DevExpress.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Xpo.DB;
using DevExpress.XtraEditors;

namespace NorneVio.Module.Win.Controls {
	internal class ChartResult {
		/// <summary>
		/// Left unset, Date stays DateTime.MinValue and Amount stays zero.
		/// </summary>
		public DateTime Date { get; set; }
		public decimal Amount { get; set; }
	}
}
