/*
 * Lists the termbases attached to the translation project held in the list view's Tag, and lets
 * the user attach more termbases or change their read and write flags. Each action calls
 * HelpersMemsource.TermbaseApply with the project's MemsourceId, a single termbase id and the
 * whole list, then reloads the list through LoadData. The view's non-persistent object space reads
 * its rows from the ObjectsGetting handler, which returns that same list. Unlike the memory
 * controller, the write switch does not change the row; it expresses the switch only through the
 * id it passes.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.Helpers.Memsource;
using DevExpress.Data.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using System.Collections.Generic;
using System.Linq;
using Help = NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Memsource.NP
{
    public class NPMemsourceProjectTbsListController : ViewController<ListView>
    {
        int pageNumber = 0;

        /// <summary>
        /// Rows shown by the view and the full set passed to TermbaseApply; replaced on each
        /// LoadData.
        /// </summary>
        List<MemsourceProjectTbs> list = new List<MemsourceProjectTbs>();

        public NPMemsourceProjectTbsListController()
        {
            TargetObjectType = typeof(MemsourceProjectTbs);

            SimpleAction actSwitchWrite = new SimpleAction
            {
                Caption = "Switch 'Write' flag",
                Category = "PopupActions",
                SelectionDependencyType=SelectionDependencyType.RequireSingleObject,
                TargetViewType=ViewType.ListView,
                Id = "MemsourceProjectTbsactSwitchWrite"
            };
            actSwitchWrite.Execute += ActSwitchWrite_Execute;
            SimpleAction actSwitchRead = new SimpleAction
            {
                Caption = "Remove 'Read' flag",
                Category = "PopupActions",
                Id = "MemsourceProjectTbsactSwitchRead",
                SelectionDependencyType = SelectionDependencyType.RequireSingleObject,
            };
            actSwitchRead.Execute += ActSwitchRead_Execute;
            SimpleAction actAdd = new SimpleAction
            {
                Caption = "Add termbase to a project",
                Category = "PopupActions",
                ImageName = "Actions_AddCircled",
                Id = "MemsourceProjectTbsactAdd",
            };
            actAdd.Execute += ActAdd_Execute;

            Actions.Add(actSwitchRead);
            Actions.Add(actSwitchWrite);
            Actions.Add(actAdd);
        }

        /// <summary>
        /// Opens a popup list of termbases for the same project, passed through the popup view's
        /// Tag. On accept, it appends one entry per selected termbase with both read and write set,
        /// whatever the project already holds.
        /// </summary>
        private void ActAdd_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (!(View.Tag is TranslationProject)) return;
            var project = View.Tag as TranslationProject;

            if (project == null) return;

            var os = Application.CreateObjectSpace(typeof(MemsourceTermbaseCreate));

            var view = Application.CreateListView(os, typeof(MemsourceTermbaseCreate), true);
            view.Tag = project;

            Application.ShowViewStrategy.ShowViewInPopupWindow(view, () =>
            {
                foreach (MemsourceTermbaseCreate obj in view.SelectedObjects)
                {
                        // Null entries in the selection are skipped.
                        if (obj != null)
                            list.Add(new MemsourceProjectTbs()
                            {
                                readMode = true,
                                termBase = obj,
                                writeMode = true
                            });

                }
                // Nothing is sent when list is empty after the selection.
                if (list.Any())
                {
                    // The id argument is that of list's first entry. When the project already has
                    // termbases, that is an already attached one; otherwise it is the first
                    // termbase selected in the popup.
                    HelpersMemsource.TermbaseApply(Application, Application.CreateObjectSpace(), project.MemsourceId, list.First().termBase.id, list);
                    LoadData();
                }
            });
        }

        /// <summary>
        /// Clears only readMode on the current row; writeMode is left unchanged. The row's own
        /// termbase id is passed along with the whole list.
        /// </summary>
        private void ActSwitchRead_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (!(View.Tag is TranslationProject)) return;
            var obj = View.CurrentObject as MemsourceProjectTbs;
            var project = View.Tag as TranslationProject;

            if (obj == null) return;
            if (project == null) return;

            obj.readMode = false;
            HelpersMemsource.TermbaseApply(Application, Application.CreateObjectSpace(), project.MemsourceId, obj.termBase.id, list);
            LoadData();
        }

        /// <summary>
        /// The row is not modified here. When writeMode is currently true, the id argument is null;
        /// otherwise it is the row's termbase id. For example, a row with write on sends null, and
        /// a row with write off sends its own id.
        /// </summary>
        private void ActSwitchWrite_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (!(View.Tag is TranslationProject)) return;
            var obj = View.CurrentObject as MemsourceProjectTbs;
            var project = View.Tag as TranslationProject;

            if (obj == null) return;
            if (project == null) return;

            HelpersMemsource.TermbaseApply(Application, Application.CreateObjectSpace(), project.MemsourceId, obj.writeMode == true ? null : obj.termBase.id, list);
            LoadData();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPMemsourceProjectTbsListController_ObjectsGetting;
            }
        }

        /// <summary>
        /// Fetches the project's attached termbases by MemsourceId, then refreshes so
        /// ObjectsGetting supplies the new list. Without a TranslationProject in Tag, the previous
        /// list stays.
        /// </summary>
        private void LoadData()
        {
            if (!(View.Tag is TranslationProject)) return;
            list = HelpersMemsource.GetProjectTermbases(ObjectSpace, (View.Tag as TranslationProject).MemsourceId);
            ObjectSpace.Refresh();
        }

        /// <summary>
        /// Only MemsourceProjectTbs requests are answered, with the current list instance.
        /// </summary>
        private void NPMemsourceProjectTbsListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            if (e.ObjectType == typeof(MemsourceProjectTbs))
            {
                e.Objects = list;
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            LoadData();
        }

        /// <summary>
        /// Detaches the handler so an inactive controller no longer feeds this object space.
        /// </summary>
        protected override void OnDeactivated()
        {
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPMemsourceProjectTbsListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}
