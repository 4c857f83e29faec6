using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PhantomEngine2D.InputManagers
{
    /// <summary>
    /// Pointer and keyboard state of the current update. The mouse stands in for touch; its
    /// position is mapped into the 480x800 virtual screen with the shift and scale Game1 sets.
    /// </summary>
    public static class InputManager
    {
        public static int shiftx;
        public static int shifty;
        public static double resize = 1;

        public static Point MousePosition;
        /// <summary>
        /// True only in the update in which a press begins.
        /// </summary>
        public static bool IsMouseDown;
        /// <summary>
        /// True while the button is held.
        /// </summary>
        public static bool IsMousePressed;
        public static KeyboardState CurrentKeyboardState;

        public static void Initialize()
        {
            IsMousePressed = Mouse.GetState().LeftButton == ButtonState.Pressed;
            CurrentKeyboardState = Keyboard.GetState();
        }

        public static void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            MousePosition = new Point((int)((mouse.X - shiftx) * resize), (int)((mouse.Y - shifty) * resize));
            bool pressed = mouse.LeftButton == ButtonState.Pressed;
            IsMouseDown = pressed && !IsMousePressed;
            IsMousePressed = pressed;
            CurrentKeyboardState = Keyboard.GetState();
        }
    }
}
