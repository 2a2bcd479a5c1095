// Stand-in for the WPF Toolkit's charting controls (System.Windows.Controls.DataVisualization.Toolkit),
// which no package registry serves. Only the members DataPlotPage calls: a Chart that draws each
// LineSeries' items as a line scaled to its bounds, the time (Key) across and the value up.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public class LineSeries : Control
    {
        public object Title { get; set; }
        public string IndependentValuePath { get; set; }
        public string DependentValuePath { get; set; }
        /// <summary>
        /// A plain property here, so setting it or changing its items does not redraw the Chart,
        /// unlike the toolkit, where ItemsSource is a dependency property whose changes update the
        /// series.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }

        internal Point[] Values()
        {
            if (ItemsSource == null) return new Point[0];
            return ItemsSource.Cast<object>().Select(item => new Point(Number(item, IndependentValuePath), Number(item, DependentValuePath))).ToArray();
        }

        static double Number(object item, string path)
        {
            object value = item.GetType().GetProperty(path).GetValue(item, null);
            return value is DateTime ? ((DateTime)value).Ticks : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }

    public class Chart : Control
    {
        readonly ObservableCollection<LineSeries> series = new ObservableCollection<LineSeries>();
        object title;

        public Chart()
        {
            series.CollectionChanged += (s, e) => InvalidateVisual();
        }

        public Collection<LineSeries> Series { get { return series; } }

        public object Title
        {
            get { return title; }
            set { title = value; InvalidateVisual(); }
        }

        /// <summary>
        /// Draws only the title, the lines and their titles, with no axes or legend box, unlike the
        /// toolkit Chart, which generates axes for its series.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            var typeface = new Typeface("Segoe UI");
            double top = 0;
            if (title != null)
            {
                dc.DrawText(new FormattedText(title.ToString(), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, 14, Brushes.Black), new Point(4, 0));
                top = 20;
            }
            var lines = series.Select(s => s.Values()).ToArray();
            var all = lines.SelectMany(p => p).ToArray();
            if (all.Length == 0) return;
            double minX = all.Min(p => p.X), maxX = all.Max(p => p.X), minY = all.Min(p => p.Y), maxY = all.Max(p => p.Y);
            double width = Math.Max(1, ActualWidth), height = Math.Max(1, ActualHeight - top);
            for (int i = 0; i < lines.Length; i++)
            {
                Brush brush = series[i].Foreground ?? Brushes.Black;
                var points = lines[i].Select(p => new Point((p.X - minX) / Math.Max(1e-9, maxX - minX) * width,
                    top + height - (p.Y - minY) / Math.Max(1e-9, maxY - minY) * height)).ToArray();
                for (int j = 1; j < points.Length; j++)
                    dc.DrawLine(new Pen(brush, 1), points[j - 1], points[j]);
                dc.DrawText(new FormattedText(Convert.ToString(series[i].Title), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, 11, brush), new Point(width - 120, top + 14 * i));
            }
        }
    }
}
