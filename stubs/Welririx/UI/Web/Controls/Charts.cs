// Stand-in for the Welririx framework: bar charts and the command that redraws a chart control.
namespace Welririx.UI.Web.Controls.Charts
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public class BarChart
    {
        public string Title { get; set; }

        public List<BarChartItem> Items { get; } = new List<BarChartItem>();

        public List<string> XLabels { get; } = new List<string>();

        /// <summary>
        /// Labels count months from the given month, every step months.
        /// </summary>
        public void SetMonthXLabels(int month, int year, int step, int count, CultureInfo culture)
        {
            DateTime first = new DateTime(year, month, 1);
            this.XLabels.Clear();
            for (int i = 0; i < count; i++)
            {
                this.XLabels.Add(first.AddMonths(i * step).ToString("MMM yyyy", culture));
            }
        }

        /// <summary>
        /// Labels count numbers from start, every step.
        /// </summary>
        public void SetIntegerXLabels(int start, int count, int step)
        {
            this.XLabels.Clear();
            for (int i = 0; i < count; i++)
            {
                this.XLabels.Add((start + i * step).ToString(CultureInfo.CurrentCulture));
            }
        }

        /// <summary>
        /// One series of bars.
        /// </summary>
        public class BarChartItem
        {
            public string Label { get; set; }

            public List<double> Values { get; } = new List<double>();
        }
    }

    /// <summary>
    /// Shows a new chart in a chart control.
    /// </summary>
    public class CmdChartUpdate
    {
        public CmdChartUpdate(string controlID, BarChart chart)
        {
            this.ControlID = controlID;
            this.Chart = chart;
        }

        public string ControlID { get; }

        public BarChart Chart { get; }
    }
}
