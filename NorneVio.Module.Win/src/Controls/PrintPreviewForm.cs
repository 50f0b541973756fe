/*
 * Report preview window that PrintController opens instead of the standard one. It is an MDI
 * child of the main window, titled with the report's DisplayName, which the controller sets from
 * the record being printed (for example "Quote 2024/15"). The body shows the text of the document
 * the report creates, page after page; the toolbar saves the report as a PDF named after the record
 * or opens that PDF with the system viewer. A report that requests its visible parameters shows an
 * editor for each above the body (a check box for a yes/no value); Submit creates the document
 * again with the values entered. The record ids the controller passes in stay with the form for the
 * actions that work on the printed record.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using NorneVio.Module.Win.Helpers;

namespace NorneVio.Module.Win.Controls
{
    public class PrintPreviewForm : Form
    {
        public XafApplication app;
        public Frame frame;

        /// <summary>
        /// Ids of the printed record and its parties; only those the controller knows are set,
        /// the rest stay null.
        /// </summary>
        public Guid? invoiceId;
        public Guid? customerId;
        public Guid? customerContactId;
        public Guid? assignmentId;
        public Guid? contractorId;
        public Guid? creditNoteId;
        public Guid? quoteId;

        private XtraReport report;
        private ToolStrip toolStrip;
        private ToolStripButton buttonSavePdf;
        private ToolStripButton buttonOpenPdf;
        private TextBox textPreview;
        private FlowLayoutPanel parametersPanel;

        public PrintPreviewForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the report: the window takes the report's name, the body the text of the document the
        /// report creates (its pages one after another), and the form is shown (inside the main window
        /// when MdiParent was set).
        /// </summary>
        public void ShowReport(XtraReport report)
        {
            this.report = report;
            Text = string.IsNullOrWhiteSpace(report.DisplayName) ? "Print preview" : report.DisplayName;
            ShowParameters();
            report.CreateDocument();
            textPreview.Text = GetDocumentText(report);
            Show();
        }

        /// <summary>
        /// An editor per visible parameter of a report that requests them, holding its value, and a
        /// Submit button; the panel stays hidden when there is nothing to ask.
        /// </summary>
        private void ShowParameters()
        {
            parametersPanel.Controls.Clear();
            if (report.RequestParameters)
            {
                foreach (Parameter parameter in report.Parameters)
                {
                    if (!parameter.Visible) continue;
                    Control editor;
                    if (parameter.Type == typeof(bool))
                    {
                        editor = new CheckBox { Text = parameter.Description ?? parameter.Name, Checked = true.Equals(parameter.Value), AutoSize = true };
                    }
                    else
                    {
                        parametersPanel.Controls.Add(new Label { Text = parameter.Description ?? parameter.Name, AutoSize = true, Margin = new Padding(3, 6, 0, 0) });
                        object value = parameter.Value;
                        editor = new TextBox { Width = 110, Text = value is DateTime ? ((DateTime)value).ToShortDateString() : Convert.ToString(value) };
                    }
                    editor.Tag = parameter;
                    parametersPanel.Controls.Add(editor);
                }
            }
            if (parametersPanel.Controls.Count > 0)
            {
                var submit = new Button { Text = "Submit", AutoSize = true };
                submit.Click += ButtonSubmit_Click;
                parametersPanel.Controls.Add(submit);
            }
            parametersPanel.Visible = parametersPanel.Controls.Count > 0;
        }

        /// <summary>
        /// Takes the entered values into the parameters (converted to each one's type) and creates the
        /// document again.
        /// </summary>
        private void ButtonSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (Control editor in parametersPanel.Controls)
                {
                    var parameter = editor.Tag as Parameter;
                    if (parameter == null) continue;
                    parameter.Value = editor is CheckBox ? (object)((CheckBox)editor).Checked : Convert.ChangeType(editor.Text, parameter.Type);
                }
            }
            catch (FormatException ex)
            {
                MessageBox.Show(this, ex.Message, Text);
                return;
            }
            report.CreateDocument();
            textPreview.Text = GetDocumentText(report);
        }

        /// <summary>
        /// The created document's text with Windows line breaks, a dashed line between pages.
        /// </summary>
        private static string GetDocumentText(XtraReport report)
        {
            string text = report.PrintingSystem.Document.GetText().Replace("\r\n", "\n");
            string pageBreak = "\n" + new string('-', 80) + "\n";
            return text.Replace("\f", pageBreak).Replace("\n", Environment.NewLine);
        }

        /// <summary>
        /// File name of the PDF: the report's name with characters a file name can't hold
        /// replaced by "_".
        /// </summary>
        private string GetPdfFileName()
        {
            string name = string.IsNullOrWhiteSpace(report?.DisplayName) ? "Report" : report.DisplayName;
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name + ".pdf";
        }

        private void ButtonSavePdf_Click(object sender, EventArgs e)
        {
            if (report == null)
            {
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "PDF file (*.pdf)|*.pdf";
                dialog.FileName = GetPdfFileName();
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    report.ExportToPdf(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Writes the PDF to the temporary folder and opens it with the system's PDF viewer.
        /// </summary>
        private void ButtonOpenPdf_Click(object sender, EventArgs e)
        {
            if (report == null)
            {
                return;
            }
            string path = Path.Combine(Path.GetTempPath(), GetPdfFileName());
            report.ExportToPdf(path);
            HelpersWin.StartProcess(path, false);
        }

        private void InitializeComponent()
        {
            toolStrip = new ToolStrip();
            buttonSavePdf = new ToolStripButton();
            buttonOpenPdf = new ToolStripButton();
            textPreview = new TextBox();
            parametersPanel = new FlowLayoutPanel();
            SuspendLayout();

            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { buttonSavePdf, buttonOpenPdf });
            buttonSavePdf.Text = "Save as PDF...";
            buttonSavePdf.Click += ButtonSavePdf_Click;
            buttonOpenPdf.Text = "Open PDF";
            buttonOpenPdf.Click += ButtonOpenPdf_Click;

            textPreview.Dock = DockStyle.Fill;
            textPreview.Multiline = true;
            textPreview.ReadOnly = true;
            textPreview.ScrollBars = ScrollBars.Both;
            textPreview.WordWrap = false;
            textPreview.BackColor = Color.White;
            textPreview.Font = new Font(FontFamily.GenericMonospace, 10f);

            parametersPanel.Dock = DockStyle.Top;
            parametersPanel.AutoSize = true;
            parametersPanel.Visible = false;

            Controls.Add(textPreview);
            Controls.Add(parametersPanel);
            Controls.Add(toolStrip);
            ClientSize = new Size(800, 600);
            Name = "PrintPreviewForm";
            Text = "Print preview";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
