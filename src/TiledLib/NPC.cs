/*
 * Holds a non-player character: its name, dialog lines, a story-advance flag, a minimum story
 * value, a sound file name and an animated sprite at the given position. Frame size comes from the
 * column and row counts, and 12 is passed to the sprite for every NPC.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TiledLib
{
    class NPC
    {
        public List<string> dialog=new List<string>();
        public string name="";
        public bool advanceStory;
        public int minStory;
        public AnimatedSprite animatedSprite;
        public string soundFile;

        public NPC(float pX, float pY, Texture2D texture, int framesWidth, int framesHeight, string n, List<string> d, bool advance, int min, string file)
        {

            int framesWd = texture.Width / framesWidth;// WIDTH OF INDIVIDUAL SPRITE
            int framesHgt = texture.Height / framesHeight;//HEIGHT OF INDIVIDUAL SPIRTE
            name = n;
            dialog=d;
            advanceStory = advance;
            minStory = min;
            animatedSprite = new AnimatedSprite(texture, framesWd, framesHgt, 12);
            animatedSprite.Position = new Vector2(pX, pY);
            soundFile = file;
        }
    }
}
