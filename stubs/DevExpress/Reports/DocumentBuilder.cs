// Stand-in for DevExpress.XtraReports document creation: walks a report's bands over its data rows, evaluates the controls' bindings, rules and summaries, and lays the results out on pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    /// <summary>
    /// Creates the document of one report. The rows of a report come from its DataSource (a list, a
    /// single object, or an XAF CollectionDataSource: the objects handed to it, else the objects of its
    /// class read through ReportDataProvider.ReportObjectSpaceProvider and narrowed by its criteria with
    /// the report's parameters); a detail report band lists a collection member of the row it is printed
    /// for, or the rows of a data source of its own. Rows are sorted by the group fields and the detail
    /// band's sort fields; each group prints its header, its rows and its footer; each row prints the
    /// detail band, then the detail report bands. Bands are stacked down the page and a band that doesn't
    /// fit starts a new page, which repeats the page header and footer.
    /// </summary>
    internal sealed class DocumentBuilder
    {
        private static readonly Regex SummaryCall = new Regex(@"^\s*sum(\w+)\s*\((.*)\)\s*$", RegexOptions.Singleline);
        private static readonly Regex MergeField = new Regex(@"\[([^\[\]!]+)(?:!([^\]]*))?\]");

        private readonly XtraReport report;
        private readonly Document document;
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private readonly Hashtable parameterTable = new Hashtable();
        private readonly Dictionary<string, CriteriaOperator> parsed = new Dictionary<string, CriteriaOperator>();
        private readonly Dictionary<object, IList> loadedSources = new Dictionary<object, IList>();
        private readonly List<IDisposable> objectSpaces = new List<IDisposable>();
        private readonly Dictionary<XtraReportBase, List<object>> pageRows = new Dictionary<XtraReportBase, List<object>>();
        private readonly Dictionary<TextBrick, PageInfoBrick> pageInfos = new Dictionary<TextBrick, PageInfoBrick>();
        private readonly float scale;
        private readonly float pageWidth;
        private readonly float pageHeight;
        private readonly float marginTop;
        private readonly float marginBottom;
        private readonly float marginLeft;
        private Page page;
        private float y;
        private bool pageHasBody;
        private bool pendingBreak;
        private Scope lastScope;
        private int rootRowIndex;
        private int calculationDepth;

        /// <summary>Report expressions may call FormatString('{0:d}', [Date]), which the criteria language itself lacks.</summary>
        static DocumentBuilder()
        {
            if (CriteriaOperator.GetCustomFunction(FormatStringFunction.FunctionName) == null)
            {
                CriteriaOperator.RegisterCustomFunction(new FormatStringFunction());
            }
        }

        public DocumentBuilder(XtraReport report, Document document)
        {
            this.report = report;
            this.document = document;
            scale = 72F / (report.Dpi > 0 ? report.Dpi : 100F);
            pageWidth = report.PageWidth * scale;
            pageHeight = report.PageHeight * scale;
            marginTop = report.Margins.Top * scale;
            marginBottom = report.Margins.Bottom * scale;
            marginLeft = report.Margins.Left * scale;
            foreach (DevExpress.XtraReports.Parameters.Parameter parameter in report.Parameters)
            {
                if (parameter.Name != null)
                {
                    parameters[parameter.Name] = parameter.Value;
                    parameterTable[parameter.Name] = parameter.Value;
                }
            }
        }

        public void Build()
        {
            document.Pages.Clear();
            try
            {
                lastScope = new Scope(this, null, null, null, string.Empty, report, new ArrayList());
                NewPage();
                IList rows = RowsOf(report.DataSource, report.DataMember);
                PrintReport(report, rows, null, report.DataSource, string.Empty);
                FinishPage();
                foreach (PageInfoBrick info in pageInfos.Values)
                {
                    string text;
                    try
                    {
                        text = string.Format(CultureInfo.CurrentCulture, info.Format, info.PageIndex + 1, document.Pages.Count);
                    }
                    catch (FormatException)
                    {
                        text = (info.PageIndex + 1).ToString(CultureInfo.CurrentCulture);
                    }
                    Fill(info.Brick, text, info.Brick.Rect.Width);
                }
            }
            finally
            {
                foreach (IDisposable space in objectSpaces)
                {
                    space.Dispose();
                }
            }
        }

        #region bands

        private T Find<T>(XtraReportBase owner) where T : Band
        {
            return owner.Bands.OfType<T>().FirstOrDefault();
        }

        /// <summary>Prints a report or detail report band over its rows.</summary>
        private void PrintReport(XtraReportBase owner, IList rows, Scope parent, object source, string member)
        {
            if (rows.Count == 0 && owner is DetailReportBand && !owner.ReportPrintOptions.PrintOnEmptyDataSource)
            {
                return;
            }
            List<GroupHeaderBand> headers = owner.Bands.OfType<GroupHeaderBand>().OrderByDescending(b => b.Level).ToList();
            List<GroupFooterBand> footers = owner.Bands.OfType<GroupFooterBand>().ToList();
            Scope scope = new Scope(this, parent, null, source, member, owner, rows);
            IList sorted = Sort(owner, rows, headers, scope);
            scope = new Scope(this, parent, sorted.Count > 0 ? sorted[0] : null, source, member, owner, sorted);

            PlaceBand(Find<ReportHeaderBand>(owner), scope);
            if (sorted.Count == 0)
            {
                for (int i = 0; i < owner.ReportPrintOptions.DetailCountOnEmptyDataSource; i++)
                {
                    PrintRow(owner, scope, -1, 0);
                }
            }
            else
            {
                PrintGroups(owner, sorted, 0, headers, footers, scope);
            }
            Scope last = scope.WithRow(sorted.Count > 0 ? sorted[sorted.Count - 1] : null, sorted);
            // A group footer without a group header of its level closes the whole list.
            foreach (GroupFooterBand footer in footers.Where(f => !headers.Any(h => h.Level == f.Level)).OrderBy(f => f.Level))
            {
                PlaceBand(footer, last);
            }
            PlaceBand(Find<ReportFooterBand>(owner), last);
        }

        private void PrintGroups(XtraReportBase owner, IList rows, int level, List<GroupHeaderBand> headers, List<GroupFooterBand> footers, Scope scope)
        {
            if (level == headers.Count)
            {
                foreach (object row in rows)
                {
                    PrintRow(owner, scope.WithRow(row, scope.GroupRows), owner == report ? rootRowIndex++ : -1, scope.AllRows.Count);
                }
                return;
            }
            GroupHeaderBand header = headers[level];
            GroupFooterBand footer = footers.FirstOrDefault(f => f.Level == header.Level);
            foreach (IList group in Partition(rows, header, scope))
            {
                // Each group header prints once, at the start of its group. The stub ignores
                // GroupHeaderBand.RepeatEveryPage, so a group that runs over onto a later page
                // gets no repeated header there, unlike XtraReports when that option is set.
                PlaceBand(header, scope.WithRow(group[0], group));
                PrintGroups(owner, group, level + 1, headers, footers, scope.WithRow(group[0], group));
                PlaceBand(footer, scope.WithRow(group[group.Count - 1], group));
            }
        }

        /// <summary>The detail band of a row, then the detail reports nested in it.</summary>
        private void PrintRow(XtraReportBase owner, Scope scope, int rootIndex, int rowCount)
        {
            if (rootIndex >= 0)
            {
                report.OnRowPrinting(scope.Row, rootIndex, rowCount);
            }
            if (scope.Row != null)
            {
                List<object> onPage;
                if (!pageRows.TryGetValue(owner, out onPage))
                {
                    pageRows[owner] = onPage = new List<object>();
                }
                onPage.Add(scope.Row);
            }
            DetailBand detail = Find<DetailBand>(owner);
            bool printed = PlaceBand(detail, scope, true);
            foreach (DetailReportBand nested in owner.Bands.OfType<DetailReportBand>().OrderBy(b => b.Level))
            {
                if (!IsVisible(nested, scope))
                {
                    continue;
                }
                string member;
                object source;
                IList rows = NestedRows(nested, scope, out source, out member);
                PrintReport(nested, rows, scope, source, member);
            }
            // AfterBandExceptLastEntry is handled the same as AfterBand here, so a break also
            // follows the last detail row and the next band printed (a group or report footer,
            // say) opens a new page. In XtraReports that option leaves out the break after the
            // last entry.
            if (printed && (detail.PageBreak == PageBreak.AfterBand || detail.PageBreak == PageBreak.AfterBandExceptLastEntry))
            {
                pendingBreak = true;
            }
        }

        /// <summary>Places a body band and its sub-bands under the previous one, starting a new page where needed.</summary>
        private bool PlaceBand(Band band, Scope scope, bool deferBreak = false)
        {
            if (band == null)
            {
                return false;
            }
            lastScope = scope;
            if (!IsVisible(band, scope))
            {
                return false;
            }
            Block block = Layout(band.Controls, scope, marginLeft, band.HeightF * scale);
            if (pendingBreak)
            {
                pendingBreak = false;
                if (pageHasBody)
                {
                    NewPage();
                }
            }
            // BeforeBandExceptFirstEntry is handled the same as BeforeBand in this stub. A break
            // happens whenever the page already holds a body band, even before the first entry
            // printed after a report header. XtraReports leaves out the break for the first entry
            // with that option.
            if ((band.PageBreak == PageBreak.BeforeBand || band.PageBreak == PageBreak.BeforeBandExceptFirstEntry) && pageHasBody)
            {
                NewPage();
            }
            // A band that is taller than the room left moves to the next page whole. This stub
            // never splits a band's content across two pages. XtraReports can split a band whose
            // KeepTogether is off, printing the part that fits and carrying the rest over.
            if (y + block.Height > BodyBottom() && pageHasBody)
            {
                NewPage();
            }
            Emit(block, y);
            y += block.Height;
            pageHasBody = true;
            foreach (SubBand sub in band.SubBands)
            {
                PlaceBand(sub, scope);
            }
            // As with detail rows, AfterBandExceptLastEntry is treated as AfterBand here. The
            // pending break therefore also fires after the last entry as soon as any later band is
            // placed, where XtraReports would skip that break.
            if (!deferBreak && (band.PageBreak == PageBreak.AfterBand || band.PageBreak == PageBreak.AfterBandExceptLastEntry))
            {
                pendingBreak = true;
            }
            return true;
        }

        private float BodyBottom()
        {
            PageFooterBand footer = Find<PageFooterBand>(report);
            float footerHeight = footer != null && footer.Visible ? footer.HeightF * scale : 0F;
            return pageHeight - marginBottom - footerHeight;
        }

        private void NewPage()
        {
            if (page != null)
            {
                FinishPage();
            }
            page = new Page(document.Pages.Count, new SizeF(pageWidth, pageHeight));
            document.Pages.Add(page);
            pageRows.Clear();
            pageHasBody = false;
            TopMarginBand top = Find<TopMarginBand>(report);
            if (top != null && IsVisible(top, lastScope))
            {
                Emit(Layout(top.Controls, lastScope, marginLeft, top.HeightF * scale), 0F);
            }
            y = marginTop;
            PageHeaderBand header = Find<PageHeaderBand>(report);
            // The page header is printed on every page whenever it is visible. The stub ignores
            // the band's PrintOn setting, so it is not left off pages that carry the report header
            // or footer the way XtraReports does when PrintOn says so.
            if (header != null && IsVisible(header, lastScope))
            {
                Block block = Layout(header.Controls, lastScope, marginLeft, header.HeightF * scale);
                Emit(block, y);
                y += block.Height;
            }
        }

        private void FinishPage()
        {
            PageFooterBand footer = Find<PageFooterBand>(report);
            if (footer != null && IsVisible(footer, lastScope))
            {
                Emit(Layout(footer.Controls, lastScope, marginLeft, footer.HeightF * scale), BodyBottom());
            }
            BottomMarginBand bottom = Find<BottomMarginBand>(report);
            if (bottom != null && IsVisible(bottom, lastScope))
            {
                Emit(Layout(bottom.Controls, lastScope, marginLeft, bottom.HeightF * scale), pageHeight - marginBottom);
            }
        }

        private void Emit(Block block, float top)
        {
            foreach (Brick brick in block.Bricks)
            {
                RectangleF r = brick.Rect;
                brick.Rect = new RectangleF(r.X, r.Y + top, r.Width, r.Height);
                page.Bricks.Add(brick);
                PageInfoBrick info;
                if (brick is TextBrick && pageInfos.TryGetValue((TextBrick)brick, out info))
                {
                    info.PageIndex = page.Index;
                }
            }
        }

        #endregion

        #region rows

        /// <summary>The rows of a data source: its objects, or each object's collection member when a member is named.</summary>
        private IList RowsOf(object source, string member)
        {
            IList rows = new ArrayList();
            CollectionDataSource collection = source as CollectionDataSource;
            if (collection != null)
            {
                rows = Load(collection);
            }
            else if (source is IListSource)
            {
                rows = ((IListSource)source).GetList();
            }
            else if (source is IList)
            {
                rows = (IList)source;
            }
            else if (source is IEnumerable && !(source is string))
            {
                rows = new ArrayList(((IEnumerable)source).Cast<object>().ToList());
            }
            else if (source != null)
            {
                rows = new ArrayList { source };
            }
            if (string.IsNullOrEmpty(member))
            {
                return rows;
            }
            var items = new ArrayList();
            foreach (object row in rows)
            {
                items.AddRange(Items(ExpressionEvaluator.GetPropertyValue(row, member)));
            }
            return items;
        }

        private static ArrayList Items(object value)
        {
            var items = new ArrayList();
            if (value is IEnumerable && !(value is string))
            {
                foreach (object item in (IEnumerable)value)
                {
                    items.Add(item);
                }
            }
            else if (value != null)
            {
                items.Add(value);
            }
            return items;
        }

        /// <summary>
        /// The rows of a detail report printed for the current row: the collection its DataMember names
        /// on the row of the same data source, or the rows of its own data source.
        /// </summary>
        private IList NestedRows(DetailReportBand band, Scope scope, out object source, out string member)
        {
            member = band.DataMember ?? string.Empty;
            source = band.DataSource;
            for (Scope s = scope; s != null; s = s.Parent)
            {
                bool sameSource = band.DataSource == null || ReferenceEquals(band.DataSource, s.Source);
                if (!sameSource || member.Length == 0)
                {
                    continue;
                }
                if (s.Member.Length == 0 || member.StartsWith(s.Member + ".", StringComparison.Ordinal))
                {
                    source = s.Source;
                    string relative = s.Member.Length == 0 ? member : member.Substring(s.Member.Length + 1);
                    return Items(s.Row == null ? null : ExpressionEvaluator.GetPropertyValue(s.Row, relative));
                }
            }
            return RowsOf(band.DataSource, member);
        }

        /// <summary>The objects of an XAF data source: those handed to it, else read from an object space and narrowed by its criteria.</summary>
        private IList Load(CollectionDataSource source)
        {
            IList rows;
            if (loadedSources.TryGetValue(source, out rows))
            {
                return rows;
            }
            rows = source.GetList();
            if (rows.Count == 0)
            {
                rows = Query(source);
            }
            loadedSources[source] = rows;
            return rows;
        }

        private IList Query(CollectionDataSource source)
        {
            var rows = new ArrayList();
            Type type = source.ObjectType;
            IReportObjectSpaceProvider provider = ReportDataProvider.ReportObjectSpaceProvider;
            if (type == null || provider == null)
            {
                return rows;
            }
            IObjectSpace space = provider.CreateObjectSpace(type);
            if (space == null)
            {
                return rows;
            }
            objectSpaces.Add(space);
            var evaluator = new ExpressionEvaluator(Parse(source.CriteriaString), parameters);
            foreach (object item in space.GetObjects(type))
            {
                if (source.TopReturnedRecords > 0 && rows.Count >= source.TopReturnedRecords)
                {
                    break;
                }
                if (evaluator.Fit(item))
                {
                    rows.Add(item);
                }
            }
            return rows;
        }

        /// <summary>Rows ordered by the group fields (outer groups first), then by the detail band's sort fields.</summary>
        private IList Sort(XtraReportBase owner, IList rows, List<GroupHeaderBand> headers, Scope scope)
        {
            List<GroupField> fields = headers.SelectMany(h => h.GroupFields).ToList();
            DetailBand detail = Find<DetailBand>(owner);
            if (detail != null)
            {
                fields.AddRange(detail.SortFields);
            }
            fields = fields.Where(f => f.SortOrder != XRColumnSortOrder.None && !string.IsNullOrEmpty(f.FieldName)).ToList();
            List<object> list = rows.Cast<object>().ToList();
            if (fields.Count == 0)
            {
                return new ArrayList(list);
            }
            IOrderedEnumerable<object> ordered = null;
            foreach (GroupField field in fields)
            {
                GroupField f = field;
                Func<object, object> key = row => FieldValue(f.FieldName, scope.WithRow(row, rows));
                IComparer<object> comparer = Comparer<object>.Create((a, b) => CompareValues(a, b) * (f.SortOrder == XRColumnSortOrder.Descending ? -1 : 1));
                ordered = ordered == null ? list.OrderBy(key, comparer) : ordered.ThenBy(key, comparer);
            }
            return new ArrayList(ordered.ToList());
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }
            int? result = ExpressionEvaluator.Compare(a, b);
            return result ?? string.Compare(Convert.ToString(a, CultureInfo.CurrentCulture), Convert.ToString(b, CultureInfo.CurrentCulture), StringComparison.CurrentCulture);
        }

        /// <summary>Runs of neighbouring rows with equal group field values.</summary>
        private IEnumerable<IList> Partition(IList rows, GroupHeaderBand header, Scope scope)
        {
            ArrayList current = null;
            object[] currentKey = null;
            foreach (object row in rows)
            {
                object[] key = header.GroupFields.Select(f => FieldValue(f.FieldName, scope.WithRow(row, rows))).ToArray();
                if (current == null || !key.SequenceEqual(currentKey, new ValueComparer()))
                {
                    if (current != null)
                    {
                        yield return current;
                    }
                    current = new ArrayList();
                    currentKey = key;
                }
                current.Add(row);
            }
            if (current != null)
            {
                yield return current;
            }
        }

        private sealed class ValueComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y)
            {
                return ExpressionEvaluator.AreEqual(x, y);
            }

            public int GetHashCode(object obj)
            {
                return 0;
            }
        }

        #endregion

        #region values

        private CriteriaOperator Parse(string expression)
        {
            if (string.IsNullOrWhiteSpace(expression))
            {
                return null;
            }
            CriteriaOperator criteria;
            if (!parsed.TryGetValue(expression, out criteria))
            {
                try
                {
                    criteria = CriteriaOperator.Parse(expression);
                }
                catch (Exception)
                {
                    criteria = null;
                }
                parsed[expression] = criteria;
            }
            return criteria;
        }

        /// <summary>The value of an expression for the scope's row (null when it can't be evaluated).</summary>
        private object Evaluate(string expression, Scope scope)
        {
            CriteriaOperator criteria = Parse(expression);
            if (ReferenceEquals(criteria, null))
            {
                return null;
            }
            try
            {
                return new ExpressionEvaluator(criteria, parameters).Evaluate(new ScopeTable(scope));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The value of a member path as bindings write it, from the data source: a path that starts
        /// with the data member of a band ("RowsToPrint.Description" inside the RowsToPrint band) is
        /// read from that band's row, any other from the row of the data source itself ("Notes" of the
        /// invoice, also inside the RowsToPrint band).
        /// </summary>
        private object EvaluatePath(string path, Scope scope)
        {
            try
            {
                for (Scope s = scope; s != null; s = s.Parent)
                {
                    if (s.Member.Length == 0)
                    {
                        continue;
                    }
                    if (path == s.Member)
                    {
                        return s.Row;
                    }
                    if (path.StartsWith(s.Member + ".", StringComparison.Ordinal))
                    {
                        return ExpressionEvaluator.GetPropertyValue(s.Row, path.Substring(s.Member.Length + 1));
                    }
                }
                Scope root = scope;
                while (root.Member.Length > 0 && root.Parent != null)
                {
                    root = root.Parent;
                }
                return ExpressionEvaluator.GetPropertyValue(new ScopeTable(root), path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The value of a group or sort field, a member path from the band's own row.</summary>
        private object FieldValue(string field, Scope scope)
        {
            try
            {
                return ExpressionEvaluator.GetPropertyValue(new ScopeTable(scope), field);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Resolves the first name of a path: parameters, calculated fields, a member of a row (inner rows first), a data source's name.</summary>
        private bool TryResolve(Scope scope, string name, out object value)
        {
            value = null;
            if (name == "Parameters")
            {
                value = parameterTable;
                return true;
            }
            CalculatedField field = report.CalculatedFields.FirstOrDefault(f => f.Name == name);
            if (field != null && calculationDepth < 10)
            {
                calculationDepth++;
                try
                {
                    value = Evaluate(field.Expression, scope);
                }
                finally
                {
                    calculationDepth--;
                }
                return true;
            }
            for (Scope s = scope; s != null; s = s.Parent)
            {
                if (s.Row != null && HasMember(s.Row, name))
                {
                    value = ExpressionEvaluator.GetPropertyValue(s.Row, name);
                    return true;
                }
            }
            for (Scope s = scope; s != null; s = s.Parent)
            {
                string sourceName = s.Source is CollectionDataSource ? ((CollectionDataSource)s.Source).Name : null;
                if (sourceName == name && s.Member.Length == 0)
                {
                    value = s.Row;
                    return true;
                }
            }
            return false;
        }

        private static bool HasMember(object row, string name)
        {
            if (row is IDictionary)
            {
                return ((IDictionary)row).Contains(name);
            }
            for (Type t = row.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                if (t.GetProperty(name, flags) != null || t.GetField(name, flags) != null)
                {
                    return true;
                }
            }
            return TypeDescriptor.GetProperties(row).Find(name, false) != null;
        }

        /// <summary>The text a control prints: its summary, its Text binding, or its Text with [field] placeholders filled.</summary>
        private string GetText(XRControl control, Scope scope)
        {
            XRLabel label = control as XRLabel;
            ExpressionBinding expression = control.ExpressionBindings.FirstOrDefault(b => b.PropertyName == "Text");
            XRBinding binding = control.DataBindings.FirstOrDefault(b => b.PropertyName == "Text");
            string format = control.TextFormatString;
            if (expression != null)
            {
                Match call = SummaryCall.Match(expression.Expression ?? string.Empty);
                if (call.Success)
                {
                    SummaryRunning running = label != null && label.Summary.Running != SummaryRunning.None ? label.Summary.Running : SummaryRunning.Group;
                    string inner = call.Groups[2].Value;
                    return Format(Summary(call.Groups[1].Value, s => Evaluate(inner, s), scope, running), format);
                }
                return Format(Evaluate(expression.Expression, scope), format);
            }
            if (binding != null)
            {
                format = string.IsNullOrEmpty(binding.FormatString) ? format : binding.FormatString;
                if (label != null && label.Summary.Running != SummaryRunning.None)
                {
                    return Format(Summary("Sum", s => EvaluatePath(binding.DataMember, s), scope, label.Summary.Running), format);
                }
                return Format(EvaluatePath(binding.DataMember, scope), format);
            }
            string text = control.Text ?? string.Empty;
            if (text.IndexOf('[') < 0)
            {
                return text;
            }
            return MergeField.Replace(text, m =>
            {
                string fieldFormat = m.Groups[2].Success && m.Groups[2].Value.Length > 0 ? "{0:" + m.Groups[2].Value + "}" : null;
                return Format(EvaluatePath(m.Groups[1].Value.Trim(), scope), fieldFormat);
            });
        }

        /// <summary>Sum, Count, Avg, Max or Min of a value over the rows of the group, page or report.</summary>
        private object Summary(string function, Func<Scope, object> valueOf, Scope scope, SummaryRunning running)
        {
            IList rows;
            List<object> onPage;
            if (running == SummaryRunning.Report)
            {
                rows = scope.AllRows;
            }
            else if (running == SummaryRunning.Page)
            {
                rows = pageRows.TryGetValue(scope.Owner, out onPage) ? (IList)onPage : new ArrayList();
            }
            else
            {
                rows = scope.GroupRows;
            }
            List<object> values = rows.Cast<object>().Select(r => valueOf(scope.WithRow(r, scope.GroupRows))).Where(v => v != null && !(v is DBNull)).ToList();
            // Only Count, Avg, Max and Min are told apart; any other name after "sum" is added up
            // like Sum. For example, sumMedian, sumDCount, sumRecordNumber or sumRunningSum give a
            // plain total in this stub, where XtraReports computes the median, distinct count,
            // record number or running sum they name.
            switch (function.ToLowerInvariant())
            {
                case "count":
                    return values.Count;
                case "avg":
                    return values.Count == 0 ? null : (object)values.Select(ToDecimal).Average();
                case "max":
                    return values.Count == 0 ? null : values.Aggregate((a, b) => CompareValues(a, b) >= 0 ? a : b);
                case "min":
                    return values.Count == 0 ? null : values.Aggregate((a, b) => CompareValues(a, b) <= 0 ? a : b);
                default:
                    return values.Select(ToDecimal).Sum();
            }
        }

        private static decimal ToDecimal(object value)
        {
            try
            {
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0m;
            }
        }

        /// <summary>A value as text with a format such as "{0:n2}" or "VAT: {0}"; null prints nothing.</summary>
        private static string Format(object value, string format)
        {
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }
            if (!string.IsNullOrEmpty(format))
            {
                try
                {
                    return string.Format(CultureInfo.CurrentCulture, format, value);
                }
                catch (FormatException)
                {
                }
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>Visibility after the control's formatting rules whose conditions hold.</summary>
        private bool IsVisible(XRControl control, Scope scope)
        {
            bool visible = control.Visible;
            foreach (FormattingRule rule in control.FormattingRules)
            {
                if (rule.Formatting.Visible != DevExpress.Utils.DefaultBoolean.Default && Holds(rule, scope))
                {
                    visible = rule.Formatting.Visible == DevExpress.Utils.DefaultBoolean.True;
                }
            }
            return visible;
        }

        private Color BackColorOf(XRControl control, Scope scope)
        {
            Color color = control.BackColor;
            foreach (FormattingRule rule in control.FormattingRules)
            {
                if (!rule.Formatting.BackColor.IsEmpty && Holds(rule, scope))
                {
                    color = rule.Formatting.BackColor;
                }
            }
            return color;
        }

        /// <summary>
        /// Whether a rule's condition holds: evaluated for the row of the rule's data member, or for
        /// the report's own row when the rule names none.
        /// </summary>
        private bool Holds(FormattingRule rule, Scope scope)
        {
            Scope target = scope;
            for (Scope s = scope; s != null; s = s.Parent)
            {
                if (string.IsNullOrEmpty(rule.DataMember) ? s.Parent == null : s.Member == rule.DataMember)
                {
                    target = s;
                    break;
                }
            }
            return ExpressionEvaluator.IsTrue(Evaluate(rule.Condition, target));
        }

        #endregion

        #region layout

        private sealed class Block
        {
            public readonly List<Brick> Bricks = new List<Brick>();
            public float Height;
        }

        private sealed class Placed
        {
            public float Top;
            public float DesignHeight;
            public float Height;
            public float Shift;
            public List<Brick> Bricks = new List<Brick>();
        }

        private sealed class PageInfoBrick
        {
            public TextBrick Brick;
            public string Format;
            public int PageIndex;
        }

        /// <summary>
        /// Lays out controls from their design positions; a control that grows with its text pushes the
        /// controls below it down, and the block is as high as its design height or its content.
        /// </summary>
        private Block Layout(IEnumerable<XRControl> controls, Scope scope, float originX, float designHeight)
        {
            var placed = new List<Placed>();
            foreach (XRControl control in controls)
            {
                if (!IsVisible(control, scope))
                {
                    continue;
                }
                var p = new Placed
                {
                    Top = control.LocationFloat.Y * scale,
                    DesignHeight = control.SizeF.Height * scale
                };
                p.Height = p.DesignHeight;
                var rect = new RectangleF(originX + control.LocationFloat.X * scale, 0F, control.SizeF.Width * scale, p.DesignHeight);
                Print(control, scope, rect, p);
                placed.Add(p);
            }
            placed = placed.OrderBy(p => p.Top).ToList();
            var block = new Block { Height = designHeight };
            for (int i = 0; i < placed.Count; i++)
            {
                Placed p = placed[i];
                for (int j = 0; j < i; j++)
                {
                    Placed q = placed[j];
                    if (q.Top + q.DesignHeight <= p.Top + 0.5F)
                    {
                        p.Shift = Math.Max(p.Shift, q.Shift + q.Height - q.DesignHeight);
                    }
                }
                foreach (Brick brick in p.Bricks)
                {
                    RectangleF r = brick.Rect;
                    brick.Rect = new RectangleF(r.X, r.Y + p.Top + p.Shift, r.Width, r.Height);
                    block.Bricks.Add(brick);
                }
                block.Height = Math.Max(block.Height, p.Top + p.Shift + p.Height);
            }
            return block;
        }

        /// <summary>The bricks of one control, placed relative to the control's top.</summary>
        private void Print(XRControl control, Scope scope, RectangleF rect, Placed p)
        {
            Color back = BackColorOf(control, scope);
            if (control is XRPanel)
            {
                Block inner = Layout(control.Controls, scope, rect.X, rect.Height);
                p.Height = inner.Height;
                p.Bricks.Add(new PanelBrick { Rect = new RectangleF(rect.X, 0F, rect.Width, inner.Height), BackColor = back, Borders = control.Borders, BorderColor = BorderColorOf(control) });
                p.Bricks.AddRange(inner.Bricks);
                return;
            }
            if (control is XRLine)
            {
                // A line with no colour of its own over a background is drawn as a bar of that background.
                Color line = control.ForeColor.IsEmpty && !back.IsEmpty ? back : ForeColorOf(control);
                p.Bricks.Add(new LineBrick { Rect = rect, BackColor = back, ForeColor = line, LineWidth = ((XRLine)control).LineWidth });
                return;
            }
            if (control is XRPictureBox)
            {
                Image image = GetImage((XRPictureBox)control, scope);
                if (image != null)
                {
                    p.Bricks.Add(new ImageBrick { Rect = rect, Image = image, BackColor = back });
                }
                return;
            }
            // Any control that is not a panel, line or picture box is drawn here as a text brick
            // showing its Text or bound value. XtraReports draws controls such as check boxes,
            // tables, bar codes, charts and rich text in their own ways rather than as plain text.
            var brick = new TextBrick
            {
                Rect = rect,
                BackColor = back,
                Borders = control.Borders,
                BorderColor = BorderColorOf(control),
                ForeColor = ForeColorOf(control),
                Alignment = control.TextAlignment
            };
            Font font = FontOf(control);
            if (font != null)
            {
                brick.FontName = font.Name;
                brick.FontSize = font.SizeInPoints;
                brick.Bold = font.Bold;
                brick.Italic = font.Italic;
            }
            PaddingInfo padding = control.Padding;
            float paddingScale = 72F / (padding.Dpi > 0 ? padding.Dpi : 100F);
            brick.PaddingLeft = padding.Left * paddingScale;
            brick.PaddingRight = padding.Right * paddingScale;
            if (control is XRPageInfo)
            {
                // The stub never reads the control's PageInfo kind or StartPageNumber. Every
                // XRPageInfo prints the one-based page number and the page count through the
                // format, defaulting to "{0} of {1}". XtraReports can instead show the date, the
                // user name or Roman numerals, and numbering can start from a chosen page number.
                pageInfos[brick] = new PageInfoBrick { Brick = brick, Format = string.IsNullOrEmpty(control.TextFormatString) ? "{0} of {1}" : control.TextFormatString };
                brick.Lines.Add(string.Empty);
            }
            else
            {
                Fill(brick, GetText(control, scope), rect.Width);
                float needed = brick.Lines.Count * brick.LineHeight + (padding.Top + padding.Bottom) * paddingScale;
                // Controls only grow here. CanShrink is not read, so a control whose text needs
                // less room keeps its design height. XtraReports shrinks such a control when
                // CanShrink is set, pulling up the controls below it.
                if (control.CanGrow && needed > rect.Height)
                {
                    p.Height = needed;
                    brick.Rect = new RectangleF(rect.X, rect.Y, rect.Width, needed);
                }
            }
            p.Bricks.Add(brick);
        }

        /// <summary>Breaks the text into the lines that fit the width (estimated from the font size).</summary>
        private static void Fill(TextBrick brick, string text, float width)
        {
            brick.Lines.Clear();
            float room = Math.Max(1F, width - brick.PaddingLeft - brick.PaddingRight);
            // Line breaks are estimated from a fixed character width of 0.52 of the font size, or
            // 0.56 when bold, and not from the real glyphs. For example, 10 pt regular text in 104
            // points of room fits 20 characters a line. XtraReports measures the text with the
            // actual font, so wrap points and grown heights can differ from it.
            float charWidth = brick.FontSize * (brick.Bold ? 0.56F : 0.52F);
            int perLine = Math.Max(1, (int)(room / charWidth));
            foreach (string paragraph in (text ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'))
            {
                string rest = paragraph;
                while (rest.Length > perLine)
                {
                    int cut = rest.LastIndexOf(' ', perLine);
                    if (cut <= 0)
                    {
                        cut = perLine;
                    }
                    brick.Lines.Add(rest.Substring(0, cut).TrimEnd());
                    rest = rest.Substring(cut).TrimStart();
                }
                brick.Lines.Add(rest);
            }
        }

        private Image GetImage(XRPictureBox picture, Scope scope)
        {
            object value = null;
            XRBinding binding = picture.DataBindings.FirstOrDefault(b => b.PropertyName == "ImageSource" || b.PropertyName == "Image");
            ExpressionBinding expression = picture.ExpressionBindings.FirstOrDefault(b => b.PropertyName == "ImageSource" || b.PropertyName == "Image");
            if (binding != null)
            {
                value = EvaluatePath(binding.DataMember, scope);
            }
            else if (expression != null)
            {
                value = Evaluate(expression.Expression, scope);
            }
            try
            {
                if (value is DevExpress.XtraPrinting.Drawing.ImageSource)
                {
                    return ((DevExpress.XtraPrinting.Drawing.ImageSource)value).Image;
                }
                if (value is Image)
                {
                    return (Image)value;
                }
                if (value is byte[] && ((byte[])value).Length > 0)
                {
                    using (var stream = new MemoryStream((byte[])value))
                    {
                        return new Bitmap(Image.FromStream(stream));
                    }
                }
                return picture.ImageSource != null ? picture.ImageSource.Image : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The control's font, else its style's, else the nearest container's, else the report's.</summary>
        private Font FontOf(XRControl control)
        {
            for (XRControl c = control; c != null; c = c.Parent)
            {
                if (c.Font != null && (string.IsNullOrEmpty(c.StyleName) || !c.StylePriority.UseFont))
                {
                    return c.Font;
                }
                XRControlStyle style = string.IsNullOrEmpty(c.StyleName) ? null : report.StyleSheet.FirstOrDefault(s => s.Name == c.StyleName);
                if (style != null && style.Font != null)
                {
                    return style.Font;
                }
                if (c.Font != null)
                {
                    return c.Font;
                }
            }
            return report.Font;
        }

        private static Color ForeColorOf(XRControl control)
        {
            for (XRControl c = control; c != null; c = c.Parent)
            {
                if (!c.ForeColor.IsEmpty)
                {
                    return c.ForeColor;
                }
            }
            return Color.Black;
        }

        private static Color BorderColorOf(XRControl control)
        {
            for (XRControl c = control; c != null; c = c.Parent)
            {
                if (!c.BorderColor.IsEmpty)
                {
                    return c.BorderColor;
                }
            }
            return Color.Black;
        }

        #endregion

        /// <summary>FormatString(format, value, ...): the values formatted as string.Format does, in the current culture.</summary>
        private sealed class FormatStringFunction : ICustomFunctionOperator
        {
            public const string FunctionName = "FormatString";

            public string Name
            {
                get { return FunctionName; }
            }

            public Type ResultType(params Type[] operands)
            {
                return typeof(string);
            }

            public object Evaluate(params object[] operands)
            {
                if (operands.Length == 0 || operands[0] == null)
                {
                    return null;
                }
                try
                {
                    return string.Format(CultureInfo.CurrentCulture, operands[0].ToString(), operands.Skip(1).ToArray());
                }
                catch (FormatException)
                {
                    return null;
                }
            }
        }

        #region scope

        /// <summary>Where a band prints: the row, the data source and member it comes from, the enclosing rows, and the rows of its report and group.</summary>
        private sealed class Scope
        {
            public Scope(DocumentBuilder builder, Scope parent, object row, object source, string member, XtraReportBase owner, IList rows)
            {
                Builder = builder;
                Parent = parent;
                Row = row;
                Source = source;
                Member = member ?? string.Empty;
                Owner = owner;
                AllRows = rows;
                GroupRows = rows;
            }

            public DocumentBuilder Builder { get; private set; }
            public Scope Parent { get; private set; }
            public object Row { get; private set; }
            public object Source { get; private set; }
            public string Member { get; private set; }
            public XtraReportBase Owner { get; private set; }
            public IList AllRows { get; private set; }
            public IList GroupRows { get; private set; }

            public Scope WithRow(object row, IList groupRows = null)
            {
                Scope scope = (Scope)MemberwiseClone();
                scope.Row = row;
                scope.GroupRows = groupRows ?? GroupRows;
                return scope;
            }
        }

        /// <summary>The scope seen by expressions: [Name] looks the name up through the scope.</summary>
        private sealed class ScopeTable : Hashtable
        {
            private readonly Scope scope;
            private readonly Dictionary<string, object> resolved = new Dictionary<string, object>();

            public ScopeTable(Scope scope)
            {
                this.scope = scope;
            }

            public override bool Contains(object key)
            {
                string name = key as string;
                if (name == null)
                {
                    return false;
                }
                if (resolved.ContainsKey(name))
                {
                    return true;
                }
                object value;
                if (!scope.Builder.TryResolve(scope, name, out value))
                {
                    return false;
                }
                resolved[name] = value;
                return true;
            }

            public override object this[object key]
            {
                get
                {
                    object value;
                    return Contains(key) && resolved.TryGetValue((string)key, out value) ? value : null;
                }
                set
                {
                }
            }
        }

        #endregion
    }
}
