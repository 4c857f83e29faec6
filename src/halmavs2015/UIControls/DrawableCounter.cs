/*
 * Struct holding a screen rectangle, a texture, a board position and an IsWhite flag, all filled
 * by its constructor from its four arguments.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace halmavs2015.UIControls
{
    public struct DrawableCounter
    {
        public Rectangle pos;
        public Texture2D texture;
        public bool IsWhite;
        public Vector2 PosOnBoard;

        public DrawableCounter(Rectangle r, Texture2D t, Vector2 PosOnB, bool white)
            : this()
        {
            pos = r;
            texture = t;
            IsWhite = white;
            this.PosOnBoard = PosOnB;
        }
    }
}
