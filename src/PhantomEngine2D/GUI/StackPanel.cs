/*
 * Stacks children along one axis. Measuring sums their sizes along that axis and takes the largest
 * size across it. Layout gives each child a slot as long as its measured size, starting at the
 * panel's top or left edge.
 */
using System;
using Microsoft.Xna.Framework;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// Places its children one after another, in a column or in a row.
    /// </summary>
    public class StackPanel : GuiContainer
    {
        public GuiOrientation Orientation { get; set; } = GuiOrientation.Vertical;

        protected override Point OnMeasure(Point available)
        {
            int along = 0;
            int across = 0;
            foreach (var c in m_children)
            {
                Point s = c.Measure(available);
                if (Orientation == GuiOrientation.Vertical)
                {
                    // In a column, heights add up and the widest child sets the width, so three
                    // children 40 high give 120.
                    along += s.Y;
                    across = Math.Max(across, s.X);
                }
                else
                {
                    along += s.X;
                    across = Math.Max(across, s.Y);
                }
            }
            return Orientation == GuiOrientation.Vertical ? new Point(across, along) : new Point(along, across);
        }

        protected override void OnLayout(Rectangle rect)
        {
            int pos = 0;
            foreach (var c in m_children)
            {
                if (Orientation == GuiOrientation.Vertical)
                {
                    // This relies on MeasureSize from the last Measure, which the manager runs
                    // before Layout. The slot spans the panel's full width, so the child's own
                    // HAlignment and margins apply inside it.
                    c.Layout(new Rectangle(rect.X, rect.Y + pos, rect.Width, c.MeasureSize.Y));
                    pos += c.MeasureSize.Y;
                }
                else
                {
                    c.Layout(new Rectangle(rect.X + pos, rect.Y, c.MeasureSize.X, rect.Height));
                    pos += c.MeasureSize.X;
                }
            }
        }
    }
}
