/*
 * Pairs a key and a ParticleSystem with a list of effect objects. ApplyEffects, which is internal
 * to the assembly, runs each fxFlame entry against that system using the frame's elapsed time.
 * Entries are reached by position or, through KeyToIndex, by a case-insensitive key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALVOBEX.Monogame.ParticleSystem
{
    public class ParticleSystemHost
    {
        /// <summary>
        /// Only entries whose type is exactly fxFlame are applied. KeyToIndex casts every entry to
        /// fxFlame.
        /// </summary>
        public List<object> Effects = new List<object>();

        #region Properties

        public ParticleSystem ParticleSystem
        {
            get;
            set;
        }

        public string Key
        {
            get;
            set;
        }

        public object this[string key]
        {
            get { return this[KeyToIndex(key)]; }
        }

        public object this[int index]
        {
            get { return Effects[index]; }
            set { Effects[index] = value; }
        }

        #endregion

        #region ctor

        public ParticleSystemHost()
        {

        }

        public ParticleSystemHost(string key, ParticleSystem particleSystem)
        {
            Key = key;
            this.ParticleSystem = particleSystem;
        }

        #endregion

        public int KeyToIndex(string key)
        {
            for (int i = 0; i < Effects.Count; i++)
            {
                // Compares keys case-insensitively with ToLower. An effect without a key matches
                // none; a null key throws.
                if (((fxFlame)Effects[i]).Key?.ToLower() == key.ToLower())
                    return i;
            }
            // Returns −1 when no entry matches; the string indexer passes that on to the list,
            // which throws ArgumentOutOfRangeException.
            return -1;
        }

        internal void ApplyEffects(Microsoft.Xna.Framework.GameTime gametime)
        {
            if (Effects == null || Effects.Count <= 0)
                return;

            // Each flame writes the same system's SparkleAngle and maxInitialSpeed, so with
            // several flames the last one in list order sets SparkleAngle.
            for (int i = 0; i < Effects.Count; i++)
            {
                if (Effects[i] != null && Effects[i].GetType() == typeof(fxFlame))
                    ((fxFlame)Effects[i]).ApplyEffect(this.ParticleSystem, gametime);
            }

        }
    }
}
