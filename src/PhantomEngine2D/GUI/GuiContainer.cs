/*
 * Overlays its children. Measuring takes the largest width and the largest height among them, and
 * layout offers each child the container's whole rectangle. Drawing goes in the order the children
 * were added, and hit testing goes in reverse, so the child added last wins where they overlap.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// Places every child in its whole area, each by its own alignments and margins.
    /// </summary>
    public class GuiContainer : GuiElement
    {
        protected List<GuiElement> m_children = new List<GuiElement>();

        public void AddElement(GuiElement element)
        {
            // Setting the parent lets the child reach the manager through Manager. Before the
            // container itself is in a managed tree, these Invalidate calls do nothing.
            element.m_parent = this;
            m_children.Add(element);
            Invalidate();
        }

        protected override Point OnMeasure(Point available)
        {
            Point size = Point.Zero;
            foreach (var c in m_children)
            {
                Point s = c.Measure(available);
                // Width and height maxima are taken separately, so children of 100x20 and 40x60
                // give 100x60.
                size = new Point(System.Math.Max(size.X, s.X), System.Math.Max(size.Y, s.Y));
            }
            return size;
        }

        protected override void OnLayout(Rectangle rect)
        {
            foreach (var c in m_children)
            {
                c.Layout(rect);
            }
        }

        public override void Draw(SpriteBatch sprite)
        {
            foreach (var c in m_children)
            {
                if (c.IsVisible)
                {
                    c.Draw(sprite);
                }
            }
        }

        /// <summary>
        /// Only children take input; the last added lies on top.
        /// </summary>
        internal override GuiElement HitTest(Point point)
        {
            // A hidden container hides all its children from input as well.
            if (!IsVisible)
            {
                return null;
            }
            for (int i = m_children.Count - 1; i >= 0; i--)
            {
                GuiElement hit = m_children[i].HitTest(point);
                if (hit != null)
                {
                    return hit;
                }
            }
            return null;
        }
    }
}
