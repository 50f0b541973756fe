/*
 * Adds an action to the customer default-rate list that copies each selected rate into other
 * language combinations picked in a popup. The popup lists LanguageCombination objects in a
 * separate object space. Execute resolves both selections into the view's object space and creates
 * one new rate for every pair of a selected rate and a selected combination. When the rate list
 * sits in a nested frame, it also lets the standard clone action run while the parent has unsaved
 * changes.
 */
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp.CloneObject;

namespace NorneVio.Module.Controllers.Spr
{
    public class CustomerDefaultPriceController : DevExpress.ExpressApp.ViewController
    {
        private IContainer components;

        /// <summary>
        /// Requires several selected rates; its popup is built by CustomizePopupWindowParams and
        /// handled by Execute.
        /// </summary>
        private PopupWindowShowAction CustomerPriceCloneLanguageAction;

        public CustomerDefaultPriceController()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A nested list frame, such as the rates shown inside a customer's detail view, would
        /// otherwise block cloning while the parent object is modified; this flag allows it.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            if (Frame is NestedFrame && View is ListView)
            {
                CloneObjectViewController controller = Frame.GetController<CloneObjectViewController>();
                if (controller != null)
                {
                    controller.AllowCloneWhenModified = true;
                }
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();


        }

        protected override void OnDeactivated()
        {


            base.OnDeactivated();
        }

       

        /// <summary>
        /// The combinations are listed in a new object space. Execute must therefore bring any
        /// chosen combination into this view's object space before assigning it.
        /// </summary>
        private void CustomerPriceCloneLanguageAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace objectSpace = Application.CreateObjectSpace();
            ListView listView = Application.CreateListView(objectSpace, typeof(LanguageCombination), true);
            e.View = listView;
        }

        /// <summary>
        /// Nested loops create one rate for each selected rate and each selected combination. For
        /// example, 2 rates and 3 combinations give 6 new rates. Rows that resolve to null are
        /// skipped. The new rates are saved into the view's object space and are not committed
        /// here.
        /// </summary>
        private void CustomerPriceCloneLanguageAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            foreach (object obj in View.SelectedObjects)
            {
                CustomerDefaultRate sourceRate = null;
                if (obj is CustomerDefaultRate)
                {
                    sourceRate = (CustomerDefaultRate)obj;
                }
                else if (obj is XafInstantFeedbackRecord)
                {
                    sourceRate = ObjectSpace.GetObjectByKey<CustomerDefaultRate>(((XafInstantFeedbackRecord)obj).ObjectKeyValue);
                }
                else if (obj is XafDataViewRecord)
                {
                    sourceRate = (CustomerDefaultRate)ObjectSpace.GetObject(obj);
                }
                if (sourceRate != null)
                {
                    foreach (object popupObject in e.PopupWindowView.SelectedObjects)
                    {
                        LanguageCombination lc = null;
                        if (popupObject is LanguageCombination)
                        {
                            lc = (LanguageCombination)popupObject;
                        }
                        else if(popupObject is XafInstantFeedbackRecord)
                        {
                            lc = ObjectSpace.GetObjectByKey<LanguageCombination>(((XafInstantFeedbackRecord)popupObject).ObjectKeyValue);
                        }
                        else if (popupObject is XafDataViewRecord)
                        {
                            lc = (LanguageCombination)ObjectSpace.GetObject(popupObject);
                        }

                        if (lc != null)
                        {
                            // Copies the source rate's date, customer, currency, display flag,
                            // fuzzy type, value, unit, work field category and work type; only the
                            // language combination differs.
                            CustomerDefaultRate price = ObjectSpace.CreateObject<CustomerDefaultRate>();
                            price.DateActive = sourceRate.DateActive;
                            
                            
                            price.Customer = sourceRate.Customer;
                            
                            
                            price.Currency = sourceRate.Currency;
                            
                            
                            price.DisplayInClientList = sourceRate.DisplayInClientList;
                            price.FuzzyType = sourceRate.FuzzyType;
                            
                            
                            price.RateValue = sourceRate.RateValue;
                            
                            
                            price.Unit = sourceRate.Unit;
                            
                            
                            price.WorkFieldCategory = sourceRate.WorkFieldCategory;
                            
                            
                            price.WorkType = sourceRate.WorkType;
                            
                            
                            // GetObject returns the copy of the combination that belongs to this
                            // object space, which is needed because lc may come from the popup's
                            // object space.
                            price.LanguageCombination = ObjectSpace.GetObject<LanguageCombination>(lc);
                            
                            price.Save();
                        }
                    }


                }


            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CustomerPriceCloneLanguageAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // CustomerPriceCloneLanguageAction
            // 
            this.CustomerPriceCloneLanguageAction.AcceptButtonCaption = null;
            this.CustomerPriceCloneLanguageAction.CancelButtonCaption = null;
            this.CustomerPriceCloneLanguageAction.Caption = "Clone into another languages";
            this.CustomerPriceCloneLanguageAction.Category = "ObjectsCreation";
            this.CustomerPriceCloneLanguageAction.ConfirmationMessage = null;
            this.CustomerPriceCloneLanguageAction.Id = "CustomerPriceCloneLanguageAction";
            this.CustomerPriceCloneLanguageAction.ImageName = "other.clonelang";
            this.CustomerPriceCloneLanguageAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.CustomerPriceCloneLanguageAction.ToolTip = "Clone selected prices into another languages";
            this.CustomerPriceCloneLanguageAction.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.CustomerPriceCloneLanguageAction_CustomizePopupWindowParams);
            this.CustomerPriceCloneLanguageAction.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.CustomerPriceCloneLanguageAction_Execute);
            // 
            // CustomerDefaultPriceController
            // 
            this.Actions.Add(this.CustomerPriceCloneLanguageAction);
            this.TargetObjectType = typeof(NorneVio.Module.BusinessObjects.Spr.CustomerDefaultRate);
            this.TargetViewType = ViewType.ListView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.ListView);

        }

        #endregion
    }
}
