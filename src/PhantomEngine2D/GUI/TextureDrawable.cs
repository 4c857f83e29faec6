/*
 * Wraps a texture whose pixel size serves as an element's natural size. It is drawn untinted and
 * scaled to whatever rectangle it is given.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// A texture drawn stretched over an element's rectangle.
    /// </summary>
    public class TextureDrawable
    {
        public TextureDrawable(Texture2D texture)
        {
            Texture = texture;
        }

        public Texture2D Texture { get; }

        public Point Size
        {
            get { return new Point(Texture.Width, Texture.Height); }
        }

        public void Draw(SpriteBatch sprite, Rectangle rect)
        {
            sprite.Draw(Texture, rect, Color.White);
        }
    }
}
