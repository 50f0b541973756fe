/*
 * Holds the state of a ProZ.com Blue Board search screen: the query text, a hidden current page
 * number and a list of BlueBoardSummary results. The constructor starts that list empty, so it is
 * not null on a new object.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using System;
using System.ComponentModel;
using OpenExchangeRates;
using System.Collections.Generic;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
	[DomainComponent()]
	[XafDisplayName("ProZ.com Blue Board search")]
	public class NPBlueBoardSearch
	{
		[System.ComponentModel.Browsable(false)]
		[DevExpress.ExpressApp.Data.Key()]
		public Int32 ID { get; set; }
		public string SearchString{get;set;}

		[Browsable(false)]
		public Int32 CurrentPage{get;set;}

		[XafDisplayName("Search results")]
		public IList<BlueBoardSummary> BlueBoardSummaryCollection{get;set;}

		public NPBlueBoardSearch()
		{
			this.BlueBoardSummaryCollection=new List<BlueBoardSummary>();
		}
	}
}
