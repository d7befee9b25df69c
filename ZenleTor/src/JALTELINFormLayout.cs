/*
 * Every captioned control goes through Field, which creates a label and a default-constructed
 * control, places both on a grid of 26-pixel rows and 300-pixel columns and adds them to the
 * parent. Box, Combo, UpDown and Check only set the control's own properties afterwards, while
 * buttons take absolute positions. Chart builds the plot and legend areas that Plot later fills,
 * and Plot reads plot area 0, so it needs a chart made by Chart.
 */
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win.Chart;

namespace ZenleTor
{
    /// <summary>
    /// Builds the plain parameter forms the tree lacked (cone, gyratory, cyclone and screen
    /// parameters): captioned fields placed in columns of rows, and an XY chart with a logarithmic
    /// size axis.
    /// </summary>
    internal static class JALTELINFormLayout
    {
        /// <summary>
        /// For example, column 1, row 3 puts the 170-pixel label at (308, 90) and the 100-pixel
        /// control at (480, 88), two pixels above its label.
        /// </summary>
        private static T Field<T>(Control parent, string caption, int column, int row) where T : Control, new()
        {
            Label label = new Label();
            label.Text = caption;
            label.Bounds = new Rectangle(8 + column * 300, 12 + row * 26, 170, 20);
            T control = new T();
            control.Bounds = new Rectangle(180 + column * 300, 10 + row * 26, 100, 20);
            parent.Controls.Add(label);
            parent.Controls.Add(control);
            return control;
        }

        public static TextBox Box(Control parent, string caption, int column, int row, bool readOnly)
        {
            TextBox box = Field<TextBox>(parent, caption, column, row);
            box.ReadOnly = readOnly;
            return box;
        }

        public static ComboBox Combo(Control parent, string caption, int column, int row, params string[] items)
        {
            ComboBox combo = Field<ComboBox>(parent, caption, column, row);
            // With items the box accepts only list entries; with none it stays free text.
            combo.DropDownStyle = items.Length > 0 ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            combo.Items.AddRange(items);
            return combo;
        }

        public static NumericUpDown UpDown(Control parent, string caption, int column, int row, decimal minimum, decimal maximum, int decimals)
        {
            NumericUpDown number = Field<NumericUpDown>(parent, caption, column, row);
            number.Minimum = minimum;
            number.Maximum = maximum;
            number.DecimalPlaces = decimals;
            return number;
        }

        public static CheckBox Check(Control parent, string caption, int column, int row)
        {
            return Field<CheckBox>(parent, caption, column, row);
        }

        public static Button Button(Control parent, string text, int x, int y, DialogResult result)
        {
            Button button = new Button();
            button.Text = text;
            button.Bounds = new Rectangle(x, y, 75, 23);
            // With any result but None, a click closes a modal dialog with that result after the
            // Click handlers run, which is how OK saves before closing.
            button.DialogResult = result;
            parent.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// A chart with one XY plot area (logarithmic X axis when logX) and a legend below it.
        /// </summary>
        public static FpChart Chart(Control parent, Rectangle bounds, string xTitle, string yTitle, bool logX)
        {
            FpChart chart = new FpChart();
            chart.Bounds = bounds;
            XYPlotArea plot = new XYPlotArea();
            // Location and size are fractions of the chart: the plot starts 18 % across and 6 %
            // down and fills 76 % by 66 %, which leaves the lower 28 % for the axis labels and the
            // legend.
            plot.Location = new PointF(0.18f, 0.06f);
            plot.Size = new SizeF(0.76f, 0.66f);
            plot.XAxes[0].Logarithmic = logX;
            plot.XAxes[0].Title = xTitle;
            plot.YAxes[0].Title = yTitle;
            chart.Model.PlotAreas.Add(plot);
            LegendArea legend = new LegendArea();
            legend.AlignmentX = 0.5f;
            legend.AlignmentY = 1f;
            legend.Vertical = false;
            chart.Model.LegendAreas.Add(legend);
            parent.Controls.Add(chart);
            return chart;
        }

        /// <summary>
        /// Replaces the series of the chart's plot area with one line a (name, x, y) set.
        /// </summary>
        public static void Plot(FpChart chart, string[] names, double[][] xs, double[][] ys)
        {
            Color[] colours = { Color.Blue, Color.Red, Color.Green };
            PlotArea plot = chart.Model.PlotAreas[0];
            // Old series are removed first, so each call redraws from scratch.
            plot.Series.Clear();
            for (int i = 0; i < names.Length; i++)
            {
                XYLineSeries series = new XYLineSeries();
                series.SeriesName = names[i];
                // Colours cycle blue, red, green, so a fourth series is blue again; xs and ys each
                // need at least names.Length entries.
                series.LineBorder = new SolidLine(colours[i % colours.Length], 2);
                series.XValues.AddRange(xs[i]);
                series.YValues.AddRange(ys[i]);
                plot.Series.Add(series);
            }
        }
    }
}
