/*
 * Customizes the BlueBoard list view. It shows countries with flag images and puts a bold
 * last-fetch label above the grid. It also word-wraps notes, keeps the search panel visible, opens
 * a row's Url on double-click and applies one notes text to many selected rows. The flag editor,
 * label and grid settings are built in OnViewControlsCreated. The label is refreshed on every
 * commit through a Committed handler that OnActivated adds and OnDeactivated removes. gridView is
 * stored when the controls are created and is read later by the double-click handler.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win.Controllers;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.Linq;
using System.Windows.Forms;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;
using NorneVio.Module.Win.Helpers;
using ListView = DevExpress.ExpressApp.ListView;

namespace NorneVio.Module.Win.Controllers.Other
{
    public partial class BlueboardController : ViewController
    {
        #region Controller events
        public BlueboardController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(BlueBoard);
            TargetViewType = ViewType.ListView;
        }

        /// <summary>
        /// The image indexes of this combo's items line up with the images that FillFlags adds to
        /// its collection.
        /// </summary>
        private RepositoryItemImageComboBox comboFlags;
        private GridView gridView = null;
        /// <summary>
        /// This stays null unless this controller added the label itself, and in that case
        /// UpdateLastFetchDate does nothing.
        /// </summary>
        Label hintLabel = null;

        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            ObjectSpace.Committed += ObjectSpace_Committed;
        }

        /// <summary>
        /// Every commit, including the bulk notes edit below, re-reads the stored fetch date so the
        /// label stays current.
        /// </summary>
        private void ObjectSpace_Committed(object sender, EventArgs e)
        {
            UpdateLastFetchDate();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
            comboFlags = new RepositoryItemImageComboBox();
            FillFlags();

            if (Frame.Template is Form)
            {
                var form = (Form)Frame.Template;
                // The name check keeps only one summary label on the form. Because it is docked to
                // the top, it sits above the grid.
                if (!form.Controls.ContainsKey("summaryLabel"))
                {
                    hintLabel = new Label();
                    hintLabel.Name = "summaryLabel";
                    hintLabel.AutoSize = true;
                    hintLabel.Dock = DockStyle.Top;
                    hintLabel.Font = new System.Drawing.Font(hintLabel.Font, System.Drawing.FontStyle.Bold);
                    form.Controls.Add(hintLabel);
                }
                UpdateLastFetchDate();
            }

            var grid = (GridControl)((ListView)View).Editor.Control;
            gridView = (GridView)grid.FocusedView;
            gridView.OptionsFind.AlwaysVisible = true;
            // The search runs 5 milliseconds after typing stops in the find panel.
            gridView.OptionsFind.FindDelay = 5;
            gridView.OptionsView.RowAutoHeight = true;

            GridColumn colCountry = gridView.Columns["Country"];
            if (colCountry != null)
            {
                colCountry.ColumnEdit = comboFlags;
            }

            GridColumn colNotes = gridView.Columns["Notes"];
            if (colNotes != null)
            {
                RepositoryItemMemoEdit memo = new RepositoryItemMemoEdit();
                memo.WordWrap = true;
                colNotes.ColumnEdit = memo;
            }

            grid.MouseDoubleClick += Grid_MouseDoubleClick;
        }

        private void Grid_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (gridView == null)
            {
                return;
            }

            GridHitInfo hitInfo = gridView.CalcHitInfo(e.Location);
            // A link opens only on a double-click over a data cell in the Url column. Rows that
            // are not BlueBoard objects are ignored.
            if (hitInfo.InRow && hitInfo.Column == gridView.Columns["Url"])
            {
                var row = gridView.GetRow(hitInfo.RowHandle);
                if (row != null && row is BlueBoard)
                {
                    HelpersWin.StartProcess(((BlueBoard)row).Url, true);
                }
            }
        }

        private void UpdateLastFetchDate()
        {
            if (hintLabel == null)
            {
                return;
            }
            // DateTime.MinValue is the fallback when no setting is stored, and it is shown as
            // "never". Any other value is shown as a long date in the current culture.
            DateTime lastFetch = AppSetting.GetDateValue(ObjectSpace, "BlueBoardLastFetch", DateTime.MinValue);
            string last = "never";
            if (lastFetch != DateTime.MinValue)
            {
                last = lastFetch.ToLongDateString();
            }
            hintLabel.Text = "Last fetch: " + last;
        }

        private void FillFlags()
        {
            // These are the distinct Country values across all BlueBoard objects. A country with
            // no "flags." image gets no combo item.
            var countries = ObjectSpace.GetObjects<BlueBoard>().Select(x => x.Country).Distinct();
            ImageCollection images = new ImageCollection();
            // index grows only when an image is added, so items and images stay paired. For
            // countries A, B and C with no image for B, A uses image 0 and C uses image 1.
            int index = 0;
            foreach (string str in countries)
            {
                var img = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("flags." + str);
                if(img.Image != null)
                {
                    images.AddImage(img.Image);
                    comboFlags.Items.Add(new ImageComboBoxItem(str, index));
                    index++;
                }
                
            }
            comboFlags.SmallImages = images;
        }

        /// <summary>
        /// Removing the handler mirrors the subscription in OnActivated, so the label is no longer
        /// updated after deactivation.
        /// </summary>
        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            ObjectSpace.Committed -= ObjectSpace_Committed;
            // Disposing the label also takes it off the form.
            hintLabel?.Dispose();
            hintLabel = null;
            base.OnDeactivated();
        }

        private void BlueboardEditNotesAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The action requires multiple selected rows, and the first row supplies the text
            // shown in the input box. Each of three record shapes is resolved to its BlueBoard to
            // read Notes.
            var item = ((ListView)View).SelectedObjects[0];
            string itemNotes = "";
            if(item is BlueBoard)
            {
                itemNotes = ((BlueBoard)item).Notes;
            }
            else if(item is DevExpress.ExpressApp.XafInstantFeedbackRecord)
            {
                // Instant-feedback records carry only the key, so the object is loaded by that
                // key.
                var x = ObjectSpace.GetObjectByKey<BlueBoard>(((DevExpress.ExpressApp.XafInstantFeedbackRecord)item).ObjectKeyValue);
                if (x != null)
                {
                    itemNotes = x.Notes;
                }
            }
            else if (item is DevExpress.ExpressApp.XafDataViewRecord)
            {
                var x = (BlueBoard)ObjectSpace.GetObject(item);
                if (x != null)
                {
                    itemNotes = x.Notes;
                }
            }

            var res = DevExpress.XtraEditors.XtraInputBox.Show(new XtraInputBoxArgs()
            {
                Editor = new MemoEdit(),
                DefaultResponse = itemNotes
            });
            // A cancelled box returns null and a blank answer is rejected too. In both cases
            // nothing is changed or committed.
            if(res != null && !res.ToString().IsNullOrWhiteSpace())
            {
                // Every selected row gets the same text. Rows are resolved through the same three
                // record shapes as above, and rows that resolve to null are skipped.
                foreach (var obj in ((ListView)View).SelectedObjects)
                {
                    BlueBoard board = null;
                    if(obj is BlueBoard)
                    {
                        board = (BlueBoard)obj;
                    }
                    else if (obj is DevExpress.ExpressApp.XafInstantFeedbackRecord)
                    {
                        board = ObjectSpace.GetObjectByKey<BlueBoard>(((DevExpress.ExpressApp.XafInstantFeedbackRecord)obj).ObjectKeyValue);
                    }
                    else if (obj is DevExpress.ExpressApp.XafDataViewRecord)
                    {
                        board = (BlueBoard)ObjectSpace.GetObject(obj);
                    }

                    if (board != null)
                    {
                        board.Notes = res.ToString();
                    }
                }
                // One commit saves every edited row and raises Committed, which refreshes the
                // last-fetch label.
                ObjectSpace.CommitChanges();
            }
        }
        #endregion
    }
}
