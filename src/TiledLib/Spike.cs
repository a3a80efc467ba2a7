/*
 * Holds a spike hazard's position, damage and timing values, along with the texture that supplies
 * its size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TiledLib
{
    public class Spike
    {
        public float attackTimer = 1f;
        public float timeBetweenAttacks = 1f;
        public int damage = 15;
        public float timerToLive = 1f;
        public float timerToLiveCurrent = 1f;
        public bool spikeReleased;
        public Vector2 position = Vector2.Zero;
      


        
        private Texture2D texture;

        public Spike(float pX, float pY, Texture2D text, float attTimer, int dam, float timeLive)
        {
            attackTimer = attTimer;
            // timeBetweenAttacks keeps the starting attack interval. timerToLiveCurrent is not set
            // here and stays at its initializer of 1 whatever timeLive is passed.
            timeBetweenAttacks = attackTimer;
            damage = dam;
            timerToLive = timeLive;
            texture = text;

            position = new Vector2(pX, pY);

        }

        #region accessors
        /// <summary>
        /// Size is read from the texture each time, so assigning a new Texture changes Width and
        /// Height.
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

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }
        #endregion
    }
}
