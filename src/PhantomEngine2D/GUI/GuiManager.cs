using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PhantomEngine2D.InputManagers;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// Lays out a tree of elements in its rectangle, hands a press to the element under the
    /// pointer and a change of the keyboard to the focused element, and draws the tree.
    /// </summary>
    public class GuiManager
    {
        private Rectangle m_bounds;
        private GuiElement m_root;
        private bool m_layoutValid;
        private KeyboardState m_keyboard;

        public GuiManager(Rectangle bounds)
        {
            m_bounds = bounds;
            m_keyboard = InputManager.CurrentKeyboardState;
        }

        public GuiElement RootElement
        {
            get { return m_root; }
            set
            {
                m_root = value;
                m_root.m_manager = this;
                m_layoutValid = false;
            }
        }

        public GuiElement FocusedElement { get; set; }

        /// <summary>
        /// The keyboard as it was before the change now handed to the focused element.
        /// </summary>
        public KeyboardState PreviousKeyboardState { get; private set; }

        /// <summary>
        /// The element pressed and still held.
        /// </summary>
        public GuiElement PressedElement { get; private set; }

        public void InvalidateLayout()
        {
            m_layoutValid = false;
        }

        private void EnsureLayout()
        {
            if (!m_layoutValid && m_root != null)
            {
                m_layoutValid = true;
                m_root.Measure(new Point(m_bounds.Width, m_bounds.Height));
                m_root.Layout(m_bounds);
            }
        }

        /// <summary>
        /// A press taken by an element is used up, so nothing else, such as the screen that its
        /// Click opens, takes it again.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            EnsureLayout();
            if (InputManager.IsMouseDown && m_root != null)
            {
                FocusedElement = null;
                PressedElement = m_root.HitTest(InputManager.MousePosition);
                if (PressedElement != null)
                {
                    InputManager.IsMouseDown = false;
                    PressedElement.OnMouseDown();
                }
            }
            else if (!InputManager.IsMousePressed)
            {
                PressedElement = null;
            }
            if (InputManager.CurrentKeyboardState != m_keyboard)
            {
                PreviousKeyboardState = m_keyboard;
                m_keyboard = InputManager.CurrentKeyboardState;
                FocusedElement?.OnKeyboardChanged();
            }
        }

        /// <summary>
        /// Draws inside the caller's Begin and End.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch sb)
        {
            EnsureLayout();
            if (m_root != null && m_root.IsVisible)
            {
                m_root.Draw(sb);
            }
        }
    }
}
