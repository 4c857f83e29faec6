/*
 * Plays a horizontal strip of square frames from one texture, advancing one frame once more than
 * the given number of milliseconds has built up.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SymeVik.UIControls
{
    internal class AnimatedSprite
    {
        private Texture2D run;
        private int frameWidth;
        private int frameHeight;
        private int currentFrame;
        private int timeElapsed;
        /// <summary>
        /// Frame size equals the texture height, so a 600x100 strip has 6 frames.
        /// </summary>
        public int Frames => run.Width / frameWidth;
        private int timeForFrame = 100;

        public AnimatedSprite(Texture2D run,int timeForFrame)
        {
            this.timeForFrame = timeForFrame;
            this.run = run;
            this.frameWidth = this.frameHeight = run.Height;
        }

        public void Update(GameTime gameTime)
        {
            timeElapsed+= gameTime.ElapsedGameTime.Milliseconds;
            if(timeElapsed>timeForFrame)
            {
                currentFrame++;
                currentFrame%= Frames;
                // Leftover time past the threshold is discarded, and at most one frame advances
                // per Update however long the gap.
                timeElapsed = 0;
            }
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle rect)
        {
            Rectangle source = new Rectangle(currentFrame * frameWidth, 0,
                frameWidth, frameHeight);
            spriteBatch.Draw(run,rect,source,Color.White);
        }
    }
}
