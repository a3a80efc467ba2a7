/*
 * Configures the base ParticleSystem for small bursts of one or two particles, with speed 2 to 3,
 * lifetime 0.5 to 1, fixed scale 1 and spin speed within π/4 either way.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace TiledLib
{
    class SmallEffectParticleSystem : ParticleSystem
    {
        public SmallEffectParticleSystem(int howManyEffects,
            Vector2 location, Texture2D tex)
            : base(howManyEffects, location, tex)
        { }

        protected override void InitializeConstants()
        {
            minInitialSpeed = 2;
            maxInitialSpeed = 3;

            minAcceleration = 0f;
            maxAcceleration = 0f;

            minLifetime = .5f;
            maxLifetime = 1f;

            minScale = 1.0f;
            maxScale = 1.0f;

            minNumParticles = 1;
            maxNumParticles = 2;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;
        }

        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);
            // Replaces the acceleration with one opposing the velocity, at velocity divided by
            // lifetime: speed 2 with lifetime 0.5 gives 4 against the motion.
            p.Acceleration = -p.Velocity / p.Lifetime;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Whenever the countdown drops below zero, a new batch is added at Where and the
            // countdown is reset.
            if (TimeTillExplosion < 0.0f)
            {
                // Time to make the particles
                AddParticles(Where);

                // Wait until we need to make more particles
                TimeTillExplosion = TimeBetweenExplosions;
            }
        }
    }
}
