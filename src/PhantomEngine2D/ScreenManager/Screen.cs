using Microsoft.Xna.Framework;

namespace PhantomEngine2D.ScreenManager
{
    /// <summary>
    /// A screen of the game, switched by name through ScreenManager.
    /// </summary>
    public abstract class Screen
    {
        protected Screen(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Called when the screen becomes the active one.
        /// </summary>
        public virtual bool OnActivateScreen()
        {
            return true;
        }

        /// <summary>
        /// Called when another screen takes its place.
        /// </summary>
        public virtual void OnDeactivateScreen()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }
}
