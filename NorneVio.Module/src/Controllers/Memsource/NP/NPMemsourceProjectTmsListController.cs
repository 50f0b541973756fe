/*
 * Lists the translation memories attached to the translation project held in the list view's Tag,
 * and lets the user attach more memories or change their read and write flags. Each action edits
 * entries of the in-memory list and sends the whole list to
 * HelpersMemsource.TranslationMemoryApply with the project's MemsourceId. It then calls LoadData,
 * which re-fetches the list and refreshes the object space. The non-persistent object space takes
 * its rows from the ObjectsGetting handler, which returns that same list. OnActivated attaches the
 * handler before OnViewControlsCreated first loads, so the first refresh already has a source.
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
    public class NPMemsourceProjectTmsListController : ViewController<ListView>
    {
        int pageNumber = 0;

        /// <summary>
        /// Rows shown by the view and also the full set sent to the service by every action. It is
        /// replaced on each LoadData, so any entry edited by an action is sent together with all
        /// the others.
        /// </summary>
        List<MemsourceProjectTms> list = new List<MemsourceProjectTms>();

        public NPMemsourceProjectTmsListController()
        {
            TargetObjectType = typeof(MemsourceProjectTms);

            // The two switch actions require exactly one selected row, because they work on
            // View.CurrentObject.
            SimpleAction actSwitchWrite = new SimpleAction
            {
                Caption = "Switch 'Write' flag",
                Category = "PopupActions",
                SelectionDependencyType=SelectionDependencyType.RequireSingleObject,
                TargetViewType=ViewType.ListView,
                Id = "MemsourceProjectTmsactSwitchWrite"
            };
            actSwitchWrite.Execute += ActSwitchWrite_Execute;
            SimpleAction actSwitchRead = new SimpleAction
            {
                Caption = "Remove 'Read' flag",
                Category = "PopupActions",
                Id = "MemsourceProjectTmsactSwitchRead",
                SelectionDependencyType = SelectionDependencyType.RequireSingleObject,
            };
            actSwitchRead.Execute += ActSwitchRead_Execute;
            SimpleAction actAdd = new SimpleAction
            {
                Caption = "Add TM to a project",
                Category = "PopupActions",
                ImageName = "Actions_AddCircled",
                Id = "MemsourceProjectTmsactAdd",
            };
            actAdd.Execute += ActAdd_Execute;

            Actions.Add(actSwitchRead);
            Actions.Add(actSwitchWrite);
            Actions.Add(actAdd);
        }

        /// <summary>
        /// Opens a popup list of translation memories for the same project, passed on through the
        /// popup view's Tag. On accept, it appends one read-enabled entry per selected memory to
        /// list and then applies the list.
        /// </summary>
        private void ActAdd_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (!(View.Tag is TranslationProject)) return;
            var project = View.Tag as TranslationProject;

            if (project == null) return;

            var os = Application.CreateObjectSpace(typeof(MemsourceTranslationMemory));

            var view = Application.CreateListView(os, typeof(MemsourceTranslationMemory), true);
            view.Tag = project;

            // Row count taken before the popup opens. When the project has no memories yet, only
            // the first selected memory gets write access. For example, count 0 with three
            // memories selected gives writeMode true, false, false, while count 2 gives false for
            // all three.
            var count = View.CollectionSource.GetCount();

            Application.ShowViewStrategy.ShowViewInPopupWindow(view, () =>
           {
               var first = false;
               foreach (MemsourceTranslationMemory obj in view.SelectedObjects)
               {
                   var isFirst = false;
                   if (count == 0 && first == false)
                   {
                       isFirst = true;
                       first = true;
                   }

                   // Null entries in the selection are skipped, so only actual memories are
                   // appended.
                   if (obj != null)
                       list.Add(new MemsourceProjectTms()
                       {
                           readMode = true,
                           transMemory = obj,
                           writeMode = isFirst
                       });

               }
               // Nothing is sent when list is still empty, for example when nothing was selected
               // for a project with no memories.
               if (list.Any())
               {
                   // A fresh default object space is handed to the helper rather than the view's
                   // non-persistent one.
                   HelpersMemsource.TranslationMemoryApply(Application, Application.CreateObjectSpace(), project.MemsourceId, list);
                   LoadData();
               }
           });
        }

        /// <summary>
        /// Clears both read and write on the current row, not only read. The whole list, including
        /// this row, is then applied, and the view is reloaded from the service.
        /// </summary>
        private void ActSwitchRead_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (!(View.Tag is TranslationProject)) return;
            var obj = View.CurrentObject as MemsourceProjectTms;
            var project = View.Tag as TranslationProject;

            if (obj == null) return;
            if (project == null) return;

            obj.readMode = false;
            obj.writeMode = false;
            HelpersMemsource.TranslationMemoryApply(Application, Application.CreateObjectSpace(), project.MemsourceId, list);
            LoadData();
        }

        /// <summary>
        /// Flips only writeMode on the current row and leaves readMode as it is, then applies the
        /// full list and re-fetches it.
        /// </summary>
        private void ActSwitchWrite_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (!(View.Tag is TranslationProject)) return;
            var obj = View.CurrentObject as MemsourceProjectTms;
            var project = View.Tag as TranslationProject;

            if (obj == null) return;
            if (project == null) return;

            obj.writeMode = !obj.writeMode;
            HelpersMemsource.TranslationMemoryApply(Application, Application.CreateObjectSpace(), project.MemsourceId, list);
            LoadData();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPMemsourceProjectTmsListController_ObjectsGetting;
            }
        }

        /// <summary>
        /// Fetches the project's attached memories by MemsourceId into list. Refresh then makes the
        /// object space ask ObjectsGetting again, so the view shows the new rows. Without a
        /// TranslationProject in Tag, list keeps whatever it held before.
        /// </summary>
        private void LoadData()
        {
            if (!(View.Tag is TranslationProject)) return;
            list = HelpersMemsource.GetProjectTranslationMemories(ObjectSpace, (View.Tag as TranslationProject).MemsourceId);
            ObjectSpace.Refresh();
        }

        /// <summary>
        /// Answers only requests for MemsourceProjectTms and hands back the current list instance
        /// itself.
        /// </summary>
        private void NPMemsourceProjectTmsListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            if (e.ObjectType == typeof(MemsourceProjectTms))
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
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPMemsourceProjectTmsListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}
