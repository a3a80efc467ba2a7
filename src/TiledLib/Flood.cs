/*
 * Pairs a four-frame animated strip, cut from equal quarters of one texture and played at 10
 * frames per second, with damage, attack and lifetime timers. The constructor starts each timer
 * pair at the given value, and nothing here counts them down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TiledLib
{
    class Flood
    {
        public bool floodActive = false;
        public AnimatedSprite animatedSprite;
        Texture2D textureRegion;
        float width;
        float height;
        public float attackTimer = 1.0f;
        public float timeBetweenAttacks = 1.0f;
        public int damage = 1;
        public Vector2 position = new Vector2(0, 0);
        public float timerToLive = 1.0f;
        public float currentTimerToLive = 1.0f;
        public Flood(float pX, float pY, Texture2D text, float attTimer, float timeLive)
        {
            attackTimer = attTimer;
            timeBetweenAttacks = attackTimer;
            timerToLive = timeLive;
            currentTimerToLive = timerToLive;
            animatedSprite = new AnimatedSprite(text, text.Width / 4, text.Height, 4);
            this.textureRegion = text;
            animatedSprite.FrameSequences[AnimatedSprite.DEFAULT_KEY].FramesPerSecond = 10;
            // Only the sprite's position is set; the class's own position field stays (0,0).
            animatedSprite.Position = new Vector2(pX, pY);
            animatedSprite.IsAnimating = true;
            // The quarter width is integer-divided before becoming a float: a 130-pixel texture
            // gives 32.
            this.width = text.Width / 4;
            this.height = text.Height;
        }

        public float Width
        {
            set { width = value; }
            get { return width; }
        }
        public float Height
        {
            set { height = value; }
            get { return height; }
        }





    }
}
