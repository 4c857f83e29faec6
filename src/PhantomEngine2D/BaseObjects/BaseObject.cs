using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.BaseObjects
{
    /// <summary>
    /// A sprite that plays its frames in a fixed rectangle at fps frames per second.
    /// </summary>
    public class BaseObject
    {
        protected Texture2D[] textures;
        protected Rectangle rect;
        private int frame;
        private double elapsed;

        public int fps { get; set; }

        public BaseObject(int x, int y, Texture2D[] textures, int width, int height)
        {
            this.textures = textures;
            rect = new Rectangle(x, y, width, height);
        }

        public virtual void Update(GameTime gameTime)
        {
            if (fps <= 0)
            {
                return;
            }
            elapsed += gameTime.ElapsedGameTime.TotalSeconds;
            while (elapsed >= 1.0 / fps)
            {
                elapsed -= 1.0 / fps;
                frame = (frame + 1) % textures.Length;
            }
        }

        /// <summary>
        /// Draws the current frame, inside the caller's Begin and End.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            spriteBatch.Draw(textures[frame], rect, Color.White);
        }
    }
}
