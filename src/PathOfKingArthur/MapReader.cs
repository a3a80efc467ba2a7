/*
 * Reads a built map in the order TmxWriter wrote it: tile size, texture, tileset grid, per-tile
 * properties, then each layer. Each gid in a tile layer becomes a Tile. The gid's top bits become
 * flip effects and the rest, minus firstGid, picks the tile's rectangle in the tileset image.
 * Object groups become MapObjects carrying their position and properties.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PathOfKingArthur
{
    /// <summary>
    /// Reads a Map built from a Tiled .tmx file by the MapPipeline importer. Every cell of a tile
    /// layer gets its own Tile with its own copy of the tileset's properties for that tile.
    /// </summary>
    public class MapReader : ContentTypeReader<Map>
    {
        /// <summary>
        /// Tiled stores flips in the gid's top two bits. They are masked off before the tile id is
        /// worked out.
        /// </summary>
        const uint FlippedHorizontally = 0x80000000, FlippedVertically = 0x40000000;

        protected override Map Read(ContentReader input, Map existingInstance)
        {
            Map map = new Map();
            map.TileWidth = input.ReadInt32();
            map.TileHeight = input.ReadInt32();
            Texture2D texture = input.ReadExternalReference<Texture2D>();
            int firstGid = input.ReadInt32();
            int columns = input.ReadInt32();
            Dictionary<int, Dictionary<string, string>> tileProperties = new Dictionary<int, Dictionary<string, string>>();
            for (int count = input.ReadInt32(); count > 0; count--)
            {
                int id = input.ReadInt32();
                tileProperties[id] = ReadProperties(input);
            }
            for (int count = input.ReadInt32(); count > 0; count--)
            {
                Layer layer = new Layer();
                layer.Type = input.ReadString();
                if (layer.Type == "layer")
                {
                    layer.Width = input.ReadInt32();
                    layer.Height = input.ReadInt32();
                    layer.Tiles = new Tile[layer.Width * layer.Height];
                    for (int i = 0; i < layer.Tiles.Length; i++)
                    {
                        uint gid = input.ReadUInt32();
                        // For example, gid 0x80000005 with firstGid 1 gives id 4, drawn flipped
                        // horizontally. An empty cell, gid 0, gives id -1 when firstGid is 1.
                        int id = (int)(gid & ~(FlippedHorizontally | FlippedVertically)) - firstGid;
                        Tile tile = new Tile();
                        tile.Texture = texture;
                        // With a 360-pixel-wide image, columns is 9. Id 4 gives (160, 0) and id 13
                        // gives (160, 40), each 40 by 40.
                        tile.SourceRectangle = new Rectangle(id % columns * map.TileWidth, id / columns * map.TileHeight, map.TileWidth, map.TileHeight);
                        tile.SpriteEffects = ((gid & FlippedHorizontally) != 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None)
                            | ((gid & FlippedVertically) != 0 ? SpriteEffects.FlipVertically : SpriteEffects.None);
                        // Each cell gets a copy of the properties, so changing one cell's
                        // properties leaves every other cell of the same tile unchanged.
                        tile.Properties = tileProperties.ContainsKey(id) ? new Dictionary<string, string>(tileProperties[id]) : new Dictionary<string, string>();
                        layer.Tiles[i] = tile;
                    }
                }
                else
                {
                    layer.MapObjects = new MapObject[input.ReadInt32()];
                    for (int i = 0; i < layer.MapObjects.Length; i++)
                    {
                        MapObject mapObject = new MapObject();
                        // C# evaluates arguments left to right, so X is read before Y, matching
                        // the write order.
                        mapObject.SourcePosition = new Vector2(input.ReadSingle(), input.ReadSingle());
                        mapObject.Properties = ReadProperties(input);
                        layer.MapObjects[i] = mapObject;
                    }
                }
                map.Layers.Add(layer);
            }
            return map;
        }

        static Dictionary<string, string> ReadProperties(ContentReader input)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            for (int count = input.ReadInt32(); count > 0; count--)
                properties.Add(input.ReadString(), input.ReadString());
            return properties;
        }
    }
}
