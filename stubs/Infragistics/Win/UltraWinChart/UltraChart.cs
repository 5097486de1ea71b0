// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.Win.UltraWinChart
{
    /// <summary>
    /// Draws the series of DataSource (see ChartData) as ChartType says: columns, lines, bars or a
    /// pie of the first series; the 3D types add a depth to the same drawing. A legend names the
    /// series (the slices for pies).
    /// </summary>
    public class UltraChart : Control
    {
        private static readonly Color[] Palette =
        {
            Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.Firebrick,
            Color.MediumPurple, Color.Goldenrod, Color.Teal, Color.HotPink
        };

        private ChartType chartType = ChartType.ColumnChart;
        private object dataSource;
        private IBindingList bindingList;
        private ChartData data = new ChartData(null);

        public UltraChart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        public ChartType ChartType
        {
            get { return chartType; }
            set { chartType = value; Invalidate(); }
        }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (bindingList != null)
                    bindingList.ListChanged -= List_ListChanged;
                dataSource = value;
                bindingList = value == null ? null : ListBindingHelper.GetList(value) as IBindingList;
                if (bindingList != null)
                    bindingList.ListChanged += List_ListChanged;
                Reload();
            }
        }

        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            Reload();
        }

        private void Reload()
        {
            data = new ChartData(dataSource);
            Invalidate();
        }

        private static Color ColorOf(int index)
        {
            return Palette[index % Palette.Length];
        }

        private bool Is3D
        {
            get { return chartType == ChartType.Column3DChart || chartType == ChartType.Line3DChart || chartType == ChartType.Bar3DChart || chartType == ChartType.Pie3DChart; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // With no numeric column or no rows, this stub paints only the background and returns.
            // The Infragistics chart instead draws a message saying that no data is available.
            if (data.Series.Count == 0 || data.Labels.Count == 0)
                return;

            bool pie = chartType == ChartType.PieChart || chartType == ChartType.Pie3DChart;
            List<string> legend = pie ? data.Labels : data.SeriesNames;
            int legendWidth = 0;
            foreach (string name in legend)
                legendWidth = Math.Max(legendWidth, TextRenderer.MeasureText(name, Font).Width + 20);
            legendWidth = Math.Min(legendWidth, ClientSize.Width / 3);
            for (int i = 0; i < legend.Count; i++)
            {
                Rectangle r = new Rectangle(ClientSize.Width - legendWidth, 10 + i * (Font.Height + 4), legendWidth, Font.Height);
                using (Brush brush = new SolidBrush(ColorOf(i)))
                    g.FillRectangle(brush, r.Left, r.Top + 2, 10, r.Height - 4);
                TextRenderer.DrawText(g, legend[i], Font, Rectangle.FromLTRB(r.Left + 14, r.Top, r.Right, r.Bottom), ForeColor, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }

            Rectangle area = Rectangle.FromLTRB(10, 10, ClientSize.Width - legendWidth - 10, ClientSize.Height - 10);
            if (area.Width < 20 || area.Height < 20)
                return;
            if (pie)
                DrawPie(g, area);
            else
                DrawAxesAndSeries(g, area, chartType == ChartType.BarChart || chartType == ChartType.Bar3DChart);
        }

        private void DrawPie(Graphics g, Rectangle area)
        {
            double[] values = data.Series[0];
            double total = 0;
            foreach (double v in values)
                total += Math.Abs(v);
            if (total == 0)
                return;
            int depth = Is3D ? Math.Max(6, area.Height / 12) : 0;
            int size = Math.Min(area.Width, area.Height - depth);
            int height = Is3D ? size / 2 : size;
            Rectangle circle = new Rectangle(area.Left + (area.Width - size) / 2, area.Top + (area.Height - depth - height) / 2, size, height);
            for (int layer = depth; layer >= 0; layer -= Math.Max(1, depth))
            {
                float angle = -90f;
                for (int i = 0; i < values.Length; i++)
                {
                    float sweep = (float)(Math.Abs(values[i]) / total * 360.0);
                    Color color = ColorOf(i);
                    if (layer > 0)
                        color = ControlPaint.Dark(color);
                    Rectangle r = circle;
                    r.Offset(0, layer);
                    using (Brush brush = new SolidBrush(color))
                        g.FillPie(brush, r, angle, sweep);
                    if (layer == 0 && sweep > 12)
                    {
                        double middle = (angle + sweep / 2) * Math.PI / 180;
                        PointF at = new PointF((float)(r.Left + r.Width / 2 + Math.Cos(middle) * r.Width / 3),
                                               (float)(r.Top + r.Height / 2 + Math.Sin(middle) * r.Height / 3));
                        string text = (Math.Abs(values[i]) / total).ToString("P0", CultureInfo.CurrentCulture);
                        SizeF s = g.MeasureString(text, Font);
                        g.DrawString(text, Font, Brushes.White, at.X - s.Width / 2, at.Y - s.Height / 2);
                    }
                    angle += sweep;
                }
                if (depth == 0)
                    break;
            }
        }

        private void DrawAxesAndSeries(Graphics g, Rectangle area, bool horizontal)
        {
            double min = 0, max = 0;
            foreach (double[] series in data.Series)
                foreach (double v in series)
                {
                    min = Math.Min(min, v);
                    max = Math.Max(max, v);
                }
            if (max == min)
                max = min + 1;

            int valueLabelWidth = 0;
            for (int t = 0; t <= 4; t++)
                valueLabelWidth = Math.Max(valueLabelWidth, TextRenderer.MeasureText(Tick(min, max, t).ToString("G4", CultureInfo.CurrentCulture), Font).Width);
            int categoryLabelWidth = 0;
            foreach (string label in data.Labels)
                categoryLabelWidth = Math.Max(categoryLabelWidth, TextRenderer.MeasureText(label, Font).Width);
            // The 3D chart types here only shift the top and right faces by a fixed 10 pixels. The
            // Infragistics chart draws its 3D types in a 3D view whose rotation can be set.
            int depth = Is3D ? 10 : 0;
            Rectangle plot = horizontal
                ? Rectangle.FromLTRB(area.Left + Math.Min(categoryLabelWidth, area.Width / 3) + 4, area.Top + depth, area.Right - depth, area.Bottom - Font.Height - 4)
                : Rectangle.FromLTRB(area.Left + valueLabelWidth + 4, area.Top + depth, area.Right - depth, area.Bottom - Font.Height - 4);
            if (plot.Width < 10 || plot.Height < 10)
                return;

            // Value axis: five ticks with grid lines.
            using (Pen grid = new Pen(Color.Gainsboro))
                for (int t = 0; t <= 4; t++)
                {
                    double value = Tick(min, max, t);
                    string text = value.ToString("G4", CultureInfo.CurrentCulture);
                    if (horizontal)
                    {
                        int x = ValuePos(plot, horizontal, value, min, max);
                        g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
                        TextRenderer.DrawText(g, text, Font, new Point(x - TextRenderer.MeasureText(text, Font).Width / 2, plot.Bottom + 2), ForeColor);
                    }
                    else
                    {
                        int y = ValuePos(plot, horizontal, value, min, max);
                        g.DrawLine(grid, plot.Left, y, plot.Right, y);
                        TextRenderer.DrawText(g, text, Font, new Rectangle(area.Left, y - Font.Height / 2, valueLabelWidth, Font.Height), ForeColor, TextFormatFlags.Right);
                    }
                }
            g.DrawRectangle(Pens.Gray, plot);

            int count = data.Labels.Count;
            float step = (horizontal ? plot.Height : plot.Width) / (float)count;
            for (int i = 0; i < count; i++)
            {
                float center = (horizontal ? plot.Top : plot.Left) + step * (i + 0.5f);
                Rectangle labelRect = horizontal
                    ? new Rectangle(area.Left, (int)(center - Font.Height / 2), plot.Left - area.Left - 4, Font.Height)
                    : new Rectangle((int)(center - step / 2), plot.Bottom + 2, (int)step, Font.Height);
                TextRenderer.DrawText(g, data.Labels[i], Font, labelRect, ForeColor,
                    (horizontal ? TextFormatFlags.Right : TextFormatFlags.HorizontalCenter) | TextFormatFlags.EndEllipsis);
            }

            int zero = ValuePos(plot, horizontal, 0, min, max);
            if (chartType == ChartType.LineChart || chartType == ChartType.Line3DChart)
            {
                for (int s = 0; s < data.Series.Count; s++)
                {
                    PointF[] points = new PointF[count];
                    for (int i = 0; i < count; i++)
                        points[i] = new PointF(plot.Left + step * (i + 0.5f), ValuePos(plot, false, data.Series[s][i], min, max));
                    using (Pen pen = new Pen(ColorOf(s), 2))
                    using (Brush brush = new SolidBrush(ControlPaint.Dark(ColorOf(s))))
                    using (Brush ribbon = new SolidBrush(ControlPaint.Light(ColorOf(s))))
                    {
                        if (depth > 0 && count > 1)
                            for (int i = 0; i + 1 < count; i++)
                                g.FillPolygon(ribbon, new[] { points[i], points[i + 1], new PointF(points[i + 1].X + depth, points[i + 1].Y - depth), new PointF(points[i].X + depth, points[i].Y - depth) });
                        if (count > 1)
                            g.DrawLines(pen, points);
                        foreach (PointF p in points)
                            g.FillEllipse(brush, p.X - 3, p.Y - 3, 6, 6);
                    }
                }
                return;
            }

            int seriesCount = data.Series.Count;
            float barThickness = step * 0.8f / seriesCount;
            for (int i = 0; i < count; i++)
                for (int s = 0; s < seriesCount; s++)
                {
                    float start = (horizontal ? plot.Top : plot.Left) + step * i + step * 0.1f + barThickness * s;
                    int end = ValuePos(plot, horizontal, data.Series[s][i], min, max);
                    RectangleF r = horizontal
                        ? RectangleF.FromLTRB(Math.Min(zero, end), start, Math.Max(zero, end), start + barThickness - 1)
                        : RectangleF.FromLTRB(start, Math.Min(zero, end), start + barThickness - 1, Math.Max(zero, end));
                    DrawBlock(g, r, ColorOf(s), depth);
                }
        }

        /// <summary>A column or bar; with depth, its top and right side are drawn as well.</summary>
        private static void DrawBlock(Graphics g, RectangleF r, Color color, int depth)
        {
            if (depth > 0)
            {
                using (Brush top = new SolidBrush(ControlPaint.Light(color)))
                    g.FillPolygon(top, new[] { new PointF(r.Left, r.Top), new PointF(r.Left + depth, r.Top - depth), new PointF(r.Right + depth, r.Top - depth), new PointF(r.Right, r.Top) });
                using (Brush side = new SolidBrush(ControlPaint.Dark(color)))
                    g.FillPolygon(side, new[] { new PointF(r.Right, r.Top), new PointF(r.Right + depth, r.Top - depth), new PointF(r.Right + depth, r.Bottom - depth), new PointF(r.Right, r.Bottom) });
            }
            using (Brush front = new SolidBrush(color))
                g.FillRectangle(front, r);
        }

        private static double Tick(double min, double max, int t)
        {
            return min + (max - min) * t / 4;
        }

        /// <summary>Pixel position of value along the value axis (x for bars, y otherwise).</summary>
        private static int ValuePos(Rectangle plot, bool horizontal, double value, double min, double max)
        {
            double fraction = (value - min) / (max - min);
            return horizontal ? plot.Left + (int)(fraction * plot.Width) : plot.Bottom - (int)(fraction * plot.Height);
        }
    }
}
