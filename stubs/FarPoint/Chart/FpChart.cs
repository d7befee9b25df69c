// Stand-in for the FarPoint Chart control (not the real library): only the members the callers use.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace FarPoint.Win.Chart
{
    /// <summary>
    /// Draws the XY plot areas of its Model: axes (linear or logarithmic) with tick labels and titles,
    /// line and point series, the legend and the labels.
    /// </summary>
    public class FpChart : Control
    {
        private static readonly Color[] Palette = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.Teal };
        private readonly ChartModel model = new ChartModel();

        public FpChart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
        }

        /// <summary>The chart contents; every change goes through here, so reaching it asks for a repaint.</summary>
        public ChartModel Model
        {
            get
            {
                if (IsHandleCreated)
                    Invalidate();
                return model;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            int index = 0;
            foreach (PlotArea area in model.PlotAreas)
            {
                // Only XY plot areas are drawn in this stub; any other plot area kind is skipped.
                // FarPoint's chart also renders its other plot area kinds, such as pie and bar.
                XYPlotArea xy = area as XYPlotArea;
                if (xy != null)
                    PaintPlotArea(g, xy, ref index);
            }
            foreach (LabelArea label in model.LabelAreas)
            {
                if (string.IsNullOrEmpty(label.Text))
                    continue;
                Font font = label.TextFont ?? Font;
                SizeF size = g.MeasureString(label.Text, font);
                using (Brush b = new SolidBrush(ForeColor))
                    g.DrawString(label.Text, font, b, label.Location.X * Width - label.AlignmentX * size.Width, label.Location.Y * Height);
            }
            foreach (LegendArea legend in model.LegendAreas)
                PaintLegend(g, legend);
        }

        /// <summary>Colour of the series at the given position in the chart.</summary>
        private static Color SeriesColor(XYPointSeries s, int index)
        {
            XYLineSeries line = s as XYLineSeries;
            if (s.PointFill != null)
                return s.PointFill.FillColor;
            if (line != null && line.LineBorder != null)
                return line.LineBorder.LineColor;
            if (s.PointBorder != null)
                return s.PointBorder.LineColor;
            return Palette[index % Palette.Length];
        }

        /// <summary>Axis range: the set limits, else the data's, widened to whole decades (log) or nice steps.</summary>
        private static void Range(ValueAxis axis, List<double> data, out double min, out double max)
        {
            bool log = axis.Logarithmic;
            double dmin = double.MaxValue, dmax = double.MinValue;
            foreach (double d in data)
            {
                if (double.IsNaN(d) || double.IsInfinity(d) || (log && d <= 0))
                    continue;
                dmin = Math.Min(dmin, d);
                dmax = Math.Max(dmax, d);
            }
            if (dmin > dmax)
            {
                dmin = log ? 1 : 0;
                dmax = log ? 10 : 1;
            }
            if (log)
            {
                min = axis.AutoMinimum || axis.Minimum <= 0 ? Math.Pow(10, Math.Floor(Math.Log10(dmin))) : axis.Minimum;
                max = axis.AutoMaximum || axis.Maximum <= 0 ? Math.Pow(10, Math.Ceiling(Math.Log10(dmax))) : axis.Maximum;
                if (max <= min)
                    max = min * 10;
                return;
            }
            double step = NiceStep(Math.Max(dmax - Math.Min(dmin, 0), 1e-12));
            min = axis.AutoMinimum ? Math.Floor(Math.Min(dmin, 0) / step) * step : axis.Minimum;
            max = axis.AutoMaximum ? Math.Ceiling(dmax / step) * step : axis.Maximum;
            if (max <= min)
                max = min + step;
        }

        private static double NiceStep(double range)
        {
            double raw = range / 5;
            double p = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / p;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * p;
        }

        /// <summary>Tick values from min to max: decades on a log axis, MajorUnit or a nice step on a linear one.</summary>
        private static List<double> Ticks(ValueAxis axis, double min, double max)
        {
            List<double> ticks = new List<double>();
            if (axis.Logarithmic)
            {
                for (double t = Math.Pow(10, Math.Ceiling(Math.Log10(min) - 1e-9)); t <= max * (1 + 1e-9); t *= 10)
                    ticks.Add(t);
                return ticks;
            }
            double step = axis.MajorUnit > 0 && (max - min) / axis.MajorUnit <= 50 ? axis.MajorUnit : NiceStep(max - min);
            for (double t = Math.Ceiling(min / step - 1e-9) * step; t <= max + step * 1e-9; t += step)
                ticks.Add(t);
            return ticks;
        }

        /// <summary>Fraction 0..1 of the way from min to max.</summary>
        private static double Scale(ValueAxis axis, double v, double min, double max)
        {
            if (axis.Logarithmic)
                return (Math.Log10(v) - Math.Log10(min)) / (Math.Log10(max) - Math.Log10(min));
            return (v - min) / (max - min);
        }

        private void PaintPlotArea(Graphics g, XYPlotArea area, ref int index)
        {
            ValueAxis xAxis = area.XAxes.Count > 0 ? area.XAxes[0] : new ValueAxis();
            ValueAxis yAxis = area.YAxes.Count > 0 ? area.YAxes[0] : new ValueAxis();
            RectangleF r = new RectangleF(area.Location.X * Width, area.Location.Y * Height, area.Size.Width * Width, area.Size.Height * Height);
            if (r.Width < 2 || r.Height < 2)
                return;

            List<double> xs = new List<double>(), ys = new List<double>();
            foreach (Series s in area.Series)
            {
                XYPointSeries p = s as XYPointSeries;
                if (p != null)
                {
                    xs.AddRange(p.XValues);
                    ys.AddRange(p.YValues);
                }
            }
            double xmin, xmax, ymin, ymax;
            Range(xAxis, xs, out xmin, out xmax);
            Range(yAxis, ys, out ymin, out ymax);

            using (Pen grid = new Pen(Color.Gainsboro))
            using (Brush text = new SolidBrush(ForeColor))
            {
                if (area.BackWall != null && area.BackWall.Border != null)
                    using (Pen p = area.BackWall.Border.CreatePen())
                        g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
                Font xFont = xAxis.LabelTextFont ?? Font, yFont = yAxis.LabelTextFont ?? Font;
                StringFormat centre = new StringFormat();
                centre.Alignment = StringAlignment.Center;
                foreach (double t in Ticks(xAxis, xmin, xmax))
                {
                    float x = r.Left + (float)(Scale(xAxis, t, xmin, xmax) * r.Width);
                    if (xAxis.MajorGridVisible)
                        g.DrawLine(grid, x, r.Top, x, r.Bottom);
                    g.DrawLine(Pens.Black, x, r.Bottom, x, r.Bottom + 4);
                    g.DrawString(t.ToString("G4", CultureInfo.CurrentCulture), xFont, text, x, r.Bottom + 5, centre);
                }
                StringFormat right = new StringFormat();
                right.Alignment = StringAlignment.Far;
                right.LineAlignment = StringAlignment.Center;
                float labelWidth = 0;
                foreach (double t in Ticks(yAxis, ymin, ymax))
                {
                    float y = r.Bottom - (float)(Scale(yAxis, t, ymin, ymax) * r.Height);
                    if (yAxis.MajorGridVisible)
                        g.DrawLine(grid, r.Left, y, r.Right, y);
                    g.DrawLine(Pens.Black, r.Left - 4, y, r.Left, y);
                    string label = t.ToString("G4", CultureInfo.CurrentCulture);
                    labelWidth = Math.Max(labelWidth, g.MeasureString(label, yFont).Width);
                    g.DrawString(label, yFont, text, r.Left - 5, y, right);
                }
                using (Pen xr = xAxis.RulerLine != null ? xAxis.RulerLine.CreatePen() : new Pen(Color.Black))
                    g.DrawLine(xr, r.Left, r.Bottom, r.Right, r.Bottom);
                using (Pen yr = yAxis.RulerLine != null ? yAxis.RulerLine.CreatePen() : new Pen(Color.Black))
                    g.DrawLine(yr, r.Left, r.Top, r.Left, r.Bottom);
                if (!string.IsNullOrEmpty(xAxis.Title))
                    g.DrawString(xAxis.Title, xFont, text, r.Left + r.Width / 2, r.Bottom + 8 + xFont.Height + xAxis.TitleOffset, centre);
                if (!string.IsNullOrEmpty(yAxis.Title))
                {
                    var state = g.Save();
                    g.TranslateTransform(r.Left - labelWidth - 8 - yFont.Height - yAxis.TitleOffset, r.Top + r.Height / 2);
                    g.RotateTransform(-90);
                    g.DrawString(yAxis.Title, yFont, text, 0, 0, centre);
                    g.Restore(state);
                }
            }

            var clip = g.Save();
            g.SetClip(RectangleF.Inflate(r, 3, 3));
            foreach (Series s in area.Series)
            {
                XYPointSeries p = s as XYPointSeries;
                if (p == null)
                    continue;
                Color colour = SeriesColor(p, index++);
                List<PointF> pts = new List<PointF>();
                for (int i = 0; i < Math.Min(p.XValues.Count, p.YValues.Count); i++)
                {
                    double x = p.XValues[i], y = p.YValues[i];
                    if (double.IsNaN(x) || double.IsNaN(y) || double.IsInfinity(x) || double.IsInfinity(y)
                        || (xAxis.Logarithmic && x <= 0) || (yAxis.Logarithmic && y <= 0))
                        continue;
                    pts.Add(new PointF(r.Left + (float)(Scale(xAxis, x, xmin, xmax) * r.Width),
                        r.Bottom - (float)(Scale(yAxis, y, ymin, ymax) * r.Height)));
                }
                XYLineSeries line = p as XYLineSeries;
                if (line != null && pts.Count > 1)
                    using (Pen pen = line.LineBorder != null ? line.LineBorder.CreatePen() : new Pen(colour))
                    {
                        if (line.SmoothedLine && pts.Count > 2)
                            g.DrawCurve(pen, pts.ToArray());
                        else
                            g.DrawLines(pen, pts.ToArray());
                    }
                if (p.PointMarker != null)
                    using (Pen border = p.PointBorder != null ? p.PointBorder.CreatePen() : new Pen(colour))
                    using (Brush fill = new SolidBrush(colour))
                        foreach (PointF pt in pts)
                            p.PointMarker.Draw(g, pt, border, fill);
            }
            g.Restore(clip);
        }

        private void PaintLegend(Graphics g, LegendArea legend)
        {
            List<XYPointSeries> entries = new List<XYPointSeries>();
            foreach (PlotArea area in model.PlotAreas)
                foreach (Series s in area.Series)
                    if (s is XYPointSeries && !string.IsNullOrEmpty(s.SeriesName))
                        entries.Add((XYPointSeries)s);
            if (entries.Count == 0)
                return;
            const float sample = 20;
            float lineHeight = Font.Height + 2;
            List<SizeF> sizes = new List<SizeF>();
            float w = 0, h = 0;
            foreach (XYPointSeries s in entries)
            {
                SizeF size = g.MeasureString(s.SeriesName, Font);
                size.Width += sample + 8;
                sizes.Add(size);
                if (legend.Vertical) { w = Math.Max(w, size.Width); h += lineHeight; }
                else { w += size.Width; h = lineHeight; }
            }
            w += legend.Padding.Left + legend.Padding.Right;
            h += legend.Padding.Top + legend.Padding.Bottom;
            float x = legend.AlignmentX * Math.Max(0, Width - w), y = legend.AlignmentY * Math.Max(0, Height - h);
            using (Brush text = new SolidBrush(ForeColor))
            {
                g.FillRectangle(Brushes.White, x, y, w, h);
                g.DrawRectangle(Pens.Gray, x, y, w, h);
                float cx = x + legend.Padding.Left, cy = y + legend.Padding.Top;
                for (int i = 0; i < entries.Count; i++)
                {
                    Color colour = SeriesColor(entries[i], i);
                    float my = cy + lineHeight / 2;
                    using (Pen pen = new Pen(colour, 2))
                    using (Brush fill = new SolidBrush(colour))
                    {
                        if (entries[i] is XYLineSeries)
                            g.DrawLine(pen, cx, my, cx + sample, my);
                        else
                            new BuiltinMarker(MarkerShape.Square, 6).Draw(g, new PointF(cx + sample / 2, my), pen, fill);
                    }
                    g.DrawString(entries[i].SeriesName, Font, text, cx + sample + 4, cy);
                    if (legend.Vertical)
                        cy += lineHeight;
                    else
                        cx += sizes[i].Width;
                }
            }
        }
    }
}
