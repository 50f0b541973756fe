/*
 * Adds an "Export/import" choice action to root list views of persistent classes. Export writes
 * the selected objects to a workbook, and import reads an edited workbook back into the view's
 * object space. Export builds a "Data" sheet with a merged class-caption row, a header row whose
 * cells are named after members, and the main rows. Each aggregated collection then gets a named
 * caption cell, a header row and the child rows of every selected object, and an "Info" sheet
 * holds instructions. Import walks the same layout from top to bottom: the caption text checks the
 * type, header cell names map columns, and "_NestedTable" cell names locate child sections; rows
 * are matched by the Guid in column 0 or created, converted by SetPropertyValue and committed once
 * at the end. LoadFile and SaveFile are virtual and empty here, so all file handling comes from an
 * override.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;

//platform
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Chart;
using DevExpress.ExpressApp.TreeListEditors;

//editors
using DevExpress.ExpressApp.ConditionalAppearance;

//data
using DevExpress.Spreadsheet;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

//nontrivial columns
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;

//user
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.Other;
using NorneVio.Module.Other.Attributes;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Security;

namespace NorneVio.Module.Controllers.ExportImport
{
    //Imports and exports data to Excel format.
    public class ExportImportExcelController : ViewController
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Its two items, "export" and "import", are built in InitializeComponent and dispatched by
        /// id in ExcelExportImportAction_Execute.
        /// </summary>
        private DevExpress.ExpressApp.Actions.SingleChoiceAction ExcelExportImportAction;

        public ExportImportExcelController()
        {
            InitializeComponent();
            // Limited to root list views: export reads View.SelectedObjects and import writes into
            // the view's own ObjectSpace.
            TargetViewType = ViewType.ListView;
            TargetViewNesting = Nesting.Root;
        }

        #region ViewController Life Cycle

        protected override void OnActivated()
        {
            base.OnActivated();
            // The type and user checks use the "Security" key and the delete-permission check its
            // own "Delete" key, so each must allow the action for it to be visible.
            var lv = View.Model as IModelListView;
            // Non-list models, non-persistent classes and views whose id contains "Chart" get no
            // action; the early return also leaves the standard export action untouched for them.
            if (lv == null || lv.ModelClass == null || lv.ModelClass.TypeInfo == null || !lv.ModelClass.TypeInfo.IsPersistent || View.Id.Contains("Chart"))
            {
                ExcelExportImportAction.Active["Security"] = false;
                return;
            }
            ExcelExportImportAction.Active["Security"] = true;

            var currentUser = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
            if (currentUser == null || Helpers.Helpers.IsVendorOrCustomer(currentUser))
            {
                //Customers and vendors shouldn't have the right to edit data, users are allowed to use the default logic
                ExcelExportImportAction.Active["Security"] = false;
            }
            else
            {
                ExcelExportImportAction.Active["Security"] = true;
            }
            // The delete permission on the view's type also drives the built-in ExportController's
            // ExportAction, so the standard export is hidden or shown together with this action.
            if (lv?.ModelClass?.TypeInfo?.Type != null)
            {
                Type type = lv.ModelClass.TypeInfo.Type;
                if (!SecuritySystem.IsGranted(ObjectSpace, type, "Delete"))
                {
                    ExcelExportImportAction.Active["Delete"] = false;
                    ExportController exportController = Frame.GetController<ExportController>();
                    if (exportController != null)
                    {
                        exportController.ExportAction.Active["Security"] = false;
                    }
                }
                else
                {
                    ExcelExportImportAction.Active["Delete"] = true;
                    ExportController exportController = Frame.GetController<ExportController>();
                    if (exportController != null)
                    {
                        exportController.ExportAction.Active["Security"] = true;
                    }
                }
            }
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        #endregion

        private void ExcelExportImportAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            // Ids match the choice items created in InitializeComponent; any other id does
            // nothing.
            if (e.SelectedChoiceActionItem.Id == "export")
            {
                Export();
            }
            else if (e.SelectedChoiceActionItem.Id == "import")
            {
                Import();
            }
        }

        private void Export()
        {
            // An empty selection shows the localized "NothingToExport" error and produces no
            // workbook.
            if (View.SelectedObjects.Count < 1)
            {
                NorneVio.Module.Helpers.Helpers.ShowMessage(Application, null, InformationType.Error, "Messages\\ExportImport", "NothingToExport");
                return;
            }

            Type type = ((IModelListView)View.Model).ModelClass.TypeInfo.Type;
            Workbook book = new Workbook();
            var worksheets = book.Worksheets;
            // The data goes to the first sheet, which Import_Step2 reads back as Worksheets[0];
            // CreateInfoSheet appends the instructions after it.
            var ws = worksheets[0];
            ws.Name = "Data";

            CreateInfoSheet(book);

            //Excel tables
            ITypeInfo model = Application.TypesInfo.FindTypeInfo(type);
            //List of simple properties
            List<IMemberInfo> headerNames = GetHeaderNames(model);
            List<IMemberInfo> nestedCollections = GetNestedCollections(model);

            //Table header
            int rowIndex = 0;
            ws[rowIndex, 0].RowHeight = 90;
            FormatWorkbookHeader(ws.Cells[rowIndex, 0], CaptionHelper.GetClassCaption(model.FullName));
            // The caption is merged across as many columns as the main table has; Import_Step2
            // later compares the trimmed text of cell A1 with the class caption.
            string mergeToCell = ws[rowIndex, headerNames.Count - 1].GetReferenceA1();
            string mergeFromCell = ws[rowIndex, 0].GetReferenceA1();
            ws.MergeCells(ws.Range[mergeFromCell + ":" + mergeToCell]);
            rowIndex++;

            // Header cells in row 1 get names such as "DocNum_row0000001", which
            // ReadExcelTableHeader turns back into member names on import.
            FillHeaderNames(ws, rowIndex, headerNames);
            FormatHeaderMainTable(ws.Range.FromLTRB(0, rowIndex, headerNames.Count - 1, rowIndex));
            rowIndex++;

            //Fill data entries
            var rows = new List<object>();
            foreach (var selectedObject in View.SelectedObjects)
            {
                // Selected items are re-fetched in this ObjectSpace. Instant-feedback records are
                // loaded by their ObjectKeyValue, and items that resolve to neither are skipped.
                var row = ObjectSpace.GetObject(selectedObject);
                if (row == null && selectedObject is XafInstantFeedbackRecord)
                {
                    row = ObjectSpace.GetObjectByKey(type, ((XafInstantFeedbackRecord)selectedObject).ObjectKeyValue);
                }
                if (row != null)
                {
                    rows.Add(row);
                }
            }
            foreach (object row in rows)
            {
                int column = 0;
                foreach (IMemberInfo rowMemberInfo in headerNames)
                {
                    // Columns follow the order of headerNames, so column 0 holds the key member
                    // that GetHeaderNames places first, which import reads back as the Guid.
                    GetMemberValue(ws, column, rowIndex, model, rowMemberInfo, row);
                    column++;
                }
                rowIndex++;
            }

            //Export of nested tables
            foreach (var nestedCollection in nestedCollections)
            {
                // Collections whose name contains "InternalFile" get no section at all.
                if (nestedCollection.Name.Contains("InternalFile"))
                {
                    continue;
                }

                List<IMemberInfo> nestedHeaderNames = GetHeaderNames(nestedCollection.ListElementTypeInfo);

                Range r = ws.Range.FromLTRB(0, rowIndex, nestedHeaderNames.Count - 1, rowIndex);
                ws[rowIndex, 0].SetValueFromText(CaptionHelper.GetMemberCaption(nestedCollection));
                // This cell name marks the start of the section during import; its prefix is the
                // collection member name used to find the member again.
                ws[rowIndex, 0].Name = nestedCollection.Name + "_NestedTable";
                ws.MergeCells(r);
                FormatCaptionAggregatedTable(r);
                rowIndex++;

                FillHeaderNames(ws, rowIndex, nestedHeaderNames);
                FormatHeaderAggregatedTable(ws.Range.FromLTRB(0, rowIndex, nestedHeaderNames.Count - 1, rowIndex));
                rowIndex++;

                // Children of all selected parents go into one block, grouped by parent in
                // selection order; each child row names its owner only through its own reference
                // column.
                foreach (object row in rows) //Fill data entries only for table objects
                {
                    IList list = (IList)nestedCollection.GetValue(row);
                    if (list.Count == 0) continue; //If the owner has no nested colleciton elements, don't backup them, as they are shown in parent grid
                    foreach (object entity in list)
                    {
                        int column = 0;
                        foreach (IMemberInfo headerName in nestedHeaderNames)
                        {
                            GetMemberValue(ws, column, rowIndex, nestedCollection.ListElementTypeInfo, headerName, entity);
                            column++;
                        }
                        rowIndex++;
                    }
                }
            }

            // Only the columns of the main table are auto-fitted, over every row written; nested
            // columns beyond that width keep their default width.
            ws.Range.FromLTRB(0, 0, headerNames.Count - 1, rowIndex).AutoFitColumns(); //For not asking whether to fit or not
            book.Worksheets.ActiveWorksheet = ws;
            // Hands the finished workbook to SaveFile, which is empty here and left to an
            // override.
            SaveFile(book);
        }

        private void Import()
        {
            // Import_Step2 is passed as the callback, so parsing runs only when LoadFile invokes
            // it.
            LoadFile(Import_Step2);
        }

        private void Import_Step2(Workbook workbook)
        {
            // A null workbook ends the import without any change or message.
            if (workbook == null)
            {
                return;
            }

            Worksheet ws = workbook.Worksheets[0];
            Type type = ((IModelListView)View.Model).ModelClass.TypeInfo.Type;
            ITypeInfo model = Application.TypesInfo.FindTypeInfo(type);
            // A sheet whose A1 text differs from the current class caption, after trimming both,
            // is rejected with an "ImportWrongType" warning, so a workbook exported from another
            // list is not applied here.
            if (CaptionHelper.GetClassCaption(model.FullName).Trim() != ws.Cells[0, 0].DisplayText.Trim())
            {
                NorneVio.Module.Helpers.Helpers.ShowMessage(Application, null, InformationType.Warning, "Messages\\ExportImport", "ImportWrongType");
                return;
            }

            //Read header names on the table
            int rowIndex = 1;
            var members = new List<IMemberInfo>();
            // Columns are mapped by header cell names, not captions; a name with no matching
            // member yields null and that column is skipped below.
            var header = ReadExcelTableHeader(ws, rowIndex);
            foreach (var memberInfo in header)
            {
                IMemberInfo mmbr = model.FindMember(memberInfo);
                members.Add(mmbr);
            }

            //Find nested collections on the sheet
            GetNestedCollections(model);

            //Read values in rows and apply to objects
            var updatedObjects = new List<EntityBase>();
            rowIndex = rowIndex + 1; //Skip header row

            //Common part
            while (true) //Break statement will be called if cell is empty
            {
                // The main block ends at the first row with no data or at the first nested-table
                // caption, so an empty row inside the data cuts off everything after it.
                if (ws.Cells[rowIndex, 0].Name.Contains("_NestedTable") || !ws.Rows[rowIndex].HasData)
                {
                    break;
                }

                string keyValue = ws.Cells[rowIndex, 0].DisplayText;
                Guid guidKey;
                object obj = null;
                // A key cell that is blank, not a Guid, or a Guid not found yields a new object,
                // so rows with a cleared Id are created rather than updated.
                if (Guid.TryParse(keyValue, out guidKey))
                {
                    obj = ObjectSpace.GetObjectByKey(type, guidKey);
                }
                if (obj == null)
                {
                    obj = ObjectSpace.CreateObject(type);
                }

                // When the class exposes an "isRestrictedForEditing" property, it is set to true
                // for the duration of the row's assignments and reset to false afterwards.
                PropertyInfo pi = obj.GetType().GetProperty("isRestrictedForEditing");
                if (pi != null)
                {
                    pi.SetValue(obj, true);
                }
                // Only main-table objects are collected; they are counted in the success message
                // and get DoTransactions before commit, while child rows do not.
                if (obj is EntityBase) //That's for performing DoTransactions() later.
                {
                    updatedObjects.Add((EntityBase)obj);
                }

                int column = 0;
                foreach (var member in members)
                {
                    //Don't update ID
                    if (member == null || column == 0)
                    {
                        column++;
                        continue;
                    }
                    CellValue cellValue = ws.Cells[rowIndex, column].Value;
                    PropertyInfo property = obj.GetType().GetProperty(member.Name);
                    // A null cell value leaves the property unchanged; all type conversion happens
                    // in SetPropertyValue.
                    if (property != null && cellValue != null)
                    {
                        SetPropertyValue(property, obj, cellValue, member);
                    }
                    column++;
                }
                if (pi != null)
                {
                    pi.SetValue(obj, false);
                }
                rowIndex++;
            }

            //Read nested collections If any
            for (; ; )
            {
                // Scans row by row; the first row with no data at all ends the scan, so sections
                // after a blank row are ignored.
                if (!ws.Rows[rowIndex].HasData)
                {
                    break;
                }
                if (ws.Cells[rowIndex, 0].Name.Contains("_NestedTable"))
                {
                    // Strips the "_NestedTable" suffix, so
                    // "CustomerMilestoneCollection_NestedTable" gives
                    // "CustomerMilestoneCollection".
                    string collectionName = ws.Cells[rowIndex, 0].Name.Substring(0, ws.Cells[rowIndex, 0].Name.Length - "_NestedTable".Length);

                    IMemberInfo top = model.Members.FirstOrDefault(x=> x.Name == collectionName);
                    // A name that is not a member of the main type skips only the caption row; the
                    // rows under it then pass through this outer loop without being read.
                    if (top == null)
                    {
                        rowIndex++;
                        continue;
                    }
                    // Child columns are mapped by the current GetHeaderNames order, not by the
                    // sheet's header row, so child columns must stay in the order they were
                    // exported.
                    List<IMemberInfo> nestedHeaderNames = GetHeaderNames(top.ListElementTypeInfo);

                    // Moves from the caption row past the header row, landing on the first child
                    // row.
                    rowIndex = rowIndex + 2; //Skip empty row, skip header row 
                    // A section with no child rows lands directly on the next caption, and
                    // continue hands it back to the outer loop.
                    if (ws.Cells[rowIndex, 0].Name.Contains("_NestedTable"))
                    {
                        continue;
                    }

                    for (; ; )
                    {
                        if (ws.Cells[rowIndex, 0].Name.Contains("_NestedTable") || !ws.Rows[rowIndex].HasData)
                        {
                            break;
                        }

                        string keyValue = ws.Cells[rowIndex, 0].DisplayText;
                        Guid guidKey;
                        object obj = null;
                        if (Guid.TryParse(keyValue, out guidKey))
                        {
                            obj = ObjectSpace.GetObjectByKey(top.ListElementType, guidKey);
                        }
                        if (obj == null)
                        {
                            // Children are created or updated like main rows, but without the
                            // isRestrictedForEditing toggle and without being added to
                            // updatedObjects.
                            obj = ObjectSpace.CreateObject(top.ListElementType);
                        }

                        //Can't do transaction here, as object may be unsaved within unsaved ClientObject which saves during object create
                        int column = 0;
                        foreach (var member in nestedHeaderNames)
                        {
                            //Don't update ID
                            if (member == null || column == 0)
                            {
                                column++;
                                continue;
                            }
                            CellValue cellValue = ws.Cells[rowIndex, column].Value;
                            PropertyInfo property = obj.GetType().GetProperty(member.Name);
                            if (property != null && cellValue != null)
                            {
                                SetPropertyValue(property, obj, cellValue, member);
                            }
                            column++;
                        }
                        rowIndex++;
                    }
                    // rowIndex now points at the next caption or an empty row, so the outer loop
                    // re-examines it without advancing.
                    continue;
                }
                rowIndex++;
            }

            // DoTransactions runs only if something in the object space changed, and always before
            // CommitChanges.
            if (ObjectSpace.IsModified)
            {
                //DoTransactions only when everything is OK
                foreach (EntityBase eb in updatedObjects)
                {
                    //May cause problems during save
                    eb.DoTransactions();
                }
            }

            try
            {
                // A single commit saves every main and child object. If it throws, Refresh reloads
                // the object space, discarding the pending import changes, and the view is
                // reloaded too.
                ObjectSpace.CommitChanges();
                string outp = CaptionHelper.GetLocalizedText("Messages\\ExportImport", "Success");
                // The count is the number of main-table rows processed, whether created or
                // updated.
                NorneVio.Module.Helpers.Helpers.ShowMessage(Application, string.Format(outp, updatedObjects.Count), InformationType.Success);
            }
            catch (Exception ex)
            {
                ObjectSpace.Refresh();
                View.Refresh(true);
                string outp = CaptionHelper.GetLocalizedText("Messages\\ExportImport", "Fail");
                NorneVio.Module.Helpers.Helpers.ShowMessage(Application, outp + Environment.NewLine + ex.Message, InformationType.Error, null, null, false);
            }
        }

        /// <summary>
        /// Import_Step2 runs only if an override calls okAction; a null argument is handled as
        /// nothing to import.
        /// </summary>
        public virtual void LoadFile(System.Action<Workbook> okAction)
        {
        }

        /// <summary>
        /// An override receives the finished workbook with the Data sheet active.
        /// </summary>
        public virtual void SaveFile(Workbook workbook)
        {
        }

        /// <summary>
        /// Branches are chosen first by member type (payment methods, references, enums) and only
        /// then by the cell's value type, so a reference or enum column is never assigned raw text
        /// or numbers; a branch that finds no usable value leaves the property unchanged.
        /// </summary>
        private void SetPropertyValue(PropertyInfo property, object entity, CellValue cellValue, IMemberInfo member)
        {
            if ((entity is Invoice) && (member.Name == "PaymentMethods"))
            {
                // Text like "id1, id2" is split on commas. Blanks are dropped, and each part is
                // trimmed and kept only if it is the Guid or the name of an existing PaymentMethod;
                // the ids of the survivors are re-joined with "," and no spaces.
                string[] ids = cellValue.ToString().Split(',');
                List<string> properItems = new List<string>();
                foreach (var id in ids)
                {
                    Guid idAsGuid;
                    if (id.IsNullOrWhiteSpace())
                    {
                        continue;
                    }
                    if (Guid.TryParse(id.Trim(), out idAsGuid))
                    {
                        var s = ObjectSpace.GetObjectByKey<PaymentMethod>(idAsGuid);
                        if (s != null)
                        {
                            properItems.Add(s.Id.ToString());
                        }
                    }
                    else
                    {
                        var s = ObjectSpace.FindObject<PaymentMethod>(new BinaryOperator("Name", id.Trim()), true);
                        if (s != null)
                        {
                            properItems.Add(s.Id.ToString());
                        }
                    }
                }
                // When no id survives, nothing is assigned and the current payment methods stay as
                // they are.
                if (properItems.Any())
                {
                    property.SetValue(entity, string.Join(",", properItems));
                    return;
                }
            }
            else if (member.MemberType.IsSubclassOf(typeof(XPBaseObject)))
            {
                // A blank cell never clears a reference; the existing linked object is kept.
                if (cellValue.TextValue.IsNullOrWhiteSpace())
                {
                    return;
                }
                if (member.MemberType.IsSubclassOf(typeof(EntityBaseDoc))) //Dumb, but should work
                {
                    // Splits on the first '/' only, so "139/12.10.2018" gives docNum "139" and
                    // date "12.10.2018", as GetObjectCaption writes them.
                    string[] ar = cellValue.TextValue.Split(new char[] { '/' }, 2);
                    string docNum = string.Empty;
                    string date = string.Empty;
                    if (ar.Length != 0)
                    {
                        docNum = ar[0];
                    }
                    if (ar.Length > 1)
                    {
                        date = ar[1];
                    }
                    if (docNum.IsNullOrWhiteSpace())
                    {
                        return;
                    }
                    int docN = 0;
                    DateTime docD = DateTime.MinValue;
                    if (!docNum.IsNullOrWhiteSpace())
                    {
                        // A number that does not parse leaves docN at 0, and a date that does not
                        // parse under the current culture leaves docD at MinValue, which drops the
                        // date from the search.
                        Int32.TryParse(docNum, out docN);
                    }
                    if (!date.IsNullOrWhiteSpace())
                    {
                        DateTime.TryParse(date, out docD);
                    }
                    CriteriaOperator criteria = CriteriaOperator.Parse("[DocNum] = ?", docN);
                    if (docD > DateTime.MinValue)
                    {
                        // GetDate compares only the date part of [Date], so the time stored on the
                        // document does not matter.
                        criteria = CriteriaOperator.Parse("[DocNum] = ? And GetDate([Date]) = ?", docN, docD);
                    }
                    // Passing true includes objects not yet saved in this object space, so a
                    // document created earlier in the same import can be found; when several share
                    // the number, the first is taken.
                    IList objs = ObjectSpace.GetObjects(member.MemberType, criteria, true);
                    if (objs.Count > 0)
                    {
                        property.SetValue(entity, objs[0]);
                        return;
                    }
                }
                else //Statically typed - match by name
                {
                    // Other references are matched on the class's default property from the
                    // application model against the trimmed cell text. A class missing from the
                    // model or a text with no match leaves the reference unchanged, and the first
                    // of several matches wins.
                    IModelClass mc = Application.Model.BOModel.GetClass(member.MemberType);
                    if (mc != null)
                    {
                        string dmname = mc.DefaultProperty;
                        IList objs = ObjectSpace.GetObjects(member.MemberType, new BinaryOperator(dmname,
                            cellValue.TextValue.Trim()), true);
                        if (objs != null && objs.Count > 0)
                        {
                            property.SetValue(entity, objs[0]);
                            return;
                        }
                    }
                }
            }
            else if (member.MemberType.IsEnum)
            {
                try
                {
                    // Expects the enum member name, as export writes it with ToString; text that
                    // does not parse is ignored.
                    object enumVal = Enum.Parse(member.MemberType, cellValue.TextValue);
                    property.SetValue(entity, enumVal);
                }
                catch
                {
                }
            }
            else if (cellValue.IsBoolean)
            {
                property.SetValue(entity, cellValue.BooleanValue);
            }
            else if (cellValue.IsDateTime)
            {
                if (member.MemberType == typeof(TimeSpan))
                {
                    // Time-only cells arrive as dates on this base day, and the difference is the
                    // duration: 1899-12-31 08:30 gives 08:30:00. Zero or negative results are not
                    // assigned.
                    DateTime defaulttimespandate = new DateTime(1899, 12, 31, 0, 0, 0); //Spreadsheet uses this
                    TimeSpan ts = cellValue.DateTimeValue - defaulttimespandate;
                    if (ts.TotalSeconds > 0)
                    {
                        property.SetValue(entity, ts);
                    }
                }
                else
                {
                    property.SetValue(entity, cellValue.DateTimeValue);
                }
            }
            else if (cellValue.IsNumeric)
            {
                // The integer casts truncate fractions (3.7 becomes 3); numeric cells for members
                // of any other type are ignored.
                if (member.MemberType == typeof(Double))
                {
                    property.SetValue(entity, (Double)cellValue.NumericValue);
                }
                else if (member.MemberType == typeof(Int32))
                {
                    property.SetValue(entity, (Int32)cellValue.NumericValue);
                }
                else if (member.MemberType == typeof(Decimal))
                {
                    property.SetValue(entity, (Decimal)cellValue.NumericValue);
                }
                else if (member.MemberType == typeof(Int16))
                {
                    property.SetValue(entity, (Int16)cellValue.NumericValue);
                }
            }
            else if (cellValue.IsText) //Makes all assignments wrong, but if value can't be set (for example, id)...
            {
                try
                {
                    // A type mismatch throws in SetValue and is swallowed, so text in a non-string
                    // column is dropped.
                    property.SetValue(entity, cellValue.TextValue);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Header names end in "_row" plus seven digits, eleven characters in all, so
        /// "DocNum_row0000001" becomes "DocNum"; names of eleven characters or fewer are kept
        /// whole. Only existing cells are read, so the list stops at the last header cell.
        /// </summary>
        private List<string> ReadExcelTableHeader(Worksheet ws, int rowIndex)
        {
            List<string> names = new List<string>();
            foreach (Cell cel in ws.Rows[rowIndex].ExistingCells)
            {
                string s = cel.Name;
                if (s.Length > 11)
                {
                    s = s.Substring(0, s.Length - 11);
                }
                names.Add(s);
            } 
            return names;
        }

        private void CreateInfoSheet(Workbook book)
        {
            // Added after the data sheet, so the data stays at index 0 where import looks for it.
            Worksheet info = book.Worksheets.Add("Info");
            info.Columns[0].Width = 1600;
            info.Columns[0].Alignment.WrapText = true;

            info.Cells[0, 0].SetValueFromText("Information about export/import mechanism");
            info.Cells[2, 0].SetValueFromText(@"Take a note on Id column. It contains GUID key, which explicitly identifies an entry in a database. Never change a value in this column. If you're going to import new records into EvvaVo, leave this column empty - a value will be automatically calculated during import.");
            info.Cells[4, 0].SetValueFromText(@"Depending on entity type, it may have nested tables. For example, jobs has nested lists of tasks, invoices has invoice items, etc.
Nested tables are placed after a list of exported objects. Each entry in nested table should point to an owner.
For example, job tasks should specify a job owning it. For this, each child object has a column for specifying master object.
If master object is reference data, such column will contain a name of this reference data object (for example, customer name).
If master object is a document, it should be written in the following form: 'DocumentNumber/Document date'. Document date is specified as a short date. For example, translation job link may have a following notation: '139/12.10.2018'.");
            info.Cells[5, 0].SetValueFromText(@"Before making changes, carefully analyze data exported by the system, and provide new values in cells in the same format.");
            info.Cells[7, 0].SetValueFromText(@"Don't create empty rows between sections. During import, the system parses cell names to determine what and where to import. For example, when nested table begins, a cell will have a name like 'CustomerMilestoneCollection_NestedTable'");
        }

        /// <summary>
        /// A member not found on the type, a getter that throws, or a null value leaves the cell
        /// empty.
        /// </summary>
        private void GetMemberValue(Worksheet ws, int column, int row, ITypeInfo model, IMemberInfo member, Object entity)
        {
            IMemberInfo mi = model.FindMember(member.Name);
            if (mi == null)
            {
                return;
            }

            object value = null;
            try
            {
                value = mi.GetValue(entity);
            }
            catch
            {
                return;
            }
            if (value == null)
            {
                return;
            }
            // References, enums, Guids and types become text that SetPropertyValue can parse back,
            // while DateTime stays a date value.
            object storableValue = GetObjectCaption(value);
            if (storableValue == null)
            {
                return;
            }

            ws[row, column].SetValue(storableValue);

            //Payment methods - parse PMs from Guid IDs
            if (entity is Invoice && member.Name == "PaymentMethods")
            {
                Invoice ei = (Invoice)entity;
                ws[row, column].SetValue(String.Join(", ", ei.PaymentMethodsList.Select(x => x.Name)));
                return;
            }
            if ((value is DateTime) || (value is DateTime?))
            {
                // Uses the current culture's short date and time patterns, e.g. "M/d/yyyy h:mm tt"
                // under en-US.
                ws[row, column].NumberFormat = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                    System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern;
            }
            else if (value is TimeSpan)
            {
                ws[row, column].NumberFormat = @"HH:mm:ss";
            }
        }

        private object GetObjectCaption(object value)
        {
            if (value == null)
            {
                return null;
            }
            else if (value is EntityBaseSpr)
            {
                return ((EntityBaseSpr)value).Name;
            }
            else if (value is EntityBaseDoc)
            {
                // DocNum 139 dated 12 Oct 2018 under a culture with dd.MM.yyyy short dates gives
                // "139/12.10.2018", the form the document branch of SetPropertyValue splits.
                EntityBaseDoc doc = ((EntityBaseDoc)value);
                PropertyInfo docNumProperty = doc.GetType().GetProperty("DocNum");
                PropertyInfo dateProperty = doc.GetType().GetProperty("Date");
                string s = string.Empty;
                if (docNumProperty != null)
                {
                    s = docNumProperty.GetValue(doc).ToString();
                }
                if (dateProperty != null)
                {
                    // The "d" format follows the current culture, so DateTime.TryParse on import
                    // needs the same culture to read it back.
                    s = s + "/" + ((DateTime)dateProperty.GetValue(doc)).ToString("d");
                }
                return s;
            }
            else if (value is XPBaseObject)
            {
                return CaptionHelper.GetDisplayText(value);
            }
            else if (value is DateTime)
            {
                return (DateTime)value;
            }
            else if (value.GetType().IsEnum)
            {
                return value.ToString();
            }
            else if (value is Guid)
            {
                return ((Guid)value).ToString();
            }
            else if (value is Type)
            {
                return ((Type)value).FullName;
            }
            return value;
        }

        private void FillHeaderNames(Worksheet ws, int rowIndex, List<IMemberInfo> members)
        {
            int colIndex = 0;
            foreach (var mmbr in members)
            {
                ws[rowIndex, colIndex].SetValueFromText(CaptionHelper.GetMemberCaption(mmbr));
                // The row index padded to seven digits keeps names distinct across the main and
                // nested header rows, e.g. "Name_row0000001" and "Name_row0000012", and gives the
                // fixed suffix ReadExcelTableHeader strips.
                ws[rowIndex, colIndex].Name = mmbr.Name + "_row" + rowIndex.ToString("0000000"); //Need to unify header names
                colIndex++;
            }
        }

        private List<IMemberInfo> GetHeaderNames(ITypeInfo model)
        {
            List<IMemberInfo> retList = new List<IMemberInfo>();
            // Ordering by a negated flag puts true cases first, because false sorts before true.
            // The order is keys, then names containing "Name", "Num", "Date", then
            // ExportImportSortAttribute.Sort (0 when absent), then name; Id (key), Amount,
            // Customer, Date, DocNum gives Id, DocNum, Date, Amount, Customer.
            foreach (IMemberInfo member in model.Members.OrderBy(x => !x.IsKey)
                .ThenBy(x => !x.Name.Contains("Name"))
                .ThenBy(x => !x.Name.Contains("Num"))
                .ThenBy(x => !x.Name.Contains("Date"))
                .ThenBy(x => x.FindAttribute<ExportImportSortAttribute>() == null ? 0 : x.FindAttribute<ExportImportSortAttribute>().Sort)
                .ThenBy(x => x.Name))
            {
                // An ExportImportIgnoreAttribute removes the member from the export columns and
                // from the nested-table import mapping.
                if (member.IsPublic && member.IsVisible && !member.IsList && member.IsPersistent &&
                    member.FindAttribute<ExportImportIgnoreAttribute>() == null)
                {
                    retList.Add(member);
                }
            }
            return retList;
        }

        private List<IMemberInfo> GetNestedCollections(ITypeInfo model)
        {
            List<IMemberInfo> retList = new List<IMemberInfo>();
            foreach (IMemberInfo member in model.Members)
            {
                // Only aggregated lists become nested sections; the three register types are left
                // out.
                if (member.IsPublic && member.IsVisible && member.IsList && member.IsAggregated && member.ListElementType != typeof(RegEarning) && member.ListElementType != typeof(RegAccount) && member.ListElementType != typeof(RegMutualExchange))
                {
                    retList.Add(member);
                }
            }
            return retList;
        }

        private void FormatHeaderMainTable(Range range)
        {
            range.Alignment.Vertical = SpreadsheetVerticalAlignment.Center;
            range.FillColor = Color.SteelBlue;
            range.Font.Color = Color.White;
        }

        private void FormatCaptionAggregatedTable(Range range)
        {
            range.RowHeight = 80;
            range.Alignment.Vertical = SpreadsheetVerticalAlignment.Center;
            range.FillColor = Color.DimGray;
            range.Font.Color = Color.White;
        }

        private void FormatHeaderAggregatedTable(Range range)
        {
            range.Alignment.Vertical = SpreadsheetVerticalAlignment.Center;
            range.FillColor = Color.LightSkyBlue;
            range.Font.Color = Color.DimGray;
        }

        private void FormatWorkbookHeader(Range range, string caption)
        {
            range.SetValueFromText(caption);
            range.FillColor = Color.Aquamarine;
            // Doubles the current height, so the 90 set in Export becomes 180.
            range.RowHeight = range.RowHeight * 2;
            range.Font.Bold = true;
            range.Font.Size = 16;
            range.Alignment.Vertical = SpreadsheetVerticalAlignment.Center;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            this.ExcelExportImportAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            // 
            // ExcelExportImportAction
            // 
            this.ExcelExportImportAction.Caption = "Export/import";
            this.ExcelExportImportAction.Category = "Edit";
            this.ExcelExportImportAction.ConfirmationMessage = null;
            this.ExcelExportImportAction.Id = "ExcelExportImportAction";
            this.ExcelExportImportAction.ImageName = "other.exceldata";
            choiceActionItem1.Caption = "Export selected rows";
            choiceActionItem1.Data = "";
            choiceActionItem1.Id = "export";
            choiceActionItem1.ImageName = "Export";
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Import data";
            choiceActionItem2.Data = "";
            choiceActionItem2.Id = "import";
            choiceActionItem2.ImageName = "Import";
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            this.ExcelExportImportAction.Items.Add(choiceActionItem1);
            this.ExcelExportImportAction.Items.Add(choiceActionItem2);
            this.ExcelExportImportAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.ExcelExportImportAction.ShowItemsOnClick = true;
            this.ExcelExportImportAction.ToolTip = null;
            this.ExcelExportImportAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.ExcelExportImportAction_Execute);
            // 
            // ExportImportExcelController
            // 
            this.Actions.Add(this.ExcelExportImportAction);

        }
        #endregion
    }
}
