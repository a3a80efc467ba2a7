/*
 * Pairs a texture with a screen position, plus a width and height that start at the texture's
 * pixel size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PathOfKingArthur
{
    public class Sprite
    {
        private Texture2D texture = null;
        private Vector2 position = Vector2.Zero;
        private float width;
        private float height;

        public Sprite(Texture2D text, Vector2 pos)
        {
            texture = text;
            position = pos;
            width = text.Width;
            height = text.Height;
        }

        /// <summary>
        /// Overrides the stored size. Replacing the texture through the Texture property does not
        /// update width or height.
        /// </summary>
        public void setWidth(float w)
        {
            width = w;
        }
        public void setHeight(float h)
        {
            height = h;
        }
        #region Properties
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }
        #endregion

    }
}
