/*
 * A focusable text field. A mouse press takes focus, Draw appends a caret to the shown text while
 * focused, and each keyboard change either deletes the last character or appends one character.
 * Only the letters a to z and space can be typed, and only Left Shift makes letters upper case.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PhantomEngine2D.InputManagers;
using System.Collections.Generic;

namespace PhantomEngine2D.GUI
{
    public class TextEditBox : TextBlock
    {
        /// <summary>
        /// Keys missing from this map, such as digits and punctuation, are never typed.
        /// </summary>
        static readonly Dictionary<Keys, char> c_keyMap;
        static TextEditBox()
        {
            c_keyMap = new Dictionary<Keys, char>();
            c_keyMap.Add(Keys.Q, 'q');
            c_keyMap.Add(Keys.W, 'w');
            c_keyMap.Add(Keys.E, 'e');
            c_keyMap.Add(Keys.R, 'r');
            c_keyMap.Add(Keys.T, 't');
            c_keyMap.Add(Keys.Y, 'y');
            c_keyMap.Add(Keys.U, 'u');
            c_keyMap.Add(Keys.I, 'i');
            c_keyMap.Add(Keys.O, 'o');
            c_keyMap.Add(Keys.P, 'p');
            c_keyMap.Add(Keys.A, 'a');
            c_keyMap.Add(Keys.S, 's');
            c_keyMap.Add(Keys.D, 'd');
            c_keyMap.Add(Keys.F, 'f');
            c_keyMap.Add(Keys.G, 'g');
            c_keyMap.Add(Keys.H, 'h');
            c_keyMap.Add(Keys.J, 'j');
            c_keyMap.Add(Keys.K, 'k');
            c_keyMap.Add(Keys.L, 'l');
            c_keyMap.Add(Keys.Z, 'z');
            c_keyMap.Add(Keys.X, 'x');
            c_keyMap.Add(Keys.C, 'c');
            c_keyMap.Add(Keys.V, 'v');
            c_keyMap.Add(Keys.B, 'b');
            c_keyMap.Add(Keys.N, 'n');
            c_keyMap.Add(Keys.M, 'm');
            c_keyMap.Add(Keys.Space, ' ');
        }

        public override void Draw(SpriteBatch sprite)
        {

            // A null or empty Text draws nothing but the caret while focused.
            if (Font != null && (!string.IsNullOrEmpty(Text) || Manager.FocusedElement == this))
            {
                // The caret goes only on this drawn copy; Text itself is unchanged.
                string showText = Text;

                if (Manager.FocusedElement == this)
                    showText += "|";

                sprite.DrawString(Font, showText,
                    new Vector2(m_bounds.X, m_bounds.Y),
                    TextColor);

            }
        }

        public override void OnKeyboardChanged()
        {
            // Backspace takes priority. While it is down, no character is added in the same
            // change, and only its press deletes.
            if (InputManager.CurrentKeyboardState.IsKeyDown(Keys.Back))
            {
                // Only the press edge deletes, so holding Backspace removes one character, and an
                // empty Text stays empty.
                if (Manager.PreviousKeyboardState.IsKeyUp(Keys.Back) && !string.IsNullOrEmpty(Text))
                    Text = Text.Substring(0, Text.Length - 1);
                return;
            }

            // Only LeftShift is read, so RightShift leaves letters in lower case.
            bool shift = InputManager.CurrentKeyboardState[Keys.LeftShift] == KeyState.Down;

            // At most one character is added per keyboard change. The first key found in the map
            // that has just gone down wins and the rest are ignored.
            foreach (var k in c_keyMap.Keys)
            {
                if (InputManager.CurrentKeyboardState.IsKeyDown(k) && Manager.PreviousKeyboardState.IsKeyUp(k))
                {
                    // With Shift held and Q newly pressed, 'Q' is appended; ToUpper leaves space
                    // unchanged.
                    Text += shift ? char.ToUpper(c_keyMap[k]).ToString() : c_keyMap[k].ToString();
                    break;
                }
            }
        }

        public override void OnMouseDown()
        {
            // Focus is taken before the base handler runs.
            Manager.FocusedElement = this;
            base.OnMouseDown();
        }
    }
}
