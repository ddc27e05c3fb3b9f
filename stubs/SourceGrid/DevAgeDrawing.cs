// Stand-in replacement for the DevAge.Drawing library (the part the SourceGrid stand-in uses),
// written from how the callers in src/ use it.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevAge.Drawing
{
    public enum ContentAlignment
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    public enum BackgroundColorStyle
    {
        Solid,
        Linear
    }

    /// <summary>One line of a border: a colour one pixel wide. An empty colour draws nothing.</summary>
    public struct BorderLine
    {
        public BorderLine(Color color)
        {
            Color = color;
        }

        internal Color Color { get; }
    }

    /// <summary>The four lines around a rectangle: the horizontal line draws its top and bottom,
    /// the vertical line its left and right.</summary>
    public struct RectangleBorder
    {
        public RectangleBorder(BorderLine horizontal, BorderLine vertical)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        internal BorderLine Horizontal { get; }

        internal BorderLine Vertical { get; }

        internal void Draw(Graphics graphics, Rectangle bounds)
        {
            Point topLeft = bounds.Location;
            Point topRight = new Point(bounds.Right - 1, bounds.Top);
            Point bottomLeft = new Point(bounds.Left, bounds.Bottom - 1);
            Point bottomRight = new Point(bounds.Right - 1, bounds.Bottom - 1);
            DrawPair(graphics, Horizontal, topLeft, topRight, bottomLeft, bottomRight);
            DrawPair(graphics, Vertical, topLeft, bottomLeft, topRight, bottomRight);
        }

        private static void DrawPair(Graphics graphics, BorderLine line, Point start1, Point end1, Point start2, Point end2)
        {
            if (!line.Color.IsEmpty)
            {
                using (Pen pen = new Pen(line.Color))
                {
                    graphics.DrawLine(pen, start1, end1);
                    graphics.DrawLine(pen, start2, end2);
                }
            }
        }
    }
}

namespace DevAge.Drawing.VisualElements
{
    /// <summary>The background of a column header: a solid or shaded fill of BackColor inside
    /// its Border.</summary>
    public class ColumnHeader
    {
        public RectangleBorder Border { get; set; } = new RectangleBorder(new BorderLine(SystemColors.ControlDark), new BorderLine(SystemColors.ControlDark));

        public Color BackColor { get; set; } = SystemColors.Control;

        public BackgroundColorStyle BackgroundColorStyle { get; set; } = BackgroundColorStyle.Linear;

        internal void Draw(Graphics graphics, Rectangle bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            if (BackgroundColorStyle == BackgroundColorStyle.Linear)
            {
                // Halfway to white at the top, the plain BackColor at the bottom.
                Color top = Color.FromArgb(BackColor.A, (BackColor.R + 255) / 2, (BackColor.G + 255) / 2, (BackColor.B + 255) / 2);
                using (Brush brush = new LinearGradientBrush(bounds, top, BackColor, LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush, bounds);
                }
            }
            else
            {
                using (Brush brush = new SolidBrush(BackColor))
                {
                    graphics.FillRectangle(brush, bounds);
                }
            }
            Border.Draw(graphics, bounds);
        }
    }
}
