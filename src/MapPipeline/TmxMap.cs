/*
 * Reads a Tiled .tmx file into a TmxMap, builds its tileset image into a texture, and serializes
 * the map for PathOfKingArthur.MapReader. The content pipeline calls TmxImporter.Import, then
 * TmxProcessor.Process, then TmxWriter.Write, and all three share one TmxMap. The importer fills
 * every field except Texture. The processor sets Texture, which the writer needs. The writer's
 * field order is the whole file format, so MapReader must read the fields in exactly this order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace MapPipeline
{
    /// <summary>
    /// A Tiled map as read from a .tmx file: one tileset image with per-tile properties, tile
    /// layers with CSV data and object groups, in file order.
    /// </summary>
    public class TmxMap
    {
        public int TileWidth, TileHeight;
        public string TilesetImage;
        /// <summary>
        /// MapReader subtracts FirstGid from each cell's gid and uses Columns to find that tile's
        /// place in the image grid.
        /// </summary>
        public int FirstGid, Columns;
        /// <summary>
        /// Keyed by the tile's id inside the tileset. Only tiles with a tile element in the file
        /// get an entry.
        /// </summary>
        public Dictionary<int, Dictionary<string, string>> TileProperties = new Dictionary<int, Dictionary<string, string>>();
        public List<TmxLayer> Layers = new List<TmxLayer>();
        /// <summary>
        /// Stays null until TmxProcessor.Process runs.
        /// </summary>
        public ExternalReference<TextureContent> Texture;
    }

    public class TmxLayer
    {
        /// <summary>
        /// Either "layer", which uses Width, Height and Gids, or "objectgroup", which uses only
        /// Objects.
        /// </summary>
        public string Type;
        public int Width, Height;
        /// <summary>
        /// One gid per cell, in row-major order. MapReader reads exactly Width * Height of them, so
        /// the CSV must hold that many.
        /// </summary>
        public uint[] Gids;
        public List<TmxObject> Objects = new List<TmxObject>();
    }

    public class TmxObject
    {
        public float X, Y;
        public Dictionary<string, string> Properties;
    }

    [ContentImporter(".tmx", DisplayName = "Tiled Map Importer", DefaultProcessor = "TmxProcessor")]
    public class TmxImporter : ContentImporter<TmxMap>
    {
        public override TmxMap Import(string filename, ContentImporterContext context)
        {
            // Element returns only the first tileset, so only one tileset is read. If there is
            // none, tileset is null and the first Int call on it throws.
            XElement root = XDocument.Load(filename).Root;
            XElement tileset = root.Element("tileset");
            // The image source is relative to the .tmx file, so it is joined to that file's full
            // directory. For example, maps/a.tmx with source ../t.png gives <full
            // path>/maps/../t.png.
            TmxMap map = new TmxMap
            {
                TileWidth = Int(root, "tilewidth"),
                TileHeight = Int(root, "tileheight"),
                FirstGid = Int(tileset, "firstgid"),
                Columns = Int(tileset, "columns"),
                TilesetImage = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(filename)), (string)tileset.Element("image").Attribute("source")),
            };
            // If a tile id appears twice, the later entry replaces the earlier one.
            foreach (XElement tile in tileset.Elements("tile"))
                map.TileProperties[Int(tile, "id")] = Properties(tile);
            // Walking all child elements in document order keeps tile layers and object groups in
            // their file order. Every other element, such as the tileset, is skipped.
            foreach (XElement element in root.Elements())
            {
                if (element.Name == "layer")
                {
                    // The layer data is expected as CSV text.
                    string csv = element.Element("data").Value;
                    // Splitting on commas and whitespace with empty entries removed turns
                    // "1,2,\r\n3" into 1, 2, 3. The values are parsed as uint because flip flags
                    // set the top bits and push them past int.MaxValue.
                    map.Layers.Add(new TmxLayer
                    {
                        Type = "layer",
                        Width = Int(element, "width"),
                        Height = Int(element, "height"),
                        Gids = csv.Split(new[] { ',', '\n', '\r', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => uint.Parse(s, CultureInfo.InvariantCulture)).ToArray(),
                    });
                }
                else if (element.Name == "objectgroup")
                {
                    // An object group leaves Width and Height at 0 and Gids null.
                    TmxLayer layer = new TmxLayer { Type = "objectgroup" };
                    foreach (XElement o in element.Elements("object"))
                        layer.Objects.Add(new TmxObject { X = Float(o, "x"), Y = Float(o, "y"), Properties = Properties(o) });
                    map.Layers.Add(layer);
                }
            }
            return map;
        }

        /// <summary>
        /// Returns an empty dictionary, never null, when there is no properties element, so the
        /// writer can write a count of 0. A property with no value attribute takes the element's
        /// text instead. A repeated name keeps the last value.
        /// </summary>
        static Dictionary<string, string> Properties(XElement element)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            XElement list = element.Element("properties");
            if (list != null)
                foreach (XElement p in list.Elements("property"))
                    properties[(string)p.Attribute("name")] = (string)p.Attribute("value") ?? p.Value;
            return properties;
        }

        /// <summary>
        /// Parsing with the invariant culture gives the same numbers on any machine locale. A
        /// missing attribute makes the parse throw.
        /// </summary>
        static int Int(XElement e, string name) { return int.Parse((string)e.Attribute(name), CultureInfo.InvariantCulture); }
        static float Float(XElement e, string name) { return float.Parse((string)e.Attribute(name), CultureInfo.InvariantCulture); }
    }

    /// <summary>Builds the tileset image as a texture that the map refers to.</summary>
    [ContentProcessor(DisplayName = "Tiled Map Processor")]
    public class TmxProcessor : ContentProcessor<TmxMap, TmxMap>
    {
        public override TmxMap Process(TmxMap input, ContentProcessorContext context)
        {
            // The image is built as its own asset with TextureProcessor. The map keeps only a
            // reference to it, and the writer writes that reference.
            input.Texture = context.BuildAsset<TextureContent, TextureContent>(
                new ExternalReference<TextureContent>(input.TilesetImage), "TextureProcessor");
            return input;
        }
    }

    [ContentTypeWriter]
    public class TmxWriter : ContentTypeWriter<TmxMap>
    {
        /// <summary>
        /// MapReader.Read must read these values in this exact order.
        /// </summary>
        protected override void Write(ContentWriter output, TmxMap map)
        {
            output.Write(map.TileWidth);
            output.Write(map.TileHeight);
            output.WriteExternalReference(map.Texture);
            output.Write(map.FirstGid);
            output.Write(map.Columns);
            // Each dictionary is written with its count first, so the reader knows how many
            // entries to read.
            output.Write(map.TileProperties.Count);
            foreach (var tile in map.TileProperties)
            {
                output.Write(tile.Key);
                WriteProperties(output, tile.Value);
            }
            output.Write(map.Layers.Count);
            foreach (TmxLayer layer in map.Layers)
            {
                output.Write(layer.Type);
                if (layer.Type == "layer")
                {
                    output.Write(layer.Width);
                    output.Write(layer.Height);
                    // No count is written here: the reader works out Width * Height itself.
                    foreach (uint gid in layer.Gids) output.Write(gid);
                }
                else
                {
                    // Any type other than "layer" is written as an object group. The reader uses
                    // the same split.
                    output.Write(layer.Objects.Count);
                    foreach (TmxObject o in layer.Objects)
                    {
                        output.Write(o.X);
                        output.Write(o.Y);
                        WriteProperties(output, o.Properties);
                    }
                }
            }
        }

        static void WriteProperties(ContentWriter output, Dictionary<string, string> properties)
        {
            output.Write(properties.Count);
            foreach (var p in properties)
            {
                output.Write(p.Key);
                output.Write(p.Value);
            }
        }

        /// <summary>
        /// Assembly-qualified names let the pipeline name the game's runtime types without
        /// referencing the game assembly.
        /// </summary>
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return "PathOfKingArthur.MapReader, PathOfKingArthur"; }

        public override string GetRuntimeType(TargetPlatform targetPlatform) { return "PathOfKingArthur.Map, PathOfKingArthur"; }
    }
}
