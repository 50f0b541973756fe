// Stand-in for the created document of DevExpress.XtraPrinting (pages of printed text, line and image bricks): only what NorneVio and the stand-in's preview and PDF export use.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace DevExpress.XtraPrinting
{
    /// <summary>The document a report creates: its pages, each holding the bricks printed on it.</summary>
    public class Document
    {
        private readonly List<Page> pages = new List<Page>();

        /// <summary>Number of pages the content is scaled to fit across; 0 means no scaling.</summary>
        public int AutoFitToPagesWidth { get; set; }

        public IList<Page> Pages
        {
            get { return pages; }
        }

        /// <summary>The text of every page, page after page, one printed line per line.</summary>
        public string GetText()
        {
            return string.Join("\f", pages.Select(p => p.GetText()));
        }
    }

    /// <summary>One printed page; sizes and positions are in points (1/72 inch) from the top left corner.</summary>
    public class Page
    {
        private readonly List<Brick> bricks = new List<Brick>();

        public Page(int index, SizeF size)
        {
            Index = index;
            Size = size;
        }

        public int Index { get; private set; }
        public SizeF Size { get; private set; }

        public IList<Brick> Bricks
        {
            get { return bricks; }
        }

        /// <summary>The page's text lines from top to bottom; texts on the same height are joined left to right.</summary>
        public string GetText()
        {
            var text = new StringBuilder();
            foreach (var row in bricks.OfType<TextBrick>()
                .SelectMany(b => b.Lines.Select((line, i) => new { Top = b.LineTop(i), b.Rect.X, Line = line }))
                .Where(x => x.Line.Length > 0)
                .GroupBy(x => (int)(x.Top / 4F))
                .OrderBy(g => g.Key))
            {
                text.AppendLine(string.Join("  ", row.OrderBy(x => x.X).Select(x => x.Line)));
            }
            return text.ToString();
        }
    }

    /// <summary>Something printed in a rectangle of a page.</summary>
    public abstract class Brick
    {
        public RectangleF Rect { get; set; }
        public Color BackColor { get; set; } = Color.Empty;
        public BorderSide Borders { get; set; }
        public Color BorderColor { get; set; } = Color.Black;
    }

    /// <summary>Text already broken into the lines that fit the brick's width.</summary>
    public class TextBrick : Brick
    {
        public TextBrick()
        {
            Lines = new List<string>();
        }

        public string Text
        {
            get { return string.Join("\n", Lines); }
        }

        public IList<string> Lines { get; private set; }
        public string FontName { get; set; } = "Helvetica";
        public float FontSize { get; set; } = 9.75F;
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public Color ForeColor { get; set; } = Color.Black;
        public TextAlignment Alignment { get; set; }
        public float PaddingLeft { get; set; }
        public float PaddingRight { get; set; }

        /// <summary>Height of one line in points.</summary>
        public float LineHeight
        {
            get { return FontSize * 1.2F; }
        }

        /// <summary>Top of line i, with the lines placed at the top, middle or bottom as the alignment says.</summary>
        public float LineTop(int i)
        {
            float textHeight = Lines.Count * LineHeight;
            float top = Rect.Top;
            switch (Alignment)
            {
                case TextAlignment.MiddleLeft:
                case TextAlignment.MiddleCenter:
                case TextAlignment.MiddleRight:
                    top += (Rect.Height - textHeight) / 2F;
                    break;
                case TextAlignment.BottomLeft:
                case TextAlignment.BottomCenter:
                case TextAlignment.BottomRight:
                    top += Rect.Height - textHeight;
                    break;
            }
            return top + i * LineHeight;
        }

        /// <summary>-1 for left, 0 for centre, 1 for right alignment.</summary>
        public int HorizontalAlignment
        {
            get
            {
                switch (Alignment)
                {
                    case TextAlignment.TopCenter:
                    case TextAlignment.MiddleCenter:
                    case TextAlignment.BottomCenter:
                        return 0;
                    case TextAlignment.TopRight:
                    case TextAlignment.MiddleRight:
                    case TextAlignment.BottomRight:
                        return 1;
                    default:
                        return -1;
                }
            }
        }
    }

    /// <summary>A straight line across the middle of the brick (horizontal when the brick is wider than high).</summary>
    public class LineBrick : Brick
    {
        public Color ForeColor { get; set; } = Color.Black;
        public float LineWidth { get; set; } = 1F;
    }

    /// <summary>An image fitted into the brick.</summary>
    public class ImageBrick : Brick
    {
        public Image Image { get; set; }
    }

    /// <summary>A filled or bordered rectangle with nothing in it (panels, empty labels with a background).</summary>
    public class PanelBrick : Brick
    {
    }
}
