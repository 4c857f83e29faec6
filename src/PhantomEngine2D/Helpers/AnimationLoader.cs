/*
 * Loads numbered animation frames through the content manager in index order. Prefix "walk" with
 * count 3 loads walk0, walk1 and walk2, and a count of 0 gives an empty array.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.Helpers
{
    public static class AnimationLoader
    {
        /// <summary>
        /// Loads the frames prefix + 0 to prefix + (count - 1).
        /// </summary>
        public static Texture2D[] Load(ContentManager content, string prefix, int count)
        {
            Texture2D[] frames = new Texture2D[count];
            for (int i = 0; i < count; i++)
            {
                frames[i] = content.Load<Texture2D>(prefix + i);
            }
            return frames;
        }
    }
}
