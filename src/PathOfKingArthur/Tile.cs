/*
 * Holds what is needed to draw a tile: its texture, the source rectangle within it, flip effects
 * and string properties; the empty constructor leaves Properties null.
 */
namespace PathOfKingArthur
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using PathOfKingArthur;

    /// <summary>
    /// Represents a single tile in Tiled
    /// </summary>
    public class Tile
    {
        public Texture2D Texture;
        public Rectangle SourceRectangle;
        public SpriteEffects SpriteEffects;
        public Dictionary<string, string> Properties;

        public Tile()
        {
        }
    }
}
