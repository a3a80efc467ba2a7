using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections;
using System.Collections.Generic;

namespace TiledLib
{
    /// <summary>
    /// Base class for particle emitters.
    /// Subclasses should override InitializeConstants and InitializeParticle.
    /// </summary>
    public abstract class ParticleSystem
    {

        /// <summary>
        /// Only declared here. Nothing in this class reads it.
        /// </summary>
        public const float TimeBetweenExplosions = .1f;

        #region variables
        private Texture2D texture = null;
        private Vector2 origin = Vector2.Zero;
        private int howManyEffects;
        private Particle[] particles = null;
        private Queue<Particle> freeParticles = null;

        protected int minNumParticles;
        protected int maxNumParticles;

        protected string textureFilename = null;

        protected float minInitialSpeed;
        protected float maxInitialSpeed;

        protected float minAcceleration;
        protected float maxAcceleration;

        protected float minRotationSpeed;
        protected float maxRotationSpeed;

        protected float minLifetime;
        protected float maxLifetime;

        protected float minScale;
        protected float maxScale;

        public int StartRadius = 0;
        public int Radius = 0;

        public float TimeTillExplosion = 0.0f;
        public bool Done = false;

        private Vector2 where;
        #endregion
        #region accessors
        public int HowManyEffects
        {
            get
            {
                return howManyEffects;
            }
            set
            {
                howManyEffects = value;
            }
        }

        public int FreeParticleCount
        {
            get
            {
                return freeParticles.Count;
            }
        }
        public Queue<Particle> FreeParticles
        {
            get
            {
                return freeParticles;
            }
            set
            {
                freeParticles=value;
            }
        }
        public Particle[] Particles
        {
            get
            {
                return particles;
            }
            set
            {
                particles = value;
            }
        }

        public Vector2 Where
        {
            get
            {
                return where;
            }
            set
            {
                where = value;
            }
        }
        #endregion
        #region constructors
        /// <summary>
        /// Pool size is howManyEffects * maxNumParticles, fixed by the subclass in
        /// InitializeConstants.
        /// </summary>
        protected ParticleSystem(int howManyEffects, Vector2 location,Texture2D tex)
        {
            this.howManyEffects = howManyEffects;
            where = location;
            if (string.IsNullOrEmpty(tex.ToString()))
            {  // If we have no texture, we can't create the effect, so throw an exception
                String errorMessage = "textureFilename wasn't set properly, so " +
                      "the particle system doesn't know what texture to load. " +
                      "Make sure your particle system's InitializeConstants " +
                      "function properly sets textureFilename.";
                throw new InvalidOperationException(errorMessage);
            }
            // Otherwise, load the texture and figure out the origin, as usual
            
            texture = tex;
            // Centre origin uses integer division, so odd sizes round down, e.g. 33 -> 16.
            origin.X = texture.Width / 2;
            origin.Y = texture.Height / 2;

            // Constants will be specified by the subclasses, but we still need to
            // call Initialize to make sure we create the free and active lists.
            Initialize();
        }

        protected ParticleSystem(Vector2 location, Texture2D tex, int radius)
        {
            where = location;
            Radius = radius;
            if (string.IsNullOrEmpty(tex.ToString()))
            {  // If we have no texture, we can't create the effect, so throw an exception
                String errorMessage = "textureFilename wasn't set properly, so " +
                      "the particle system doesn't know what texture to load. " +
                      "Make sure your particle system's InitializeConstants " +
                      "function properly sets textureFilename.";
                throw new InvalidOperationException(errorMessage);
            }
            // Otherwise, load the texture and figure out the origin, as usual

            texture = tex;
            origin.X = texture.Width / 2;
            origin.Y = texture.Height / 2;

            // Constants will be specified by the subclasses, but we still need to
            // call Initialize to make sure we create the free and active lists.
            Initialize();
        }
        protected ParticleSystem(Vector2 location, Texture2D tex, int radius, int startRadius)
        {
            where = location;
            Radius = radius;
            StartRadius = startRadius;
            if (string.IsNullOrEmpty(tex.ToString()))
            {  // If we have no texture, we can't create the effect, so throw an exception
                String errorMessage = "textureFilename wasn't set properly, so " +
                      "the particle system doesn't know what texture to load. " +
                      "Make sure your particle system's InitializeConstants " +
                      "function properly sets textureFilename.";
                throw new InvalidOperationException(errorMessage);
            }
            // Otherwise, load the texture and figure out the origin, as usual

            texture = tex;
            origin.X = texture.Width / 2;
            origin.Y = texture.Height / 2;

            // Constants will be specified by the subclasses, but we still need to
            // call Initialize to make sure we create the free and active lists.
            Initialize();
        }

        /// <summary>
        /// Initializes constant properties of the simple particle emitter,
        /// including the maximum number of particles and the filename of the texture.
        /// </summary>
        /// <remarks>
        /// All subclasses are expected to override this method so they get different
        /// sets of particle emitter properties.
        /// </remarks>
        protected abstract void InitializeConstants();

