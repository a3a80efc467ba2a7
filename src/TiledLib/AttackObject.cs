using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace TiledLib
{
    /// <summary>
    /// Our attack object, pretty much an arrow/sword/fireball object
    /// </summary>
    class AttackObject
    {
        public bool isHeal = false;
        private Texture2D texture;
        public float rotation;
        
        public Vector2 direction = new Vector2(0, 0);
        public float speed = 40;
        public float distance = 32;
        public float timer = 1;
        public float totalTime = 1;
        public Vector2 center = Vector2.Zero;

        public Vector2 position = Vector2.Zero;

        /// <summary>
        /// Rectangle used to find the z-index so we draw sprites properly
        /// </summary>
        private Rectangle rect;

        public int Damage = 1;

        /// <summary>
        /// Constructor for the attack object
        /// </summary>
        /// <param name="pX">Enemies current x position</param>
        /// <param name="pY">Enemies current y position</param>
        /// <param name="text">The texuture of the attack object</param>
        /// <param name="dir">The direction the bullet will travel toward</param>
        /// <param name="dist">The distance the bullet will travel (this should be used for the speed)</param>
        /// <param name="t">The timer, which will be decrimented in the manager</param>
        public AttackObject(float pX, float pY, Texture2D text, Vector2 dir, float dist, float t)
        {
            timer = t;
            distance = dist;
            direction = dir;
            totalTime = timer;
            // In this overload speed is taken from dist, so a caller passing 40 gets both distance
            // and speed of 40.
            speed = distance;
            texture = text;
            // Atan2(X, -Y) measures the angle clockwise from screen up, since Y grows downward;
            // (1, 0) gives pi/2 and (0, -1) gives 0.
            rotation = (float)Math.Atan2(direction.X, -direction.Y);
            position = new Vector2(pX, pY);
            // The rectangle spans the whole texture and starts at the origin, not at the position.
            rect = new Rectangle(0, 0, text.Width, text.Height);
        }
        /// <summary>
        /// Constructor for the 1d array spritesheet version
        /// </summary>
        /// <param name="pX">Enemies current x position</param>
        /// <param name="pY">Enemies current y position</param>
        /// <param name="text">The texuture of the attack object</param>
        /// <param name="dir">The direction the bullet will travel toward</param>
        /// <param name="dist">The distance the bullet will travel</param>
        /// <param name="t">The timer, which will be decrimented in the manager</param>
        /// <param name="sp">Speed the attack object moves</param>
        /// <param name="dam">Damage of the attack object</param>
        public AttackObject(float pX, float pY, Texture2D text, Vector2 dir, float dist, float t, float sp, int dam)
        {
            timer = t;
            distance = dist;
            direction = dir;
            // Normalize on a zero vector divides by zero, leaving NaN components and a NaN
            // rotation.
            direction.Normalize();
            totalTime = timer;
            // Unlike the first overload, speed comes from sp and dist stays a separate value.
            speed = sp;
            Damage = dam;
            texture = text;
            rotation = (float)Math.Atan2(direction.X, -direction.Y);
            // Integer division truncates odd sizes: a 33 by 17 texture gives a center of (16, 8).
            center = new Vector2(texture.Width / 2, texture.Height / 2);
            position = new Vector2(pX, pY);
            rect = new Rectangle(0, 0, text.Width, text.Height);
        }
        /// <summary>
        /// Change the pointer to the texture
        /// </summary>
        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }
        /// <summary>
        /// Set the rectangle of the attack object
        /// </summary>
        public Rectangle Rect
        {
            set { rect = value; }
            get { return rect; }
        }
        /// <summary>
        /// Change the rotation of the attack object
        /// </summary>
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
    }
}
