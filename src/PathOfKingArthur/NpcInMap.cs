/*
 * Holds a named character's map coordinates and builds its animated sprite from a sprite sheet
 * with the given number of frames across and down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TiledLib;

namespace PathOfKingArthur
{
    class NpcInMap
    {
        public AnimatedSprite AnimatedSprite;
        public int mapX;
        public int mapY;
        public string name;


        public NpcInMap(int pX, int pY, Texture2D texture, int framesWidth, int framesHeight, string n)
        {
            // Integer division gives the frame size, so a 256-pixel-wide sheet with 4 frames
            // across yields 64-pixel frames. The frame count passed on is across times down.
            int width = texture.Width / framesWidth;
            int height = texture.Height / framesHeight;
            AnimatedSprite = new AnimatedSprite(texture, width, height, (framesHeight * framesWidth));
            name = n;
            mapX = pX;
            mapY = pY;
        }


    }
}
