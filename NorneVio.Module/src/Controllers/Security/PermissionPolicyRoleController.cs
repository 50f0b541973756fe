/*
 * Edits security roles in an XAF detail view and guards them. When the view's controls are
 * created, the controller records whether the role is named "Vendor" or "Customer". A Committing
 * handler then reads that flag and the saved name, and cancels any save that renames such a role.
 * A popup action lets an administrator pick customers. It then adds deny rules so the role sees
 * only data tied to those customers. A single-choice action sends each preset to a method that
 * adds or adjusts type, object and member permissions on the current role. Every change is made in
 * the view's object space and is stored only when that object space is committed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.DC;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Security {

	public partial class PermissionPolicyRoleController : ViewController {
		/// <summary>
		/// The designer code creates the two actions and wires their handlers. The two targets set
		/// below make the controller, and so both actions, active only in detail views of
		/// PermissionPolicyRole objects.
		/// </summary>
		public PermissionPolicyRoleController() {
			InitializeComponent();
         
            // The full namespace is written out, so this is the framework's own role class and not
            // a similarly named project type.
            TargetObjectType = typeof(DevExpress.Persistent.BaseImpl.PermissionPolicy.PermissionPolicyRole);
            TargetViewType = ViewType.DetailView;
		}

        /// <summary>
        /// Set only in OnViewControlsCreated and read in ObjectSpace_Committing; while it is false,
        /// the commit handler does nothing.
        /// </summary>
        bool restrictNameEditing;
        protected override void OnActivated() {
            base.OnActivated();
        }

        /// <summary>
        /// Holds the name the protected role had when the view was built, so a rename can be undone
        /// at commit time. It is only assigned when restrictNameEditing is set to true.
        /// </summary>
        string sourceName;
        /// <summary>
        /// Works out name protection each time the view's controls are built, then hooks the object
        /// space's Committing event.
        /// </summary>
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // Cleared first so that a flag set for a previously shown role does not carry over to
            // a role with an ordinary name.
            restrictNameEditing = false;
            // The type test also covers a null CurrentObject, in which case no protection is set.
            if (View.CurrentObject is PermissionPolicyRole) {
                PermissionPolicyRole role = (PermissionPolicyRole)View.CurrentObject;
                // Exact, case-sensitive comparison: a role called "vendor" is not protected, while
                // "Vendor" is.
                if (role.Name == "Vendor" || role.Name == "Customer") {
                    restrictNameEditing = true;
                    sourceName = role.Name;
                }
            }

            // The subscription is removed in OnDeactivated. The handler therefore runs for every
            // commit of this object space while the controller is active, not only when the user
            // saves the role itself.
            ObjectSpace.Committing += ObjectSpace_Committing;

        }

        /// <summary>
        /// Runs before the object space writes its changes. Setting e.Cancel stops the whole
        /// commit, so any other pending edits in the same object space are not saved either.
        /// </summary>
        private void ObjectSpace_Committing(object sender, System.ComponentModel.CancelEventArgs e) {
            if (restrictNameEditing) {
                if (View.CurrentObject is PermissionPolicyRole) {
                    PermissionPolicyRole role = (PermissionPolicyRole)View.CurrentObject;

                    // Compares against the name captured when controls were created. For example,
                    // if "Vendor" has been edited to "Supplier", this is true and the save is
                    // blocked.
                    if (role.Name != sourceName) {
                        // Puts the old name back on the object, so the editor shows "Vendor" again
                        // and the next save can succeed without the user retyping it.
                        role.Name = sourceName;
                        NorneVio.Module.Helpers.Helpers.ShowMessage(Application, "It is restricted to change a name of this role", InformationType.Error);
                        // Cancelling after restoring the name means the user sees the error and
                        // must save again. The second attempt passes because the names now match.
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Unhooks the handler added in OnViewControlsCreated, so a closed view's object space
        /// keeps no reference to this controller.
        /// </summary>
        protected override void OnDeactivated() {
            ObjectSpace.Committing -= ObjectSpace_Committing;
            base.OnDeactivated();
        }

        /// <summary>
        /// Fills the popup with a list view of all Customer records. The administrator's selection
        /// there becomes e.PopupWindowViewSelectedObjects in the Execute handler.
        /// </summary>
        private void RoleRestrictByCustomerAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
            // The second argument asks XAF to create the list view as a root view, with its own
            // object space, separate from the role's object space.
            e.View = Application.CreateListView(typeof(NorneVio.Module.BusinessObjects.Spr.Customer), true);
        }
        /// <summary>
        /// Runs when the popup is accepted. It turns the chosen customers into criteria and adds
        /// six deny rules to the role, one per customer-linked type, so that only rows linked to a
        /// chosen customer remain visible and editable.
        /// </summary>
        private void RoleRestrictByCustomerAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e) {
            PermissionPolicyRole role = (PermissionPolicyRole)View.CurrentObject;
            // The cast gives null when the view has no current object; nothing is changed then.
            if (role == null)
                return;

            // Selected objects come from the popup's separate object space, so each one is
            // resolved into this view's ObjectSpace through the helper. Any object the helper
            // cannot resolve to a Customer (null result) is skipped.
            List<NorneVio.Module.BusinessObjects.Spr.Customer> customerList = new List<NorneVio.Module.BusinessObjects.Spr.Customer>();
            foreach (Object obj in e.PopupWindowViewSelectedObjects) {
                // Resolving into ObjectSpace keeps every object the role will reference in one
                // object space.
                NorneVio.Module.BusinessObjects.Spr.Customer customer = NorneVio.Module.Helpers.Helpers.GetSelectedObjectByType<NorneVio.Module.BusinessObjects.Spr.Customer>(obj, ObjectSpace);
                if (customer != null)
                    customerList.Add(customer);
            }

            // Builds criteria literals from the customer names. Filtering is by name, not by key,
            // so two customers with the same name are allowed or hidden together.
            List<string> namesQuoted = new List<string>();
            foreach (NorneVio.Module.BusinessObjects.Spr.Customer cust in customerList) {
                // Each name is wrapped in single quotes, and any embedded single quote is doubled
                // so it stays inside the literal. For example, A'B becomes 'A''B'; a null name
                // becomes ''. Joined with commas, two customers give 'X','A''B'.
                namesQuoted.Add("'" + (cust.Name ?? string.Empty).Replace("'", "''") + "'");
            }
            //  Quite a bit borrowed from https://github.com/DevExpress/how-to-create-an-application-with-restrictions-on-data-access
            role.IsAdministrative = false;
            // Under allow-all-by-default, every type is open unless a rule denies it. The rules
            // below can therefore narrow access just by denying rows of other customers. Clearing
            // the administrative flag ensures these rules are not overridden by full
            // administrative access.
            role.PermissionPolicy = SecurityPermissionPolicy.AllowAllByDefault;

            // Each run creates new type permission objects; it does not look for ones made by an
            // earlier run of this action.
            PermissionPolicyTypePermissionObject type1Permission = ObjectSpace.CreateObject<PermissionPolicyTypePermissionObject>();
            type1Permission.TargetType = typeof(Customer);

            // Read, Write and Delete are denied only for objects that match the criteria, which is
            // set on the next lines.
            PermissionPolicyObjectPermissionsObject objPermissions1 = ObjectSpace.CreateObject<PermissionPolicyObjectPermissionsObject>();
            objPermissions1.ReadState = SecurityPermissionState.Deny;
            objPermissions1.DeleteState = SecurityPermissionState.Deny;
            objPermissions1.WriteState = SecurityPermissionState.Deny;
            // Matches every Customer whose name is not in the chosen list. For example, with
            // 'X','Y' chosen, a customer named Z matches and is denied, while X and Y stay fully
            // accessible.
            objPermissions1.Criteria = "Not [Name] In (" + string.Join(",", namesQuoted) + ")";
            type1Permission.ObjectPermissions.Add(objPermissions1);
            // The object permission goes into the type permission's collection, and that type
            // permission is then added to the role, so the new rule belongs to this role.
            role.TypePermissions.Add(type1Permission);

            PermissionPolicyTypePermissionObject type2Permission = ObjectSpace.CreateObject<PermissionPolicyTypePermissionObject>();
            type2Permission.TargetType = typeof(BusinessObjects.Doc.TranslationProject);

            PermissionPolicyObjectPermissionsObject objPermissions2 = ObjectSpace.CreateObject<PermissionPolicyObjectPermissionsObject>();
            objPermissions2.ReadState = SecurityPermissionState.Deny;
            objPermissions2.DeleteState = SecurityPermissionState.Deny;
            objPermissions2.WriteState = SecurityPermissionState.Deny;
            // Projects, jobs, invoices and payments are filtered the same way, through their
            // Customer reference's name, using the same quoted list.
            objPermissions2.Criteria = "Not [Customer.Name] In (" + string.Join(",", namesQuoted) + ")";
            type2Permission.ObjectPermissions.Add(objPermissions2);
            role.TypePermissions.Add(type2Permission);

            PermissionPolicyTypePermissionObject type3Permission = ObjectSpace.CreateObject<PermissionPolicyTypePermissionObject>();
            type3Permission.TargetType = typeof(BusinessObjects.Doc.TranslationJob);

            PermissionPolicyObjectPermissionsObject objPermissions3 = ObjectSpace.CreateObject<PermissionPolicyObjectPermissionsObject>();
            objPermissions3.ReadState = SecurityPermissionState.Deny;
            objPermissions3.DeleteState = SecurityPermissionState.Deny;
            objPermissions3.WriteState = SecurityPermissionState.Deny;
            objPermissions3.Criteria = "Not [Customer.Name] In (" + string.Join(",", namesQuoted) + ")";
            type3Permission.ObjectPermissions.Add(objPermissions3);
            role.TypePermissions.Add(type3Permission);

            PermissionPolicyTypePermissionObject type4Permission = ObjectSpace.CreateObject<PermissionPolicyTypePermissionObject>();
            type4Permission.TargetType = typeof(BusinessObjects.Doc.Invoice);

            PermissionPolicyObjectPermissionsObject objPermissions4 = ObjectSpace.CreateObject<PermissionPolicyObjectPermissionsObject>();
            objPermissions4.ReadState = SecurityPermissionState.Deny;
            objPermissions4.DeleteState = SecurityPermissionState.Deny;
            objPermissions4.WriteState = SecurityPermissionState.Deny;
            objPermissions4.Criteria = "Not [Customer.Name] In (" + string.Join(",", namesQuoted) + ")";
            type4Permission.ObjectPermissions.Add(objPermissions4);
            role.TypePermissions.Add(type4Permission);

            PermissionPolicyTypePermissionObject type5Permission = ObjectSpace.CreateObject<PermissionPolicyTypePermissionObject>();
            type5Permission.TargetType = typeof(BusinessObjects.Doc.Payment);

            PermissionPolicyObjectPermissionsObject objPermissions5 = ObjectSpace.CreateObject<PermissionPolicyObjectPermissionsObject>();
            objPermissions5.ReadState = SecurityPermissionState.Deny;
            objPermissions5.DeleteState = SecurityPermissionState.Deny;
            objPermissions5.WriteState = SecurityPermissionState.Deny;
            objPermissions5.Criteria = "Not [Customer.Name] In (" + string.Join(",", namesQuoted) + ")";
            type5Permission.ObjectPermissions.Add(objPermissions5);
            role.TypePermissions.Add(type5Permission);

            // Assignments have no direct customer path in these criteria. They are filtered
            // through the job they belong to.
            PermissionPolicyTypePermissionObject type6Permission = ObjectSpace.CreateObject<PermissionPolicyTypePermissionObject>();
            type6Permission.TargetType = typeof(BusinessObjects.Doc.TranslationAssignment);

            PermissionPolicyObjectPermissionsObject objPermissions6 = ObjectSpace.CreateObject<PermissionPolicyObjectPermissionsObject>();
            objPermissions6.ReadState = SecurityPermissionState.Deny;
            objPermissions6.DeleteState = SecurityPermissionState.Deny;
            objPermissions6.WriteState = SecurityPermissionState.Deny;
            // Goes through two references: assignment to TranslationJob, then to its Customer,
            // then to the name. An assignment is hidden when its job's customer is not one of the
            // chosen ones.
            objPermissions6.Criteria = "Not [TranslationJob.Customer.Name] In (" + string.Join(",", namesQuoted) + ")";
            type6Permission.ObjectPermissions.Add(objPermissions6);
            role.TypePermissions.Add(type6Permission);            
        }

        /// <summary>
        /// Sends the chosen preset to its configure method by the item Id set in the designer file.
        /// The strings must match those Ids exactly, and an Id with no branch does nothing.
        /// </summary>
        private void RoleCommonCases_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            if (e.SelectedChoiceActionItem.Id == "jobread")
                ConfigureJobRead();
            else if (e.SelectedChoiceActionItem.Id == "jobswrite")
                ConfigureJobWrite();
            else if (e.SelectedChoiceActionItem.Id == "invoicesread")
                ConfigureInvoiceRead();
            else if (e.SelectedChoiceActionItem.Id == "invoicesedit")
                ConfigureInvoiceWrite();
            else if (e.SelectedChoiceActionItem.Id == "assignmentsview")
                ConfigureAssignmentRead();
            else if (e.SelectedChoiceActionItem.Id == "assignmentsedit")
                ConfigureAssignmentWrite();
            else if (e.SelectedChoiceActionItem.Id == "contractorcreateprices")
                ConfigureContractorCreatePrices();
            else if (e.SelectedChoiceActionItem.Id == "contractoreditunfilled")
                ConfigureContractorOnlyEditNonFilledFields();
            else if (e.SelectedChoiceActionItem.Id == "refview")
                ConfigureReferenceDataRead();
            else if (e.SelectedChoiceActionItem.Id == "refedit")
                ConfigureReferenceDataWrite();
        }

        /// <summary>
        /// Makes translation jobs read-only for the role: read and navigate allowed, and create,
        /// write and delete denied when a job permission already exists.
        /// </summary>
        private void ConfigureJobRead() {
            PermissionPolicyRole role = (PermissionPolicyRole)View.CurrentObject;
            if (role == null)
                return;
            
            // Looks for an existing type permission for TranslationJob on this role, so the preset
            // updates it in place instead of adding a second one.
            var tp = role.TypePermissions.FirstOrDefault(x => x.TargetType == typeof(BusinessObjects.Doc.TranslationJob));
            if (tp == null) {
                // When there is none, a new one is added with Read allowed, and its navigate state
                // is also set to Allow, so the type shows up in navigation.
                role.AddTypePermission(typeof(BusinessObjects.Doc.TranslationJob), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            } else {
                // An existing entry is reset to read-only. Picking "view" after "write" therefore
                // takes away create, write and delete that the write preset had granted.
                tp.ReadState = SecurityPermissionState.Allow;
                tp.NavigateState = SecurityPermissionState.Allow;
                tp.CreateState = SecurityPermissionState.Deny;
                tp.DeleteState = SecurityPermissionState.Deny;
                tp.WriteState = SecurityPermissionState.Deny;
            }
       }

        /// <summary>
        /// Gives the role read, write and create on translation jobs, plus full access to four
        /// supporting types. Delete on jobs is not set here.
        /// </summary>
        private void ConfigureJobWrite() {
            PermissionPolicyRole role = (PermissionPolicyRole)View.CurrentObject;
            if (role == null)
                return;

            // The operations are passed as a semicolon-separated list; the returned type
            // permission is then given navigate and create, which that list does not cover.
            IPermissionPolicyTypePermissionObject jobPermissions = role.AddTypePermission<BusinessObjects.Doc.TranslationJob>("Read;Write", SecurityPermissionState.Allow);
            jobPermissions.NavigateState = SecurityPermissionState.Allow;
            jobPermissions.CreateState = SecurityPermissionState.Allow;
          
            // The same four types get Create, Read, Write and Delete in all three write presets
            // (jobs, invoices, assignments).
            role.AddTypePermission<BusinessObjects.Other.AppSetting>("Create;Read;Write;Delete", SecurityPermissionState.Allow);
            role.AddTypePermission<BusinessObjects.Reg.RegEarning>("Create;Read;Write;Delete", SecurityPermissionState.Allow);
            role.AddTypePermission<BusinessObjects.Reg.RegAccount>("Create;Read;Write;Delete", SecurityPermissionState.Allow);
            role.AddTypePermission<BusinessObjects.Reg.RegMutualExchange>("Create;Read;Write;Delete", SecurityPermissionState.Allow);
        }

        /// <summary>
        /// Same read-only pattern as ConfigureJobRead, applied to Invoice: adds read and navigate
        /// when no entry exists, otherwise resets the existing entry to read-only.
        /// </summary>
        private void ConfigureInvoiceRead() {
            PermissionPolicyRole role = (PermissionPolicyRole)View.CurrentObject;
            if (role == null)
                return;

            // Only the first TypePermissions entry targeting Invoice is updated; the match is on
            // the exact type.
            var tp = role.TypePermissions.FirstOrDefault(x => x.TargetType == typeof(BusinessObjects.Doc.Invoice));
            if (tp == null) {
                role.AddTypePermission(typeof(BusinessObjects.Doc.Invoice), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            } else {
                tp.ReadState = SecurityPermissionState.Allow;
                tp.NavigateState = SecurityPermissionState.Allow;
                tp.CreateState = SecurityPermissionState.Deny;
                tp.DeleteState = SecurityPermissionState.Deny;
                tp.WriteState = SecurityPermissionState.Deny;
            }
        }

        /// <summary>
        /// Same shape as ConfigureJobWrite, for invoices: read, write, create and navigate on
        /// Invoice, plus full access to the four supporting types.
        /// </summary>
        private void ConfigureInvoiceWrite() {
            PermissionPolicyRole role = (PermissionPolicyRole)View.CurrentObject;
            if (role == null)
                return;

            IPermissionPolicyTypePermissionObject invoicePermissions = role.AddTypePermission<BusinessObjects.Doc.Invoice>("Read;Write", SecurityPermissionState.Allow);
            invoicePermissions.NavigateState = SecurityPermissionState.Allow;
            invoicePermissions.CreateState = SecurityPermissionState.Allow;
     
            role.AddTypePermission<BusinessObjects.Other.AppSetting>("Create;Read;Write;Delete", SecurityPermissionState.Allow);
            role.AddTypePermission<BusinessObjects.Reg.RegEarning>("Create;Read;Write;Delete", SecurityPermissionState.Allow);
            role.AddTypePermission < BusinessObjects.Reg.RegAccount > ("Create;Read;Write;Delete", SecurityPermissionState.Allow);
            role.AddTypePermission<BusinessObjects.Reg.RegMutualExchange>("Create;Read;Write;Delete", SecurityPermissionState.Allow);
        }

        /// <summary>
        /// Read-only preset for TranslationAssignment, built like ConfigureJobRead.
        /// </summary>
        private void ConfigureAssignmentRead() {
            PermissionPolicyRole role = (PermissionPolicyRole)View.CurrentObject;
            if (role == null)
                return;

            var tp = role.TypePermissions.FirstOrDefault(x => x.TargetType == typeof(BusinessObjects.Doc.TranslationAssignment));
            if (tp == null) {
                role.AddTypePermission(typeof(BusinessObjects.Doc.TranslationAssignment), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            } else {
                tp.ReadState = SecurityPermissionState.Allow;
                tp.NavigateState = SecurityPermissionState.Allow;
                tp.CreateState = SecurityPermissionState.Deny;
                tp.DeleteState = SecurityPermissionState.Deny;
                tp.WriteState = SecurityPermissionState.Deny;
            }
        }

        /// <summary>
        /// Write preset for TranslationAssignment, built like ConfigureJobWrite, with delete on
        /// assignments left unset.
        /// </summary>
        private void ConfigureAssignmentWrite() {
            PermissionPolicyRole role = (PermissionPolicyRole)View.CurrentObject;
            if (role == null)
                return;

            IPermissionPolicyTypePermissionObject assignmentPermissions = role.AddTypePermission<BusinessObjects.Doc.TranslationAssignment>("Read;Write", SecurityPermissionState.Allow);
            assignmentPermissions.NavigateState = SecurityPermissionState.Allow;
            assignmentPermissions.CreateState = SecurityPermissionState.Allow;

            role.AddTypePermission<BusinessObjects.Other.AppSetting>("Create;Read;Write;Delete", SecurityPermissionState.Allow);
            role.AddTypePermission<BusinessObjects.Reg.RegEarning>("Create;Read;Write;Delete", SecurityPermissionState.Allow);
            role.AddTypePermission<BusinessObjects.Reg.RegAccount>("Create;Read;Write;Delete", SecurityPermissionState.Allow);
            role.AddTypePermission<BusinessObjects.Reg.RegMutualExchange>("Create;Read;Write;Delete", SecurityPermissionState.Allow);
        }

        /// <summary>
        /// Sets up a contractor user who may see and edit only their own Contractor record and may
        /// add default prices. Once a price exists, its listed fields are locked.
        /// </summary>
        private void ConfigureContractorCreatePrices() {
            PermissionPolicyRole role = (PermissionPolicyRole)View.CurrentObject;
            if (role == null)
                return;

            // Denies all four operations on Contractor at type level. The object rule below then
            // opens read and write for the single matching record.
            IPermissionPolicyTypePermissionObject contractorType = role.AddTypePermission<Contractor>("Create;Read;Write;Delete", SecurityPermissionState.Deny);
            // Checks for the exact criteria string so that applying this preset again, or also
            // applying the "edit only unfilled" preset, does not add a duplicate object rule.
            if (contractorType.ObjectPermissions.FirstOrDefault(x => x.Criteria == "[Id] = CurrentUserVendorOrClientId()") == null) {
                contractorType.AddObjectPermission("Read;Write", "[Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
            }

            // Prices may be read, written and created at type level; the member rule below then
            // limits writing on saved records.
            IPermissionPolicyTypePermissionObject contractorPriceType = role.AddTypePermission<ContractorDefaultPrice>("Read;Write", SecurityPermissionState.Allow);
            contractorPriceType.CreateState = SecurityPermissionState.Allow;
            // Denies writing to the listed members once the price object is no longer new. While a
            // price is being created, every field can be filled in. After it has been saved, those
            // fields can no longer be changed, and fields not in the list remain writable.
            contractorPriceType.AddMemberPermission("Write", "DateActive; WorkType; FuzzyType; LanguageCombination; WorkField; Unit; RateValue; Currency; Contractor", "Not IsNewObject([this])", SecurityPermissionState.Deny);
        }

        /// <summary>
        /// Gives a contractor access to their own record and lets them fill in empty text fields,
        /// but not change a text field that already has a value.
        /// </summary>
        private void ConfigureContractorOnlyEditNonFilledFields() {
            PermissionPolicyRole role = (PermissionPolicyRole)View.CurrentObject;
            if (role == null)
                return;

            IPermissionPolicyTypePermissionObject contractorType = role.AddTypePermission<Contractor>("Create;Read;Write;Delete", SecurityPermissionState.Deny);
            if (contractorType.ObjectPermissions.FirstOrDefault(x => x.Criteria == "[Id] = CurrentUserVendorOrClientId()") == null) {
                contractorType.AddObjectPermission("Read;Write", "[Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
            }
            // Reads the Contractor type's members from the application's type metadata, so text
            // fields added to Contractor later are covered the next time this preset runs.
            IEnumerable<IMemberInfo> members = Application.TypesInfo.FindTypeInfo(typeof(Contractor)).Members;
            foreach (IMemberInfo mInfo in members) {
                // Only public, persistent, non-collection string members get a rule. For each one,
                // write is denied when the value is not null or empty. For example, a string
                // member that is still empty stays writable; once it holds text and is saved, it
                // is locked. Members of other types are not covered by these rules.
                if (!mInfo.IsList && mInfo.IsPersistent && mInfo.IsPublic && mInfo.MemberType==typeof(string))
                    contractorType.AddMemberPermission("Write", mInfo.Name, "Not IsNullOrEmpty(" + mInfo.Name + ")", SecurityPermissionState.Deny);
            }
        }

        /// <summary>
        /// Grants read and navigate on 26 reference data types, so a role can see and open lookup
        /// lists without changing them.
        /// </summary>
        private void ConfigureReferenceDataRead() {
            PermissionPolicyRole role = (PermissionPolicyRole)View.CurrentObject;
            if (role == null)
                return;

            // Each call returns the type permission, and its navigate state is set to Allow so the
            // type appears in navigation. The same pattern repeats for every type in the list.
            role.AddTypePermission(typeof(BusinessObjects.Spr.AutomationRule), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.Checklist), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.Contractor), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.Country), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.Currency), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.CurrencyRate), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.Customer), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.DefaultPrice), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.Employee), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.ExpenseCategory), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.ExpenseType), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.FileType), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.FuzzyType), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.FuzzyTypeKit), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.Language), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.LanguageCombination), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.PaymentMethod), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.PredefinedTaskSet), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.SoftwareApplication), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.Tax), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.TranslationMemory), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.TranslationTermbase), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.Unit), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.Workflow), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.WorkingField), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
            role.AddTypePermission(typeof(BusinessObjects.Spr.WorkingType), SecurityOperations.Read, SecurityPermissionState.Allow).NavigateState = SecurityPermissionState.Allow;
        }

        /// <summary>
        /// Grants read, write, create and navigate on the same 26 reference data types as
        /// ConfigureReferenceDataRead. Delete is not granted on any of them.
        /// </summary>
        private void ConfigureReferenceDataWrite() {
            PermissionPolicyRole role = (PermissionPolicyRole)View.CurrentObject;
            if (role == null)
                return;

            // The operation list is built from SecurityOperations constants joined with ";", the
            // same format as the string literals in the other presets. Create and navigate are set
            // separately on the returned object for each type below.
            IPermissionPolicyTypePermissionObject t1 = role.AddTypePermission(typeof(BusinessObjects.Spr.AutomationRule), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t1.NavigateState = SecurityPermissionState.Allow;
            t1.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t2 = role.AddTypePermission(typeof(BusinessObjects.Spr.Checklist), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t2.NavigateState = SecurityPermissionState.Allow;
            t2.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t3 = role.AddTypePermission(typeof(BusinessObjects.Spr.Contractor), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t3.NavigateState = SecurityPermissionState.Allow;
            t3.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t4 = role.AddTypePermission(typeof(BusinessObjects.Spr.Country), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t4.NavigateState = SecurityPermissionState.Allow;
            t4.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t5 = role.AddTypePermission(typeof(BusinessObjects.Spr.Currency), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t5.NavigateState = SecurityPermissionState.Allow;
            t5.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t6 = role.AddTypePermission(typeof(BusinessObjects.Spr.CurrencyRate), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t6.NavigateState = SecurityPermissionState.Allow;
            t6.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t7 = role.AddTypePermission(typeof(BusinessObjects.Spr.Customer), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t7.NavigateState = SecurityPermissionState.Allow;
            t7.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t8 = role.AddTypePermission(typeof(BusinessObjects.Spr.DefaultPrice), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t8.NavigateState = SecurityPermissionState.Allow;
            t8.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t9 = role.AddTypePermission(typeof(BusinessObjects.Spr.Employee), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t9.NavigateState = SecurityPermissionState.Allow;
            t9.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t10 = role.AddTypePermission(typeof(BusinessObjects.Spr.ExpenseCategory), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t10.NavigateState = SecurityPermissionState.Allow;
            t10.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t11 = role.AddTypePermission(typeof(BusinessObjects.Spr.ExpenseType), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t11.NavigateState = SecurityPermissionState.Allow;
            t11.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t12 = role.AddTypePermission(typeof(BusinessObjects.Spr.FileType), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t12.NavigateState = SecurityPermissionState.Allow;
            t12.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t13 = role.AddTypePermission(typeof(BusinessObjects.Spr.FuzzyType), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t13.NavigateState = SecurityPermissionState.Allow;
            t13.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t14 = role.AddTypePermission(typeof(BusinessObjects.Spr.FuzzyTypeKit), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t14.NavigateState = SecurityPermissionState.Allow;
            t14.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t15 = role.AddTypePermission(typeof(BusinessObjects.Spr.Language), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t15.NavigateState = SecurityPermissionState.Allow;
            t15.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t16 = role.AddTypePermission(typeof(BusinessObjects.Spr.LanguageCombination), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t16.NavigateState = SecurityPermissionState.Allow;
            t16.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t17 = role.AddTypePermission(typeof(BusinessObjects.Spr.PaymentMethod), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t17.NavigateState = SecurityPermissionState.Allow;
            t17.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t18 = role.AddTypePermission(typeof(BusinessObjects.Spr.PredefinedTaskSet), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t18.NavigateState = SecurityPermissionState.Allow;
            t18.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t19 = role.AddTypePermission(typeof(BusinessObjects.Spr.SoftwareApplication), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t19.NavigateState = SecurityPermissionState.Allow;
            t19.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t20 = role.AddTypePermission(typeof(BusinessObjects.Spr.Tax), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t20.NavigateState = SecurityPermissionState.Allow;
            t20.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t21 = role.AddTypePermission(typeof(BusinessObjects.Spr.TranslationMemory), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t21.NavigateState = SecurityPermissionState.Allow;
            t21.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t22 = role.AddTypePermission(typeof(BusinessObjects.Spr.TranslationTermbase), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t22.NavigateState = SecurityPermissionState.Allow;
            t22.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t23 = role.AddTypePermission(typeof(BusinessObjects.Spr.Unit), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t23.NavigateState = SecurityPermissionState.Allow;
            t23.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t24 = role.AddTypePermission(typeof(BusinessObjects.Spr.Workflow), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t24.NavigateState = SecurityPermissionState.Allow;
            t24.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t25 = role.AddTypePermission(typeof(BusinessObjects.Spr.WorkingField), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t25.NavigateState = SecurityPermissionState.Allow;
            t25.CreateState = SecurityPermissionState.Allow;

            IPermissionPolicyTypePermissionObject t26 = role.AddTypePermission(typeof(BusinessObjects.Spr.WorkingType), SecurityOperations.Read + ";" + SecurityOperations.Write, SecurityPermissionState.Allow);
            t26.NavigateState = SecurityPermissionState.Allow;
            t26.CreateState = SecurityPermissionState.Allow;       
        }

    }
}
