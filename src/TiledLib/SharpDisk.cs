/*
 * Holds the state of a moving disk sprite: its texture, position, direction, rotation, speed and
 * damage. The constructor fills in everything that comes from the texture. Every field except
 * speed and damage can also be replaced later through its property.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace TiledLib
{
    class SharpDisk
    {
        #region Fields
        private Texture2D texture;
        private float rotation;
        private Vector2 position = Vector2.Zero;
        private Rectangle rect;
        private Vector2 direction = new Vector2();
        private Vector2 center= Vector2.Zero;
        /// <summary>
        /// Defaults of 2 for speed and 1 for damage apply until the properties are set.
        /// </summary>
        private float speed = 2.0f;
        private float damage = 1.0f;
        #endregion
        #region Properties

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        public Rectangle Rect
        {
            get { return rect; }
            set { rect = value; }
        }
        public Vector2 Direction
        {
            get { return direction; }
            set { direction = value;}
        }
        public Vector2 Center
        {
            get { return center;}
            set { center = value; }
        }

        /// <summary>
        /// Width and Height read the current texture each time, so they follow any texture later
        /// assigned through Texture.
        /// </summary>
        public float Width
        {
            get { return texture.Width; }
        }

        public float Height
        {
            get { return texture.Height; }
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
        #endregion
        public SharpDisk(float pX, float pY, Texture2D text,Vector2 dir)
        {
            this.direction = dir;
            this.texture = text;
            this.position = new Vector2(pX, pY);
            // Integer division rounds odd sizes down: a 33x20 texture gives a center of (16, 10).
            this.center = new Vector2((text.Width / 2), (text.Height / 2));
            // The rectangle starts at (0, 0) and spans the whole texture.
            this.rect = new Rectangle(0,0,text.Width,text.Height);    
        }

    }

    
}
