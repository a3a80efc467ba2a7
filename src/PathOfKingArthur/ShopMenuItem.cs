/*
 * Describes one shop entry: its cost, display names, description, combat stats and an animated
 * sprite cut from a sprite sheet. The long constructor fills the stats. The short one leaves
 * damage, hitpoints, distance and movespeed at 0 and unique at false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TiledLib;

namespace PathOfKingArthur
{
    public class ShopMenuItem
    {
        private Texture2D texture;
        private int levelNumber;      
        public int cost;
        private float x;
        private float y;
        public string name;
        public string Description = "";
        public string easyname = "";
        public AnimatedSprite animatedSprite;

        public int damage;
        public int hitpoints;
        public int distance;
        public int movespeed;

        public bool unique;

        //PlayerWeapon or enemies
        public ShopMenuItem(float pX, float pY, Texture2D text, int n, int q, string na, int framesWidth, int framesHeight, string ezname, string desc, int dam, int hp, int dist, int mspeed, bool uniq)
        {
            texture = text;
            // Frame size is the sheet size divided by the frames per axis, using integer division.
            // For example, a 128 by 64 sheet split 4 by 2 gives 32 by 32 frames and 8 frames in
            // all.
            int width = texture.Width / framesWidth;
            int height = texture.Height / framesHeight;
            levelNumber = n;
            cost = q;
            easyname = ezname;
            x = pX;
            y = pY;
            name = na;
            animatedSprite = new AnimatedSprite(texture, width, height, (framesHeight * framesWidth));
            Description = desc;
            damage = dam;
            hitpoints = hp;
            distance = dist;
            movespeed = mspeed;
            unique = uniq;

        }

        //PlayerAbility and Special Item
        public ShopMenuItem(float pX, float pY, Texture2D text, int n, int q, string na, int framesWidth, int framesHeight, string ezname, string desc)
        {
            texture = text;
            int width = texture.Width / framesWidth;
            int height = texture.Height / framesHeight;
            levelNumber = n;
            cost = q;
            easyname = ezname;
            x = pX;
            y = pY;
            name = na;
            animatedSprite = new AnimatedSprite(texture, width, height, (framesHeight * framesWidth));
            Description = desc;
        }





    }
}
