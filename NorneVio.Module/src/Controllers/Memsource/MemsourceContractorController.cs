/*
 * Lets staff connect the selected contractor to a user of the remote translation service through
 * one drop-down action with four operations: link, unlink, create and send login details. Each
 * operation first resolves the current row to a Contractor in the view's ObjectSpace, whether the
 * view shows plain objects, instant-feedback records or data-view records. Linking and creation
 * each open a popup, and the accept callback does the remote call through HelpersMemsource and
 * commits the result to that same ObjectSpace. Creation re-opens its own form until the remote
 * call returns a user, then offers to activate that user.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Memsource;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Templates;
using DevExpress.Xpo;
using Microsoft.Identity.Client;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace NorneVio.Module.Controllers.Memsource
{
    public partial class MemsourceContractorController : ViewController
    {
        /// <summary>
        /// Limits the controller to Contractor views; its actions stay off for the whole session
        /// when no remote user name is configured for the current session user.
        /// </summary>
        public MemsourceContractorController()
        {
            InitializeComponent();
            TargetObjectType = typeof(Contractor);

            if (Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.MemsourceUserName))
            {
                Active["Connected"] = false;
            }
        }


        protected override void OnActivated()
        {
            base.OnActivated();

            // Hides the action unless the session user's email equals one fixed value or a
            // debugger is attached; the "Hidden" key works alongside the constructor's "Connected"
            // key, and either one alone keeps the action inactive.
            if (SessionParametersUser.Email != "info@translation-office.example" && !Debugger.IsAttached)
            {
                Active["Hidden"] = false;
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
        /// The item's Id decides the branch; an Id matching none of the four branches does nothing.
        /// </summary>
        private void ContractorLinkWithMemsourceAction_Execute(Object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if (e.SelectedChoiceActionItem.Id == "Link")
            {
                // The picker gets its own object space, so only the chosen user's id reaches the
                // contractor's session; the full record is fetched again by that id.
                DevExpress.ExpressApp.IObjectSpace os = Application.CreateObjectSpace(typeof(MemsourceUser));
                DevExpress.ExpressApp.ListView listView = Application.CreateListView(os, typeof(MemsourceUser), true);

                Application.ShowViewStrategy.ShowViewInPopupWindow(listView, () =>
                {
                    if (listView.CurrentObject == null)
                    {
                        return;
                    }

                    MemsourceUser user = HelpersMemsource.GetUser(ObjectSpace, ((MemsourceUser)listView.CurrentObject).id);

                    if (user == null)
                    {
                        return;
                    }

                    Contractor ctr = null;
                    // Detail views and ordinary list views give the Contractor itself; server-mode
                    // list views give a record wrapper, which has to be mapped back to a
                    // Contractor in this ObjectSpace before it can be edited.
                    if (View.CurrentObject is Contractor)
                    {
                        ctr = (Contractor)View.CurrentObject;
                    }
                    else if (View.CurrentObject is XafInstantFeedbackRecord)
                    {
                        ctr = ObjectSpace.GetObjectByKey<Contractor>(((XafInstantFeedbackRecord)View.CurrentObject).ObjectKeyValue);
                    }
                    else if (View.CurrentObject is XafDataViewRecord)
                    {
                        ctr = (Contractor)ObjectSpace.GetObject(View.CurrentObject);
                    }

                    if (ctr == null)
                    {
                        return;
                    }

                    // Linking overwrites the contractor's name, email and date added with the
                    // remote values instead of merging them.
                    ctr.Name = user.firstName;
                    ctr.LastName = user.lastName;
                    ctr.DateAdded = user.dateCreated;
                    ctr.Email = user.email;
                    ctr.MemsourceId = user.id;

                    // Builds every source-target pair; for example, sources en and de with targets
                    // fr, it and nl give six pairs, and an empty list on either side gives none,
                    // so no languages are added.
                    List<KeyValuePair<String, String>> comb = new List<KeyValuePair<String, String>>();

                    foreach (string source in user.sourceLangs)
                    {
                        foreach (string target in user.targetLangs)
                        {
                            comb.Add(new KeyValuePair<String, String>(source, target));
                        }
                    }

                    Int32 newCreatedLanguages = 0;

                    foreach (KeyValuePair<string, string> combination in comb)
                    {
                        // The true argument includes objects not yet committed, so a language
                        // created for an earlier pair in this loop is found again and created only
                        // once.
                        Language lngSrc = ObjectSpace.GetObjects<Language>(null, true).FirstOrDefault(x => x.Iso2 == combination.Key);

                        if (lngSrc == null)
                        {
                            // Unknown codes become placeholder languages whose name and both ISO
                            // fields all hold the raw code; the counter drives the notice after
                            // the loop.
                            lngSrc = ObjectSpace.CreateObject<Language>();
                            lngSrc.Name = combination.Key;
                            lngSrc.Iso2 = combination.Key;
                            lngSrc.Iso3 = combination.Key;
                            newCreatedLanguages++;
                        }

                        Language lngTrg = ObjectSpace.GetObjects<Language>(null, true).FirstOrDefault(x => x.Iso2 == combination.Value);

                        if (lngTrg == null)
                        {
                            lngTrg = ObjectSpace.CreateObject<Language>();
                            lngTrg.Name = combination.Value;
                            lngTrg.Iso2 = combination.Value;
                            lngTrg.Iso3 = combination.Value;
                            newCreatedLanguages++;
                        }

                        LanguageCombination combi = ObjectSpace.GetObjects<LanguageCombination>(null, true)
                            .FirstOrDefault(x => x.LanguageSource == lngSrc && x.LanguageTarget == lngTrg);

                        if (combi == null)
                        {
                            combi = ObjectSpace.CreateObject<LanguageCombination>();
                            combi.LanguageSource = lngSrc;
                            combi.LanguageTarget = lngTrg;
                            combi.Save();
                        }

                        // One ContractorLanguage is added for each pair, pointing to the existing
                        // or new combination.
                        ContractorLanguage ctrLng = ObjectSpace.CreateObject<ContractorLanguage>();
                        ctrLng.Language = combi;

                        ctr.ContractorLanguageCollection.Add(ctrLng);
                    }

                    // Remote domains are matched to WorkingField by name; the contractor's own
                    // collection is checked first, so a field it already has is not added twice.
                    if (user.domains != null)
                    {
                        foreach (MemsourceDomain domain in user.domains)
                        {
                            WorkingField wf = ObjectSpace.GetObjects<WorkingField>().FirstOrDefault(x => x.Name == domain.name);

                            if (wf == null)
                            {
                                wf = ObjectSpace.CreateObject<WorkingField>();
                                wf.Name = domain.name;
                                wf.Save();
                            }

                            ContractorWorkField cwf = ctr.ContractorWorkFieldCollection.FirstOrDefault(x => x.WorkField == wf);

                            if (cwf == null)
                            {
                                cwf = ObjectSpace.CreateObject<ContractorWorkField>();
                                cwf.Contractor = ctr;
                                cwf.WorkField = wf;

                                ctr.ContractorWorkFieldCollection.Add(cwf);
                            }
                        }
                    }

                    // Both messages come before the commit, so they show even if CommitChanges
                    // throws afterwards.
                    Helpers.Helpers.ShowMessage(Application, null, InformationType.Success, "Messages", "SuccessfullyLinked");

                    if (newCreatedLanguages > 0)
                    {
                        Helpers.Helpers.ShowMessage(Application, "While linking a contractor, new languages were created (" + newCreatedLanguages + "). Please open Language list and manually correct names of created languages.", InformationType.Info);
                    }

                    // The one commit saves the contractor edits and every language, combination
                    // and field created above in a single step.
                    ObjectSpace.CommitChanges();
                });
            }
            else if (e.SelectedChoiceActionItem.Id == "Unlink")
            {
                Contractor ctr = null;
                if (View.CurrentObject is Contractor)
                {
                    ctr = (Contractor)View.CurrentObject;
                }
                else if (View.CurrentObject is XafInstantFeedbackRecord)
                {
                    ctr = ObjectSpace.GetObjectByKey<Contractor>(((XafInstantFeedbackRecord)View.CurrentObject).ObjectKeyValue);
                }
                else if (View.CurrentObject is XafDataViewRecord)
                {
                    ctr = (Contractor)ObjectSpace.GetObject(View.CurrentObject);
                }

                if (ctr == null)
                {
                    return;
                }

                // Unlinking only clears the stored id; the remote user is left as it is.
                ctr.MemsourceId = String.Empty;
                ObjectSpace.CommitChanges();
            }
            else if (e.SelectedChoiceActionItem.Id == "Create")
            {
                Contractor ctr = null;
                if (View.CurrentObject is Contractor)
                {
                    ctr = (Contractor)View.CurrentObject;
                }
                else if (View.CurrentObject is XafInstantFeedbackRecord)
                {
                    ctr = ObjectSpace.GetObjectByKey<Contractor>(((XafInstantFeedbackRecord)View.CurrentObject).ObjectKeyValue);
                }
                else if (View.CurrentObject is XafDataViewRecord)
                {
                    ctr = (Contractor)ObjectSpace.GetObject(View.CurrentObject);
                }

                if (ctr == null)
                {
                    return;
                }

                // Saves pending contractor edits before the creation form opens in its own object
                // space, because the form's accept callback commits this ObjectSpace again.
                ObjectSpace.CommitChanges();

                DevExpress.ExpressApp.IObjectSpace os = Application.CreateObjectSpace(typeof(MemsourceUserCreate));
                MemsourceUserCreate user = os.CreateObject<MemsourceUserCreate>();
                user.Contractor = ctr;
                user.firstName = ctr.Name;
                user.lastName = ctr.LastName;
                user.email = ctr.Email;
                // Splits the contractor's pairs into distinct source and target languages; for
                // example, en→de and en→fr give sources {en} and targets {de, fr}, and pairs with
                // a missing side are skipped.
                user.sourceLangsEdit = new XPCollection<Language>(ctr.Session, ctr.ContractorLanguageCollection.Where(x => x.Language != null && x.Language.LanguageSource != null).Select(x => x.Language.LanguageSource).Distinct());
                user.targetLangsEdit = new XPCollection<Language>(ctr.Session, ctr.ContractorLanguageCollection.Where(x => x.Language != null && x.Language.LanguageTarget != null).Select(x => x.Language.LanguageTarget).Distinct());
                // Domains, subdomains and clients are loaded from the service to fill the form's
                // choices; the role and timezone are only defaults that the user can change in the
                // form.
                user.domains = HelpersMemsource.GetDomains(ObjectSpace);
                user.subDomains = HelpersMemsource.GetSubDomains(ObjectSpace);
                user.clients = HelpersMemsource.GetClients(ObjectSpace);
                user.role = MemsourceRole.LINGUIST;
                user.timezone = "Europe/Amsterdam";

                ShowUserCreationForm(os, user, ctr);
            }
            else if (e.SelectedChoiceActionItem.Id == "Send")
            {
                Contractor ctr = null;
                if (View.CurrentObject is Contractor)
                {
                    ctr = (Contractor)View.CurrentObject;
                }
                else if (View.CurrentObject is XafInstantFeedbackRecord)
                {
                    ctr = ObjectSpace.GetObjectByKey<Contractor>(((XafInstantFeedbackRecord)View.CurrentObject).ObjectKeyValue);
                }
                else if (View.CurrentObject is XafDataViewRecord)
                {
                    ctr = (Contractor)ObjectSpace.GetObject(View.CurrentObject);
                }

                if (ctr == null)
                {
                    return;
                }

                // Login details can only be sent to a linked contractor; success is reported only
                // when the helper returns true.
                if (Helpers.Helpers.IsNullOrWhiteSpace(ctr.MemsourceId))
                {
                    Helpers.Helpers.ShowMessage(Application, "Please link this contractor with Memsource user first.", InformationType.Error);
                    return;
                }

                if (HelpersMemsource.UserSendLoginDetails(Application, ObjectSpace, ctr.MemsourceId))
                {
                    Helpers.Helpers.ShowMessage(Application, "Login information has been successfully sent.", InformationType.Success);
                }
            }
        }


        /// <summary>
        /// Shows the creation form and, on accept, creates the remote user, stores the returned id
        /// on the contractor and offers to activate it.
        /// </summary>
        private void ShowUserCreationForm(DevExpress.ExpressApp.IObjectSpace os, MemsourceUserCreate user, Contractor ctr)
        {
            DevExpress.ExpressApp.DetailView dv = Application.CreateDetailView(os, user, false);
            Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
            {
                // The form edits Language objects, but the remote call needs ISO2 codes, so both
                // lists are rebuilt from the edited collections on every accept, and a retry never
                // keeps stale codes.
                user.sourceLangs = new List<string>();
                foreach (Language source in user.sourceLangsEdit)
                {
                    user.sourceLangs.Add(source.Iso2);
                }

                user.targetLangs = new List<string>();
                foreach (Language source in user.targetLangsEdit)
                {
                    user.targetLangs.Add(source.Iso2);
                }

                MemsourceUser res = HelpersMemsource.CreateUser(Application, ObjectSpace, user);

                if (res != null)
                {
                    ctr.MemsourceId = res.id;
                    ObjectSpace.CommitChanges();

                    // Activation is a second edit call after creation; declining leaves the user
                    // created and linked but not active.
                    Helpers.Helpers.ShowDialogQuestion(Application, "User has been successfully created in Memsource. Link has been established. Do you want to make this user 'Active'?", () =>
                    {
                        // The edit call needs the new remote id, which the creation object did not
                        // have before.
                        user.id = res.id;
                        user.active = true;

                        if (HelpersMemsource.EditUser(Application, ObjectSpace, user) != null)
                        {
                            Helpers.Helpers.ShowMessage(Application, "User has been set as Active.", InformationType.Success);
                        }
                    });
                }
                else
                {
                    // A null result re-opens the same form with the same object space and object,
                    // so the values entered so far are kept, and the loop ends only on success or
                    // when the popup is cancelled.
                    ShowUserCreationForm(os, user, ctr);
                }
            });
        }
    }
}
