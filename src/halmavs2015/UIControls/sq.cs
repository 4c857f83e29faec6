/*
 * Struct holding a screen rectangle, a texture and a board position, each set by its constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace halmavs2015.UIControls
{
    struct sq
    {
        public Rectangle pos;
        public Texture2D texture;
        public Vector2 PosOnBoard;

        public sq(Rectangle r, Texture2D t, Vector2 PosOnBoard)
        {
            pos = r;
            this.PosOnBoard = PosOnBoard;
            texture = t;
        }
    }
}
