/*
 * Pairs a texture with a position, both kept as public mutable fields set by the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PathOfKingArthur
{
    public class MenuItem
    {
        public Texture2D texture;
        public Vector2 position;

        public MenuItem(Texture2D text, Vector2 pos)
        {
            texture = text;
            position = pos;
        }
    }
}
