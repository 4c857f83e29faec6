using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// Base of every GUI element. Measure gives the size the element wants, margins included;
    /// Layout places it in the rectangle its parent offers, by its alignments and margins.
    /// </summary>
    public abstract class GuiElement
    {
        internal GuiManager m_manager;
        internal GuiElement m_parent;
        protected Rectangle m_bounds;
        private bool m_isVisible = true;

        /// <summary>
        /// The manager of the tree the element stands in.
        /// </summary>
        public GuiManager Manager
        {
            get { return m_manager ?? m_parent?.Manager; }
        }

        public int MarginVert { get; set; }
        public int MarginHoriz { get; set; }
        public GuiAlignment VAlignment { get; set; } = GuiAlignment.Center;
        public GuiAlignment HAlignment { get; set; } = GuiAlignment.Center;

        /// <summary>
        /// A fixed width or height; 0 takes the measured one.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// A hidden element takes no room and no input.
        /// </summary>
        public bool IsVisible
        {
            get { return m_isVisible; }
            set
            {
                if (m_isVisible != value)
                {
                    m_isVisible = value;
                    Invalidate();
                }
            }
        }

        public event EventHandler Click;

        /// <summary>
        /// The size of the last Measure, margins included.
        /// </summary>
        public Point MeasureSize { get; private set; }

        public Point Measure(Point available)
        {
            if (!IsVisible)
            {
                return MeasureSize = Point.Zero;
            }
            Point size = OnMeasure(new Point(available.X - 2 * MarginHoriz, available.Y - 2 * MarginVert));
            if (Width > 0) size.X = Width;
            if (Height > 0) size.Y = Height;
            return MeasureSize = new Point(size.X + 2 * MarginHoriz, size.Y + 2 * MarginVert);
        }

        public void Layout(Rectangle rect)
        {
            Rectangle inner = new Rectangle(rect.X + MarginHoriz, rect.Y + MarginVert, rect.Width - 2 * MarginHoriz, rect.Height - 2 * MarginVert);
            int width = HAlignment == GuiAlignment.Stretch ? inner.Width : MeasureSize.X - 2 * MarginHoriz;
            int height = VAlignment == GuiAlignment.Stretch ? inner.Height : MeasureSize.Y - 2 * MarginVert;
            m_bounds = new Rectangle(Align(HAlignment, inner.X, inner.Width, width), Align(VAlignment, inner.Y, inner.Height, height), width, height);
            OnLayout(m_bounds);
        }

        private static int Align(GuiAlignment alignment, int start, int space, int size)
        {
            if (alignment == GuiAlignment.Far) return start + space - size;
            if (alignment == GuiAlignment.Center) return start + (space - size) / 2;
            return start;
        }

        protected virtual Point OnMeasure(Point available)
        {
            return Point.Zero;
        }

        protected virtual void OnLayout(Rectangle rect)
        {
        }

        /// <summary>
        /// Asks the manager to lay the tree out again.
        /// </summary>
        public void Invalidate()
        {
            Manager?.InvalidateLayout();
        }

        public virtual void Draw(SpriteBatch sprite)
        {
        }

        /// <summary>
        /// The pointer was pressed on the element: raises Click.
        /// </summary>
        public virtual void OnMouseDown()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnKeyboardChanged()
        {
        }

        /// <summary>
        /// The element under the point, or null.
        /// </summary>
        internal virtual GuiElement HitTest(Point point)
        {
            return IsVisible && m_bounds.Contains(point) ? this : null;
        }
    }
}
