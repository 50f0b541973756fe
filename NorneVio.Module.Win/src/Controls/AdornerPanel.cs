/*
 * Flyout of the hint tours (Invoice/Job/Payment/AssignmentAdornerController): the hint text of
 * the current step above a Close and a Next button. The controllers set the text through
 * labelControl1 and wire simpleButton1 (close the tour) and simpleButton2 (next step). It lives in
 * NorneVio.Module.Win, which encloses the controllers' namespace, so they see it without a using.
 */
using System.Drawing;
using System.Windows.Forms;

namespace NorneVio.Module.Win
{
    public class AdornerPanel : UserControl
    {
        public Label labelControl1;
        public Button simpleButton1;
        public Button simpleButton2;
        private FlowLayoutPanel buttonsPanel;

        public AdornerPanel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            labelControl1 = new Label();
            simpleButton1 = new Button();
            simpleButton2 = new Button();
            buttonsPanel = new FlowLayoutPanel();
            buttonsPanel.SuspendLayout();
            SuspendLayout();
            // 
            // labelControl1
            // 
            labelControl1.Dock = DockStyle.Fill;
            labelControl1.Padding = new Padding(8);
            labelControl1.Name = "labelControl1";
            // 
            // buttonsPanel: Next on the right, Close left of it
            // 
            buttonsPanel.Dock = DockStyle.Bottom;
            buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonsPanel.Height = 34;
            buttonsPanel.Controls.Add(simpleButton2);
            buttonsPanel.Controls.Add(simpleButton1);
            // 
            // simpleButton1
            // 
            simpleButton1.Name = "simpleButton1";
            simpleButton1.Text = "Close";
            simpleButton1.Size = new Size(80, 26);
            // 
            // simpleButton2
            // 
            simpleButton2.Name = "simpleButton2";
            simpleButton2.Text = "Next (F2)";
            simpleButton2.Size = new Size(80, 26);
            // 
            // AdornerPanel
            // 
            Controls.Add(labelControl1);
            Controls.Add(buttonsPanel);
            BackColor = Color.White;
            BorderStyle = BorderStyle.FixedSingle;
            Name = "AdornerPanel";
            Size = new Size(300, 130);
            buttonsPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
