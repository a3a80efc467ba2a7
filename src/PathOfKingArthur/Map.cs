/*
 * Draws every tile layer of the map except those typed "objectgroup". Each tile goes on a grid of
 * TileWidth by TileHeight, shifted by the given offsets.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PathOfKingArthur
{
    public class Map
    {
        public int TileWidth;
        public int TileHeight;


        public List<Layer> Layers = new List<Layer>();

        /// <summary>
        /// Each layer gets its own Begin/End pair and layers draw in list order, so later layers
        /// appear on top. With 32-pixel tiles and offset (10, 0), tile (3, 2) lands at (106, 64).
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, int mapOffSetX, int mapOffSetY)
        {
            foreach (Layer layer in Layers)
            {
                //check if map object group
                if (!(layer.Type == "objectgroup"))
                {

                    spriteBatch.Begin();

                    for (int y = 0; y < layer.Height; y++)
                    {
                        for (int x = 0; x < layer.Width; x++)
                        {
                            Tile tile = layer.Tiles[y * layer.Width + x];

                            spriteBatch.Draw(tile.Texture,
                                new Rectangle(x * TileWidth + mapOffSetX, y * TileHeight + mapOffSetY, TileWidth, TileHeight),
                                tile.SourceRectangle, Color.White, 0, Vector2.Zero, tile.SpriteEffects,
                                0);
                        }
                    }

                    spriteBatch.End();

                }
            }
        }
    }
}
