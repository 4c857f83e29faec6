/*
 * Configures a concrete particle emitter on top of ParticleSystemBase. The constructors copy spawn
 * ranges, colour and sparkle settings into the base class's public fields, and two overrides then
 * shape behaviour. After construction the caller must call Initialize, which runs
 * InitializeConstants to pick the blend state and sizes the pool as howManyEffects times
 * maxNumParticles; AddParticles, Update and Draw need that pool. The first three full overloads
 * set IsDirectional, so particles fly along SparkleAngle and spawn spread sideways by
 * SparkleBaseWidth. The last two leave it false, so particles fly in random directions from the
 * exact spawn point.
 */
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
    public class ParticleSystem : ParticleSystemBase
    {
        /// <summary>
        /// Leaves every range field at zero, so maxNumParticles is 0 and Initialize would build an
        /// empty pool unless the public fields are set first.
        /// </summary>
        public ParticleSystem(int howManyEffects,
            Texture2D texture)
            : base(howManyEffects, texture)
        {
        }

        #region Initialization Methods
        /// <summary>
        /// The constructor sets up the particle settings of the system.
        /// </summary>
        /// <param name="howManyEffects">A good estimate for the maximum number 
        /// of effects that will be drawn at once.  This is used to estimate the
        /// maximum number of particles that will be in the system at once.</param>
        public ParticleSystem(int howManyEffects, Texture2D texture,
            int minnumparticles, int maxnumparticles,
            float minlifetime, float maxlifetime,
            float mininitialspeed, float maxinitialspeed,
            float minacceleration, float maxacceleration,
            float minrotationspeed, float maxrotationspeed,
            float minscale, float maxscale,
            bool typeissmoke,
            Color[] basecolorArray,
            float sparkleAngle,
            float sparkleBaseWidth,
            float sparkleIntervalMax,
            float sparkleMaxScaleMultiplier,
            float alpha,float glitter)
            : base(howManyEffects, texture)
        {
            this.minNumParticles = minnumparticles;
            this.maxNumParticles = maxnumparticles;
            this.minLifeTime = minlifetime;
            this.maxLifeTime = maxlifetime;
            this.minInitialSpeed = mininitialspeed;
            this.maxInitialSpeed = maxinitialspeed;
            this.minAcceleration = minacceleration;
            this.maxAcceleration = maxacceleration;
            this.minRotationSpeed = minrotationspeed;
            this.maxRotationSpeed = maxrotationspeed;
            this.minScale = minscale;
            this.maxScale = maxscale;
            this.TypeIsSmoke = typeissmoke;
            // Only this overload passes sparkle settings through. Draw uses its sparkle branch
            // only when SparkleInterval and SparkleMaxSizeMultiplier are both non-zero, and that
            // branch picks from BaseColorArray with no fallback to BaseColor, so the array must
            // then be non-empty.
            this.BaseColorArray = basecolorArray;
            this.SparkleAngle = sparkleAngle;
            this.SparkleBaseWidth = sparkleBaseWidth;
            this.SparkleInterval = sparkleIntervalMax;
            this.SparkleMaxSizeMultiplier = sparkleMaxScaleMultiplier;
            this.IsDirectional = true;
            // Alpha scales Draw's fade curve 4·Alpha·t·(1−t), where t is the fraction of life
            // used, before the result is capped at 1. With Alpha 1 opacity peaks at 1 halfway
            // through life; with Alpha 2 it reaches 1 at about t = 0.146 and holds until about t =
            // 0.854.
            Alpha = alpha;
            // A positive Glitter makes Draw rescale each particle every frame by a random factor
            // from 0.75·Glitter up to 0.75, plus 0.25·t. For example, Glitter 0.5 gives 0.375 to
            // 0.75 at birth, while Glitter 1 collapses the range to the same result as 0.
            Glitter = glitter;
        }

        public ParticleSystem(int howManyEffects, Texture2D texture,
            int minnumparticles, int maxnumparticles,
            float minlifetime, float maxlifetime,
            float mininitialspeed, float maxinitialspeed,
            float minacceleration, float maxacceleration,
            float minrotationspeed, float maxrotationspeed,
            float minscale, float maxscale,
            bool typeissmoke,
            Color baseColor,
            float sparkleAngle,float alpha,float glitter)
            : base(howManyEffects, texture)
        {
            this.minNumParticles = minnumparticles;
            this.maxNumParticles = maxnumparticles;
            this.minLifeTime = minlifetime;
            this.maxLifeTime = maxlifetime;
            this.minInitialSpeed = mininitialspeed;
            this.maxInitialSpeed = maxinitialspeed;
            this.minAcceleration = minacceleration;
            this.maxAcceleration = maxacceleration;
            this.minRotationSpeed = minrotationspeed;
            this.maxRotationSpeed = maxrotationspeed;
            this.minScale = minscale;
            this.maxScale = maxscale;
            this.TypeIsSmoke = typeissmoke;
            this.BaseColor = baseColor;
            this.SparkleAngle = sparkleAngle;
            // A width of 1 spreads spawn x over half a unit either side of the requested point. An
            // interval and multiplier of 0 turn off Draw's sparkle branch, so with BaseColorArray
            // left null, Draw tints with BaseColor.
            this.SparkleBaseWidth = 1f;
            this.SparkleInterval = 0f;
            this.SparkleMaxSizeMultiplier = 0f;
            this.IsDirectional = true;
            Alpha = alpha;
            Glitter = glitter;
        }

        public ParticleSystem(int howManyEffects, Texture2D texture,
            int minnumparticles, int maxnumparticles,
            float minlifetime, float maxlifetime,
            float mininitialspeed, float maxinitialspeed,
            float minacceleration, float maxacceleration,
            float minrotationspeed, float maxrotationspeed,
            float minscale, float maxscale,
            bool typeissmoke,
            Color[] basecolorArray,
            float sparkleAngle, float alpha, float glitter)
            : base(howManyEffects, texture)
        {
            this.minNumParticles = minnumparticles;
            this.maxNumParticles = maxnumparticles;
            this.minLifeTime = minlifetime;
            this.maxLifeTime = maxlifetime;
            this.minInitialSpeed = mininitialspeed;
            this.maxInitialSpeed = maxinitialspeed;
            this.minAcceleration = minacceleration;
            this.maxAcceleration = maxacceleration;
            this.minRotationSpeed = minrotationspeed;
            this.maxRotationSpeed = maxrotationspeed;
            this.minScale = minscale;
            this.maxScale = maxscale;
            this.TypeIsSmoke = typeissmoke;
            this.BaseColorArray = basecolorArray;
            this.SparkleAngle = sparkleAngle;
            // Uses the same sparkle defaults as the single-colour overload, but colour comes from
            // BaseColorArray. Draw picks a random entry for each particle on every frame, so an
            // array with several entries makes particles flicker between colours.
            this.SparkleBaseWidth = 1f;
            this.SparkleInterval = 0f;
            this.SparkleMaxSizeMultiplier = 0f;
            this.IsDirectional = true;
            Alpha = alpha;
            Glitter = glitter;
        }

        public ParticleSystem(int howManyEffects, Texture2D texture,
            int minnumparticles, int maxnumparticles,
            float minlifetime, float maxlifetime,
            float mininitialspeed, float maxinitialspeed,
            float minacceleration, float maxacceleration,
            float minrotationspeed, float maxrotationspeed,
            float minscale, float maxscale,
            bool typeissmoke,
            Color basecolor,
            float alpha, float glitter)
            : base(howManyEffects, texture)
        {
            // IsDirectional keeps its default of false here, so particles head in random
            // directions via PickRandomDirection and spawn exactly at the requested point.
            this.minNumParticles = minnumparticles;
            this.maxNumParticles = maxnumparticles;
            this.minLifeTime = minlifetime;
            this.maxLifeTime = maxlifetime;
            this.minInitialSpeed = mininitialspeed;
            this.maxInitialSpeed = maxinitialspeed;
            this.minAcceleration = minacceleration;
            this.maxAcceleration = maxacceleration;
            this.minRotationSpeed = minrotationspeed;
            this.maxRotationSpeed = maxrotationspeed;
            this.minScale = minscale;
            this.maxScale = maxscale;
            this.TypeIsSmoke = typeissmoke;
            this.BaseColor = basecolor;
            Alpha = alpha;
            Glitter = glitter;
        }

        public ParticleSystem(int howManyEffects, Texture2D texture,
            int minnumparticles, int maxnumparticles,
            float minlifetime, float maxlifetime,
            float mininitialspeed, float maxinitialspeed,
            float minacceleration, float maxacceleration,
            float minrotationspeed, float maxrotationspeed,
            float minscale, float maxscale,
            bool typeissmoke,float alpha,float glitter)
            : base(howManyEffects, texture)
        {
            this.minNumParticles = minnumparticles;
            this.maxNumParticles = maxnumparticles;
            this.minLifeTime = minlifetime;
            this.maxLifeTime = maxlifetime;
            this.minInitialSpeed = mininitialspeed;
            this.maxInitialSpeed = maxinitialspeed;
            this.minAcceleration = minacceleration;
            this.maxAcceleration = maxacceleration;
            this.minRotationSpeed = minrotationspeed;
            this.maxRotationSpeed = maxrotationspeed;
            this.minScale = minscale;
            this.maxScale = maxscale;
            this.TypeIsSmoke = typeissmoke;
            // A white tint leaves the texture's colours unchanged; Draw still rebuilds the colour
            // with the current fade alpha.
            this.BaseColor = new Color(new Vector3(1f, 1f, 1f));
            Alpha = alpha;
            Glitter = glitter;
        }

        /// <summary>
        /// Selects the blend state: alpha blending for smoke, additive blending otherwise.
        /// </summary>
        protected override void InitializeConstants()
        {
            // Runs only from Initialize, so changing TypeIsSmoke later does not change the blend
            // state, although InitializeParticle reads TypeIsSmoke on every spawn.
            if (TypeIsSmoke)
                blendState = BlendState.AlphaBlend;
            else
                blendState = BlendState.Additive;
        }

        /// <summary>
        /// Initializes a particle with the base settings; particles that are not smoke
        /// slow down over their lifetime.
        /// </summary>
        /// <param name="p">The particle to initialize.</param>
        /// <param name="where">The location to create the particle at.</param>
        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            // The base call draws direction, speed, a random acceleration, lifetime, scale and
            // rotation speed, and passes them to Particle.Initialize; the code below then
            // overwrites acceleration for non-smoke particles.
            base.InitializeParticle(p, where);



            if (!TypeIsSmoke)
            {
                // Applies a constant deceleration against the initial velocity that removes a
                // fifth of it over the lifetime. Velocity (100, 0) with lifetime 2 gives
                // acceleration (−10, 0), so speed ends near 80. A lifetime of 0 yields non-finite
                // values, but such a particle is never active, because Active needs timeSinceStart
                // < lifetime.
                p.acceleration = -p.velocity / p.lifetime / 5;
            }

        }
        #endregion
    }
}
