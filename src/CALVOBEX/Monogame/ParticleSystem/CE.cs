#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;

#endregion

namespace CALVOBEX.Monogame.ParticleSystem
{
    /// <summary>
    /// Colour helpers for the particle system.
    /// </summary>
    public static class CE
    {
        /// <summary>
        /// Creates a color using another color as a base rgb, allowing the 
        /// alpha value to be given separately.
        /// </summary>
        /// <param name="fromColor">XNA color</param>
        /// <param name="alpha">alpha value, 0 (transparent) to 1 (opaque)</param>
        /// <returns></returns>
        public static Color FromColor(Color fromColor, float alpha)
        {
            // Keeps the RGB channels of fromColor and replaces only alpha. Draw uses it to fade
            // palette colours.
            return new Color(fromColor, alpha);
        }
    }
}
