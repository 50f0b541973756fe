// Stand-in for the DevExpress.XtraPrinting PDF export: writes a created document's pages with PDFsharp, or as the plainest text PDF (Helvetica) where no font file can be had.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.XtraPrinting
{
    internal static class PdfExport
    {
        private static readonly object Sync = new object();
        private static bool? fontsReady;

        /// <summary>Writes the document to the stream and leaves the stream after the PDF's end.</summary>
        public static void Write(Document document, Stream stream)
        {
            byte[] pdf = null;
            if (FontsReady())
            {
                try
                {
                    pdf = WriteWithPdfSharp(document);
                }
                catch (Exception)
                {
                    pdf = null;
                }
            }
            if (pdf == null)
            {
                // Where no font file is found, or PDFsharp throws, the whole document goes through
                // WritePlain. That path uses only Helvetica and Helvetica-Bold, with no italic, no
                // images and no borders, and places text by a width estimated from its character
                // count. DevExpress's own PDF export keeps the report's fonts and images.
                pdf = WritePlain(document);
            }
            stream.Write(pdf, 0, pdf.Length);
        }

        #region PDFsharp

        /// <summary>PDFsharp reads font files through a resolver; one is set up once from the fonts found on the machine.</summary>
        private static bool FontsReady()
        {
            lock (Sync)
            {
                if (fontsReady == null)
                {
                    if (GlobalFontSettings.FontResolver != null)
                    {
                        fontsReady = true;
                    }
                    else
                    {
                        FileFontResolver resolver = FileFontResolver.Find();
                        if (resolver != null)
                        {
                            GlobalFontSettings.FontResolver = resolver;
                        }
                        fontsReady = resolver != null;
                    }
                }
                return fontsReady.Value;
            }
        }

        private static byte[] WriteWithPdfSharp(Document document)
        {
            var pdf = new PdfDocument();
            var fonts = new Dictionary<string, XFont>();
            var imageStreams = new List<MemoryStream>();
            foreach (Page page in PagesOf(document))
            {
                PdfPage pdfPage = pdf.AddPage();
                pdfPage.Width = XUnit.FromPoint(page.Size.Width);
                pdfPage.Height = XUnit.FromPoint(page.Size.Height);
                using (XGraphics g = XGraphics.FromPdfPage(pdfPage))
                {
                    foreach (Brick brick in page.Bricks)
                    {
                        DrawBox(g, brick);
                        if (brick is LineBrick)
                        {
                            var line = (LineBrick)brick;
                            var pen = new XPen(ToXColor(line.ForeColor), Math.Max(0.5, line.LineWidth * 0.72));
                            RectangleF r = line.Rect;
                            if (r.Width >= r.Height)
                            {
                                g.DrawLine(pen, r.Left, r.Top + r.Height / 2F, r.Right, r.Top + r.Height / 2F);
                            }
                            else
                            {
                                g.DrawLine(pen, r.Left + r.Width / 2F, r.Top, r.Left + r.Width / 2F, r.Bottom);
                            }
                        }
                        else if (brick is ImageBrick)
                        {
                            DrawImage(g, (ImageBrick)brick, imageStreams);
                        }
                        else if (brick is TextBrick)
                        {
                            DrawText(g, (TextBrick)brick, fonts);
                        }
                    }
                }
            }
            try
            {
                using (var stream = new MemoryStream())
                {
                    pdf.Save(stream, false);
                    return stream.ToArray();
                }
            }
            finally
            {
                imageStreams.ForEach(s => s.Dispose());
            }
        }

        private static void DrawBox(XGraphics g, Brick brick)
        {
            RectangleF r = brick.Rect;
            if (IsPainted(brick.BackColor))
            {
                g.DrawRectangle(new XSolidBrush(ToXColor(brick.BackColor)), r.X, r.Y, r.Width, r.Height);
            }
            if (brick.Borders != BorderSide.None)
            {
                var pen = new XPen(ToXColor(brick.BorderColor), 0.5);
                if ((brick.Borders & BorderSide.Top) != 0) g.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
                if ((brick.Borders & BorderSide.Bottom) != 0) g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
                if ((brick.Borders & BorderSide.Left) != 0) g.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
                if ((brick.Borders & BorderSide.Right) != 0) g.DrawLine(pen, r.Right, r.Top, r.Right, r.Bottom);
            }
        }

        private static void DrawText(XGraphics g, TextBrick brick, Dictionary<string, XFont> fonts)
        {
            if (brick.FontSize <= 0F)
            {
                return;
            }
            XFontStyle style = (brick.Bold ? XFontStyle.Bold : XFontStyle.Regular) | (brick.Italic ? XFontStyle.Italic : XFontStyle.Regular);
            string key = brick.FontName + "|" + brick.FontSize.ToString(CultureInfo.InvariantCulture) + "|" + style;
            XFont font;
            if (!fonts.TryGetValue(key, out font))
            {
                font = new XFont(brick.FontName ?? "Helvetica", brick.FontSize, style, new XPdfFontOptions(PdfFontEncoding.Unicode));
                fonts[key] = font;
            }
            XStringFormat format = brick.HorizontalAlignment < 0 ? XStringFormats.TopLeft : brick.HorizontalAlignment == 0 ? XStringFormats.TopCenter : XStringFormats.TopRight;
            var brush = new XSolidBrush(ToXColor(brick.ForeColor));
            RectangleF r = brick.Rect;
            for (int i = 0; i < brick.Lines.Count; i++)
            {
                if (brick.Lines[i].Length == 0)
                {
                    continue;
                }
                var box = new XRect(r.Left + brick.PaddingLeft, brick.LineTop(i), Math.Max(1F, r.Width - brick.PaddingLeft - brick.PaddingRight), brick.LineHeight);
                g.DrawString(brick.Lines[i], font, brush, box, format);
            }
        }

        /// <summary>The image as PNG, fitted into the brick keeping its proportions; its stream stays open until the PDF is saved.</summary>
        private static void DrawImage(XGraphics g, ImageBrick brick, List<MemoryStream> streams)
        {
            try
            {
                RectangleF r = brick.Rect;
                var png = new MemoryStream();
                brick.Image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                png.Position = 0;
                streams.Add(png);
                XImage image = XImage.FromStream(png);
                double ratio = Math.Min(r.Width / Math.Max(1.0, image.PointWidth), r.Height / Math.Max(1.0, image.PointHeight));
                double width = image.PointWidth * ratio, height = image.PointHeight * ratio;
                g.DrawImage(image, r.Left + (r.Width - width) / 2, r.Top + (r.Height - height) / 2, width, height);
            }
            catch (Exception)
            {
                // An image the platform can't decode is left out.
            }
        }

        private static XColor ToXColor(Color color)
        {
            return XColor.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>Fonts for PDFsharp from font files: any family maps to the sans-serif faces found.</summary>
        private sealed class FileFontResolver : IFontResolver
        {
            private static readonly string[][] Faces =
            {
                new[] { "DejaVuSans.ttf", "DejaVuSans-Bold.ttf", "DejaVuSans-Oblique.ttf", "DejaVuSans-BoldOblique.ttf" },
                new[] { "LiberationSans-Regular.ttf", "LiberationSans-Bold.ttf", "LiberationSans-Italic.ttf", "LiberationSans-BoldItalic.ttf" },
                new[] { "arial.ttf", "arialbd.ttf", "ariali.ttf", "arialbi.ttf" }
            };

            private readonly string[] files;
            private readonly Dictionary<string, byte[]> data = new Dictionary<string, byte[]>();

            private FileFontResolver(string[] files)
            {
                this.files = files;
            }

            /// <summary>A resolver over the first complete-enough face set in the font folders, or null.</summary>
            public static FileFontResolver Find()
            {
                var found = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                var folders = new List<string> { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts",
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts") };
                foreach (string folder in folders.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f)))
                {
                    try
                    {
                        foreach (string file in Directory.EnumerateFiles(folder, "*.ttf", SearchOption.AllDirectories))
                        {
                            string name = Path.GetFileName(file);
                            if (!found.ContainsKey(name))
                            {
                                found[name] = file;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                foreach (string[] set in Faces)
                {
                    if (found.ContainsKey(set[0]))
                    {
                        return new FileFontResolver(set.Select(f => found.ContainsKey(f) ? found[f] : found[set[0]]).ToArray());
                    }
                }
                return null;
            }

            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                // The family name is ignored, so every text brick is drawn with the one sans-serif
                // set that Find chose, whatever font the brick names, unlike DevExpress, which
                // uses the named font. Only the style picks the face: bold italic gives 1 + 2 = 3,
                // "face3", which GetFont reads from the fourth file of the set. That is the bold
                // italic file, or the regular file where Find found none.
                return new FontResolverInfo("face" + ((isBold ? 1 : 0) + (isItalic ? 2 : 0)));
            }

            public byte[] GetFont(string faceName)
            {
                lock (data)
                {
                    byte[] bytes;
                    if (!data.TryGetValue(faceName, out bytes))
                    {
                        int index = faceName.Length == 5 ? faceName[4] - '0' : 0;
                        bytes = File.ReadAllBytes(files[index >= 0 && index < files.Length ? index : 0]);
                        data[faceName] = bytes;
                    }
                    return bytes;
                }
            }
        }

        #endregion

        #region plain PDF

        /// <summary>The plainest PDF of the document: Helvetica text (WinAnsi), lines and filled boxes, no images.</summary>
        private static byte[] WritePlain(Document document)
        {
            var objects = new List<string>();
            List<Page> pages = PagesOf(document);
            // 1 catalog, 2 page tree, 3 and 4 the fonts, then a page and its content per page.
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objects.Add("<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (5 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < pages.Count; i++)
            {
                Page page = pages[i];
                string content = PlainContent(page);
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + Number(page.Size.Width) + " " + Number(page.Size.Height)
                    + "] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents " + (6 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + Latin(content).Length + " >>\nstream\n" + content + "\nendstream");
            }
            var output = new MemoryStream();
            var offsets = new List<long>();
            WriteLatin(output, "%PDF-1.4\n");
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(output.Position);
                WriteLatin(output, (i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            long xref = output.Position;
            var table = new StringBuilder();
            table.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (long offset in offsets)
            {
                table.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            }
            table.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            WriteLatin(output, table.ToString());
            return output.ToArray();
        }

        private static string PlainContent(Page page)
        {
            var content = new StringBuilder();
            float height = page.Size.Height;
            foreach (Brick brick in page.Bricks)
            {
                RectangleF r = brick.Rect;
                if (IsPainted(brick.BackColor))
                {
                    content.Append(Rgb(brick.BackColor)).Append(" rg ").Append(Number(r.Left)).Append(' ').Append(Number(height - r.Bottom)).Append(' ')
                        .Append(Number(r.Width)).Append(' ').Append(Number(r.Height)).Append(" re f\n");
                }
                LineBrick line = brick as LineBrick;
                if (line != null)
                {
                    float mid = height - (r.Top + r.Height / 2F);
                    content.Append(Rgb(line.ForeColor)).Append(" RG 0.5 w ").Append(Number(r.Left)).Append(' ').Append(Number(mid)).Append(" m ")
                        .Append(Number(r.Right)).Append(' ').Append(Number(mid)).Append(" l S\n");
                }
                TextBrick text = brick as TextBrick;
                if (text == null || text.FontSize <= 0F)
                {
                    continue;
                }
                for (int i = 0; i < text.Lines.Count; i++)
                {
                    string value = text.Lines[i];
                    if (value.Length == 0)
                    {
                        continue;
                    }
                    float width = value.Length * text.FontSize * (text.Bold ? 0.56F : 0.52F);
                    float x = r.Left + text.PaddingLeft;
                    if (text.HorizontalAlignment == 1)
                    {
                        x = r.Right - text.PaddingRight - width;
                    }
                    else if (text.HorizontalAlignment == 0)
                    {
                        x = r.Left + (r.Width - width) / 2F;
                    }
                    float baseline = height - (text.LineTop(i) + text.FontSize);
                    content.Append("BT ").Append(Rgb(text.ForeColor)).Append(" rg /").Append(text.Bold ? "F2 " : "F1 ").Append(Number(text.FontSize)).Append(" Tf ")
                        .Append(Number(x)).Append(' ').Append(Number(baseline)).Append(" Td (").Append(Escape(value)).Append(") Tj ET\n");
                }
            }
            return content.ToString();
        }

        /// <summary>Text as a PDF string in WinAnsi: brackets and backslashes escaped, other bytes outside ASCII as octal.</summary>
        private static string Escape(string text)
        {
            var result = new StringBuilder();
            foreach (char c in text)
            {
                int code = c == '\u20AC' ? 0x80 : c < 256 ? c : '?';
                if (code == '(' || code == ')' || code == '\\')
                {
                    result.Append('\\').Append((char)code);
                }
                else if (code < 32 || code > 126)
                {
                    result.Append('\\').Append(Convert.ToString(code, 8).PadLeft(3, '0'));
                }
                else
                {
                    result.Append((char)code);
                }
            }
            return result.ToString();
        }

        private static string Rgb(Color color)
        {
            return Number(color.R / 255F) + " " + Number(color.G / 255F) + " " + Number(color.B / 255F);
        }

        private static string Number(float value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        private static byte[] Latin(string text)
        {
            return text.Select(c => (byte)(c < 256 ? c : '?')).ToArray();
        }

        private static void WriteLatin(Stream stream, string text)
        {
            byte[] bytes = Latin(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        #endregion

        private static bool IsPainted(Color color)
        {
            return !color.IsEmpty && color.A > 0 && color.ToArgb() != Color.White.ToArgb();
        }

        /// <summary>The document's pages; a document with none gets one blank letter-size page, as a PDF needs a page.</summary>
        private static List<Page> PagesOf(Document document)
        {
            List<Page> pages = document.Pages.ToList();
            if (pages.Count == 0)
            {
                pages.Add(new Page(0, new SizeF(612F, 792F)));
            }
            return pages;
        }
    }
}
