using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using Xunit;

namespace NorneVio.Tests.Reports
{
    public class Scratch2
    {
        static Type Elem(Type t)
        {
            if (t == null) return null;
            if (t.IsGenericType) return t.GetGenericArguments()[0];
            for (Type b = t; b != null; b = b.BaseType) if (b.IsGenericType && b.GetGenericArguments().Length == 1) return b.GetGenericArguments()[0];
            return null;
        }
        static Type Walk(Type t, string path, out string bad)
        {
            bad = null;
            foreach (string part in path.Split('.'))
            {
                if (t == null) return null;
                var p = t.GetProperty(part.Trim(), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (p == null) { bad = part; return null; }
                t = p.PropertyType;
            }
            return t;
        }
        [Fact]
        public void Check()
        {
            var sb = new StringBuilder();
            var asm = typeof(NorneVio.Module.Reports.ReportParts).Assembly;
            foreach (Type rt in asm.GetTypes().Where(x => typeof(XtraReport).IsAssignableFrom(x) && !x.IsAbstract))
            {
                XtraReport r;
                try { r = (XtraReport)Activator.CreateInstance(rt); } catch (Exception ex) { sb.AppendLine(rt.Name + " CTOR " + ex.InnerException?.Message); continue; }
                var calc = r.CalculatedFields.Select(c => c.Name).ToList();
                Action<XRControl, Type, string> visit = null;
                visit = (c, type, member) =>
                {
                    Type here = type; string mem = member;
                    if (c is DetailReportBand d)
                    {
                        if (d.DataSource is CollectionDataSource cds2 && !ReferenceEquals(cds2, r.DataSource) && string.IsNullOrEmpty(d.DataMember)) { here = cds2.ObjectType; mem = ""; }
                        else { string rel = string.IsNullOrEmpty(member) ? d.DataMember : d.DataMember.Substring(member.Length + 1); string b; here = Elem(Walk(type, rel, out b)); if (here == null) sb.AppendLine(rt.Name + " band member " + d.DataMember + " bad " + b); mem = d.DataMember; }
                    }
                    var exprs = new List<string>();
                    foreach (var e in c.ExpressionBindings) exprs.Add(e.Expression);
                    foreach (var f in c.FormattingRules) exprs.Add(f.Condition);
                    foreach (var b in c.DataBindings) { var p = b.DataMember; if (mem.Length > 0 && p.StartsWith(mem + ".")) p = p.Substring(mem.Length + 1); exprs.Add("[" + p + "]"); }
                    if (c.DataBindings.Count == 0 && c.ExpressionBindings.Count == 0 && (c.Text ?? "").Contains("[")) exprs.Add(Regex.Replace(c.Text, "!([^\\]]*)\\]", "]"));
                    if (c is GroupHeaderBand g) foreach (var gf in g.GroupFields) exprs.Add("[" + gf.FieldName + "]");
                    if (c is DetailBand db) foreach (var gf in db.SortFields) exprs.Add("[" + gf.FieldName + "]");
                    foreach (string ex in exprs)
                        foreach (Match m in Regex.Matches(ex ?? "", @"\[([^\[\]]+)\](?:\.\[([^\[\]]+)\])?"))
                        {
                            string path = m.Groups[1].Value + (m.Groups[2].Success ? "." + m.Groups[2].Value : "");
                            if (path.StartsWith("Parameters")) { string pn = path.Split('.').Last(); if (r.Parameters[pn] == null) sb.AppendLine(rt.Name + " missing parameter " + pn); continue; }
                            if (calc.Contains(path.Split('.')[0])) continue;
                            string bad; 
                            if (Walk(here, path, out bad) == null && bad != null)
                            {
                                // try outer type
                                string bad2; if (Walk(type, path, out bad2) == null && bad2 != null && Walk(((CollectionDataSource)r.DataSource)?.ObjectType, path, out bad2) == null)
                                    sb.AppendLine(rt.Name + " [" + c.Name + "] " + here?.Name + ": " + path + " (" + bad + ")");
                            }
                        }
                    foreach (XRControl ch in c.Controls) visit(ch, here, mem);
                    if (c is XtraReportBase rb) foreach (Band band in rb.Bands) visit(band, here, mem);
                    if (c is Band bb) foreach (var sbb in bb.SubBands) visit(sbb, here, mem);
                };
                Type root = (r.DataSource as CollectionDataSource)?.ObjectType;
                sb.AppendLine("== " + rt.FullName + " root " + root?.Name);
                visit(r, root, "");
            }
            File.WriteAllText("/tmp/i5_check.txt", sb.ToString());
        }
    }
}
