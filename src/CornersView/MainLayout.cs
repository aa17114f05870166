/*
 * Renders a five-spoke level chart: a gray outline with every level at 1, then the current levels
 * on top as a half-transparent red shape. Both shapes come from Corners, so they share one centre
 * and scale. Assigning ArrayLevels redraws through InvalidateVisual, but writing into the same
 * array's items does not.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace CornersView
{
    /// <summary>
    /// Draws five levels as a five-cornered shape: corner i lies on the i-th of five spokes,
    /// the first pointing up, at its level (0..1) times the full radius.
    /// </summary>
    public class MainLayout : FrameworkElement
    {
        private const double dRadius = 250;
        private float[] _ArrayLevels = new float[5];

        public MainLayout()
        {
            // Fixing the size to the diameter puts the centre (dRadius, dRadius) in the middle of
            // the element.
            Width = 2 * dRadius;
            Height = 2 * dRadius;
        }

        public float[] ArrayLevels
        {
            get { return _ArrayLevels; }
            set
            {
                _ArrayLevels = value;
                InvalidateVisual();
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawGeometry(null, new Pen(Brushes.Gray, 2), Corners(new float[] { 1, 1, 1, 1, 1 }));
            drawingContext.DrawGeometry(new SolidColorBrush(Color.FromArgb(0x80, 0xE0, 0x20, 0x20)), new Pen(Brushes.Red, 3), Corners(_ArrayLevels));
        }

        private static StreamGeometry Corners(float[] levels)
        {
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                for (int i = 0; i < 5; i++)
                {
                    // WPF's y axis points down, so -π/2 is straight up and each next corner turns
                    // 72° clockwise.
                    double dAngle = -Math.PI / 2 + i * 2 * Math.PI / 5;
                    // levels needs at least five items; level 0.5 at i=0 gives (250, 125), and
                    // level 0 puts the corner on the centre.
                    Point corner = new Point(dRadius + levels[i] * dRadius * Math.Cos(dAngle), dRadius + levels[i] * dRadius * Math.Sin(dAngle));
                    if (i == 0)
                    {
                        // A closed figure joins the last corner back to this first one.
                        context.BeginFigure(corner, true, true);
                    }
                    else
                    {
                        context.LineTo(corner, true, false);
                    }
                }
            }
            return geometry;
        }
    }
}
