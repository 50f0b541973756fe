/*
 * Builds and runs the main window's Favorites menu. On activation the menu is hidden when there is
 * no user, when the user has the Vendor or Customer role, or when the first UISettings record
 * turns favorites off; otherwise FillFavorites builds it. The menu holds fixed "manage" and "add"
 * entries, one item per distinct category, and a saved favorite under its category or at the top
 * level. Choosing an entry either opens the favorite list, saves a shortcut to the open detail
 * view, or reopens a saved shortcut by its Guid id.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;
using DevExpress.Persistent.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.Controllers.MainWindow {
    public class FavoritesController : WindowController {
        private DevExpress.ExpressApp.Actions.SingleChoiceAction FavoritesAction;
        public FavoritesController() : base() {
            InitializeComponent();
        }

        protected override void OnActivated() {
            base.OnActivated();

            // De-activation due to security related issues
            PermissionPolicyUserEvvavo u = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
            // Both checks below use the same "Security" key, so each early return leaves the
            // action hidden until the next activation.
            if (u == null || u.IsUserInRole("Vendor") || u.IsUserInRole("Customer")) {
                FavoritesAction.Active["Security"] = false;
                return;
            }
            else { FavoritesAction.Active["Security"] = true; }

            using (IObjectSpace os = Application.CreateObjectSpace()) {
                UISettings settings = os.GetObjects<UISettings>().FirstOrDefault();
                // With no UISettings record the menu is kept; only a record with Favorites off
                // hides it.
                if (settings != null && !settings.Favorites) {
                    FavoritesAction.Active["Security"] = false;
                    return;
                }
                else { FavoritesAction.Active["Security"] = true; }
            }

            FillFavorites();
        }

        public void FillFavorites() {
            FavoritesAction.Items.Clear();

            ChoiceActionItem manage = new ChoiceActionItem("manage", CaptionHelper.GetLocalizedText("Captions\\Favorites", "manage"), null);
            manage.ImageName = "other.fill_list";
            FavoritesAction.Items.Add(manage);

            ChoiceActionItem add = new ChoiceActionItem("add", CaptionHelper.GetLocalizedText("Captions\\Favorites", "add"), null);
            add.ImageName = "Actions_AddCircled";
            FavoritesAction.Items.Add(add);

            using (IObjectSpace os = Application.CreateObjectSpace(typeof(FavoriteItem))) {
                List<FavoriteItem> favorites = os.GetObjects<FavoriteItem>().ToList();

                // Categories
                bool first = true;
                // Category items use the category text as both id and caption, and Distinct stops
                // a category shared by several favorites from being added twice.
                foreach (string cat in favorites.Where(x => !x.Category.IsNullOrWhiteSpace()).Select(x => x.Category).Distinct()) {
                    ChoiceActionItem catItem = new ChoiceActionItem(cat, cat, null);
                    catItem.ImageName = "spr.filetype";
                    // BeginGroup starts a separator before the first category only; the
                    // uncategorised items get their own separator later.
                    if (first) { catItem.BeginGroup = true; first = false; }
                    FavoritesAction.Items.Add(catItem);
                }

                // Items
                first = true;
                foreach (FavoriteItem fav in favorites) {
                    // The favorite's Guid, as a string, is the item id that
                    // FavoritesAction_Execute parses back; for example, Name "Invoice 12" with
                    // Comment "urgent" gets the caption "Invoice 12 / urgent".
                    ChoiceActionItem item = new ChoiceActionItem(fav.Id.ToString(), fav.Name, null);
                    if (!fav.Comment.IsNullOrWhiteSpace()) { item.Caption += " / " + fav.Comment; }
                    item.ImageName = fav.Image;
                    if (fav.Category.IsNullOrWhiteSpace()) {
                        if (first) { item.BeginGroup = true; first = false; }
                        FavoritesAction.Items.Add(item);
                    }
                    else {
                        // The category is found by matching its text against the ids of the
                        // top-level items added above.
                        ChoiceActionItem category = FavoritesAction.Items.FirstOrDefault(x => x.Id == fav.Category);
                        if (category != null) { category.Items.Add(item); }
                        else { FavoritesAction.Items.Add(item); }
                    }
                }
            }
        }

        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        private void FavoritesAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            if (e == null || e.SelectedChoiceActionItem == null || Window == null) { return; }

            // Manage
            if (e.SelectedChoiceActionItem.Id == "manage") {
                e.ShowViewParameters.CreatedView = Application.CreateListView(typeof(FavoriteItem), true);
                return;
            }

            // Add
            if (e.SelectedChoiceActionItem.Id == "add") {
                View v = Window.View;
                // In MDI mode the main window may have no view of its own, so the active
                // inspector's view is used instead.
                if (v == null && Application != null && Application.ShowViewStrategy is MdiShowViewStrategy) {
                    MdiShowViewStrategy s = (MdiShowViewStrategy)Application.ShowViewStrategy;
                    v = s.GetActiveInspector()?.View;
                }

                if (v == null || v.CurrentObject == null) { return; }
                if (!(v is DetailView)) {
                    Helpers.Helpers.ShowMessage(Application, "", InformationType.Warning, "Captions\\Favorites", "cantAdd", true);
                    return;
                }

                IModelClass viewClass = Application.Model.BOModel.GetClass(v.ObjectTypeInfo.Type);
                // Favorites are only kept for persistent classes, whose object keys can be loaded
                // again; a class missing from the model skips this check.
                if (viewClass != null && !viewClass.TypeInfo.IsPersistent) {
                    Helpers.Helpers.ShowMessage(Application, "", InformationType.Warning, "Captions\\Favorites", "cantAdd", true);
                    return;
                }

                // The favorite gets its own object space, so cancelling the popup discards it
                // without touching other data.
                IObjectSpace os = Application.CreateObjectSpace(typeof(FavoriteItem));
                FavoriteItem fav = os.CreateObject<FavoriteItem>();
                fav.Name = CaptionHelper.GetDisplayText(v.CurrentObject);
                fav.Category = CaptionHelper.GetClassCaption(v.ObjectTypeInfo.FullName);
                DetailView d = Application.CreateDetailView(os, fav, true);

                // Image and shortcut are set only on accept, from the view captured before the
                // popup opened. The new favorite appears in the menu only after FillFavorites runs
                // again.
                Application.ShowViewStrategy.ShowViewInPopupWindow(d, () => {
                    if (viewClass != null) { fav.Image = viewClass.ImageName; }
                    ViewShortcut shortcut = v.CreateShortcut();
                    fav.Shortcut = shortcut.ViewId;
                    fav.ShortcutObjectKey = shortcut.ObjectKey;
                    os.CommitChanges();
                });

                return;
            }

            // Shortcut
            using (IObjectSpace os = Application.CreateObjectSpace()) {
                Guid id = Guid.Empty;
                // Category entries have non-Guid ids, so choosing one fails the parse and does
                // nothing.
                if (Guid.TryParse(e.SelectedChoiceActionItem.Id, out id)) {
                    FavoriteItem fav = os.GetObjectByKey<FavoriteItem>(id);
                    if (fav == null) { return; }
                    try {
                        ViewShortcut shortcut = new ViewShortcut(fav.Shortcut, fav.ShortcutObjectKey);
                        // ProcessShortcut rebuilds the saved view from its view id and object key;
                        // any exception, such as a stored object that no longer exists, is
                        // reported in the message below.
                        e.ShowViewParameters.CreatedView = Application.ProcessShortcut(shortcut);
                    }
                    catch (Exception) {
                        Helpers.Helpers.ShowMessage(Application, "Can't find an object associated with this favorite. Maybe it was deleted.");
                    }
                }
            }
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.FavoritesAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            // 
            // FavoritesAction
            // 
            this.FavoritesAction.Caption = "Favorites";
            this.FavoritesAction.Category = "ObjectsCreation";
            this.FavoritesAction.ConfirmationMessage = null;
            this.FavoritesAction.Id = "FavoritesAction";
            this.FavoritesAction.ImageName = "other.star";
            this.FavoritesAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.FavoritesAction.QuickAccess = true;
            this.FavoritesAction.ShowItemsOnClick = true;
            this.FavoritesAction.ToolTip = null;
            this.FavoritesAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.FavoritesAction_Execute);
            // 
            // FavoritesController
            // 
            this.Actions.Add(this.FavoritesAction);
            this.TargetWindowType = DevExpress.ExpressApp.WindowType.Main;
        }
        #endregion

    }
}
