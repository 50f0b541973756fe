/*
 * Small factories the predefined report classes build their bands from: fixed texts and headings,
 * labels whose text is an expression over the current data row, running totals, rows of such labels
 * side by side, bands sized to their controls, nested sections over a collection member, a page
 * number footer, the XAF data source of a business class, the bands of a layout that prints each
 * document on pages of its own, and the finishing of a report. Sizes are in hundredths of an inch; a
 * page has 650 of them between the default margins.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace NorneVio.Module.Reports
{
    public static class ReportParts
    {
        /// <summary>Printable width between the default page margins.</summary>
        public const float PageWidth = 650F;

        public const float LineHeight = 20F;

        public static readonly Font BaseFont = new Font("Segoe UI", 9.75F);

        public static readonly Font TitleFont = new Font("Segoe UI", 20F, FontStyle.Bold);

        public static readonly Font BoldFont = new Font("Segoe UI", 9.75F, FontStyle.Bold);

        public static readonly Font HeadingFont = new Font("Segoe UI", 12F, FontStyle.Bold);

        /// <summary>A label showing fixed text.</summary>
        public static XRLabel Text(string text, float x, float y, float width, Font font = null, TextAlignment alignment = TextAlignment.TopLeft)
        {
            XRLabel label = Place(new XRLabel(), x, y, width, font);
            label.Text = text;
            label.TextAlignment = alignment;
            return label;
        }

        /// <summary>A section heading across the page, underlined, with some space above it.</summary>
        public static XRLabel Heading(string text, float y = 10F)
        {
            XRLabel label = Text(text, 0F, y, PageWidth, HeadingFont);
            label.SizeF = new SizeF(PageWidth, 25F);
            label.Borders = BorderSide.Bottom;
            return label;
        }

        /// <summary>
        /// A label showing the value of an expression such as "[Customer.Name]", formatted with the
        /// format (e.g. "{0:n2}"); labels with a format are right-aligned, as numbers and dates are.
        /// </summary>
        public static XRLabel Field(string expression, float x, float y, float width, string format = null, Font font = null)
        {
            XRLabel label = Place(new XRLabel(), x, y, width, font);
            label.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", expression));
            label.TextFormatString = format;
            label.TextAlignment = format == null ? TextAlignment.TopLeft : TextAlignment.TopRight;
            label.CanGrow = true;
            label.Multiline = true;
            return label;
        }

        /// <summary>
        /// A label showing the sum (or, with function "sumAvg", the average) of the expression over
        /// the group, page or report.
        /// </summary>
        public static XRLabel Total(string expression, SummaryRunning running, float x, float y, float width, string format = "{0:n2}", string function = "sumSum")
        {
            XRLabel label = Field(function + "(" + expression + ")", x, y, width, format, BoldFont);
            label.Summary = new XRSummary { Running = running };
            return label;
        }

        /// <summary>
        /// Bold column captions side by side from the left edge, with a line below; captions of
        /// columns with a format (numbers, dates) are right-aligned like their values.
        /// </summary>
        public static XRControl[] Captions(float y, float[] widths, string[] formats, params string[] texts)
        {
            XRControl[] controls = new XRControl[texts.Length];
            float x = 0F;
            for (int i = 0; i < texts.Length; i++)
            {
                controls[i] = Text(texts[i], x, y, widths[i], BoldFont, formats[i] == null ? TextAlignment.TopLeft : TextAlignment.TopRight);
                controls[i].Borders = BorderSide.Bottom;
                x += widths[i];
            }
            return controls;
        }

        /// <summary>Expression labels side by side from the left edge, each with the matching format (null for text).</summary>
        public static XRControl[] Fields(float y, float[] widths, string[] formats, params string[] expressions)
        {
            XRControl[] controls = new XRControl[expressions.Length];
            float x = 0F;
            for (int i = 0; i < expressions.Length; i++)
            {
                controls[i] = Field(expressions[i], x, y, widths[i], formats[i]);
                x += widths[i];
            }
            return controls;
        }

        /// <summary>A band holding the controls, as high as they reach.</summary>
        public static T Band<T>(params XRControl[] controls) where T : Band, new()
        {
            T band = new T();
            float height = 0F;
            foreach (XRControl control in controls)
            {
                height = Math.Max(height, control.LocationFloat.Y + control.SizeF.Height);
            }
            band.HeightF = height;
            band.Controls.AddRange(controls);
            return band;
        }

        /// <summary>
        /// A nested report over the collection member of the current row: the header controls once,
        /// then the row controls once per element; nothing is printed for an empty collection.
        /// </summary>
        public static DetailReportBand Section(object dataSource, string dataMember, int level, XRControl[] header, XRControl[] row)
        {
            DetailReportBand section = new DetailReportBand();
            section.DataSource = dataSource;
            section.DataMember = dataMember;
            section.Level = level;
            section.ReportPrintOptions.PrintOnEmptyDataSource = false;
            section.Bands.AddRange(new Band[] { Band<ReportHeaderBand>(header), Band<DetailBand>(row) });
            return section;
        }

        /// <summary>
        /// The bands of a layout that prints each document on pages of its own: the header, grouped by
        /// the document's Id, an empty detail band, the sections over its collections, then the footer,
        /// after which a new page starts.
        /// </summary>
        public static Band[] PerDocument(GroupHeaderBand header, GroupFooterBand footer, params DetailReportBand[] sections)
        {
            header.GroupFields.Add(new GroupField("Id", XRColumnSortOrder.Ascending));
            footer.PageBreak = PageBreak.AfterBand;
            List<Band> bands = new List<Band> { header, Band<DetailBand>() };
            bands.AddRange(sections);
            bands.Add(footer);
            return bands.ToArray();
        }

        /// <summary>Gives the report its bands, its data source, its display name and the base font.</summary>
        public static void Finish(XtraReport report, CollectionDataSource source, string displayName, params Band[] bands)
        {
            report.Bands.AddRange(bands);
            report.ComponentStorage.Add(source);
            report.DataSource = source;
            report.DisplayName = displayName;
            report.Font = BaseFont;
        }

        /// <summary>A page footer with "Page n of m" at the right.</summary>
        public static PageFooterBand PageNumbers()
        {
            XRPageInfo info = Place(new XRPageInfo(), PageWidth - 200F, 10F, 200F, null);
            info.TextFormatString = "Page {0} of {1}";
            info.TextAlignment = TextAlignment.TopRight;
            return Band<PageFooterBand>(info);
        }

        /// <summary>The XAF data source that lists the objects of the class, narrowed by the criteria if given.</summary>
        public static CollectionDataSource Source(Type objectType, string criteria = null)
        {
            CollectionDataSource source = new CollectionDataSource();
            source.Name = objectType.Name;
            source.ObjectTypeName = objectType.FullName;
            if (criteria != null)
            {
                source.CriteriaString = criteria;
            }
            return source;
        }

        private static T Place<T>(T control, float x, float y, float width, Font font) where T : XRControl
        {
            control.LocationFloat = new DevExpress.Utils.PointFloat(x, y);
            control.SizeF = new SizeF(width, LineHeight);
            control.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            if (font != null)
            {
                control.Font = font;
                control.StylePriority.UseFont = false;
            }
            return control;
        }
    }
}
