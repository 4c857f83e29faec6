using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PhantomEngine2D.ScreenManager
{
    /// <summary>
    /// Holds the screens and runs the active one. A screen asked for before Initialize is
    /// activated by Initialize.
    /// </summary>
    public static class ScreenManager
    {
        private static readonly List<Screen> m_screens = new List<Screen>();
        private static Screen m_previous;
        private static string m_pendingName;
        private static bool m_initialized;

        public static Screen ActiveScreen { get; private set; }

        public static void AddScreen(Screen screen)
        {
            m_screens.Add(screen);
        }

        /// <summary>
        /// Deactivates the current screen, remembers it as the previous one and activates the
        /// named one.
        /// </summary>
        public static void ActivateScreenByName(string name)
        {
            if (!m_initialized)
            {
                m_pendingName = name;
                return;
            }
            Screen next = m_screens.Find(s => s.Name == name);
            if (ActiveScreen != null)
            {
                ActiveScreen.OnDeactivateScreen();
            }
            m_previous = ActiveScreen;
            ActiveScreen = next;
            next.OnActivateScreen();
        }

        public static string GetPreviousScreenName()
        {
            return m_previous?.Name;
        }

        public static void Initialize()
        {
            m_initialized = true;
            if (m_pendingName != null)
            {
                ActivateScreenByName(m_pendingName);
                m_pendingName = null;
            }
        }

        public static void Update(GameTime gameTime)
        {
            ActiveScreen?.Update(gameTime);
        }

        public static void Draw(GameTime gameTime)
        {
            ActiveScreen?.Draw(gameTime);
        }
    }
}
