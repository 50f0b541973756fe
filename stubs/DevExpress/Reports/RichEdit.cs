// Stand-in for DevExpress.XtraRichEdit (rich text editor, here a RichTextBox) and DevExpress.Office: only what NorneVio calls.
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    public enum DocumentCapability
    {
        Default,
        Disabled,
        Enabled,
        Hidden
    }

    public enum RichEditViewType
    {
        PrintLayout,
        Draft,
        Simple
    }

    public enum DocumentLayoutUnit
    {
        Document,
        Twip,
        Pixel
    }

    public enum RichEditRulerVisibility
    {
        Auto,
        Visible,
        Hidden
    }

    public enum PrintPreviewFormKind
    {
        Auto,
        Bars,
        Ribbon
    }

    public class BehaviorOptions
    {
        public DocumentCapability CreateNew { get; set; }
        public DocumentCapability Open { get; set; }
        public DocumentCapability Save { get; set; }
        public DocumentCapability SaveAs { get; set; }
        public DocumentCapability Printing { get; set; }
    }

    /// <summary>Which document features the editor offers.</summary>
    public class DocumentCapabilitiesOptions
    {
        public DocumentCapability Bookmarks { get; set; }
        public DocumentCapability CharacterStyle { get; set; }
        public DocumentCapability Comments { get; set; }
        public DocumentCapability EndNotes { get; set; }
        public DocumentCapability Fields { get; set; }
        public DocumentCapability FloatingObjects { get; set; }
        public DocumentCapability FootNotes { get; set; }
        public DocumentCapability HeadersFooters { get; set; }
        public DocumentCapability InlineShapes { get; set; }
        public DocumentCapability ParagraphFrames { get; set; }
        public DocumentCapability ParagraphStyle { get; set; }
        public DocumentCapability ParagraphTabs { get; set; }
        public DocumentCapability Sections { get; set; }
        public DocumentCapability TableStyle { get; set; }
        public DocumentCapability TabSymbol { get; set; }
    }

    public class RulerOptions
    {
        public RichEditRulerVisibility Visibility { get; set; }
    }

    public class PrintingOptions
    {
        public PrintPreviewFormKind PrintPreviewFormKind { get; set; }
    }

    public class RichEditControlOptions
    {
        public BehaviorOptions Behavior { get; } = new BehaviorOptions();
        public DocumentCapabilitiesOptions DocumentCapabilities { get; } = new DocumentCapabilitiesOptions();
        public RulerOptions HorizontalRuler { get; } = new RulerOptions();
        public RulerOptions VerticalRuler { get; } = new RulerOptions();
        public PrintingOptions Printing { get; } = new PrintingOptions();
    }

    /// <summary>Rich text editor: a RichTextBox with the document API and an HTML view of its text.</summary>
    public class RichEditControl : RichTextBox
    {
        public RichEditControl()
        {
            Document = new Document(this);
        }

        public RichEditControlOptions Options { get; } = new RichEditControlOptions();
        public RichEditViewType ActiveViewType { get; set; }
        public DocumentLayoutUnit LayoutUnit { get; set; }
        public Document Document { get; private set; }

        /// <summary>
        /// The text as simple HTML (paragraphs as line breaks). Setting HTML shows its text, a paragraph,
        /// heading or rule ending a line; setting plain text shows it as is.
        /// </summary>
        public string HtmlText
        {
            get
            {
                var sb = new StringBuilder("<html><body>");
                string[] lines = Text.Replace("\r\n", "\n").Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    if (i > 0)
                    {
                        sb.Append("<br/>");
                    }
                    sb.Append(WebUtility.HtmlEncode(lines[i]));
                }
                return sb.Append("</body></html>").ToString();
            }
            set
            {
                string html = value ?? string.Empty;
                if (!Regex.IsMatch(html, "<[a-zA-Z/!]"))
                {
                    Text = html;
                    return;
                }
                html = Regex.Replace(html, @"<(head|style|script)[^>]*>.*?</\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
                html = Regex.Replace(html, @"\r?\n", string.Empty);
                html = Regex.Replace(html, @"<br\s*/?>|<hr\s*/?>|</(p|div|h\d)>", "\n", RegexOptions.IgnoreCase);
                html = Regex.Replace(html, "<[^>]*>", string.Empty);
                Text = WebUtility.HtmlDecode(html).TrimEnd('\n');
            }
        }
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>A place in the document text, counted in characters from its start.</summary>
    public class DocumentPosition
    {
        private readonly SubDocument document;

        internal DocumentPosition(SubDocument document, int offset)
        {
            this.document = document;
            ToInt = offset;
        }

        public int ToInt { get; private set; }

        /// <summary>Starts an edit of the document that holds this position.</summary>
        public SubDocument BeginUpdateDocument()
        {
            document.BeginUpdate();
            return document;
        }

        public void EndUpdateDocument(SubDocument document)
        {
            document.EndUpdate();
        }
    }

    /// <summary>Text of an editor that can be read and changed through positions.</summary>
    public class SubDocument
    {
        internal SubDocument(DevExpress.XtraRichEdit.RichEditControl editor)
        {
            Editor = editor;
        }

        internal DevExpress.XtraRichEdit.RichEditControl Editor { get; private set; }

        internal void BeginUpdate()
        {
        }

        internal void EndUpdate()
        {
        }

        /// <summary>Inserts the text at the position and puts the caret after it.</summary>
        public void InsertText(DocumentPosition pos, string text)
        {
            int offset = Math.Max(0, Math.Min(pos.ToInt, Editor.TextLength));
            Editor.Select(offset, 0);
            Editor.SelectedText = text;
            Editor.Select(offset + text.Length, 0);
        }
    }

    public class Document : SubDocument
    {
        internal Document(DevExpress.XtraRichEdit.RichEditControl editor)
            : base(editor)
        {
        }

        /// <summary>Where the caret is now.</summary>
        public DocumentPosition CaretPosition
        {
            get { return new DocumentPosition(this, Editor.SelectionStart); }
        }
    }
}

namespace DevExpress.Office.Utils
{
    /// <summary>Keeps the namespace that NorneVio imports; nothing in it is called.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.Office.History
{
    /// <summary>Keeps the namespace that NorneVio imports; nothing in it is called.</summary>
    public static class NamespaceMarker
    {
    }
}
