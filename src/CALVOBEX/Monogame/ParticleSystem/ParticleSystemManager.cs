/*
 * Holds particle system hosts in insertion order under case-insensitive string keys and drives
 * them as a group. Add rejects a null or duplicate key and initializes each host as it enters.
 * Update and Draw then walk the list and touch only hosts whose particle system is enabled, with
 * effects applied before each update. Setting GlobalTransformation copies the matrix into each
 * current host's camera matrix, while Draw uses the matrix passed to it instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CALVOBEX.Monogame.ParticleSystem
{
    public class ParticleSystemManager : IEnumerable
    {
        public Random random = new Random();

        /// <summary>
        /// Backing list; a host's position here is the index used by the int indexer, KeyToIndex
        /// and RemoveAt.
        /// </summary>
        private List<ParticleSystemHost> ParticleSystems = new List<ParticleSystemHost>();
        private Matrix globalTransformation;

        public Game game { get; set; }

        public ParticleSystemHost this[string key]
        {
            get
            {
                // KeyToIndex gives -1 for a missing key, so a lookup by key throws rather than
                // returning null.
                int index = KeyToIndex(key);
                if (index > -1)
                {
                    return this[index];
                }
                throw new Exception("Key not found");
            }
        }


        //Indexer - returns requested element
        public ParticleSystemHost this[int index]
        {
            get
            {
                return (ParticleSystems[index]);
            }
            set
            {
                ParticleSystems[index] = value;
            }
        }

        public Matrix GlobalTransformation
        {
            get
            {
                return this.globalTransformation;
            }
            set
            {
                // Only hosts already in the list receive the matrix; a host added afterwards keeps
                // its own camera matrix until this property is set again.
                this.globalTransformation = value;

                //Update the camera matrix of every particle system
                foreach (ParticleSystemHost particleSystem in ParticleSystems)
                {
                    particleSystem.ParticleSystem.CameraMatrix = globalTransformation;
                }
            }
        }

        //Properties
        public int Count
        {
            get
            {
                return ParticleSystems.Count;
            }
        }

        public void Reset()
        {
            // Goes through GetEnumerator, so the order matches insertion; each particle system is
            // reset whether or not it is enabled.
            foreach (object o in this)
            {
                ((ParticleSystemHost)o).ParticleSystem.Reset();
            }
        }

        public void Update(GameTime gameTime)
        {
            foreach (ParticleSystemHost particleSystem in ParticleSystems)
            {
                // Disabled systems are skipped entirely, so their effects do not advance either;
                // for enabled ones the effects are applied before the system update in the same
                // frame.
                if (particleSystem.ParticleSystem.Enabled)
                {
                    //Apply any effects
                    particleSystem.ApplyEffects(gameTime);

                    //Update SpriteParticleSystem
                    particleSystem.ParticleSystem.Update(gameTime);
                }
            }
        }

        public void Draw(GameTime gameTime, Matrix globalTransformation, SpriteBatch spriteBatch)
        {
            foreach (ParticleSystemHost particleSystem in ParticleSystems)
            {
                if (particleSystem.ParticleSystem.Enabled)
                {
                    // The matrix argument is passed straight through; the stored
                    // GlobalTransformation is not consulted here.
                    particleSystem.ParticleSystem.Draw(gameTime, globalTransformation, spriteBatch);
                }
            }
        }



        public IEnumerator GetEnumerator()
        {
            //Enumerates over the particle systems in insertion order
            return ParticleSystems.GetEnumerator();
        }






        public void Clear()
        {
            ParticleSystems.Clear();
        }

        public bool Remove(ParticleSystemHost item)
        {
            return ParticleSystems.Remove(item);
        }

        public void RemoveAt(string key)
        {
            // An unknown key yields -1, which List.RemoveAt rejects with
            // ArgumentOutOfRangeException.
            RemoveAt(KeyToIndex(key));
        }

        public void RemoveAt(int index)
        {
            ParticleSystems.RemoveAt(index);
        }

        public int KeyToIndex(string key)
        {
            //Simple unsorted search for the key
            for (int i = 0; i < ParticleSystems.Count; i++)
            {
                // Both sides are lowered, so "Smoke" and "smoke" match; the first match wins.
                if (ParticleSystems[i].Key.ToLower() == key.ToLower())
                {
                    return i;
                }
            }
            return -1;
        }



        //This version of add checks for a unique key and throws and exception if it is not provided
        public void Add(ParticleSystemHost system)
        {
            //Check if its null, if so throw an exception because it is needed
            if (system.Key == null)
            {
                throw new InvalidOperationException("Key cannot be null!");
            }
            else
            {
                //Otherwise check if its unique, if not throw an exception becaue we need one
                foreach (ParticleSystemHost sys in ParticleSystems)
                {
                    // The comparison is case-insensitive like KeyToIndex, so a key differing only
                    // in case counts as a duplicate and the list is left unchanged.
                    if (sys.Key.ToLower() == system.Key.ToLower())
                    {
                        throw new IndexOutOfRangeException("Key already exists in this unique collection.");
                    }
                }
                ParticleSystems.Add(system);
                // The new host is the last element, so this initializes only the system just
                // added.
                ParticleSystems[ParticleSystems.Count - 1].ParticleSystem.Initialize();
            }
        }

    }
}
