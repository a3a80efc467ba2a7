/*
 * Describes a projectile: an animated four-frame sprite placed at a start position and turned to
 * face its direction, plus its speed, damage and remaining lifetime.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TiledLib
{
    class Projectile
    {
        private Vector2 direction = Vector2.Zero;
        private float speed;
        private float damage;
        private Texture2D texture;
        private float rotation;
        private AnimatedSprite aSprite;
        /// <summary>
        /// Remaining lifetime; the constructor replaces the default 2 with timeToLive.
        /// </summary>
        public float timer = 2f;

        public Vector2 Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public float Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        public float Damage
        {
            get { return damage; }
            set { damage = value; }
        }

        public AnimatedSprite AnimatedSprite
        {
            get { return aSprite; }
            set { aSprite = value; }
        }

        public Projectile(float pX, float pY, Texture2D text, float sp, Vector2 dir, float dam, float timeToLive)
        {
            this.speed = sp;
            this.direction = dir;
            this.damage = dam;
            this.timer = timeToLive;
            this.texture = text;
            // The texture is one row of four frames, each a quarter of its width, played at 5
            // frames per second.
            this.aSprite = new AnimatedSprite(text, text.Width / 4, text.Height, 4);
            this.aSprite.FrameSequences[AnimatedSprite.DEFAULT_KEY].FramesPerSecond = 5;
            this.aSprite.Position = new Vector2(pX, pY);
            this.aSprite.IsAnimating = true;

            // Rotation is chosen by exact component matches, checked in order: X of -1 gives
            // -180°, Y of -1 gives -90°, Y of 1 gives 90°. Any other direction, diagonals
            // included, leaves the sprite's Rotation untouched.
            if (dir.X == -1)
            {
                this.aSprite.Rotation = MathHelper.ToRadians(-180);
            }
            else if (dir.Y == -1)
            {
                this.aSprite.Rotation = MathHelper.ToRadians(-90);
            }
            else if (dir.Y == 1)
            {
                this.aSprite.Rotation = MathHelper.ToRadians(90);
            }
        }

        /// <summary>
        /// Full texture size, four frames across, not the width of one frame.
        /// </summary>
        public float Width
        {
            get
            {
                return texture.Width;
            }
        }

        public float Height
        {
            get
            {
                return texture.Height;
            }
        }


    }
}
