/*
 * Supplies what every stored record shares: a Guid key made on construction, session options for
 * concurrent edits, and hooks for cloning and deletion. Each descendant's constructor runs this
 * one, and it sets options on the whole Session, not just on the object. Deleting a record may
 * first purge objects already marked deleted, guarded by a flag in SessionParametersUser.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.BusinessObjects.Base
{
    [NonPersistent]
    [Localizable(false)]
    public class EntityBase : XPBaseObject
    {
        private Guid fId;

        /// <summary>
        /// These settings apply to the whole Session and are reapplied by every object constructed
        /// on it, so they hold for any session that has created or loaded one of these records.
        /// </summary>
        public EntityBase(Session session) : base(session)
        {
            Session.OptimisticLockingReadBehavior = OptimisticLockingReadBehavior.MergeCollisionReload;
            Session.TrackPropertiesModifications = true;
        }

        [Key(true)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        [NonCloneable]
        public Guid Id
        {
            get => fId;
            set => SetPropertyValue(nameof(Id), ref fId, value);
        }

        [NonPersistent]
        [Browsable(false)]
        public bool IsDisposed
        {
            get
            {
                if (IsInvalidated)
                {
                    return true;
                }
                return false;
            }
        }

        [NonPersistent]
        [Browsable(false)]
        public bool isRestrictedForEditing
        {
            get; set;
        }

        [NonPersistent]
        [Browsable(false)]
        public bool isCloning
        {
            get; set;
        }

        public virtual void DoTransactions()
        {
            ;
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Only new objects get a Guid here; XPO calls AfterConstruction only for new objects,
            // so loaded objects keep the key read from the database.
            Id = XpoDefault.NewGuid();
        }

        /// <summary>
        /// Gives a copy its own key, so it never shares the source record's Id.
        /// </summary>
        public virtual void AfterClone()
        {
            Id = Guid.NewGuid();
            return;
        }

        protected override void OnDeleting()
        {
            base.OnDeleting();
            // The purge runs only while the flag is false. The flag is set afterwards even if the
            // purge throws, so the purge is not tried again until something resets the flag.
            if (!SessionParametersUser.DeferredDataPurged)
            {
                try
                {
                    Session.PurgeDeletedObjects();
                }
                catch { }
                SessionParametersUser.DeferredDataPurged = true;
            }
        }

    }
}
