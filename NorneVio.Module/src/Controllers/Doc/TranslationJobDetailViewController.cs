/*
 * Ties a detail-view controller to TranslationJob objects only. It keeps a private flag for
 * new-entity notifications and offers UpdateStatusEditor as a virtual hook that derived
 * controllers can override; the base version does nothing.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Editors;
using DevExpress.XtraEditors;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.Xpo;

namespace NorneVio.Module.Controllers.Doc
{
	public class TranslationJobDetailViewController : ViewController<DetailView>
	{
		private bool needSendNotificationsByNewEntity;

		public TranslationJobDetailViewController()
		{
			TargetObjectType = typeof(TranslationJob);
		}

		public virtual void UpdateStatusEditor()
		{
		}
	}
}
