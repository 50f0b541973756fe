/*
 * Base for lookup records that carry a required, localizable Name on top of EntityBase's Guid key;
 * together the two meet IEntityBaseSpr. Being NonPersistent, it has no table of its own, and
 * descendants store Name in theirs.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.Xpo;


namespace NorneVio.Module.BusinessObjects.Base
{
    [NonPersistent]
    public class EntityBaseSpr : EntityBase, IEntityBaseSpr
    {
        private string _name;

        public EntityBaseSpr(Session session) : base(session)
        {
        }

        /// <summary>
        /// XAF validation refuses to save a record whose Name is empty.
        /// </summary>
        [RuleRequiredField]
        [Localizable(true)]
        public string Name
        {
            get { return _name; }
            set { SetPropertyValue(nameof(Name), ref _name, value); }
        }


    }
}
