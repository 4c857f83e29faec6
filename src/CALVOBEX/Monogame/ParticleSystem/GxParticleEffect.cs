/*
 * Contract for a particle effect, identified by a key and a name, that is applied to a
 * ParticleSystem with a texture.
 */
using CALVOBEX.Monogame.ParticleSystem;
using Microsoft.Xna.Framework.Graphics;

namespace CALVOBEX.Monogame.ParticleSystem
{
    public interface GxParticleEffect
    {
        string Key { get; set; }
        string Name { get; set; }
        void ApplyEffect(ParticleSystem particleSystem, Texture2D texture);
    }
}
