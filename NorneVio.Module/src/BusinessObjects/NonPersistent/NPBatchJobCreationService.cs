/*
 * Describes one service to be created in a batch: a work type, a quantity, a unit and a fuzzy
 * type, held in memory as a non-persistent XAF domain component. Each setter stores the value in
 * its backing field and then raises PropertyChanged with the property's name, so bound editors
 * refresh. The event is raised even when the new value equals the old one. WorkType and Unit carry
 * RuleRequiredField, so validation rejects the object while either is null; Quantity and FuzzyType
 * have no rule.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent, XafDisplayName("New service"), ImageName("spr.cat_worktype")]
    public class NPBatchJobCreationService : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        IObjectSpace objectSpace;
        WorkingType fWorkType;
        /// <summary>
        /// Quantity is a float with no range check, so zero and negative quantities pass
        /// validation.
        /// </summary>
        float fQuantity;
        Unit fUnit;
        FuzzyType fFuzzyType;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public NPBatchJobCreationService() { }

        /// <summary>
        /// ID is the hidden key that tells these in-memory objects apart. It is not assigned in
        /// this class, so every instance keeps 0 unless the code that creates it sets a value.
        /// </summary>
        [Browsable(false), Key]
        public int ID { get; set; }

        [XafDisplayName("Work type"), RuleRequiredField]
        public WorkingType WorkType
        {
            get { return fWorkType; }
            set
            {
                fWorkType = value;
                OnPropertyChanged(nameof(WorkType));
            }
        }

        [XafDisplayName("Quantity")]
        public float Quantity
        {
            get { return fQuantity; }
            set
            {
                fQuantity = value;
                OnPropertyChanged(nameof(Quantity));
            }
        }

        [XafDisplayName("Unit"), RuleRequiredField]
        public Unit Unit
        {
            get { return fUnit; }
            set
            {
                fUnit = value;
                OnPropertyChanged(nameof(Unit));
            }
        }

        [XafDisplayName("Fuzzy type")]
        public FuzzyType FuzzyType
        {
            get { return fFuzzyType; }
            set
            {
                fFuzzyType = value;
                OnPropertyChanged(nameof(FuzzyType));
            }
        }

        void IXafEntityObject.OnCreated() { }

        void IXafEntityObject.OnLoaded() { }

        void IXafEntityObject.OnSaving() { }

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
