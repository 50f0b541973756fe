/*
 * Dialog behind the main window's "Submit idea/bug" action. The user picks whether the message is
 * an idea or a bug report, gives a subject and a description, and may attach one file. Send hands
 * it to Helpers.SendMessageViaMailgun, the same sender the program's exception reports use, with
 * the user's name, e-mail and program version at the top of the text and the user's e-mail as cc,
 * so the reply reaches them. The dialog closes only when the message went out.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Win.Windows
{
    /// <summary>
    /// Send sets DialogResult to OK only after a successful send, while the Cancel button and
    /// Escape close the dialog with Cancel.
    /// </summary>
    public class IdeaWindow : Form
    {
        private RadioButton radioIdea;
        private RadioButton radioBug;
        private Label labelSubject;
        private TextBox textSubject;
        private Label labelText;
        private TextBox textMessage;
        private Label labelEmail;
        private TextBox textEmail;
        private Label labelAttachment;
        private TextBox textAttachment;
        private Button buttonBrowse;
        private Button buttonSend;
        private Button buttonCancel;

        public IdeaWindow()
        {
            InitializeComponent();
            // The field is prefilled from the session user's e-mail; the user may change or clear
            // it, and a cleared field sends without a cc.
            textEmail.Text = SessionParametersUser.Email;
        }

        /// <summary>
        /// Builds the subject and text and sends them. With no subject the first line of the text
        /// is used; an empty text sends nothing.
        /// </summary>
        private void ButtonSend_Click(object sender, EventArgs e)
        {
            // Trimming makes a description of only whitespace count as empty.
            string message = textMessage.Text.Trim();
            if (message.Length == 0)
            {
                MessageBox.Show(this, "Please describe your idea or the problem.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                textMessage.Focus();
                return;
            }
            string attachment = textAttachment.Text.Trim();
            // An empty attachment field means no attachment; a typed or browsed path is checked
            // here, before the subject and body are built.
            if (attachment.Length > 0 && !File.Exists(attachment))
            {
                MessageBox.Show(this, "The attached file does not exist.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string kind = radioBug.Checked ? "Bug" : "Idea";
            string subject = textSubject.Text.Trim();
            if (subject.Length == 0)
            {
                // The trimmed message is nonempty and cannot start with a line break, so the first
                // entry exists: "Export fails\r\nSteps..." gives "Export fails".
                subject = message.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)[0];
                if (subject.Length > 80)
                {
                    subject = subject.Substring(0, 80);
                }
            }
            // The 80-character cap applies before this prefix, so "Bug: " or "Idea: " is added on
            // top, giving for example "Bug: Export fails".
            subject = kind + ": " + subject;

            // The header mirrors the exception reports: name, e-mail and version first.
            string email = textEmail.Text.Trim();
            // GetExecutingAssembly returns the assembly that holds this form, so the version
            // reported is this Windows module's version.
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string body = SessionParametersUser.FirstName + " " + SessionParametersUser.LastName + " - " + email
                + " (version " + version + ")" + Environment.NewLine
                + "----------------------" + Environment.NewLine
                + message;

            // The finally restores the normal cursor even if the sender throws, though such an
            // exception still propagates out of this handler.
            Cursor = Cursors.WaitCursor;
            bool sent;
            try
            {
                // Empty attachment and e-mail fields are passed as null rather than as empty
                // strings.
                sent = NorneVio.Module.Helpers.Helpers.SendMessageViaMailgun(subject, body, attachment.Length > 0 ? attachment : null, email.Length > 0 ? email : null);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            if (sent)
            {
                MessageBox.Show(this, "Thank you, your message was sent.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // On failure the dialog stays open with everything as typed, so the user can press
                // Send again.
                MessageBox.Show(this, "The message could not be sent. Please check your internet connection and try again.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Attach a file";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Only the path is stored; whether the file exists is checked when Send is
                    // pressed.
                    textAttachment.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// AcceptButton stays null, so Enter in a text field does not send. The anchors let the
        /// description box grow with the form while the e-mail row, the attachment row and the
        /// buttons stay at the bottom edge.
        /// </summary>
        private void InitializeComponent()
        {
            radioIdea = new RadioButton();
            radioBug = new RadioButton();
            labelSubject = new Label();
            textSubject = new TextBox();
            labelText = new Label();
            textMessage = new TextBox();
            labelEmail = new Label();
            textEmail = new TextBox();
            labelAttachment = new Label();
            textAttachment = new TextBox();
            buttonBrowse = new Button();
            buttonSend = new Button();
            buttonCancel = new Button();
            SuspendLayout();

            radioIdea.Text = "Idea";
            radioIdea.Checked = true;
            radioIdea.SetBounds(12, 12, 80, 22);
            radioBug.Text = "Bug report";
            radioBug.SetBounds(100, 12, 110, 22);

            labelSubject.Text = "Subject:";
            labelSubject.SetBounds(12, 44, 90, 20);
            textSubject.SetBounds(110, 42, 362, 22);
            textSubject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            labelText.Text = "Description:";
            labelText.SetBounds(12, 74, 90, 20);
            textMessage.Multiline = true;
            textMessage.ScrollBars = ScrollBars.Vertical;
            textMessage.AcceptsReturn = true;
            textMessage.SetBounds(110, 72, 362, 180);
            textMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            labelEmail.Text = "Your e-mail:";
            labelEmail.SetBounds(12, 264, 90, 20);
            labelEmail.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            textEmail.SetBounds(110, 262, 362, 22);
            textEmail.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            labelAttachment.Text = "Attachment:";
            labelAttachment.SetBounds(12, 294, 90, 20);
            labelAttachment.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            textAttachment.SetBounds(110, 292, 282, 22);
            textAttachment.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            buttonBrowse.Text = "Browse...";
            buttonBrowse.SetBounds(398, 291, 74, 24);
            buttonBrowse.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonBrowse.Click += ButtonBrowse_Click;

            buttonSend.Text = "Send";
            buttonSend.SetBounds(316, 328, 75, 26);
            buttonSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonSend.Click += ButtonSend_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(397, 328, 75, 26);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            Controls.AddRange(new Control[] { radioIdea, radioBug, labelSubject, textSubject, labelText, textMessage,
                labelEmail, textEmail, labelAttachment, textAttachment, buttonBrowse, buttonSend, buttonCancel });
            AcceptButton = null;
            CancelButton = buttonCancel;
            ClientSize = new Size(484, 366);
            MinimumSize = new Size(420, 360);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "IdeaWindow";
            Text = "Submit idea or bug report";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
