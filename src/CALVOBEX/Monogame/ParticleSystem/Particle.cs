#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace CALVOBEX.Monogame.ParticleSystem
{
    /// <summary>
    /// A single particle effect.
    /// </summary>
    public class Particle
    {
        /// <summary>
        /// Per-instance generator, used only for the starting rotation.
        /// </summary>
        Random RND = new Random();
        /// <summary>
        /// Gets whether the particle is still active or not.
        /// </summary>
        public bool Active
        {
            // A lifetime of 0 is never active, and that is how Reset retires a particle.
            get { return timeSinceStart < lifetime; }
        }
        #region Particle Fields

        /// <summary>
        /// The position of the particle.
        /// </summary>
        public Vector2 position;

        /// <summary>
        /// The velocity of the particle.
        /// </summary>
        public Vector2 velocity;

        /// <summary>
        /// The acceleration of the particle.
        /// </summary>
        public Vector2 acceleration;

        /// <summary>
        /// The lifetime of the particle.
        /// </summary>
        public float lifetime;

        /// <summary>
        /// The time passed since the particle's start.
        /// </summary>
        public float timeSinceStart;

        /// <summary>
        /// The scale of the particle.
        /// </summary>
        public float scale;

        /// <summary>
        /// The rotation of the particle.
        /// </summary>
        public float rotation;

        /// <summary>
        /// The rotation speed of the particle.
        /// </summary>
        public float rotationSpeed;

        /// <summary>
        /// SparkleTimer counts up in Draw. When it reaches SparkleInterval, the particle flashes.
        /// </summary>
        public float SparkleTimer;
        public float SparkleInterval;
        #endregion

        /// <summary>
        /// Resets the particle for later usage.
        /// </summary>
        public void Reset()
        {
            // Zeroing both makes Active false, so the slot returns to the pool.
            timeSinceStart = 0;
            lifetime = 0;
        }

        /// <summary>
        /// Initializes the particle for active use.
        /// </summary>
        /// <param name="position">The location to begin the particle.</param>
        /// <param name="velocity">The starting velocity.</param>
        /// <param name="acceleration">The acceleration.</param>
        /// <param name="lifetime">The total lifetime.</param>
        /// <param name="scale">The scale.</param>
        /// <param name="rotationSpeed">The rotation speed.</param>
        public void Initialize(Vector2 position, Vector2 velocity,
            Vector2 acceleration, float lifetime, float scale,
            float rotationSpeed)
        {
            this.position = position;
            this.velocity = velocity;
            this.acceleration = acceleration;
            this.lifetime = lifetime;
            this.scale = scale;
            this.rotationSpeed = rotationSpeed;

            // The age restarts so a reused slot becomes active again.
            this.timeSinceStart = 0;

            // The start angle is in radians anywhere in [0, 255), which spans many full turns.
            this.rotation = (float)(RND.NextDouble() * 255);
        }

        /// <summary>
        /// Updates a particle's acceleration, velocity, and position
        /// </summary>
        /// <param name="dt">The time since the last update.</param>
        public void Update(float dt)
        {
            // Velocity is updated before position, so each step moves with the new velocity.
            velocity += acceleration * dt;
            position += velocity * dt;
            rotation += rotationSpeed * dt;
            timeSinceStart += dt;
        }
    }
}