        #endregion
        #region Initilaize stuffs
        /// <summary>
        /// Initializes the particle system by setting up the array of
        /// particles and the queue of free particles. This is called by the constructor.
        /// </summary>
        /// <remarks>
        /// In most cases, subclasses of ParticleSystem do not need to override this
        /// method; they should override InitializeConstants instead.
        /// </remarks>
        public void Initialize()
        {
            // Allow the subclass to set the constants
            InitializeConstants();

            // Create the particle array and fill it with actual particle objects.
            // None of the particles are active yet, so all of them go to the free queue.
            particles = new Particle[howManyEffects*maxNumParticles];
            // Every particle starts free. Dequeuing a particle marks it in use until the pool is
            // rebuilt in Update.
            freeParticles = new Queue<Particle>(howManyEffects*maxNumParticles);

            for (int i = 0; i < particles.Length; i++)
                {
                    particles[i] = new Particle();

                    // Add in everyone to the free queue
                    freeParticles.Enqueue(particles[i]);
                }
        }
        /// <summary>
        /// Adds new particles to the system.
        /// </summary>
        /// <remarks>
        /// This function is public because we want to be able to create particle
        /// systems that trigger a bunch of particles when an event happens.
        /// Alternatively, this could be private and the Update function could trigger
        /// all of the new particles.
        /// </remarks>
        public void AddParticles(Vector2 where)
        {
            // Figure out how many new particles we want to introduce
            int numParticles = RandomFunctions.Random.Next(minNumParticles,
                                                  maxNumParticles);

            // Then introduce them to the world!
            //
            // We could be smarter about this by counting how many times we call
            // AddParticle, but in this case it's unnecessary.
            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
               // pull a new particle from the free queue
               Particle p = freeParticles.Dequeue();
               InitializeParticle(p, where);
            }
        }


        /// <summary>
        /// Initializes the newly-added particle to a starting state.
        /// </summary>
        /// <remarks>
        /// In most cases, subclasses of ParticleSystem should override this method,
        /// calling the base class's version first.
        /// </remarks>
        /// <param name="p"></param>
        protected virtual void InitializeParticle(Particle p, Vector2 where)
        {
            // First, call PickRandomDirection to figure out which way the particle
            // will be moving. Velocity and acceleration's values will come from this.
            Vector2 direction = PickRandomDirection();

            // Pick some random values for our particle
            float velocity = RandomFunctions.RandomBetween(
                                minInitialSpeed, maxInitialSpeed);
            float acceleration = RandomFunctions.RandomBetween(
                                    minAcceleration, maxAcceleration);
            float lifetime = RandomFunctions.RandomBetween(minLifetime, maxLifetime);
            float scale = RandomFunctions.RandomBetween(minScale, maxScale);
            float rotationSpeed = RandomFunctions.RandomBetween(
                                    minRotationSpeed, maxRotationSpeed);

            // Then initialize it
            p.Initialize(
               where,
               velocity * direction,
               acceleration * direction,
               lifetime,
               scale,
               rotationSpeed);
        }

        /// <summary>
        /// Picks a random direction in which to send particles.
        /// </summary>
        /// <remarks>
        /// Most subclasses should override this class. We provide the generic version
        /// because it picks a random direction in a half circle, which is often what
        /// subclasses want.
        /// </remarks>
        /// <returns></returns>
        protected virtual Vector2 PickRandomDirection()
        {
            // An angle in [-pi/2, pi/2] gives a cosine >= 0, so particles always head right or
            // straight up or down.
            float angle = RandomFunctions.RandomBetween(
                            -MathHelper.PiOver2, MathHelper.PiOver2);

            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
       
        #endregion
        #region Update/Draw
        public virtual void Update(GameTime gameTime)
        {
            // Calculate how long it has been since the last update in seconds
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Counts down without a floor. Callers read TimeTillExplosion to decide when to fire.
            TimeTillExplosion -= dt;

            // Update all of the active particles
            foreach (Particle p in particles)
            {
                if (p.Active)
                {
                    // Move it, baby!
                    p.Update(dt);
                    // Once any active particle is seen while the free queue is empty, the whole
                    // pool is recreated after the loop. Every live particle vanishes and the
                    // capacity is available again.
                    if (freeParticles.Count == 0)
                    {
                        Done = true;
                    }
                }
            }
            if (Done)
            {
                Done = false;
                particles = new Particle[howManyEffects * maxNumParticles];
                freeParticles = new Queue<Particle>(howManyEffects * maxNumParticles);

                for (int i = 0; i < particles.Length; i++)
                {
                    particles[i] = new Particle();

                    // Add in everyone to the free queue
                    freeParticles.Enqueue(particles[i]);
                }
            }
        }

        /// <summary>
        /// Calls Begin and End itself, so the caller's SpriteBatch must not already be inside a
        /// Begin.
        /// </summary>
        public virtual void Draw(GameTime gameTime, SpriteBatch batch, Vector2 offset)
        {
                batch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

                foreach (Particle p in particles)
                {
                    if (p.Active)
                    {
                        // Draw the particle using the spritebatch
                        // Fade when it gets close to the end, to avoid a "pop"
                        float lifeFraction = (p.TimeSinceStart / p.Lifetime);
                        // Parabolic fade: t = 0.5 gives 1, t = 0.25 gives 0.75, and t = 0 or 1
                        // gives 0. Past the lifetime it is negative, so it is clamped below.
                        float alpha = 4 * lifeFraction * (1 - lifeFraction);
                        if (alpha < 0)
                        {
                            alpha = 0;
                        }

                        Color c = Color.White;
                        c = c * alpha;

                        batch.Draw(texture, p.Position + offset, null, c, p.Rotation, origin,
                           p.Scale, SpriteEffects.None, 0);
                    }
                }

                batch.End();
            
        }
        #endregion
    }
}
