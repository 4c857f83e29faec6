#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using CALVOBEX.Monogame.ParticleSystem;
#endregion

namespace CALVOBEX.Monogame.ParticleSystem
{
    /// <summary>
    /// Fixed pool of particles reused across effects. After Initialize, nothing is allocated per
    /// particle.
    /// </summary>
    public abstract class ParticleSystemBase
    {
        /// <summary>
        /// The origin used when drawing the particle texture, its centre by default.
        /// </summary>
        Vector2 origin;
        /// <summary>
        /// Defaults to the texture centre.
        /// </summary>
        public Vector2 Origin { get { return this.origin; } set { this.origin = value; } }

        /// <summary>
        /// Peak alpha multiplier. Draw clamps the result to 1.
        /// </summary>
        public float Alpha = 1;
        protected Texture2D texture;               // Texture used for this effect
        int howManyEffects;                      // How many of this effect are on screen

        /// <summary>
        /// One generator shared by every system.
        /// </summary>
        public static System.Random Random
        {
            get { return ParticleSystemBase.random; }
        }

        /// <summary>
        /// The actual particle array.
        /// </summary>
        Particle[] particles;
        public bool Enabled { get; set; }
        public bool Visible { get; set; }

        protected BlendState blendState;
        public int minNumParticles;
        public int maxNumParticles;
        public float minLifeTime;
        public float maxLifeTime;
        public float minInitialSpeed;
        public float maxInitialSpeed;
        public float minAcceleration;
        public float maxAcceleration;
        public float minRotationSpeed;
        public float maxRotationSpeed;
        public float minScale;
        public float maxScale;
        public Color BaseColor;
        public Color[] BaseColorArray;
        public bool TypeIsSmoke;
        public float SparkleAngle;
        public float SparkleBaseWidth;
        public bool IsDirectional;
        public float SparkleInterval;
        public float SparkleMaxSizeMultiplier;
        public float Glitter;

        /// <summary>
        /// This abstract method needs to be implemented by any derrived types.
        /// It sets effect related constants like the blendState.
        /// </summary>
        protected abstract void InitializeConstants();
        private static Random random = new Random();
        /// <summary>
        /// Scans the whole pool on each call, so Initialize must have run.
        /// </summary>
        public int TotalActive
        {
            get 
            {
                int total = 0;
                for (int i = 0; i < particles.Length; i++)
                {
                    if (particles[i].Active)
                    {
                        total+= 1;
                    }
                }

                return total;
            }
        }
        #region Initialize
        //***************************************************************
        /// <summary>
        /// The constructor takes in a texture to use and the maximum
        /// number of effects expected on screen at any given time
        /// </summary>
        /// <param name="howManyEffects">How many of this effect are on screen.</param>
        /// <param name="texture">The texture used for every particle.</param>
        protected ParticleSystemBase(int howManyEffects, Texture2D texture)
            : base()
        {
            this.howManyEffects = howManyEffects;
            this.texture = texture;
            // Integer division, so a texture 33 wide gets an origin of 16.
            this.origin.X = texture.Width / 2;
            this.origin.Y = texture.Height / 2;
            // Stays off until AddParticles. Update turns it off again when everything has died.
            Enabled = false;
            Visible = false;
        }

        /// <summary>
        /// The Initialize method calls the concrete implementation of the
        /// InitializeConstants function to set basic effect variables, then
        /// it initializes the particles array.
        /// </summary>
        public void Initialize()
        {
            InitializeConstants();
            // Pool size is howManyEffects × maxNumParticles. Example: 4 × 30 = 120 slots.
            particles = new Particle[howManyEffects * maxNumParticles];

            // allocate the particles array and fill it
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();
            }

        }
        #endregion


        #region Reset
        /// <summary>
        /// Reset just sets all of the particles back to inactive.
        /// Generate will set some to active effects.
        /// </summary>
        public void Reset()
        {
            // Needs Initialize first, because the pool is created there.
            foreach (Particle particle in particles)
                particle.Reset();
        }
        #endregion


