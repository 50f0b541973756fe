/*
 * Dashboard widget ("Earnings chart") showing the user's earnings per calendar month for the last
 * twelve months, as a bar per month with the twelve-month average as a line. Amounts are the
 * ledger (RegEarning) rows' base-currency amounts summed per month, as the general earnings chart
 * (NPDashboardEarningController) sums them, so expenses booked as negative rows lower a month.
 * UpdateChart reads the ledger again in a fresh object space; DashboardController calls it when
 * the dashboard's object space reloads, and the control calls it once when first shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Win.Controls
{
    public class EarningsChart : UserControl
    {
        private const int MonthCount = 12;

        /// <summary>
        /// One point per month, oldest first, each dated on the first day of its month.
        /// </summary>
        private List<ChartResult> results = new List<ChartResult>();
        private decimal average;
        private bool loaded;

        public EarningsChart()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
            MinimumSize = new Size(200, 120);
            Size = new Size(480, 240);
        }

        /// <summary>
        /// Sums the ledger per month for the twelve months ending with the current one and
        /// redraws. Months without ledger rows show as zero. Without a running application (no
        /// "evvavoApplication" value) the chart stays empty.
        /// </summary>
        public void UpdateChart()
        {
            loaded = true;
            DateTime firstMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-(MonthCount - 1));
            List<ChartResult> list = new List<ChartResult>();
            for (int i = 0; i < MonthCount; i++)
            {
                list.Add(new ChartResult { Date = firstMonth.AddMonths(i), Amount = 0m });
            }

            var vm = ValueManager.GetValueManager<XafApplication>("evvavoApplication");
            if (vm.Value != null)
            {
                using (IObjectSpace os = vm.Value.CreateObjectSpace())
                {
                    // Same grouping as the general earnings chart: AmountBase summed per year and
                    // month of Date.
                    var sums = os.GetObjects<RegEarning>()
                        .Where(x => x.Date >= firstMonth)
                        .GroupBy(x => new DateTime(x.Date.Year, x.Date.Month, 1))
                        .ToDictionary(x => x.Key, x => x.Sum(y => y.AmountBase));
                    foreach (ChartResult point in list)
                    {
                        decimal sum;
                        if (sums.TryGetValue(point.Date, out sum))
                        {
                            point.Amount = sum;
                        }
                    }
                }
            }

            results = list;
            average = Math.Round(results.Sum(x => x.Amount) / results.Count, 2);
            Invalidate();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!loaded)
            {
                UpdateChart();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.Clear(BackColor);

            string currency = SessionParametersUser.DefaulCurrencyName;
            string title = "Earnings per month" + (string.IsNullOrWhiteSpace(currency) ? string.Empty : " (" + currency + ")");
            using (Font titleFont = new Font(Font, FontStyle.Bold))
            {
                g.DrawString(title, titleFont, Brushes.Black, 4, 4);
            }
            if (results.Count == 0)
            {
                return;
            }

            // Plot area: room for the title above, the amount scale on the left and the month
            // names below.
            int left = 64;
            int top = 28;
            int bottom = Height - 22;
            int right = Width - 8;
            if (right - left < 40 || bottom - top < 30)
            {
                return;
            }

            decimal max = Math.Max(0m, results.Max(x => x.Amount));
            decimal min = Math.Min(0m, results.Min(x => x.Amount));
            if (max == min)
            {
                max = min + 1m;
            }
            Func<decimal, float> toY = v => bottom - (float)((v - min) / (max - min)) * (bottom - top);
            float zeroY = toY(0m);

            using (Pen axisPen = new Pen(Color.Gray))
            {
                g.DrawLine(axisPen, left, top, left, bottom);
                g.DrawLine(axisPen, left, zeroY, right, zeroY);
            }
            g.DrawString(max.ToString("N0"), Font, Brushes.DimGray, 2, top - 6);
            if (min < 0m)
            {
                g.DrawString(min.ToString("N0"), Font, Brushes.DimGray, 2, bottom - 12);
            }

            float slot = (float)(right - left) / results.Count;
            float barWidth = Math.Max(2f, slot * 0.7f);
            using (Brush positive = new SolidBrush(Color.SteelBlue))
            using (Brush negative = new SolidBrush(Color.IndianRed))
            {
                for (int i = 0; i < results.Count; i++)
                {
                    ChartResult point = results[i];
                    float x = left + i * slot + (slot - barWidth) / 2f;
                    float y = toY(point.Amount);
                    float barTop = Math.Min(y, zeroY);
                    float barHeight = Math.Abs(zeroY - y);
                    if (barHeight > 0f)
                    {
                        g.FillRectangle(point.Amount >= 0m ? positive : negative, x, barTop, barWidth, barHeight);
                    }
                    string month = point.Date.ToString("MMM", CultureInfo.CurrentCulture);
                    SizeF size = g.MeasureString(month, Font);
                    g.DrawString(month, Font, Brushes.Black, left + i * slot + (slot - size.Width) / 2f, bottom + 4);
                }
            }

            float avgY = toY(average);
            using (Pen avgPen = new Pen(Color.DarkOrange, 2f))
            {
                avgPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                g.DrawLine(avgPen, left, avgY, right, avgY);
            }
            g.DrawString("Average " + average.ToString("N2"), Font, Brushes.DarkOrange, right - 120, Math.Max(top, avgY - 14));
        }
    }
}
