/*
 * Wraps a 40x40 animated sprite with an id, an order, an occupied flag and a color. The sprite has
 * two one-frame sequences, "Active" and "Inactive", and changeFrameSequence toggles between them.
 * The id, order and occupied values are only stored here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TiledLib
{
    public class SwitchBox
    {
        #region Fields
        private int id;

        private bool occupied;

        private int order;

        private AnimatedSprite animatedSprite;

        private Color color;
        #endregion
        #region Properties
        public bool Occupied
        {
            get { return occupied; }
            set { occupied = value; }
        }

        public AnimatedSprite AnimatedSprite
        {
            get { return animatedSprite; }
            set { animatedSprite = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public int Order
        {
            get { return order; }
            set { order = value; }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Has the same effect as assigning the Color property.
        /// </summary>
        public void SetColor(Color c)
        {
            this.color = c;
        }

        public SwitchBox(float pX, float pY, Texture2D texture,bool occ,int i, int o)
        {

            this.occupied = occ;

            this.id = i;

            this.order = o;

            // The sprite is built from 40x40 frames of the given texture.
            this.animatedSprite = new AnimatedSprite(texture, 40, 40,2);

            // Sets the position through the property after the sprite is created.
            this.AnimatedSprite.Position = new Vector2(pX, pY);

            // The two sequences take the same arguments except the fourth, which is 0 for "Active"
            // and 40 for "Inactive".
            this.AnimatedSprite.AddFrameSequence("Active", new FrameAnimationSequence(1, 40, 40, 0, 0));

            this.AnimatedSprite.AddFrameSequence("Inactive", new FrameAnimationSequence(1, 40, 40, 40, 0));
            
        }
        public void changeFrameSequence()
        {
            // The name is matched exactly. Any name other than "Active" switches to "Active", so
            // from either named state the method flips to the other one.
            if(this.animatedSprite.CurrentFrameSequenceName == "Active")
            {
                this.animatedSprite.CurrentFrameSequenceName = "Inactive";
            }
            else
            {
                this.animatedSprite.CurrentFrameSequenceName = "Active";
            }
        }
        #endregion
    }
}
