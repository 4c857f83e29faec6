/*
 * Arranges children in rows of countEllWidth each. OnMeasure sums the widths in each row and adds
 * up the row heights, and OnLayout places each child at its measured size, starting every new row
 * below the tallest child of the row before.
 */
using Microsoft.Xna.Framework;
using System;

namespace PhantomEngine2D.GUI
{
    public class WrapPanel : GuiContainer
    {
        private GuiOrientation m_orientation = GuiOrientation.Horizontal;

        /// <summary>
        /// With 0, the default, or 1, the row test passes after every child, so each child gets a
        /// row of its own.
        /// </summary>
        int _count_width=0;

        public int countEllWidth 
        {
            get 
            {
                return _count_width;
            }
            set 
            {
                if (_count_width != value)
                {
                    _count_width = value;
                    Invalidate();
                }
            }
        }


        protected override void OnLayout(Rectangle rect)
        {
            int left = 0;
            int top = 0;
            int countcur = 0;
            int height = 0;
            Rectangle r = new Rectangle();
            foreach (var c in m_children)
            {
                r.X = rect.X + left;
                r.Y = rect.Y + top;
                r.Width = c.MeasureSize.X;
                r.Height = c.MeasureSize.Y;
                left += r.Width;
                height = Math.Max(height, r.Height);
                countcur++;
                if (countcur >= _count_width)
                {
                    countcur = 0;
                    top += height;
                    left = 0;
                    height = 0;
                }
                // With 2 per row and children of 30×10, 40×20 and 50×15, they land at (0,0),
                // (30,0) and (0,20).
                c.Layout(r);
            }
        }

        protected override Point OnMeasure(Point point)
        {
            int ww=0;
            int hh=0;
            int countcur = 0;
            int w = 0,h=0;
            foreach (var c in m_children)
            {
                var s = c.Measure(point);

                w += s.X;
                h = Math.Max(h, s.Y);
                countcur++;

                if (countcur >= _count_width)
                {
                    countcur = 0;
                    ww = Math.Max(ww, w);
                    w = 0;
                    hh += h;
                    h = 0;
                }
            }
            // Adds the last, partly filled row; if the children filled their rows exactly, w and h
            // are already 0. The same example measures 70 wide by 35 high.
            hh += h;
            ww = Math.Max(ww, w);
            return new Point(ww, hh);
        }
    }
}