        #region AddParticles
        /// <summary>
        /// A public method to add a particle effect at a given
        /// position.  The number of particles
        /// added is controlled by the minNumParticles and 
        /// maxNumParticles constants, and particle properties are
        /// set by InitializeParticle.
        /// </summary>
        /// <param name="where">The position of the effect.</param>
        public void AddParticles(Vector2 where)
        {
            Enabled = true;
            Visible = true;
            int numParticles = 0;
            // Both bounds are inclusive, and min > max + 1 throws ArgumentOutOfRangeException.
            int particlesToAdd = random.Next(minNumParticles,
                maxNumParticles + 1);
            for (int i = 0; i < particles.Length; i++)
            {
                if (!particles[i].Active)
                {
                    numParticles++;

                    // particlesToAdd particles start: a roll of 5 starts 5. With too few free
                    // slots, fewer start and none are evicted.
                    if (numParticles > particlesToAdd)
                        break;
                    if (IsDirectional)
                    {
                        // Random starting phase, so particles do not flash in unison.
                        particles[i].SparkleInterval = SparkleInterval;
                        particles[i].SparkleTimer = (float)random.NextDouble() * SparkleInterval;
                        // Spreads spawns horizontally around where. A width of 10 gives x offsets
                        // in [-5, 5).
                        InitializeParticle(particles[i], where + new Vector2((float)random.NextDouble() * SparkleBaseWidth - (SparkleBaseWidth / 2), 0));
                    }
                    else
                    {
                        InitializeParticle(particles[i], where);
                    }
                }
            }

        }
        #endregion
        #region Abstract Methods
        /// <summary>
        /// Picks the direction given by SparkleAngle, or a random one
        /// when SparkleAngle is -1.
        /// </summary>
        /// <returns>The new direction.</returns>
        protected virtual Vector2 PickDirection()
        {
            // SparkleAngle is in radians here. -1 selects a random angle.
            float angle = SparkleAngle != -1 ? SparkleAngle : (float)(Random.NextDouble()) * 360;
            Vector2 direction = new Vector2((float)(Math.Cos(angle)), (float)(Math.Sin(angle)));
            return direction;
        }
        /// <summary>
        /// Picks a random direction (normalized) for particles to shoot off at.
        /// Derived types may override this to shape the effect differently.
        /// </summary>
        /// <returns>The new direction.</returns>
        protected virtual Vector2 PickRandomDirection()
        {
            float angle = RandomBetween(0, (float)(Math.PI * 2));
            Vector2 direction = new Vector2((float)(Math.Cos(angle)), (float)(Math.Sin(angle)));
            return direction;
        }

        /// <summary>
        /// Returns [min, max). It also works with min &gt; max and then returns (max, min].
        /// </summary>
        public static float RandomBetween(float min, float max)
        {
            return min + (float)(random.NextDouble()) * (max - min);
        }
        #endregion

        #region InitializeParticle
        /// <summary>
        /// Refurbish a used particle. You can overwrite this method to
        /// change how particles are initialized.  This version has
        /// useful defaults - it will set a random direction, size,
        /// acceleration, lifetime, rotation speed, and so on.
        /// </summary>
        /// <param name="p">The particle to intialize.</param>
        /// <param name="where">The position of the particle.</param>
        protected virtual void InitializeParticle(Particle p,
            Vector2 where)
        {
            // pick a direction and amount of speed
            Vector2 direction = !IsDirectional ? PickRandomDirection() : PickDirection();

            float particleVelocity = RandomBetween(minInitialSpeed,
                maxInitialSpeed);
            float acceleration = RandomBetween(minAcceleration,
                maxAcceleration);
            float lifetime = RandomBetween(minLifeTime, maxLifeTime);
            float scale = RandomBetween(minScale, maxScale);
            float rotationSpeed = RandomBetween(minRotationSpeed,
                maxRotationSpeed);

            // Acceleration lies along the velocity, so a negative acceleration range slows
            // particles down.
            p.Initialize(where, particleVelocity * direction,
                acceleration * direction, lifetime, scale, rotationSpeed);
        }
        #endregion

