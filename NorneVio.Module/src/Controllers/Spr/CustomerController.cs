/*
 * Adds customer list actions: batch-editing billing defaults and contacts, moving customers
 * between categories, and opening the category list. It also hooks the standard Delete and Refresh
 * actions for as long as the controller is active. Each action turns the selected list rows into
 * Customer objects in the view's object space and commits once at the end. FillCategories rebuilds
 * the "Move to category" choices from the stored categories whenever a list view's controls are
 * created or the list is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.CV;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;

namespace NorneVio.Module.Controllers.Spr
{
    public class CustomerController : DevExpress.ExpressApp.ViewController
    {
        /// <summary>
        /// Designer container that owns the three actions; Dispose releases it.
        /// </summary>
        private IContainer components ;

        /// <summary>
        /// Opens a popup with a BatchChangeParametersCustomer object; only fields whose matching
        /// "Active" flag is set are written to the selected customers.
        /// </summary>
        private PopupWindowShowAction CustomerBatchChangeAction;

        /// <summary>
        /// Opens the CustomerCategory list in its own object space.
        /// </summary>
        private SimpleAction CustomerManageCategories;

        /// <summary>
        /// Its items are rebuilt by FillCategories; each item's Id is either "empty" or a
        /// category's Guid key as a string.
        /// </summary>
        private SingleChoiceAction CustomerMoveCategoryAction;

        private string previousDeleteConfirmationMessage;

        public CustomerController()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subscribes to the Delete and Refresh actions of other controllers in the same frame.
        /// OnDeactivated removes these handlers so that a reactivated controller does not run them
        /// twice.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            // Delete action
            DeleteObjectsViewController deleteController = this.Frame.GetController<DeleteObjectsViewController>();
            if (deleteController != null)
            {
                // Replaces the standard delete prompt with the localized "DeleteCustomer" text
                // from the "Captions\delete" group.
                previousDeleteConfirmationMessage = deleteController.DeleteAction.ConfirmationMessage;
                deleteController.DeleteAction.ConfirmationMessage = CaptionHelper.GetLocalizedText("Captions\\delete", "DeleteCustomer");
                deleteController.DeleteAction.Executing += DeleteAction_Executing;
            }
            // Customer refresh
            RefreshController refreshController = this.Frame.GetController<RefreshController>();
            if (refreshController != null)
            {
                refreshController.RefreshAction.Execute += RefreshAction_Execute;
            }

        }

        /// <summary>
        /// Rebuilds the category choices after a refresh, so categories added or renamed elsewhere
        /// appear in the "Move to category" menu.
        /// </summary>
        private void RefreshAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (View is ListView)
            {
                FillCategories();
            }
        }

        /// <summary>
        /// Runs before the delete goes ahead. It clears the CustomerContact of every TranslationJob
        /// that points at one of the selected customer's employees, so no job is left referencing a
        /// contact about to be deleted with the customer.
        /// </summary>
        private void DeleteAction_Executing(object sender, CancelEventArgs e)
        {
            // A list view may hand over real Customer objects, instant-feedback records (resolved
            // by key) or data-view records (resolved with GetObject). Any other row type leaves
            // customer null and is skipped.
            foreach (object obj in View.SelectedObjects)
            {
                Customer customer = null;
                if (obj is Customer)
                {
                    customer = (Customer)obj;
                }
                else if (obj is XafInstantFeedbackRecord)
                {
                    XafInstantFeedbackRecord record = (XafInstantFeedbackRecord)obj;
                    customer = ObjectSpace.GetObjectByKey<Customer>(record.ObjectKeyValue);
                }
                else if (obj is XafDataViewRecord)
                {
                    customer = (Customer)ObjectSpace.GetObject(obj);
                }
                if (customer != null)
                {
                    foreach (Employee employee in customer.EmployeeCollection)
                    {
                        // Loads every TranslationJob in the object space and matches contacts by
                        // Id. The result is copied with ToList before the loop changes the jobs.
                        foreach (TranslationJob tj in ObjectSpace.GetObjects<TranslationJob>().Where(x => x.CustomerContact != null && x.CustomerContact.Id == employee.Id).ToList())
                        {
                            tj.CustomerContact = null;
                            tj.Save();
                        }
                    }

                }

            }
        }


        /// <summary>
        /// For list views, fills the category choices once the controls exist. When
        /// SeparatedNumeration is off, it also makes sure the application model holds an appearance
        /// rule that shows the NumerationSequence item.
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

            if (View is ListView)
            {
                FillCategories();

                if (!NorneVio.Module.Helpers.IndividualFunctions.SeparatedNumeration)
                {
                    IModelClass modelClass = Application.Model.BOModel.GetClass(typeof(NorneVio.Module.BusinessObjects.Spr.Customer));
                    if (modelClass != null)
                    {
                        IModelAppearanceRules appearances = modelClass.GetNode("AppearanceRules") as IModelAppearanceRules;
                        if (appearances != null)
                        {
                            // The rule is added only if no existing rule targets
                            // NumerationSequence, so the model is changed and saved at most once
                            // and not on every view.
                            if (appearances.FirstOrDefault(x => x.TargetItems == "NumerationSequence") == null)
                            {
                                IModelAppearanceRule appearance = appearances.AddNode<IModelAppearanceRule>("NumerationSequence");
                                appearance.TargetItems = "NumerationSequence";
                                appearance.Visibility = ViewItemVisibility.Show;
                                // Marks the new rule as predefined, the same as a rule declared in
                                // code, before the model change is saved.
                                appearance.SetValue("IsPredefined", true);
                                Application.SaveModelChanges();
                            }
                        }
                    }
                }
            }
            
        }

        protected override void OnDeactivated()
        {

            // Delete action
            DeleteObjectsViewController deleteController = this.Frame.GetController<DeleteObjectsViewController>();
            if (deleteController != null)
            {
                deleteController.DeleteAction.Executing -= DeleteAction_Executing;
                deleteController.DeleteAction.ConfirmationMessage = previousDeleteConfirmationMessage;
            }
            // Customer refresh
            RefreshController refreshController = this.Frame.GetController<RefreshController>();
            if (refreshController != null)
            {
                refreshController.RefreshAction.Execute -= RefreshAction_Execute;
            }


            base.OnDeactivated();
        }

        /// <summary>
        /// Applies the popup's parameters to each selected customer. For a reference field with its
        /// Active flag set, a null value clears the field; otherwise the object is re-fetched by Id
        /// into this view's object space, because the popup object lives in a separate object
        /// space. All changes are committed together after the loop.
        /// </summary>
        private void CustomerBatchChangeAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            BatchChangeParametersCustomer param = (BatchChangeParametersCustomer)e.PopupWindowViewCurrentObject;
            foreach (object obj in View.SelectedObjects)
            {
                Customer customer = null;
                if (obj is Customer)
                {
                    customer = (Customer)obj;
                }
                else if (obj is XafInstantFeedbackRecord)
                {
                    customer = ObjectSpace.GetObjectByKey<Customer>(((XafInstantFeedbackRecord)obj).ObjectKeyValue);
                }
                else if (obj is XafDataViewRecord)
                {
                    customer = (Customer)ObjectSpace.GetObject(obj);
                }
                if (customer != null)
                {
                    if (param.DefaultCurrencyActive)
                    {
                        if (param.DefaultCurrency != null)
                        {
                            customer.DefaultCurrency = ObjectSpace.GetObjectByKey<Currency>(param.DefaultCurrency.Id);
                        }
                        else
                        {
                            customer.DefaultCurrency = null;
                        }


                    }
                    if (param.DefaultTax1Active)
                    {
                        if (param.DefaultTax1 != null)
                        {
                            customer.DefaultTax1 = ObjectSpace.GetObjectByKey<Tax>(param.DefaultTax1.Id);
                        }
                        else
                        {
                            customer.DefaultTax1 = null;
                        }

                    }
                    if (param.DefaultTax2Active)
                    {
                        if (param.DefaultTax2 != null)
                        {
                            customer.DefaultTax2 = ObjectSpace.GetObjectByKey<Tax>(param.DefaultTax2.Id);
                        }
                        else
                        {
                            customer.DefaultTax2 = null;
                        }

                    }
                    if (param.DefaultPaymentMethodActive)
                    {
                        if (param.DefaultPaymentMethod != null)
                        {
                            customer.DefaultPaymentMethod = ObjectSpace.GetObjectByKey<PaymentMethod>(param.DefaultPaymentMethod.Id);
                        }
                        else
                        {
                            customer.DefaultPaymentMethod = null;
                        }

                    }
                    if (param.InvoicingThresholdActive)
                    {
                        customer.InvoicingAmount = param.InvoicingThreshold;
                    }
                    if (param.MinChargeActive)
                    {
                        // The popup value is cast to decimal for MinCharge.
                        customer.MinCharge = (decimal)param.MinCharge;
                    }
                    if (param.DefaultRoundingActive)
                    {
                        customer.Round = param.DefaultRounding;
                    }
                    if (param.CommentsActive)
                    {
                        customer.InvoicingDetails = param.Comments;
                    }
                    if (param.DefaultInvoiceTemplateActive)
                    {
                        customer.DefaultInvoiceTemplate = param.DefaultInvoiceTemplate;
                    }
                    // Deletes every milestone of the customer when the option is ticked.
                    if (param.DeleteMilestones)
                    {
                        ObjectSpace.Delete(customer.CustomerMilestoneCollection);

                    }
                    // Anonymises the contacts in place: first name becomes "Name removed" and last
                    // name and both emails become empty. If DeleteContacts is also ticked, these
                    // same contacts are then deleted.
                    if (param.ClearContacts)
                    {
                        foreach (Employee employee in customer.EmployeeCollection)
                        {
                            employee.FirstName = "Name removed";
                            employee.LastName = string.Empty;
                            employee.Email = string.Empty;
                            employee.EmailAlternative = string.Empty;
                        }
                    }
                    // Before the contacts are deleted, every translation job, invoice, quote and
                    // user reference that names one of them as CustomerContact is set to null.
                    if (param.DeleteContacts)
                    {
                        foreach (Employee employee in customer.EmployeeCollection)
                        {
                            foreach (TranslationJob tj in employee.TranslationJobCollection.ToList())
                            {
                                tj.CustomerContact = null;
                            }
                            foreach (Invoice inv in employee.InvoiceCollection.ToList())
                            {
                                inv.CustomerContact = null;
                            }
                            foreach (Quote quote in employee.QuoteCollection.ToList())
                            {
                                quote.CustomerContact = null;
                            }
                            foreach (UserReference ucr in employee.UserReferenceCollection.ToList())
                            {
                                ucr.CustomerContact = null;
                            }
                        }
                        ObjectSpace.Delete(customer.EmployeeCollection);

                    }

                    customer.Save();
                }
            }

            ObjectSpace.CommitChanges();

        }

        /// <summary>
        /// Shows a new BatchChangeParametersCustomer in a detail view built on its own object
        /// space. Execute reads its values from there.
        /// </summary>
        private void CustomerBatchChangeAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(BatchChangeParametersCustomer));
            e.View = Application.CreateDetailView(objectSpace, objectSpace.CreateObject(typeof(BatchChangeParametersCustomer)));
        }

        private void CustomerManageCategories_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // A fresh object space keeps category edits apart from the customer list's unsaved
            // changes.
            IObjectSpace newObjectSpace = Application.CreateObjectSpace();
            ListView listView = Application.CreateListView(newObjectSpace, typeof(CustomerCategory), true);
            e.ShowViewParameters.CreatedView = listView;
        }

        /// <summary>
        /// The "empty" choice sets newCategory to null, which removes the category from all
        /// selected customers. Any other Id must parse as a non-empty Guid and match an existing
        /// category. Otherwise the method returns and no customer changes. For example, a choice
        /// whose Id does not parse leaves newCategoryId as Guid.Empty and the method returns at
        /// once.
        /// </summary>
        private void CustomerMoveCategoryAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            CustomerCategory newCategory = null;
            if (e.SelectedChoiceActionItem.Id != "empty")
            {
                Guid newCategoryId = Guid.Empty;
                Guid.TryParse(e.SelectedChoiceActionItem.Id, out newCategoryId);

                if (newCategoryId == Guid.Empty)
                {
                    return;
                }

                newCategory = ObjectSpace.GetObjectByKey<CustomerCategory>(newCategoryId);
                if (newCategory == null)
                {
                    return;
                }
            }
            foreach (object obj in View.SelectedObjects)
            {
                Customer customer = null;
                if (obj is Customer)
                {
                    customer = (Customer)obj;
                }
                else if (obj is XafInstantFeedbackRecord)
                {
                    customer = ObjectSpace.GetObjectByKey<Customer>(((XafInstantFeedbackRecord)obj).ObjectKeyValue);
                }
                else if (obj is XafDataViewRecord)
                {
                    customer = (Customer)ObjectSpace.GetObject(obj);
                }
                if (customer != null)
                {
                    customer.Category = newCategory;
                }

            }

            ObjectSpace.CommitChanges();
        }

        /// <summary>
        /// Clears the items and rebuilds them: "Empty" comes first, then every category sorted by
        /// Name, each keyed by its Guid Id. These are the Ids CustomerMoveCategoryAction_Execute
        /// parses.
        /// </summary>
        private void FillCategories()
        {
            List<CustomerCategory> allCateg = ObjectSpace.GetObjects<CustomerCategory>().OrderBy(x => x.Name).ToList();
            CustomerMoveCategoryAction.Items.Clear();
            CustomerMoveCategoryAction.Items.Add(new ChoiceActionItem("empty", "Empty", null));
            foreach (CustomerCategory cat in allCateg)
            {
                CustomerMoveCategoryAction.Items.Add(new ChoiceActionItem(cat.Id.ToString(), cat.Name, null));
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
            this.CustomerBatchChangeAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.CustomerManageCategories = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.CustomerMoveCategoryAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            //
            // CustomerBatchChangeAction
            //
            this.CustomerBatchChangeAction.AcceptButtonCaption = null;
            this.CustomerBatchChangeAction.CancelButtonCaption = null;
            this.CustomerBatchChangeAction.Caption = "Batch change";
            this.CustomerBatchChangeAction.Category = "Edit";
            this.CustomerBatchChangeAction.ConfirmationMessage = null;
            this.CustomerBatchChangeAction.Id = "CustomerBatchChangeAction";
            this.CustomerBatchChangeAction.ImageName = "other.EditQuery";
            this.CustomerBatchChangeAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.CustomerBatchChangeAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.CustomerBatchChangeAction.TargetViewType = ViewType.ListView;
            this.CustomerBatchChangeAction.ToolTip = "Change field values of the selected customer in batch mode";
            this.CustomerBatchChangeAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.CustomerBatchChangeAction.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.CustomerBatchChangeAction_CustomizePopupWindowParams);
            this.CustomerBatchChangeAction.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.CustomerBatchChangeAction_Execute);
            // 
            // CustomerManageCategories
            // 
            this.CustomerManageCategories.Caption = "Manage customer categories";
            this.CustomerManageCategories.Category = "Edit";
            this.CustomerManageCategories.ConfirmationMessage = null;
            this.CustomerManageCategories.Id = "CustomerManageCategories";
            this.CustomerManageCategories.ImageName = "BO_Category";
            this.CustomerManageCategories.TargetViewType = ViewType.ListView;
            this.CustomerManageCategories.ToolTip = null;
            this.CustomerManageCategories.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.CustomerManageCategories.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.CustomerManageCategories_Execute);
            // 
            // CustomerMoveCategoryAction
            // 
            this.CustomerMoveCategoryAction.Caption = "Move to category";
            this.CustomerMoveCategoryAction.Category = "Edit";
            this.CustomerMoveCategoryAction.ConfirmationMessage = null;
            this.CustomerMoveCategoryAction.Id = "CustomerMoveCategoryAction";
            this.CustomerMoveCategoryAction.ImageName = "other.MovePivotTable";
            this.CustomerMoveCategoryAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.CustomerMoveCategoryAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.CustomerMoveCategoryAction.ShowItemsOnClick = true;
            this.CustomerMoveCategoryAction.TargetViewType = ViewType.ListView;
            this.CustomerMoveCategoryAction.ToolTip = "Move selected customers to a selected category";
            this.CustomerMoveCategoryAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.CustomerMoveCategoryAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.CustomerMoveCategoryAction_Execute);
            // 
            // CustomerController
            // 
            this.Actions.Add(this.CustomerBatchChangeAction);
            this.Actions.Add(this.CustomerManageCategories);
            this.Actions.Add(this.CustomerMoveCategoryAction);
            this.TargetObjectType = typeof(NorneVio.Module.BusinessObjects.Spr.Customer);
        }

        #endregion
    }
}
