/*
 * Builds a read-only board of translation work per day. When the list asks for its objects, every
 * job with status New or InWork is loaded through a separate object space and cut into one
 * NPJobKanban entry per working day. Only entries dated from today to three days ahead are kept.
 * Once the grid control exists, its main view is replaced by a tile view built in code. The tiles
 * are grouped by the entry's date text, with the customer logo on the left and customer, deadline,
 * day volume and total volume on the right. Double-clicking a tile opens the underlying job in a
 * detail view of its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Utils;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent;



using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Tile;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.TableLayout;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;

// For more typical usage scenarios, be sure to check out https://documentation.devexpress.com/eXpressAppFramework/clsDevExpressExpressAppViewControllertopic.aspx.
namespace NorneVio.Module.Win.Controllers.NonPersistent {
    public partial class NPJobKanbanController : ViewController<ListView>
    {
        private System.ComponentModel.IContainer components = null;
        public NPJobKanbanController()
        {
            // Creates the components container that Dispose releases.
            InitializeComponent();
            // Restricts activation to list views whose objects are NPJobKanban entries.
            TargetObjectType = typeof(NPJobKanban);
            // Target required Views (via the TargetXXX properties) and create their Actions.
        }
        /// <summary>
        /// The view's object space is cast to NonPersistentObjectSpace, so this controller needs a
        /// non-persistent list. The handler then supplies the objects each time the list is loaded
        /// or refreshed.
        /// </summary>
        protected override void OnActivated() {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            ((NonPersistentObjectSpace)(ObjectSpace)).ObjectsGetting += NPJobKanbanController_ObjectsGetting;
        }

        /// <summary>
        /// Rebuilds the whole entry list from scratch on every load; nothing is cached between
        /// calls.
        /// </summary>
        private void NPJobKanbanController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // The persistent jobs live in their own object space, which is disposed as soon as the
            // list is built. The entries keep the job Id, and the double-click handler reloads the
            // job by that key.
            using (IObjectSpace os = Application.CreateObjectSpace(typeof(TranslationJob)))
            {
                // All jobs are fetched and the status filter runs in memory, so only New and
                // InWork jobs reach the split.
                var availableJobs = os.GetObjects<TranslationJob>().Where(x => x.Status == ProjectStatus.New || x.Status == ProjectStatus.InWork).ToList();

                List<NPJobKanban> entries = new List<NPJobKanban>();
                // Each job adds zero or more day entries; a job with several schedule rows yields
                // several tiles.
                foreach (TranslationJob job in availableJobs)
                {
                    entries.AddRange(SplitJobVolumesByDays(job));
                }

                // Keeps entries whose Date lies between midnight today and midnight three days
                // later, both inclusive. Because Date keeps its time of day, an entry stamped
                // later on that third day falls outside, while one stamped later today stays in.
                // Example: today 10 Mar gives a window of 10 Mar 00:00 to 13 Mar 00:00.
                e.Objects = entries.Where(x => x.Date >= DateTime.Today && x.Date <= DateTime.Today.AddDays(3)).ToList();
            }
        }

        /// <summary>
        /// Spreads one job's WeightQuantity over the days it covers and returns one entry per day;
        /// schedule rows, when present and the quantity is positive, take the place of the even
        /// split.
        /// </summary>
        private List<NPJobKanban> SplitJobVolumesByDays(TranslationJob job)
        {
            List<NPJobKanban> entries = new List<NPJobKanban>();

            int days = 1;
            if (job.Term.HasValue)
            {
                // The span runs from the start of the job's day (time dropped) to the full Term
                // value, rounded half away from zero. Example: Date 10 Mar 14:00 and Term 13 Mar
                // 12:00 give 3.5 days, rounded to 4; Term 13 Mar 00:00 gives exactly 3.
                days = (int) Math.Round((job.Term.Value - job.Date.Date).TotalDays, 0, MidpointRounding.AwayFromZero);
            }
            // A Term on or before the start day, or less than half a day after it, leaves days at
            // zero or below. Forcing 1 keeps the division below from failing and puts the whole
            // volume on one day.
            if (days <= 0)
            {
                days = 1;
            }

            // Even share per day, e.g. 900 over 3 days gives 300; only the Term branch uses it.
            decimal volume = job.WeightQuantity / ((decimal) days);

            // Each schedule row becomes an entry with its own date and volume, and the day count
            // is ignored. With a zero or negative quantity the schedule is skipped and the Term or
            // single-day branch applies.
            if (job.TranslationJobScheduleCollection.Any() && job.WeightQuantity > decimal.Zero)
            {
                foreach (TranslationJobSchedule schEntry in job.TranslationJobScheduleCollection)
                {
                    AddEntryToList(entries, job, schEntry.Date, schEntry.Volume);
                }
            } else if (job.Term.HasValue)
            {
                for (int i = 0; i < days; ++i)
                {
                    // Days are counted from job.Date itself, so each entry keeps the job's time of
                    // day. With Date 10 Mar 14:00 and 4 days, the entries fall on 10, 11, 12 and
                    // 13 Mar at 14:00.
                    DateTime day = job.Date.AddDays(i);
                    AddEntryToList(entries, job, day, volume);
                }
            } else
            {
                // Without a Term the whole quantity lands on the job's own date.
                AddEntryToList(entries, job, job.Date, job.WeightQuantity);
            }

            return entries;
        }

        /// <summary>
        /// Turns one job-day into an NPJobKanban entry and appends it to the caller's list. DateStr
        /// is the culture's short date text of the day, which the tile view groups and sorts on;
        /// Deadline copies Term unchanged.
        /// </summary>
        private void AddEntryToList(List<NPJobKanban> list, TranslationJob job, DateTime day, decimal volume)
        {
            string customer = "";
            // The short name is used when it is not null and passes the IsNullOrWhiteSpace check.
            // Otherwise the full name is used, and the text stays empty when the job has no
            // customer.
            if (job.Customer != null && job.Customer.NameShort != null && !job.Customer.NameShort.IsNullOrWhiteSpace())
            {
                customer = job.Customer.NameShort;
            }
            else if (job.Customer != null)
            {
                customer = job.Customer.Name;
            }

            // adding a descriptor for a job volume day
            list.Add(new NPJobKanban
            {
                Customer = customer,
                CustomerImage = job.Customer?.Logo,
                Date = day,
                DateStr = day.ToString("d"),
                Deadline = job.Term,
                Id = job.Id,
                Number = job.Number,
                TotalVolume = job.WeightQuantity,
                DayVolume = volume
            });
        }

        /// <summary>
        /// Replaces the list editor's displayed grid view with a tile view built in code, then
        /// reloads the objects. When the editor's control is not a GridControl, only the reload
        /// runs.
        /// </summary>
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
            if (View.Editor.Control is GridControl)
            {
                GridControl grid = (GridControl)View.Editor.Control;

                TableColumnDefinition baseTableDefinition1 = new TableColumnDefinition();
                TableColumnDefinition baseTableDefinition2 = new TableColumnDefinition();
                TableRowDefinition baseTableDefinition3 = new TableRowDefinition();
                TableRowDefinition baseTableDefinition4 = new TableRowDefinition();
                TableRowDefinition baseTableDefinition5 = new TableRowDefinition();
                TableRowDefinition baseTableDefinition6 = new TableRowDefinition();
                TableSpan tableSpan2 = new TableSpan();
                TileViewItemElement tileViewItemElement1 = new TileViewItemElement();
                TileViewItemElement tileViewItemElement2 = new TileViewItemElement();
                TileViewItemElement tileViewItemElement3 = new TileViewItemElement();
                TileViewItemElement tileViewItemElement4 = new TileViewItemElement();
                TileViewItemElement tileViewItemElement5 = new TileViewItemElement();
                TileView tileView1 = new TileView();
                TileViewColumn columnDay = new TileViewColumn();
                TileViewColumn columnCustomer = new TileViewColumn();
                TileViewColumn columnDeadline = new TileViewColumn();
                TileViewColumn columnVolumeDay = new TileViewColumn();
                TileViewColumn columnVolume = new TileViewColumn();
                TileViewColumn columnImg = new TileViewColumn();
                RepositoryItemImageEdit repositoryItemImageEdit1 = new RepositoryItemImageEdit();
                //
                // tileView1
                //
                tileView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                columnDay,
                columnCustomer,
                columnDeadline,
                columnVolumeDay,
                columnVolume,
                columnImg});
                // Tiles are grouped by the date text, so each day in the window forms one group.
                tileView1.ColumnSet.GroupColumn = columnDay;
                tileView1.GridControl = grid;
                tileView1.Name = "tileView1";
                tileView1.OptionsBehavior.AllowSmoothScrolling = true;
                // A left padding of 100 shifts every group caption to the right.
                tileView1.OptionsTiles.GroupTextPadding = new System.Windows.Forms.Padding(100, 0, 0, 16);
                tileView1.OptionsTiles.ColumnCount = 3;
                tileView1.OptionsTiles.IndentBetweenGroups = 4;
                tileView1.OptionsTiles.IndentBetweenItems = 2;
                tileView1.OptionsTiles.ItemPadding = new System.Windows.Forms.Padding(3);
                // Tiles grow to 320 by 170 when the caption font is larger than 12, so larger text
                // still fits the four rows.
                if (tileView1.Appearance.ViewCaption.Font.Size <= 12)
                    tileView1.OptionsTiles.ItemSize = new Size(270, 120);
                else
                    tileView1.OptionsTiles.ItemSize = new Size(320, 170);
                tileView1.OptionsTiles.LayoutMode = DevExpress.XtraGrid.Views.Tile.TileViewLayoutMode.List;
                tileView1.OptionsTiles.Padding = new System.Windows.Forms.Padding(0);
                tileView1.OptionsTiles.RowCount = 0;
                tileView1.OptionsTiles.HorizontalContentAlignment = DevExpress.Utils.HorzAlignment.Near;
                tileView1.OptionsTiles.VerticalContentAlignment = DevExpress.Utils.VertAlignment.Top;
                // Sorting is on DateStr, but its order comes from the day of Date, so groups
                // follow calendar order whatever the short date format.
                columnDay.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
                tileView1.CustomColumnSort += TileView1_CustomColumnSort;
                tileView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
                new DevExpress.XtraGrid.Columns.GridColumnSortInfo(columnDay, DevExpress.Data.ColumnSortOrder.Ascending) });
                // Double-click opens the job behind a tile; see TileView1_ItemDoubleClick.
                tileView1.ItemDoubleClick += new TileViewItemClickEventHandler(TileView1_ItemDoubleClick);
                //
                // baseTableDefinition1
                //
                baseTableDefinition1.Length.Value = 92;
                // Tile grid: a left column of length 92 for the logo, padded 5 on each side, and a
                // right column of length 172 for the text.
                baseTableDefinition1.PaddingLeft = 5;
                baseTableDefinition1.PaddingRight = 5;
                //
                // baseTableDefinition2
                //
                baseTableDefinition2.Length.Value = 172;
                //
                // tableColumnDefinitionCollection1
                //
                tileView1.TileColumns.Add(baseTableDefinition1);
                tileView1.TileColumns.Add(baseTableDefinition2);
                //
                // baseTableDefinition3
                //
                baseTableDefinition3.Length.Type = DevExpress.XtraEditors.TableLayout.TableDefinitionLengthType.Proportional;
                //
                // baseTableDefinition4
                //
                baseTableDefinition4.Length.Type = DevExpress.XtraEditors.TableLayout.TableDefinitionLengthType.Proportional;
                //
                // baseTableDefinition5
                //
                baseTableDefinition5.Length.Type = DevExpress.XtraEditors.TableLayout.TableDefinitionLengthType.Proportional;
                //
                // baseTableDefinition6
                //
                baseTableDefinition6.Length.Type = DevExpress.XtraEditors.TableLayout.TableDefinitionLengthType.Proportional;
                //
                // baseTableDefinition3
                //
                baseTableDefinition3.PaddingBottom = 5;
                // All four rows have proportional weight 1, so each takes a quarter of the tile
                // height; only the first row has top and bottom padding.
                baseTableDefinition3.PaddingTop = 5;
                baseTableDefinition3.Length.Value = 1;
                //
                // baseTableDefinition4
                //
                baseTableDefinition4.Length.Value = 1;
                baseTableDefinition5.Length.Value = 1;
                baseTableDefinition6.Length.Value = 1;
                //
                // tableRowDefinitionCollection1
                //
                tileView1.TileRows.Add(baseTableDefinition3);
                tileView1.TileRows.Add(baseTableDefinition4);
                tileView1.TileRows.Add(baseTableDefinition5);
                // The span added next keeps the default cell 0,0 and covers four rows, so the
                // whole left column becomes one cell for the logo.
                tileView1.TileRows.Add(baseTableDefinition6);
                //
                // tableSpan2
                //
                tableSpan2.RowSpan = 4;
                //
                // tableSpanCollection2
                //
                tileView1.TileSpans.Add(tableSpan2);
                //
                // tileViewItemElement1
                //
                tileViewItemElement1.Appearance.Normal.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                // Customer name sits in column 1, row 0 (the default row), in bold with the red
                // fore color set above; the total volume uses the same color and bold.
                tileViewItemElement1.Appearance.Normal.FontStyleDelta = System.Drawing.FontStyle.Bold;
                tileViewItemElement1.Appearance.Normal.Options.UseForeColor = true;
                tileViewItemElement1.Column = columnCustomer;
                tileViewItemElement1.ColumnIndex = 1;
                tileViewItemElement1.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
                tileViewItemElement1.ImageScaleMode = DevExpress.XtraEditors.TileItemImageScaleMode.ZoomInside;
                tileViewItemElement1.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
                //
                // tileViewItemElement2
                //
                tileViewItemElement2.Column = columnDeadline;
                // Deadline in row 1 of the text column.
                tileViewItemElement2.ColumnIndex = 1;
                tileViewItemElement2.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
                tileViewItemElement2.ImageScaleMode = DevExpress.XtraEditors.TileItemImageScaleMode.ZoomInside;
                tileViewItemElement2.RowIndex = 1;
                tileViewItemElement2.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
                //
                // tileViewItemElement3
                //
                tileViewItemElement3.Column = columnVolume;
                tileViewItemElement3.ColumnIndex = 1;
                tileViewItemElement3.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
                tileViewItemElement3.ImageScaleMode = DevExpress.XtraEditors.TileItemImageScaleMode.ZoomInside;
                // Total volume in the bottom row, row 3.
                tileViewItemElement3.RowIndex = 3;
                tileViewItemElement3.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
                tileViewItemElement3.Appearance.Normal.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
                tileViewItemElement3.Appearance.Normal.FontStyleDelta = System.Drawing.FontStyle.Bold;
                //
                // tileViewItemElement4
                //
                tileViewItemElement4.Column = columnImg;
                // The logo element keeps the default column 0 and row 0, which lies inside the
                // four-row span, and is drawn top-centred and zoomed to fit.
                tileViewItemElement4.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
                tileViewItemElement4.ImageScaleMode = DevExpress.XtraEditors.TileItemImageScaleMode.ZoomInside;
                tileViewItemElement4.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter;
                //
                // tileViewItemElement5
                //
                tileViewItemElement5.Column = columnVolumeDay;
                tileViewItemElement5.ColumnIndex = 1;
                tileViewItemElement5.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
                tileViewItemElement5.ImageScaleMode = DevExpress.XtraEditors.TileItemImageScaleMode.ZoomInside;
                // Day volume in row 2, between deadline and total volume.
                tileViewItemElement5.RowIndex = 2;
                tileViewItemElement5.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
                //
                // tileView1.TileTemplate
                //
                tileView1.TileTemplate.Add(tileViewItemElement1);
                tileView1.TileTemplate.Add(tileViewItemElement2);
                tileView1.TileTemplate.Add(tileViewItemElement3);
                tileView1.TileTemplate.Add(tileViewItemElement4);
                tileView1.TileTemplate.Add(tileViewItemElement5);
                //
                // columnDay
                //
                columnDay.FieldName = "DateStr";
                // Binds to DateStr, the text that groups and sorts the tiles.
                columnDay.Name = "DateStr";
                columnDay.Visible = true;
                columnDay.VisibleIndex = 0;
                //
                // columnCustomer
                //
                columnCustomer.FieldName = "Customer";
                columnCustomer.Name = "Customer";
                columnCustomer.Visible = true;
                columnCustomer.VisibleIndex = 1;
                // The customer element shows only the name, without a caption.
                columnCustomer.OptionsColumn.ShowCaption = false;
                //
                // columnDeadline
                //
                columnDeadline.DisplayFormat.FormatString = "d";
                // Deadline is shown with the short date pattern and keeps its caption.
                columnDeadline.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                columnDeadline.FieldName = "Deadline";
                columnDeadline.Name = "Deadline";
                columnDeadline.OptionsColumn.ShowCaption = true;
                columnDeadline.VisibleIndex = 2;
                //
                // columnVolumeDay
                //
                columnVolumeDay.DisplayFormat.FormatString = "n2";
                // n2 shows two decimals with group separators, e.g. 1234.5 as 1,234.50 in an
                // English culture.
                columnVolumeDay.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                columnVolumeDay.FieldName = "DayVolume";
                columnVolumeDay.Name = "DayVolume";
                // Captions come from the localized Messages\Editors group, keys KanbanDayVolume
                // and KanbanTotalVolume.
                columnVolumeDay.Caption = CaptionHelper.GetLocalizedText("Messages\\Editors", "KanbanDayVolume");
                columnVolumeDay.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                columnVolumeDay.OptionsColumn.ShowCaption = true;
                columnVolumeDay.Visible = true;
                columnVolumeDay.VisibleIndex = 3;
                //
                // columnVolume
                //
                columnVolume.DisplayFormat.FormatString = "n2";
                columnVolume.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                columnVolume.FieldName = "TotalVolume";
                columnVolume.Name = "TotalVolume";
                columnVolume.Caption = CaptionHelper.GetLocalizedText("Messages\\Editors", "KanbanTotalVolume");
                columnVolume.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                columnVolume.OptionsColumn.ShowCaption = true;
                columnVolume.Visible = true;
                columnVolume.VisibleIndex = 4;
                //
                // columnImg
                //
                columnImg.FieldName = "CustomerImage";
                columnImg.Name = "Image";
                // The image editor lets the logo value render as a picture in the tile.
                columnImg.ColumnEdit = repositoryItemImageEdit1;
                columnImg.VisibleIndex = 5;

                //
                // grid
                //
                grid.MainView = tileView1;
                // The tile view becomes the grid's main view, the one displayed, and joins its
                // view collection.
                grid.ViewCollection.AddRange(new BaseView[] { tileView1 });
            }

            // Reloads the non-persistent list, which raises ObjectsGetting again, so the new view
            // is filled with a fresh set of entries.
            ObjectSpace.Refresh();
        }

        /// <summary>
        /// Orders the DateStr column by the day part of each entry's Date.
        /// </summary>
        private void TileView1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column == null || e.Column.FieldName != "DateStr")
                return;
            ColumnView view = (ColumnView)sender;
            DateTime d1 = ((DateTime)view.GetListSourceRowCellValue(e.ListSourceRowIndex1, "Date")).Date;
            DateTime d2 = ((DateTime)view.GetListSourceRowCellValue(e.ListSourceRowIndex2, "Date")).Date;
            e.Result = d1.CompareTo(d2);
            e.Handled = true;
        }

        /// <summary>
        /// Opens the job behind a double-clicked tile in a detail view of its own.
        /// </summary>
        private void TileView1_ItemDoubleClick(object sender, TileViewItemClickEventArgs e)
        {
            int rowIndex = e.Item.RowHandle;
            // Negative row handles, such as group rows, are skipped.
            if (View.Editor.Control is DevExpress.XtraGrid.GridControl && rowIndex > -1)
            {
                GridControl grid = (GridControl)View.Editor.Control;
                // Acts only while the focused view is a tile view, which after
                // OnViewControlsCreated is the one built there.
                if (grid.FocusedView is TileView)
                {
                    TileView tv = (TileView) grid.FocusedView;
                    object obj = tv.GetRow(rowIndex);
                    // Anything other than an NPJobKanban row is ignored.
                    if (obj == null || !(obj is NPJobKanban))
                        return;

                    // Each opened job gets a fresh object space, so edits there are saved or
                    // dropped apart from the board.
                    IObjectSpace currJobOs = Application.CreateObjectSpace(typeof(TranslationJob));
                    TranslationJob currJob = currJobOs.GetObjectByKey<TranslationJob>(((NPJobKanban)obj).Id);

                    // The job may have been deleted since the board was built; then the unused
                    // object space is disposed and nothing opens.
                    if (currJob == null)
                    {
                        currJobOs.Dispose();
                        return;
                    }

                    // The object space is not disposed here because the detail view is built on it
                    // and keeps using it.
                    DetailView dv = Application.CreateDetailView(currJobOs, currJob);
                    
                    // Shown through the application's show-view strategy, with this controller's
                    // frame as the source and no action.
                    Application.ShowViewStrategy.ShowView(new ShowViewParameters(dv), new ShowViewSource(Frame, null));
                }
            }
        }

        protected override void OnDeactivated() {
            ((NonPersistentObjectSpace)(ObjectSpace)).ObjectsGetting -= NPJobKanbanController_ObjectsGetting;
            base.OnDeactivated();
        }

        /// <summary>
        /// Releases the components container made in InitializeComponent when disposing explicitly.
        /// </summary>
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
			components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
