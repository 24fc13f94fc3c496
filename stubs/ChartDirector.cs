/*
 * Stand-in for the ChartDirector charting library, which no package registry serves. It holds
 * only the members that the program calls and renders plainly with System.Drawing: makeChart
 * writes an image of the chart's size with its background colour, a pie's slices in proportion to
 * their data with its legend, and each data set of a line chart as a line across the plot area.
 * Axis labels, sector labels, lighting effects and the legend's text markup are not drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;

namespace ChartDirector
{
    public class Chart
    {
        /// <summary>
        /// Colours are 0xAARRGGBB where AA is transparency: 0x00 opaque, 0xFF invisible.
        /// </summary>
        public const int Transparent = unchecked((int)0xff000000);

        /// <summary>
        /// The palette index of the first data colour.
        /// </summary>
        public const int DataColor = 8;

        public const int Top = 8;

        public const int TopCenter = 8;

        public static readonly int[] whiteOnBlackPalette = new int[]
        {
            0x000000, 0xffffff, 0xffffff, 0x808080, 0x808080, 0x808080, 0xffffff, 0xffffff,
            0xff6666, 0x66ff66, 0x6666ff, 0xffff66, 0xff66ff, 0x66ffff, 0xffa05f, 0x00f0b4
        };

        /// <summary>
        /// Names a lighting effect; this stand-in draws no effects.
        /// </summary>
        public static int softLighting(int direction)
        {
            return direction;
        }

        internal static Color ToColor(int color)
        {
            return Color.FromArgb(255 - ((color >> 24) & 0xff), (color >> 16) & 0xff, (color >> 8) & 0xff, color & 0xff);
        }

        internal static Font ToFont(string font, double size)
        {
            bool bold = font.EndsWith(" Bold");
            return new Font(bold ? font.Substring(0, font.Length - 5) : font, (float)size, bold ? FontStyle.Bold : FontStyle.Regular);
        }
    }

    public abstract class BaseChart
    {
        protected int width;
        protected int height;
        protected int backgroundColor = 0xffffff;
        protected int[] palette = (int[])Chart.whiteOnBlackPalette.Clone();
        protected LegendBox legend;

        protected BaseChart(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// edgeColor is ignored in this stub, while ChartDirector draws a border of that colour
        /// around the chart.
        /// </summary>
        public void setBackground(int color, int edgeColor)
        {
            backgroundColor = color;
        }

        public void setColors(int[] colors)
        {
            palette = (int[])colors.Clone();
        }

        /// <summary>
        /// Writes colors into the palette from index start on, growing it where needed.
        /// </summary>
        public void setColors(int start, int[] colors)
        {
            if (palette.Length < start + colors.Length)
            {
                Array.Resize(ref palette, start + colors.Length);
            }
            colors.CopyTo(palette, start);
        }

        protected int DataColorOf(int index)
        {
            return palette[Chart.DataColor + index % (palette.Length - Chart.DataColor)];
        }

        protected abstract void Draw(Graphics g);

        /// <summary>
        /// Renders the chart into an image file: JPEG for a .jpg or .jpeg name, else PNG.
        /// </summary>
        public bool makeChart(string fileName)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Chart.ToColor(backgroundColor));
                Draw(g);

                string extension = Path.GetExtension(fileName).ToLowerInvariant();
                // A name ending in .gif or .bmp still gets PNG data in this stub, while
                // ChartDirector writes the format its extension names.
                bitmap.Save(fileName, extension == ".jpg" || extension == ".jpeg" ? ImageFormat.Jpeg : ImageFormat.Png);
            }
            return true;
        }
    }

    public class PieChart : BaseChart
    {
        private int centerX;
        private int centerY;
        private int radius;
        private double[] data = new double[0];
        private string[] labels = new string[0];

        public PieChart(int width, int height) : base(width, height)
        {
            centerX = width / 2;
            centerY = height / 2;
            radius = Math.Min(width, height) / 3;
        }

        public void setPieSize(int x, int y, int r)
        {
            centerX = x;
            centerY = y;
            radius = r;
        }

        public void setData(double[] data, string[] labels)
        {
            this.data = data;
            this.labels = labels;
        }

        /// <summary>
        /// Sector labels are not drawn by this stand-in.
        /// </summary>
        public void setLabelStyle(string font, double fontSize, int fontColor)
        {
        }

        public LegendBox addLegend(int x, int y, bool vertical, string font, double fontSize)
        {
            legend = new LegendBox(x, y, vertical ? 1 : 0, font, fontSize);
            return legend;
        }

        protected override void Draw(Graphics g)
        {
            double total = 0;
            foreach (double value in data)
            {
                total += value;
            }

            // A pie whose data sums to zero (a drive with no partition) draws no slice.
            float start = -90;
            for (int i = 0; total > 0 && i < data.Length; i++)
            {
                float sweep = (float)(data[i] / total * 360);
                using (Brush brush = new SolidBrush(Chart.ToColor(DataColorOf(i))))
                {
                    g.FillPie(brush, centerX - radius, centerY - radius, 2 * radius, 2 * radius, start, sweep);
                }
                start += sweep;
            }

            if (legend != null)
            {
                List<LegendBox.Entry> entries = new List<LegendBox.Entry>();
                for (int i = 0; i < data.Length; i++)
                {
                    entries.Add(new LegendBox.Entry(DataColorOf(i), i < labels.Length ? labels[i] : "", data[i].ToString()));
                }
                legend.Draw(g, entries);
            }
        }
    }

    public class XYChart : BaseChart
    {
        private Rectangle plotArea;
        private int plotBackgroundColor = Chart.Transparent;
        private int plotEdgeColor = Chart.Transparent;
        private bool clipping;
        private Axis x = new Axis();
        private Axis y = new Axis();
        private List<LineLayer> layers = new List<LineLayer>();

        /// <summary>
        /// edgeColor and raisedEffect are ignored in this stub, while ChartDirector draws the
        /// chart's border with them.
        /// </summary>
        public XYChart(int width, int height, int bgColor, int edgeColor, int raisedEffect) : base(width, height)
        {
            backgroundColor = bgColor;
            plotArea = new Rectangle(0, 0, width, height);
        }

        /// <summary>
        /// altBgColor, hGridColor and vGridColor are ignored in this stub, so the plot area gets no
        /// alternating bands or grid lines, which ChartDirector draws.
        /// </summary>
        public void setPlotArea(int x, int y, int width, int height, int bgColor, int altBgColor, int edgeColor, int hGridColor, int vGridColor)
        {
            plotArea = new Rectangle(x, y, width, height);
            plotBackgroundColor = bgColor;
            plotEdgeColor = edgeColor;
        }

        public void setClipping()
        {
            clipping = true;
        }

        public LegendBox addLegend2(int x, int y, int noOfCols, string font, double fontSize)
        {
            legend = new LegendBox(x, y, noOfCols, font, fontSize);
            return legend;
        }

        public Axis xAxis()
        {
            return x;
        }

        public Axis yAxis()
        {
            return y;
        }

        public LineLayer addLineLayer2()
        {
            LineLayer layer = new LineLayer();
            layers.Add(layer);
            return layer;
        }

        protected override void Draw(Graphics g)
        {
            using (Brush brush = new SolidBrush(Chart.ToColor(plotBackgroundColor)))
            using (Pen edge = new Pen(Chart.ToColor(plotEdgeColor)))
            {
                g.FillRectangle(brush, plotArea);
                g.DrawRectangle(edge, plotArea);
            }
            x.Draw(g, plotArea.Left, plotArea.Bottom, plotArea.Right, plotArea.Bottom);
            y.Draw(g, plotArea.Left, plotArea.Top, plotArea.Left, plotArea.Bottom);

            // The y scale runs from 0 to the largest value of all data sets.
            double max = 0;
            foreach (LineLayer layer in layers)
            {
                foreach (LineLayer.DataSet set in layer.dataSets)
                {
                    foreach (double value in set.data)
                    {
                        max = Math.Max(max, value);
                    }
                }
            }

            if (clipping)
            {
                g.SetClip(plotArea);
            }
            List<LegendBox.Entry> entries = new List<LegendBox.Entry>();
            foreach (LineLayer layer in layers)
            {
                foreach (LineLayer.DataSet set in layer.dataSets)
                {
                    DrawLine(g, layer, set, max);
                    entries.Add(new LegendBox.Entry(set.color, set.name, ""));
                }
            }
            g.ResetClip();

            if (legend != null)
            {
                legend.Draw(g, entries);
            }
        }

        private void DrawLine(Graphics g, LineLayer layer, LineLayer.DataSet set, double max)
        {
            List<PointF> points = new List<PointF>();
            for (int i = 0; i < set.data.Length; i++)
            {
                // With x data on a date scale a point sits at its time, else the points are spread
                // evenly; points before the scale's start are left out.
                double position = set.data.Length > 1 ? (double)i / (set.data.Length - 1) : 0;
                if (layer.xData != null && i < layer.xData.Length && x.hasDateScale)
                {
                    position = (layer.xData[i] - x.dateStart).TotalSeconds / (x.dateEnd - x.dateStart).TotalSeconds;
                    if (position < 0)
                    {
                        continue;
                    }
                }
                double level = max > 0 ? set.data[i] / max : 0;
                points.Add(new PointF((float)(plotArea.Left + position * plotArea.Width), (float)(plotArea.Bottom - level * plotArea.Height)));
            }

            if (points.Count > 1)
            {
                using (Pen pen = new Pen(Chart.ToColor(set.color), layer.lineWidth))
                {
                    g.DrawLines(pen, points.ToArray());
                }
            }
        }
    }

    public class Axis
    {
        internal bool hasDateScale;
        internal DateTime dateStart;
        internal DateTime dateEnd;
        private int lineWidth = 1;
        private int axisColor = 0x000000;

        /// <summary>
        /// Ticks are not drawn by this stand-in.
        /// </summary>
        public void setTickDensity(int majorTickSpacing, int minorTickSpacing)
        {
        }

        public void setWidth(int width)
        {
            lineWidth = width;
        }

        public void setColors(int axisColor, int labelColor, int titleColor)
        {
            this.axisColor = axisColor;
        }

        public void setDateScale(DateTime lowerLimit, DateTime upperLimit)
        {
            hasDateScale = upperLimit > lowerLimit;
            dateStart = lowerLimit;
            dateEnd = upperLimit;
        }

        /// <summary>
        /// Axis labels are not drawn by this stand-in.
        /// </summary>
        public void setLabelFormat(string format)
        {
        }

        internal void Draw(Graphics g, int x1, int y1, int x2, int y2)
        {
            using (Pen pen = new Pen(Chart.ToColor(axisColor), lineWidth))
            {
                g.DrawLine(pen, x1, y1, x2, y2);
            }
        }
    }

    public class LineLayer
    {
        internal class DataSet
        {
            internal double[] data;
            internal int color;
            internal string name;
        }

        internal List<DataSet> dataSets = new List<DataSet>();
        internal DateTime[] xData;
        internal int lineWidth = 1;

        public void setXData(DateTime[] xData)
        {
            this.xData = xData;
        }

        public void addDataSet(double[] data, int color, string name)
        {
            dataSets.Add(new DataSet { data = (double[])data.Clone(), color = color, name = name });
        }

        /// <summary>
        /// Lines are drawn without a border in this stand-in.
        /// </summary>
        public void setBorderColor(int color, int effect)
        {
        }

        public void setLineWidth(int width)
        {
            lineWidth = width;
        }
    }

    public class LegendBox
    {
        internal class Entry
        {
            internal int color;
            internal string label;
            internal string value;

            internal Entry(int color, string label, string value)
            {
                this.color = color;
                this.label = label;
                this.value = value;
            }
        }

        private int x;
        private int y;
        private int columns;
        private string font;
        private double fontSize;
        private int alignment = -1;
        private int fontColor = 0x000000;
        private int backgroundColor = Chart.Transparent;
        private int width;
        private string text = "{label}";

        /// <summary>
        /// columns is 1 for one entry a line, 0 for all entries on one line.
        /// </summary>
        internal LegendBox(int x, int y, int columns, string font, double fontSize)
        {
            this.x = x;
            this.y = y;
            this.columns = columns;
            this.font = font;
            this.fontSize = fontSize;
        }

        /// <summary>
        /// Chart.TopCenter puts the box's top centre at its point; otherwise its top left.
        /// </summary>
        public void setAlignment(int alignment)
        {
            this.alignment = alignment;
        }

        public void setFontColor(int color)
        {
            fontColor = color;
        }

        /// <summary>
        /// edgeColor is ignored in this stub, while ChartDirector draws the legend box's border in
        /// that colour.
        /// </summary>
        public void setBackground(int color, int edgeColor)
        {
            backgroundColor = color;
        }

        public void setWidth(int width)
        {
            this.width = width;
        }

        /// <summary>
        /// An entry's text: {label} and {value} are filled in and the &lt;*...*&gt; markup is dropped.
        /// </summary>
        public void setText(string text)
        {
            this.text = text;
        }

        internal void Draw(Graphics g, List<Entry> entries)
        {
            entries = entries.FindAll(e => !string.IsNullOrEmpty(e.label));
            if (entries.Count == 0)
            {
                return;
            }

            using (Font textFont = Chart.ToFont(font, fontSize))
            using (Brush textBrush = new SolidBrush(Chart.ToColor(fontColor)))
            {
                int box = textFont.Height;
                int perLine = columns > 0 ? columns : entries.Count;
                string[] texts = new string[entries.Count];
                int cellWidth = 0;
                for (int i = 0; i < entries.Count; i++)
                {
                    texts[i] = Regex.Replace(text.Replace("{label}", entries[i].label).Replace("{value}", entries[i].value), @"<\*.*?\*>", " ").Trim();
                    cellWidth = Math.Max(cellWidth, box + 4 + (int)g.MeasureString(texts[i], textFont).Width + 8);
                }
                int lines = (entries.Count + perLine - 1) / perLine;
                int boxWidth = width > 0 ? width : cellWidth * Math.Min(perLine, entries.Count);
                int left = alignment == Chart.TopCenter ? x - boxWidth / 2 : x;

                using (Brush background = new SolidBrush(Chart.ToColor(backgroundColor)))
                {
                    g.FillRectangle(background, left, y, boxWidth, lines * (box + 4));
                }
                for (int i = 0; i < entries.Count; i++)
                {
                    int cellLeft = left + (i % perLine) * cellWidth;
                    int cellTop = y + (i / perLine) * (box + 4) + 2;
                    using (Brush swatch = new SolidBrush(Chart.ToColor(entries[i].color)))
                    {
                        g.FillRectangle(swatch, cellLeft, cellTop, box, box);
                    }
                    g.DrawString(texts[i], textFont, textBrush, cellLeft + box + 4, cellTop);
                }
            }
        }
    }
}