        #region Update
        /// <summary>
        /// Update does much of the computation work to update all of the
        /// particles.
        /// </summary>
        /// <param name="gameTime">Timing information for how long it has been
        /// since the last update, and so on.</param>
        public void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            bool active = false;

            foreach (Particle particle in particles)
            {
                if (particle.Active)
                {
                    particle.Update(dt);
                    active = true;
                }
            }
            // With no live particles, both flags clear so the caller can skip this system.
            if (!active)
            {
                Enabled = false;
                Visible = false;
            }
        }
        #endregion

        #region Draw
        /// <summary>
        /// Transform given to the sprite batch by the two-argument Draw.
        /// </summary>
        public Matrix CameraMatrix;

        /// <summary>
        /// Draws all active particles with the camera matrix.
        /// </summary>
        /// <param name="gameTime">Delta time value. Used to advance the sparkle timers.</param>
        /// <param name="spriteBatch">The sprite batch to use.</param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            Draw(gameTime, CameraMatrix, spriteBatch);
        }
        public void Draw(GameTime gameTime, Matrix globalTransformation, SpriteBatch spriteBatch)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // One Begin/End pair per system so each uses its own blend state. End sits in finally
            // so the batch is not left open if a draw throws.
            spriteBatch.Begin(SpriteSortMode.Deferred, blendState, SamplerState.LinearClamp, DepthStencilState.DepthRead,
                RasterizerState.CullNone, null, globalTransformation);

            try
            {
                foreach (Particle particle in particles)
                {
                    if (particle.Active)
                    {
                        // figure out how far through its life the particle is.
                        // calculate the amount to fade the particle - peak at 
                        // half of its lifetime.

                        float normLifetime = particle.timeSinceStart / particle.lifetime;
                        float alpha = 0;
                        float scale = 0;
                        Color color = Color.White;

                        // 4x(1 - x) peaks at 1 halfway through life. Example: x = 0.25 gives 0.75
                        // × Alpha. With Alpha above 1 the value is clamped.
                        alpha = 4 * Alpha * normLifetime * (1 - normLifetime);
                        if (alpha > 1)
                            alpha = 1;


                        // Random shrink on every draw. Glitter 0.5 gives a factor of 0.375 to
                        // 0.75, plus growth of up to 0.25 over the lifetime.
                        if (Glitter > 0)
                            scale = particle.scale * (RandomBetween((0.75f) * Glitter, 0.75f) + (0.25f) * normLifetime);
                        else
                            scale = particle.scale * ((0.75f) + (0.25f) * normLifetime);


                        // Flashes need all three settings. The timer advances only in Draw.
                        if (IsDirectional && SparkleInterval != 0 && SparkleMaxSizeMultiplier != 0)
                        {
                            particle.SparkleTimer += dt;
                            if (particle.SparkleTimer >= particle.SparkleInterval)
                            {
                                // The timer restarts at a random phase, so the next flash comes
                                // within one interval.
                                particle.SparkleTimer = (float)random.NextDouble() * SparkleInterval;
                                // A flash draws at full opacity and maximum size in an unfaded
                                // palette colour.
                                scale = maxScale * SparkleMaxSizeMultiplier;
                                // This path needs a non-empty BaseColorArray.
                                int index = random.Next(0, BaseColorArray.Length);
                                color = BaseColorArray[index];
                                alpha = 1;
                            }
                            else
                            {
                                int index = random.Next(0, BaseColorArray.Length);
                                color = CE.FromColor(BaseColorArray[index], alpha);
                            }
                        }
                        else
                        {
                            // Falls back to BaseColor when there is no palette.
                            if (BaseColorArray == null || BaseColorArray.Length == 0)
                            {
                                color = new Color(BaseColor, alpha);
                            }
                            else
                            {
                                int index = random.Next(0, BaseColorArray.Length);
                                color = CE.FromColor(BaseColorArray[index], alpha);
                            }
                        }
                        spriteBatch.Draw(texture, particle.position, null, color,
                            particle.rotation, origin, scale, SpriteEffects.None, 0);
                    }
                }
            }
            finally
            {
                spriteBatch.End();
            }
        }
        #endregion
    }
}
