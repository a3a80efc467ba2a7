/*
 * Simulates one particle moving under constant acceleration and spinning, with an age that decides
 * whether it is still active. Initialize resets it for reuse, and Update advances it by dt
 * seconds.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace TiledLib
{
    public class Particle
    {
        public Vector2 Position, Velocity, Acceleration;

        private float lifetime;
        public float Lifetime
        {
            get { return lifetime; }
            set { lifetime = value; }
        }

        private float timeSinceStart;
        public float TimeSinceStart
        {
            get { return timeSinceStart; }
            set { timeSinceStart = value; }
        }

        private float scale;
        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        private float rotation;
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        private float rotationSpeed;
        public float RotationSpeed
        {
            get { return rotationSpeed; }
            set { rotationSpeed = value; }
        }

        /// <summary>
        /// Active while its age is below Lifetime; a lifetime of 0 or less makes it inactive from
        /// the start.
        /// </summary>
        public bool Active
        {
            get
            {
                return TimeSinceStart < Lifetime;
            }
        }

        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration, float lifetime, float scale, float rotationSpeed)
        {
            this.Position = position;
            this.Velocity = velocity;
            this.Acceleration = acceleration;
            this.Lifetime = lifetime;
            this.Scale = scale;
            this.RotationSpeed = rotationSpeed;

            TimeSinceStart = 0.0f;
            // The start angle is random, between 0 and 2π, from RandomFunctions.RandomBetween.
            Rotation = RandomFunctions.RandomBetween(0, (float)Math.PI * 2);
        }

        public void Update(float dt)
        {
            // Velocity changes before position, so the new velocity moves the particle. From rest
            // with acceleration (0, 10) and dt 0.5, velocity becomes (0, 5) and position moves by
            // (0, 2.5).
            Velocity += Acceleration * dt;
            Position += Velocity * dt;
            Rotation += RotationSpeed * dt;
            TimeSinceStart += dt;
        }
    }
}
