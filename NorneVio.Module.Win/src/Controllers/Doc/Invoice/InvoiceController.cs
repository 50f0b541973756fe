/*
 * Extends the invoice views in the Windows client. In list views it docks a bottom label that
 * totals the selected invoices in the base currency and per currency, recalculating on every
 * selection change. It also hooks the module-level Generate PDFs action so users can copy each
 * selected invoice's stored file into a chosen folder. Those subscriptions are added in
 * OnActivated and removed in OnDeactivated. Once controls exist, the payment method grid column
 * gets a checked list editor, and a detail view's explanation text has its links opened on click.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.Doc;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using ListView = DevExpress.ExpressApp.ListView;

namespace NorneVio.Module.Win.Controllers.Doc.Invoice
{
    using Invoice = NorneVio.Module.BusinessObjects.Doc.Invoice;

    public class InvoiceController : ViewController
    {
        /// <summary>
        /// Set only when this controller adds the label itself. If a label with that name is
        /// already on the form, it stays null and selection changes do not update any text.
        /// </summary>
        private Label hintLabel = null;

        /// <summary>
        /// Replaces the PaymentMethods grid column editor so several methods can be checked at
        /// once.
        /// </summary>
        private RepositoryItemCheckedComboBoxEdit pmEditor = null;

        private System.ComponentModel.IContainer components;

        public InvoiceController() : base()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(Invoice);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            if (View is ListView)
            {
                if (Frame.Template is Form form)
                {
                    // The name check stops the label from being docked twice when the controller
                    // activates again on the same form.
                    if (!form.Controls.ContainsKey("summaryLabel"))
                    {
                        hintLabel = new Label();
                        hintLabel.Name = "summaryLabel";
                        hintLabel.Height = 46;
                        hintLabel.Dock = DockStyle.Bottom;
                        form.Controls.Add(hintLabel);
                    }
                }
                ((ListView)View).SelectionChanged += List_SelectionChanged;

                // Attaches a second handler to the module controller's action, so the disk copy
                // runs in addition to that controller's own handlers.
                NorneVio.Module.Controllers.Doc.InvoiceController controller = Frame.GetController<NorneVio.Module.Controllers.Doc.InvoiceController>();
                if (controller != null)
                {
                    controller.InvoiceGeneratePdfsAction.Execute += InvoiceGeneratePdfsAction_Execute;
                }
            }
        }

        /// <summary>
        /// Only runs after a Yes answer and a confirmed folder choice. Each selected invoice with
        /// an attached file is written under its own file name, so a file of the same name in the
        /// folder is overwritten. A failed write reports that file and moves on to the rest.
        /// </summary>
        private void InvoiceGeneratePdfsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (XtraMessageBox.Show("Save PDF files to hard drive as well?", "Question", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                using (FolderBrowserDialog folder = new FolderBrowserDialog())
                if (folder.ShowDialog() == DialogResult.OK)
                {
                    foreach (object o in View.SelectedObjects)
                    {
                        Invoice obj = o.GetSelectedObjectByType<Invoice>(ObjectSpace);

                        if (obj != null && obj.InvoiceFile != null)
                        {
                            try
                            {
                                File.WriteAllBytes(Path.Combine(folder.SelectedPath, obj.InvoiceFile.FileName), obj.InvoiceFile.File.Content);
                            }
                            catch (Exception ex)
                            {
                                XtraMessageBox.Show("Can't save " + obj.InvoiceFile.FileName + " invoice for the following reason" + Environment.NewLine + Environment.NewLine + ex.Message);
                            }
                        }
                    }

                    // The /select switch opens Explorer with the chosen folder highlighted in its
                    // parent. If Explorer fails to start, the error is swallowed so the save still
                    // counts as done.
                    var argument = "/select, \"" + folder.SelectedPath + "\"";
                    try
                    {
                        Process.Start("explorer.exe", argument);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the summary from the current selection. For example, two invoices with
        /// AmountBase 100 and 50.5, one in EUR with Amount 90 and one in USD with Amount 60, give
        /// the selected-rows caption with (2), the base total 150.50 with the user's base currency
        /// name, then 90.00 EUR, 60.00 USD. An empty selection leaves the previous text on the
        /// label.
        /// </summary>
        private void List_SelectionChanged(object sender, EventArgs e)
        {
            if (hintLabel != null)
            {
                // Selection events can still arrive while the view is being torn down, so nothing
                // is read from a disposed view.
                if (View.IsDisposed)
                {
                    return;
                }

                List<Invoice> invoices = new List<Invoice>();

                foreach (object o in View.SelectedObjects)
                {
                    Invoice obj = o.GetSelectedObjectByType<Invoice>(ObjectSpace);
                    if (obj != null)
                    {
                        invoices.Add(obj);
                    }
                }

                if (invoices.Any())
                {
                    var selRowsCaption = CaptionHelper.GetLocalizedText("Captions\\totals", "SelRows");
                    var baseCurCaption = CaptionHelper.GetLocalizedText("Captions\\totals", "BaseCur");
                    var includingCaption = CaptionHelper.GetLocalizedText("Captions\\totals", "Incl");
                    var summaryText = selRowsCaption + $" ({invoices.Count}):" + Environment.NewLine + baseCurCaption + ": " + invoices.Sum(x => x.AmountBase).ToString("N2") + " " + NorneVio.Module.Helpers.Helpers.GetUserBaseCurrencyName(ObjectSpace);

                    // Currencies are grouped by name, and invoices without a currency count only
                    // toward the base-currency total.
                    var currTypes = invoices.Where(x => x.Currency != null).Select(x => x.Currency.Name).Distinct().ToArray();

                    if (currTypes.Any())
                    {
                        summaryText += ", " + includingCaption + " ";
                    }

                    // Prepends a comma separator before every currency after the first.
                    var first = true;
                    foreach (var cur in currTypes)
                    {
                        if (!first)
                        {
                            summaryText += ", ";
                        }
                        else
                        {
                            first = false;
                        }

                        // Sums the invoices' own Amount, not AmountBase, in each currency.
                        summaryText += invoices.Where(x => x.Currency != null && x.Currency.Name == cur).Sum(x => x.Amount).ToString("N2") + " " + cur;
                    }

                    hintLabel.Text = summaryText;
                }
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
            if (View is ListView list && list.Editor.Control is GridControl grid)
            {
                // Only applies when the grid has a PaymentMethods column. The editor's list is
                // every payment method loaded when the controls are created, shown by Name and
                // stored by Id.
                GridColumn pmColumn = ((GridView)grid.FocusedView).Columns["PaymentMethods"];
                if (pmColumn != null)
                {
                    pmEditor = new RepositoryItemCheckedComboBoxEdit();
                    pmEditor.DataSource = ObjectSpace.GetObjects<PaymentMethod>().ToList();
                    pmEditor.DisplayMember = nameof(PaymentMethod.Name);
                    pmEditor.ValueMember = nameof(PaymentMethod.Id);
                    pmColumn.ColumnEdit = pmEditor;
                }
            }
            else if (View is DetailView)
            {
                // The explanation item may be absent or of another type, so both are checked
                // before its label is used.
                DevExpress.ExpressApp.Editors.ViewItem viewItem = ((DetailView)View).FindItem("InvoiceDetailsExplanation");

                if (viewItem != null && viewItem is StaticTextViewItem)
                {
                    StaticTextViewItem expItem = ((StaticTextViewItem)viewItem);

                    if (expItem.Label != null)
                    {
                        // Links clicked in the explanation text are passed to
                        // HelpersWin.StartProcess.
                        expItem.Label.HyperlinkClick += (s, e) => { Win.Helpers.HelpersWin.StartProcess(e.Link, true); };
                    }
                }
            }
        }
        /// <summary>
        /// Detaches exactly the handlers added in OnActivated, so a reactivated controller does not
        /// run them twice.
        /// </summary>
        protected override void OnDeactivated()
        {
            if (View is ListView)
            {
                ((ListView)View).SelectionChanged -= List_SelectionChanged;
                NorneVio.Module.Controllers.Doc.InvoiceController controller = Frame.GetController<NorneVio.Module.Controllers.Doc.InvoiceController>();
                if (controller != null)
                {
                    controller.InvoiceGeneratePdfsAction.Execute -= InvoiceGeneratePdfsAction_Execute;
                }
            }
            // Disposing the label also takes it off the form.
            hintLabel?.Dispose();
            hintLabel = null;
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
